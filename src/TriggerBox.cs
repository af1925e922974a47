using UnityEngine;

/// <summary>
/// An area of the talk scene that fires when clicked: it loads its level.
/// </summary>
public class TriggerBox : MonoBehaviour
{
	public AREA_TRIGGER_TYPE triggerType = AREA_TRIGGER_TYPE.CLICK;

	/// <summary>
	/// The cursor shown over this trigger; NONE lets the cursor look past it.
	/// </summary>
	public MouseCursor cursor = MouseCursor.CHANGE_SCENE;

	public string level = "";

	void Awake()
	{
		gameObject.layer = Globals.TriggerBoxLayer;
	}

	public void Fire()
	{
		LevelLoader.get.Load(level);
	}
}
