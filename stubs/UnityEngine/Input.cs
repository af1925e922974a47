// Stand-in for the Unity engine: keyboard and mouse state fed by the host, and the OnMouse messages.
using System;
using System.Collections.Generic;
using System.Text;

namespace UnityEngine
{
	/// <summary>Keys and mouse as the host drives them; edges last one frame.</summary>
	public static class Input
	{
		static HashSet<KeyCode> held = new HashSet<KeyCode>(), down = new HashSet<KeyCode>(), up = new HashSet<KeyCode>();
		static List<KeyValuePair<KeyCode, bool>> pending = new List<KeyValuePair<KeyCode, bool>>(), later = new List<KeyValuePair<KeyCode, bool>>();
		internal static List<KeyCode> pressedOrder = new List<KeyCode>();
		static Dictionary<string, KeyCode> names;
		static Vector3 mouse;
		static string typed = "";
		static GameObject hover;

		public static bool GetKey(KeyCode key) { return held.Contains(key); }
		public static bool GetKeyDown(KeyCode key) { return down.Contains(key); }
		public static bool GetKeyUp(KeyCode key) { return up.Contains(key); }
		/// <summary>Keys by Unity's lower-case names: "a", "1", "space", "left", "left shift", "[1]", "enter", "mouse 0"...</summary>
		public static bool GetKey(string name) { return held.Contains(Parse(name)); }
		public static bool GetKeyDown(string name) { return down.Contains(Parse(name)); }
		public static bool GetKeyUp(string name) { return up.Contains(Parse(name)); }
		public static bool GetMouseButton(int button) { return held.Contains(KeyCode.Mouse0 + button); }
		public static bool GetMouseButtonDown(int button) { return down.Contains(KeyCode.Mouse0 + button); }
		public static bool GetMouseButtonUp(int button) { return up.Contains(KeyCode.Mouse0 + button); }
		/// <summary>Characters typed this frame ("\b" for backspace, "\n" for return).</summary>
		public static string inputString { get { return typed; } }
		/// <summary>Mouse position in pixels, origin at the bottom left.</summary>
		public static Vector3 mousePosition { get { return mouse; } }

		/// <summary>Unity's input name of a key, e.g. "left shift", "[2]", "mouse 0".</summary>
		internal static string Name(KeyCode k)
		{
			if (k >= KeyCode.Alpha0 && k <= KeyCode.Alpha9) return ((int)(k - KeyCode.Alpha0)).ToString();
			if (k >= KeyCode.Keypad0 && k <= KeyCode.Keypad9) return "[" + (int)(k - KeyCode.Keypad0) + "]";
			if (k >= KeyCode.Mouse0 && k <= KeyCode.Mouse2) return "mouse " + (int)(k - KeyCode.Mouse0);
			switch (k)
			{
				case KeyCode.KeypadEnter: return "enter";
				case KeyCode.UpArrow: return "up";
				case KeyCode.DownArrow: return "down";
				case KeyCode.LeftArrow: return "left";
				case KeyCode.RightArrow: return "right";
				case KeyCode.PageUp: return "page up";
				case KeyCode.PageDown: return "page down";
			}
			string s = k.ToString();
			foreach (string side in new[] { "Left", "Right" })
				if (s.StartsWith(side) && s.Length > side.Length)
					return (side + " " + s.Substring(side.Length).Replace("Control", "ctrl")).ToLowerInvariant();
			return s.ToLowerInvariant();
		}

		/// <summary>A key from Unity's input name or its KeyCode name ("A", "Space", "LeftArrow").</summary>
		internal static KeyCode Parse(string name)
		{
			KeyCode k;
			if (TryParse(name, out k))
				return k;
			throw new ArgumentException("Input Key named: " + name + " is unknown");
		}

		internal static bool TryParse(string name, out KeyCode key)
		{
			if (names == null)
			{
				names = new Dictionary<string, KeyCode>();
				foreach (KeyCode k in Enum.GetValues(typeof(KeyCode)))
					names[Name(k)] = k;
			}
			if (name != null && names.TryGetValue(name, out key))
				return true;
			// Falls back to KeyCode names, matched case-insensitively, so "LeftArrow" or
			// "leftshift" is accepted here, where Unity's string overloads throw ArgumentException
			// for a KeyCode name such as "LeftArrow".
			return Enum.TryParse(name, true, out key) && Enum.IsDefined(typeof(KeyCode), key);
		}

		internal static void Queue(KeyCode key, bool press, bool nextFrame)
		{
			(nextFrame ? later : pending).Add(new KeyValuePair<KeyCode, bool>(key, press));
		}

		internal static void MoveMouse(Vector2 position) { mouse = new Vector3(position.x, position.y, 0f); }

		/// <summary>Applies the host's queued presses and releases, then sends the OnMouse messages.</summary>
		internal static void BeginFrame()
		{
			down.Clear();
			up.Clear();
			pressedOrder.Clear();
			StringBuilder chars = new StringBuilder();
			foreach (KeyValuePair<KeyCode, bool> e in pending)
			{
				if (e.Value && held.Add(e.Key))
				{
					down.Add(e.Key);
					pressedOrder.Add(e.Key);
					char c = Character(e.Key);
					if (c != '\0')
						chars.Append(c);
				}
				else if (!e.Value && held.Remove(e.Key))
					up.Add(e.Key);
			}
			pending = later;
			later = new List<KeyValuePair<KeyCode, bool>>();
			typed = chars.ToString();
			MouseMessages();
		}

		/// <summary>The character a key types, '\0' for none.</summary>
		internal static char Character(KeyCode k)
		{
			// Shift changes only letters here: a shifted digit still types the digit, where
			// Unity's inputString holds whatever character the keyboard layout gives.
			bool shift = held.Contains(KeyCode.LeftShift) || held.Contains(KeyCode.RightShift);
			if (k >= KeyCode.A && k <= KeyCode.Z) return (char)((shift ? 'A' : 'a') + (k - KeyCode.A));
			if (k >= KeyCode.Alpha0 && k <= KeyCode.Alpha9) return (char)('0' + (k - KeyCode.Alpha0));
			if (k >= KeyCode.Keypad0 && k <= KeyCode.Keypad9) return (char)('0' + (k - KeyCode.Keypad0));
			if (k == KeyCode.Space) return ' ';
			if (k == KeyCode.Backspace) return '\b';
			if (k == KeyCode.Return || k == KeyCode.KeypadEnter) return '\n';
			return '\0';
		}

		/// <summary>
		/// Only OnMouseEnter, OnMouseExit and OnMouseDown are sent, from one ray through
		/// Camera.main; Unity also sends OnMouseOver, OnMouseDrag, OnMouseUp and OnMouseUpAsButton.
		/// </summary>
		static void MouseMessages()
		{
			GameObject hit = null;
			Camera cam = Camera.main;
			RaycastHit info;
			if (cam != null && Physics.Raycast(cam.ScreenPointToRay(mouse), out info, Mathf.Infinity) && info.collider != null)
				hit = info.collider.gameObject;
			if (hover != hit)
			{
				if (hover)
					hover.Send("OnMouseExit", null);
				hover = hit;
				if (hit)
					hit.Send("OnMouseEnter", null);
			}
			if (hit && down.Contains(KeyCode.Mouse0))
				hit.Send("OnMouseDown", null);
		}
	}
}
