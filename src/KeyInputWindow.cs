using UnityEngine;

/// <summary>
/// Waits for a key press and binds that key to one binding of a set. Cancel leaves the binding as
/// it was.
/// </summary>
public class KeyInputWindow : GUIWindow
{
	private KeyBindingSet set;
	private string name;

	public KeyInputWindow(string title, KeyBindingSet set, string name) : base(title)
	{
		this.set = set;
		this.name = name;
	}

	protected override void DrawContents()
	{
		GUILayout.Label(Local.STR["PressKey"] + " " + Local.STR[name]);
		GUILayout.FlexibleSpace();

		Event e = Event.current;
		if (e != null && e.type == EventType.KeyDown && e.keyCode != KeyCode.None) {
			set.Bind(name, e.keyCode);
			e.Use();
			Close();
			return;
		}

		GUILayout.BeginHorizontal();
		GUILayout.FlexibleSpace();
		if (GUIUtilities.Button(Local.STR["Cancel"])) {
			Close();
		}
		GUILayout.EndHorizontal();
	}
}
