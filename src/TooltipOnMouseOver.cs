using UnityEngine;

/// <summary>
/// Shows a localized tooltip next to the mouse while it is over the object.
/// </summary>
public class TooltipOnMouseOver : MonoBehaviour
{
	/// <summary>
	/// Key of the tooltip text in Local.STR.
	/// </summary>
	public string tooltipString = "";

	bool mouseOver;

	void OnMouseEnter()
	{
		mouseOver = true;
	}

	void OnMouseExit()
	{
		mouseOver = false;
	}

	void OnDisable()
	{
		mouseOver = false;
	}

	void OnGUI()
	{
		if (mouseOver && tooltipString != "" && !GUIController.get.waitingForUser) {
			GUIContent content = new GUIContent(Local.STR[tooltipString]);
			Vector2 size = GUI.skin.box.CalcSize(content);
			Vector3 mouse = Input.mousePosition;
			GUI.Box(new Rect(mouse.x + 16f, Screen.height - mouse.y, size.x, size.y), content);
		}
	}
}
