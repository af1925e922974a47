// Stand-in for the Unity engine: the host's keyboard, mouse and GUI controls.
namespace UnityEngine
{
	public static partial class Engine
	{
		/// <summary>Holds a key down from the next frame on ("A", "Space", "LeftArrow", "Mouse0" or "left shift").</summary>
		public static void KeyDown(string keyName) { Input.Queue(Input.Parse(keyName), true, false); }

		/// <summary>Releases a key on the next frame.</summary>
		public static void KeyUp(string keyName) { Input.Queue(Input.Parse(keyName), false, false); }

		/// <summary>Presses a key on the next frame and releases it the frame after.</summary>
		public static void Press(string keyName)
		{
			KeyCode k = Input.Parse(keyName);
			Input.Queue(k, true, false);
			Input.Queue(k, false, true);
		}

		/// <summary>Moves the mouse to a screen point (pixels, origin bottom left).</summary>
		public static void MouseMove(Vector2 screenPos) { Input.MoveMouse(screenPos); }

		/// <summary>Moves the mouse onto a named object's screen point (its collider's centre if it has one).</summary>
		public static bool MouseToObject(string name)
		{
			GameObject go = Find(name);
			Camera cam = Camera.main;
			if (go == null || cam == null)
			{
				Debug.LogWarning("MouseToObject: " + (go == null ? "no object named '" + name + "'" : "no main camera"));
				return false;
			}
			Collider c = go.collider;
			Vector3 p = cam.WorldToScreenPoint(c != null ? c.bounds.center : go.transform.position);
			Input.MoveMouse(new Vector2(p.x, p.y));
			return p.z > 0f;
		}

		public static void MouseDown(int button = 0) { Input.Queue(KeyCode.Mouse0 + button, true, false); }
		public static void MouseUp(int button = 0) { Input.Queue(KeyCode.Mouse0 + button, false, false); }

		/// <summary>Left button down on the next frame, up the frame after.</summary>
		public static void Click()
		{
			Input.Queue(KeyCode.Mouse0, true, false);
			Input.Queue(KeyCode.Mouse0, false, true);
		}

		/// <summary>Clicks, in a coming frame, the first enabled button or toggle whose text, tooltip or image name matches (exact, then contains).</summary>
		public static void ClickGui(string match) { GUI.actions.Enqueue(new GUI.Action { kind = "click", match = match ?? "" }); }

		/// <summary>Sets the text of the field whose text or control name matches ("" for the first field).</summary>
		public static void TypeText(string match, string text) { GUI.actions.Enqueue(new GUI.Action { kind = "type", match = match ?? "", text = text ?? "" }); }

		/// <summary>Moves the n-th slider (match "1", "2"...) or the one after a label matching the text.</summary>
		public static void Slide(string match, float value) { GUI.actions.Enqueue(new GUI.Action { kind = "slide", match = match ?? "", value = value }); }

		/// <summary>What the last frame's GUI drew, one control a line.</summary>
		public static string Screen() { return GUI.Print(); }
	}
}
