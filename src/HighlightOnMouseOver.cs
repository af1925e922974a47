/*
 * Multiplies each child renderer's material colour by highlightColor while the mouse is over the
 * object, and puts the saved colours back on mouse exit or when the component is disabled.
 */
using UnityEngine;

/// <summary>
/// Brightens the object's renderers while the mouse is over it.
/// </summary>
public class HighlightOnMouseOver : MonoBehaviour
{
	/// <summary>
	/// Values above 1 brighten: a grey channel of 0.5 becomes 0.65.
	/// </summary>
	public Color highlightColor = new Color(1.3f, 1.3f, 1.3f, 1f);

	Renderer[] highlighted;
	Color[] originalColors;

	void OnMouseEnter()
	{
		// Skipped while a highlight is already on, so the saved colours stay the unbrightened
		// ones.
		if (highlighted != null || GUIController.get.waitingForUser)
			return;
		highlighted = GetComponentsInChildren<Renderer>();
		originalColors = new Color[highlighted.Length];
		for (int i = 0; i < highlighted.Length; i++) {
			originalColors[i] = highlighted[i].material.color;
			highlighted[i].material.color = originalColors[i] * highlightColor;
		}
	}

	void OnMouseExit()
	{
		Restore();
	}

	void OnDisable()
	{
		Restore();
	}

	void Restore()
	{
		if (highlighted == null)
			return;
		for (int i = 0; i < highlighted.Length; i++) {
			if (highlighted[i])
				highlighted[i].material.color = originalColors[i];
		}
		highlighted = null;
	}
}
