using UnityEngine;

/// <summary>
/// An area of the talk scene that fires when clicked or when the player walks in: it sends its
/// signal and loads its level, if it has them.
/// </summary>
public class TriggerBox : MonoBehaviour
{
	public AREA_TRIGGER_TYPE triggerType = AREA_TRIGGER_TYPE.CLICK;

	/// <summary>
	/// The cursor shown over this trigger; NONE lets the cursor look past it.
	/// </summary>
	public MouseCursor cursor = MouseCursor.CHANGE_SCENE;

	public string signal = "";
	public string level = "";

	private bool playerInside;

	void Awake()
	{
		gameObject.layer = Globals.TriggerBoxLayer;
	}

	public void Fire()
	{
		if (signal != "") {
			GameController.get.SendSignal(signal);
		}
		if (level != "") {
			LevelLoader.get.Load(level);
		}
	}

	void Update()
	{
		if (triggerType == AREA_TRIGGER_TYPE.ENTER && collider) {
			// Only the ground plan counts, so the player's height does not matter.
			Bounds area = collider.bounds;
			Vector3 feet = Player.get.position;
			feet.y = area.center.y;
			bool inside = area.Contains(feet);
			if (inside && !playerInside) {
				Fire();
			}
			playerInside = inside;
		}
	}
}
