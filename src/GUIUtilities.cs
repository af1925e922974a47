using System;
using UnityEngine;

/// <summary>
/// GUI helpers. The buttons record the tooltip of the control under the mouse in
/// GUIController.lastTooltip.
/// </summary>
public static class GUIUtilities
{
	/// <summary>
	/// Scrolls the view by the mouse wheel, wherever the mouse is.
	/// </summary>
	public static void ApplyMouseScroll(ref Vector2 scroll)
	{
		Event e = Event.current;
		if (e != null && e.type == EventType.ScrollWheel) {
			scroll.y = Mathf.Max(0.0f, scroll.y + e.delta.y * 20.0f);
			e.Use();
		}
	}

	/// <summary>
	/// Starts a layout whose contents sit in the middle of the area; close with EndCenter.
	/// </summary>
	public static void BeginCenter()
	{
		GUILayout.BeginHorizontal();
		GUILayout.FlexibleSpace();
		GUILayout.BeginVertical();
		GUILayout.FlexibleSpace();
	}

	public static void EndCenter()
	{
		GUILayout.FlexibleSpace();
		GUILayout.EndVertical();
		GUILayout.FlexibleSpace();
		GUILayout.EndHorizontal();
	}

	public static bool Button(string text, params GUILayoutOption[] options)
	{
		return Button(new GUIContent(text), GUI.skin.button, options);
	}

	public static bool Button(string text, GUIStyle style, params GUILayoutOption[] options)
	{
		return Button(new GUIContent(text), style, options);
	}

	public static bool Button(GUIContent content, GUIStyle style, params GUILayoutOption[] options)
	{
		bool clicked = GUILayout.Button(content, style, options);
		RecordTooltip();
		return clicked;
	}

	public static bool Button(Rect rect, string text, GUIStyle style)
	{
		return Button(rect, new GUIContent(text), style);
	}

	public static bool Button(Rect rect, GUIContent content, GUIStyle style)
	{
		bool clicked = GUI.Button(rect, content, style);
		RecordTooltip();
		return clicked;
	}

	static void RecordTooltip()
	{
		if (GUI.tooltip != "") {
			GUIController.get.lastTooltip = GUI.tooltip;
		}
	}

	/// <summary>
	/// The rect of the given size placed in the middle of screen.
	/// </summary>
	public static Rect CenterScreenRect(Rect rect, Rect screen)
	{
		return new Rect(screen.x + (screen.width - rect.width) / 2.0f, screen.y + (screen.height - rect.height) / 2.0f, rect.width, rect.height);
	}

	/// <summary>
	/// Draws the element (a label, the one type) in the middle of a row.
	/// </summary>
	public static void HorizontalCentered(GUIElementType type, string text)
	{
		GUILayout.BeginHorizontal();
		GUILayout.FlexibleSpace();
		GUILayout.Label(text);
		GUILayout.FlexibleSpace();
		GUILayout.EndHorizontal();
	}

	/// <summary>
	/// True on the GUI event of pressing the key, named as Input names keys ("return", "enter",
	/// "a", ...).
	/// </summary>
	public static bool HotkeyRaw(string key)
	{
		Event e = Event.current;
		if (e == null || e.type != EventType.KeyDown) {
			return false;
		}
		KeyCode code = key == "enter" ? KeyCode.KeypadEnter : (KeyCode)Enum.Parse(typeof(KeyCode), key, true);
		if (e.keyCode == code) {
			e.Use();
			return true;
		}
		return false;
	}

	/// <summary>
	/// A copy of the style with the given alignment.
	/// </summary>
	public static GUIStyle SetAlignment(GUIStyle style, TextAnchor alignment)
	{
		GUIStyle copy = new GUIStyle(style);
		copy.alignment = alignment;
		return copy;
	}
}
