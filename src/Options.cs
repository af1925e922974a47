using System.Collections;
using UnityEngine;

/// <summary>
/// The player's settings. Options.get holds those in use; Options.shadow is the copy the options
/// screen edits until Apply.
/// </summary>
public class Options : IStorable
{
	private static Options instance;

	public static Options get
	{
		get
		{
			if (instance == null) {
				instance = new Options();
				instance.qualityLevel = QualitySettings.GetQualityLevel();
				instance.keyBindings = KeyBindingSet.CreateDefault();
			}
			return instance;
		}
	}

	private static Options shadowCopy;

	/// <summary>
	/// The edited copy of the settings.
	/// </summary>
	public static Options shadow
	{
		get
		{
			if (shadowCopy == null) {
				ResetShadow();
			}
			return shadowCopy;
		}
	}

	/// <summary>
	/// Whether the mouse cursor is drawn by the game instead of the system.
	/// </summary>
	public static bool softwareCursor = true;

	public int qualityLevel;
	public KeyBindingSet keyBindings;
	public string version = "1.0";

	/// <summary>
	/// True when the shadow differs from the settings in use.
	/// </summary>
	public static bool hasChanges
	{
		get { return shadow.qualityLevel != get.qualityLevel || !shadow.keyBindings.SameAs(get.keyBindings); }
	}

	/// <summary>
	/// Makes the given settings the ones in use.
	/// </summary>
	public static void Apply(Options options)
	{
		get.qualityLevel = options.qualityLevel;
		get.keyBindings = options.keyBindings.Clone();
		QualitySettings.SetQualityLevel(options.qualityLevel);
	}

	/// <summary>
	/// Sets the shadow back to the settings in use.
	/// </summary>
	public static void ResetShadow()
	{
		shadowCopy = new Options();
		shadowCopy.qualityLevel = get.qualityLevel;
		shadowCopy.keyBindings = get.keyBindings.Clone();
	}

	public static bool GetKey(string action)
	{
		return Input.GetKey(get.keyBindings[action].key);
	}

	public static bool GetKeyDown(string action)
	{
		return Input.GetKeyDown(get.keyBindings[action].key);
	}

	public static bool GetKeyUp(string action)
	{
		return Input.GetKeyUp(get.keyBindings[action].key);
	}

	#region IStorable implementation
	public string storageID { get { return GetType().ToString(); } }

	/// <summary>
	/// The quality level and each action's key; a loaded quality level is applied as Apply does.
	/// </summary>
	public Hashtable storageData
	{
		get
		{
			Hashtable hashtable = new Hashtable();
			Hashtable keys = new Hashtable();
			foreach (KeyBindingSet.KeyBinding binding in keyBindings.listOfBindings) {
				keys[binding.name] = binding.key;
			}
			hashtable["qualityLevel"] = qualityLevel;
			hashtable["keyBindings"] = keys;
			return hashtable;
		}
		set
		{
			foreach (KeyBindingSet.KeyBinding binding in keyBindings.listOfBindings) {
				binding.key = (KeyCode) ((Hashtable) value["keyBindings"])[binding.name];
			}
			qualityLevel = (int) value["qualityLevel"];
			QualitySettings.SetQualityLevel(qualityLevel);
		}
	}

	/// <summary>
	/// Nothing saved keeps the default settings.
	/// </summary>
	public Hashtable storageDataDefaults { get { return new Hashtable(); } }
	#endregion
}
