using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The keys bound to the game's actions.
/// </summary>
public class KeyBindingSet
{
	/// <summary>
	/// One action and its key.
	/// </summary>
	public class KeyBinding
	{
		/// <summary>The action, e.g. "Left" or "Action1".</summary>
		public string name;
		public KeyCode key;

		/// <summary>The key's name, as shown.</summary>
		public string binding { get { return key.ToString(); } }

		public KeyBinding(string name, KeyCode key)
		{
			this.name = name;
			this.key = key;
		}
	}

	public List<KeyBinding> listOfBindings = new List<KeyBinding>();

	/// <summary>
	/// The binding of the action.
	/// </summary>
	public KeyBinding this[string name]
	{
		get { return listOfBindings.Find(b => b.name == name); }
	}

	/// <summary>
	/// The default keys: arrows to move, Z X C V for the four actions.
	/// </summary>
	public static KeyBindingSet CreateDefault()
	{
		KeyBindingSet set = new KeyBindingSet();
		set.listOfBindings.Add(new KeyBinding("Up", KeyCode.UpArrow));
		set.listOfBindings.Add(new KeyBinding("Down", KeyCode.DownArrow));
		set.listOfBindings.Add(new KeyBinding("Left", KeyCode.LeftArrow));
		set.listOfBindings.Add(new KeyBinding("Right", KeyCode.RightArrow));
		set.listOfBindings.Add(new KeyBinding("Action1", KeyCode.Z));
		set.listOfBindings.Add(new KeyBinding("Action2", KeyCode.X));
		set.listOfBindings.Add(new KeyBinding("Action3", KeyCode.C));
		set.listOfBindings.Add(new KeyBinding("Action4", KeyCode.V));
		return set;
	}

	/// <summary>
	/// Binds the key to the action.
	/// </summary>
	public void Bind(string name, KeyCode key)
	{
		this[name].key = key;
	}

	public KeyBindingSet Clone()
	{
		KeyBindingSet copy = new KeyBindingSet();
		foreach (KeyBinding b in listOfBindings) {
			copy.listOfBindings.Add(new KeyBinding(b.name, b.key));
		}
		return copy;
	}

	/// <summary>
	/// True when both sets, copies of one set, bind the same keys.
	/// </summary>
	public bool SameAs(KeyBindingSet other)
	{
		for (int i = 0; i < listOfBindings.Count; i++) {
			if (listOfBindings[i].key != other.listOfBindings[i].key) {
				return false;
			}
		}
		return true;
	}
}
