using UnityEngine;

/// <summary>
/// Small helpers for rects, vectors and object trees.
/// </summary>
public static class Utilities
{
	/// <summary>
	/// Angle in degrees from b to a, signed about the up axis (negative when a turns right of b).
	/// </summary>
	public static float AngleBetween(Vector3 a, Vector3 b)
	{
		float angle = Vector3.Angle(a, b);
		return Vector3.Cross(a, b).y < 0.0f ? -angle : angle;
	}

	/// <summary>
	/// The first transform named name under root (root included), or null.
	/// </summary>
	public static Transform FindTransformByName(Component root, string name)
	{
		foreach (Component t in root.GetComponentsInChildren(typeof(Transform))) {
			if (t.name == name) {
				return (Transform)t;
			}
		}
		return null;
	}

	/// <summary>
	/// The renderer under the object with the largest bounds, or null.
	/// </summary>
	public static Renderer GetLargestRenderer(GameObject obj)
	{
		Renderer largest = null;
		float size = -1.0f;
		foreach (Component c in obj.GetComponentsInChildren(typeof(Renderer))) {
			Renderer r = (Renderer)c;
			float s = r.bounds.size.sqrMagnitude;
			if (s > size) {
				largest = r;
				size = s;
			}
		}
		return largest;
	}

	/// <summary>
	/// True while a menu has the mouse: the debug menu is open or the mouse is on a GUI control
	/// with a tooltip.
	/// </summary>
	public static bool InMenu()
	{
		return (DebugMenu.exist && DebugMenu.get.isOpen) || (GUIController.exist && GUIController.get.lastTooltip != "");
	}

	public static Rect ModifyRect(Rect rect, float x, float y)
	{
		return ModifyRect(rect, x, y, 0.0f, 0.0f);
	}

	/// <summary>
	/// The rect moved by x, y and grown by width, height.
	/// </summary>
	public static Rect ModifyRect(Rect rect, float x, float y, float width, float height)
	{
		return new Rect(rect.x + x, rect.y + y, rect.width + width, rect.height + height);
	}

	public static bool RectContainsPoint(Rect rect, Vector2 point)
	{
		return rect.Contains(point);
	}

	/// <summary>
	/// The rect's size scaled, keeping its top left corner.
	/// </summary>
	public static Rect Scale(Rect rect, float scale)
	{
		return Scale(rect, scale, false);
	}

	/// <summary>
	/// The rect's size scaled, about its centre when centered, else keeping its top left corner.
	/// </summary>
	public static Rect Scale(Rect rect, float scale, bool centered)
	{
		float width = rect.width * scale;
		float height = rect.height * scale;
		if (centered) {
			return new Rect(rect.x + (rect.width - width) / 2.0f, rect.y + (rect.height - height) / 2.0f, width, height);
		}
		return new Rect(rect.x, rect.y, width, height);
	}
}
