using UnityEngine;

/// <summary>
/// The player's settings. Options.get holds those in use; Options.shadow is the copy the options
/// screen edits until Apply.
/// </summary>
public class Options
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
}
