/*
 * Holds every Award component found under a prefab loaded from Resources and tracks which of them
 * are unlocked. The static get loads that prefab once and fills the list. UpdateNewAwards then
 * checks each award's unlocked rule, records the newly met ones and signals GameController.
 * IStorable saves unlocked awards by GameObject name.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;
using System.Text;

public class AwardController : MonoBehaviour, IStorable
{
	private static AwardController instance;
	
	public static AwardController get
	{
		get
		{
			if (instance == null) {
				instance = Resources.Load("Bionicle/AwardController", typeof(AwardController)) as AwardController;
				instance.Init();
			}
			return instance;
		}
	}

	void Init()
	{
		Award award;
		// Passing true includes awards on inactive children, so disabled award objects are still
		// tracked.
		foreach (Component cmp in GetComponentsInChildren(typeof(Award), true))
		{
			award = (Award)cmp;
			awards.Add(award);
		}
	}
	
	private List<Award> _awards = new List<Award>();
	private List<Award> _unlockedAwards = new List<Award>();
	private List<Award> _newAwards = new List<Award>();
	public List<Award> awards { get { return _awards; } }
	public List<Award> unlockedAwards { get { return _unlockedAwards; } }
	public List<Award> newAwards { get { return _newAwards; } }
	
	public void UpdateNewAwards()
	{
		newAwards.Clear();
		foreach (Award award in awards) {
			if (!_unlockedAwards.Contains(award) && award.unlocked) {
				newAwards.Add(award);
				GameController.get.SendSignal(award.name + "Unlocked");
			}
		}
		// The append runs only after the loop, so an AwardCountAward sees the old count. With a
		// goal of 5 and 4 awards already unlocked, one more unlocking in this pass leaves it
		// locked until the next call.
		_unlockedAwards.AddRange(newAwards);
	}

	[ContextMenu("Create empty awards file")]
	void CreateAwardsFile()
	{
		using (System.IO.StreamWriter sw = new System.IO.StreamWriter("Strings_Awards.txt", false, Encoding.UTF8))
		{
			foreach (Award award in GetComponentsInChildren(typeof(Award)))
			{
				sw.Write(award.name + "_Name:\tTitle\n");
				sw.Write(award.name + "_Text:\tDescription\n\n");
			}
		}		
	}

	# region IStorable implementation
	
	public string storageID { get { return this.GetType().ToString(); } }

	public Hashtable storageData
	{
		get
		{
			Hashtable hashTable = new Hashtable();
			foreach (Award award in unlockedAwards) {
				hashTable[award.name + "_Unlocked"] = true;
			}
			return hashTable;
		}
		set
		{
			// Restoring ignores the stored values and any unknown names, keeps the order of
			// awards, and neither fills newAwards nor sends signals.
			unlockedAwards.Clear();
			foreach (Award award in awards) {
				if (value.ContainsKey(award.name + "_Unlocked")) {
					unlockedAwards.Add(award);
				}
			}
		}
	}

	public Hashtable storageDataDefaults
	{
		get
		{
			Hashtable hashTable = new Hashtable();
			hashTable["variables"] = new Hashtable();
			return hashTable;
		}
	}
	
	# endregion	
}
