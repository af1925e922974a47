using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;

public abstract class Award : MonoBehaviour
{
	/// <summary>
	/// Sorts higher sortOrder first and breaks ties by name, ignoring case. A null award sorts
	/// after a non-null one; two nulls are equal.
	/// </summary>
	public class Comparer : IComparer<Award>
	{
		public int Compare(Award x, Award y)
		{
			if (x == null && y != null) {
				return 1;
			} else if (x != null && y == null) {
				return -1;
			} else if (x == null) {
				return 0;
			} else {
				if (x.sortOrder < y.sortOrder) {
					return 1;
				} else if (x.sortOrder > y.sortOrder) {
					return -1;
				} else {
					return new CaseInsensitiveComparer().Compare(x.name, y.name);
				}
			}
		}
	}
	
	public Texture2D picture;
	public int sortOrder;
	
	public abstract bool unlocked { get; }

	public bool colorPicture
	{
		get
		{
			// Any award whose object name contains "medal", in any letter case, shows its picture
			// in color.
			return name.ToLower().Contains("medal");
		}
	}
	
	public string localizedName
	{
		get
		{
			// Strings are looked up under the object name plus "_Name" or "_Text".
			return Local.STR[name + "_Name"];
		}
	}
	
	public string localizedText
	{
		get
		{
			return Local.STR[name + "_Text"];
		}
	}
}
