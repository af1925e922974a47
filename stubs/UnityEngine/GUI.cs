// Stand-in for the Unity engine: immediate-mode GUI that records what each frame draws.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;

namespace UnityEngine
{
	/// <summary>GUI controls with explicit rects; every call is recorded for the host's screen print.</summary>
	public static class GUI
	{
		/// <summary>One recorded control.</summary>
		internal class Control
		{
			public string kind, text, tooltip, image, style, name, value, key, tint;
			public bool enabled;
			public int occ;
			public Rect rect;
			public List<string> labels;
		}

		/// <summary>A host request (click, type, slide) for the next GUI pass.</summary>
		internal class Action
		{
			public string kind, match, text;
			public float value;
		}

		static GUISkin defaultSkin, currentSkin;
		static List<Control> record = new List<Control>(), last = new List<Control>();
		static Dictionary<string, int> seen = new Dictionary<string, int>();
		static List<string> labelsSinceSlider = new List<string>();
		static Stack<Vector2> origins = new Stack<Vector2>();
		internal static Vector2 origin;
		internal static Queue<Action> actions = new Queue<Action>();
		static Action act;
		static bool actDone;
		static string targetKey;
		static int targetOcc;
		static string nextName, focusName;
		static Dictionary<MonoBehaviour, int> depths = new Dictionary<MonoBehaviour, int>();

		public static Color color = Color.white, contentColor = Color.white;
		public static bool enabled = true;
		/// <summary>Draw order of the calling script: lower depth is drawn later, on top.</summary>
		public static int depth;
		public static Matrix4x4 matrix = Matrix4x4.identity;
		/// <summary>Tooltip of the control under the mouse (or the one the host clicks).</summary>
		public static string tooltip = "";

		public static GUISkin skin
		{
			get { return currentSkin ?? (currentSkin = DefaultSkin); }
			set { currentSkin = value ?? DefaultSkin; }
		}

		static GUISkin DefaultSkin { get { return defaultSkin ?? (defaultSkin = new GUISkin { name = "GameSkin" }); } }

		public static void Label(Rect position, string text) { Label(position, text, skin.label); }
		public static void Label(Rect position, string text, GUIStyle style) { Add("label", position, new GUIContent(text), style); }

		public static void Box(Rect position, string text) { Box(position, new GUIContent(text), skin.box); }
		public static void Box(Rect position, GUIContent content) { Box(position, content, skin.box); }
		public static void Box(Rect position, GUIContent content, GUIStyle style) { Add("box", position, content, style); }

		/// <summary>
		/// Returns true only when the host's ClickGui action lands on this control. Mouse presses
		/// queued through Input never press it, unlike Unity, where releasing the mouse over a
		/// button returns true.
		/// </summary>
		public static bool Button(Rect position, GUIContent content, GUIStyle style) { return Acts(Add("button", position, content, style)); }

		public static float HorizontalSlider(Rect position, float value, float leftValue, float rightValue, GUIStyle slider, GUIStyle thumb)
		{
			// The thumb style is ignored here, while Unity draws the slider's thumb with it.
			return DoSlider(position, value, leftValue, rightValue, slider);
		}

		public static void DrawTexture(Rect position, Texture image) { DrawTexture(position, image, ScaleMode.StretchToFill, true); }

		/// <summary>Records `[texture] name WxH`.</summary>
		public static void DrawTexture(Rect position, Texture image, ScaleMode scaleMode, bool alphaBlend)
		{
			if (image == null)
			{
				Debug.LogError("DrawTexture: texture is null");
				return;
			}
			Control c = Add("texture", position, GUIContent.none, GUIStyle.none);
			c.text = (image.name + " " + Mathf.RoundToInt(position.width) + "x" + Mathf.RoundToInt(position.height)).Trim();
		}

		/// <summary>Starts a clip group: rects inside are relative to its top left.</summary>
		public static void BeginGroup(Rect position) { PushOrigin(position.position); }
		public static void EndGroup() { PopOrigin(); }

		/// <summary>Names the next control (for FocusControl and the host's TypeText).</summary>
		public static void SetNextControlName(string name) { nextName = name; }
		public static void FocusControl(string name) { focusName = name; }

		internal static void PushOrigin(Vector2 offset)
		{
			origins.Push(origin);
			origin += offset;
		}

		internal static void PopOrigin()
		{
			if (origins.Count > 0)
				origin = origins.Pop();
			else
				Debug.LogError("You are popping more GUIClips than you are pushing. Make sure they are balanced");
		}

		/// <summary>The mouse in the current GUI space (top-left origin, through GUI.matrix).</summary>
		internal static Vector2 Mouse
		{
			get
			{
				Vector3 m = Input.mousePosition;
				Vector3 p = matrix.inverse.MultiplyPoint3x4(new Vector3(m.x, Screen.height - m.y, 0f));
				return new Vector2(p.x, p.y);
			}
		}

		static string Show(string s) { return (s ?? "").Trim().Replace("\r", "").Replace("\n", " / "); }

		/// <summary>Records a control; sets the tooltip when the mouse is over it.</summary>
		internal static Control Add(string kind, Rect position, GUIContent content, GUIStyle style)
		{
			content = content ?? GUIContent.none;
			Control c = new Control
			{
				kind = kind, text = Show(content.text), tooltip = Show(content.tooltip),
				image = content.image != null ? content.image.name : "", style = style != null ? style.name : "",
				name = nextName ?? "", enabled = enabled,
				tint = contentColor.Equals(Color.white) ? "" : " (tint " + F(contentColor.r) + " " + F(contentColor.g) + " " + F(contentColor.b) + ")",
				rect = new Rect(position.x + origin.x, position.y + origin.y, position.width, position.height)
			};
			nextName = null;
			c.key = kind == "field" ? kind + "|" + c.name : kind == "slider" ? kind
				: kind + "|" + c.text + "|" + c.tooltip + "|" + c.image + "|" + c.style;
			int n;
			seen.TryGetValue(c.key, out n);
			seen[c.key] = (c.occ = n) + 1;
			if (kind == "slider")
			{
				c.labels = labelsSinceSlider;
				labelsSinceSlider = new List<string>();
			}
			else if (kind == "label" || kind == "box")
				labelsSinceSlider.Add(c.text);
			if (c.tooltip != "" && c.rect.Contains(Mouse))
				tooltip = c.tooltip;
			record.Add(c);
			return c;
		}

		/// <summary>Whether the host's pending action falls on this control (once a frame).</summary>
		internal static bool Acts(Control c)
		{
			if (act == null || actDone || !c.enabled)
				return false;
			if (targetKey != null ? c.key != targetKey || c.occ != targetOcc : Level(c, act) == 0)
				return false;
			actDone = true;
			if (c.tooltip != "")
				tooltip = c.tooltip;
			return true;
		}

		internal static bool DoToggle(Rect position, bool value, GUIContent content, GUIStyle style)
		{
			Control c = Add("toggle", position, content, style);
			if (Acts(c))
				value = !value;
			c.kind = value ? "toggle on" : "toggle off";
			return value;
		}

		internal static string DoTextField(Rect position, string text, GUIStyle style)
		{
			Control c = Add("field", position, new GUIContent(text), style);
			text = text ?? "";
			if (Acts(c))
			{
				text = act.text;
				focusName = c.name;
			}
			else if (c.enabled && c.name != "" && c.name == focusName && Input.inputString != "")
			{
				// Typed keys reach only a field whose name equals focusName, which is set by
				// FocusControl or by a TypeText action on that field. An unnamed field never takes
				// typing here, whereas in Unity clicking any text field gives it keyboard focus.
				foreach (char ch in Input.inputString)
					if (ch == '\b')
						text = text.Length > 0 ? text.Substring(0, text.Length - 1) : text;
					else if (ch != '\n')
						text += ch;
			}
			c.text = Show(text);
			return text;
		}

		internal static float DoSlider(Rect position, float value, float min, float max, GUIStyle style)
		{
			Control c = Add("slider", position, GUIContent.none, style);
			if (Acts(c))
				value = act.value;
			value = min < max ? Mathf.Clamp(value, min, max) : Mathf.Clamp(value, max, min);
			c.value = F(value) + " in " + F(min) + ".." + F(max);
			return value;
		}

		static string F(float f) { return Math.Round(f, 3).ToString(CultureInfo.InvariantCulture); }

		static bool Eligible(Control c, Action a)
		{
			switch (a.kind)
			{
				case "click": return c.kind == "button" || c.kind.StartsWith("toggle");
				case "type": return c.kind == "field";
				default: return c.kind == "slider";
			}
		}

		/// <summary>2 for an exact match, 1 for a case-insensitive contains, 0 for none.</summary>
		static int Level(Control c, Action a)
		{
			if (!c.enabled || !Eligible(c, a))
				return 0;
			string m = a.match.Trim();
			int index;
			if (m == "")
				return a.kind == "type" ? 2 : 0;
			if (a.kind == "slide" && int.TryParse(m, out index))
				return c.occ == index - 1 ? 2 : 0;
			IEnumerable<string> names = a.kind == "click" ? new[] { c.text, c.tooltip, c.image, c.style }
				: a.kind == "type" ? new[] { c.text, c.name } : (IEnumerable<string>)c.labels;
			int level = 0;
			foreach (string s in names)
				if (s == m)
					return 2;
				else if (s.IndexOf(m, StringComparison.OrdinalIgnoreCase) >= 0)
					level = 1;
			return level;
		}

		/// <summary>Resets the frame's record and takes the next host action.</summary>
		internal static void BeginFrame()
		{
			record = new List<Control>();
			seen.Clear();
			labelsSinceSlider = new List<string>();
			tooltip = "";
			act = actions.Count > 0 ? actions.Dequeue() : null;
			actDone = false;
			targetKey = null;
			if (act != null)
			{
				Control best = null;
				foreach (Control c in last)
				{
					int l = Level(c, act);
					if (l == 2 || (l == 1 && best == null))
						best = c;
					if (l == 2)
						break;
				}
				if (best != null)
				{
					targetKey = best.key;
					targetOcc = best.occ;
				}
			}
			// Each frame builds a single event, and EndFrame runs every OnGUI once with it. The
			// event is KeyDown for the first keyboard key in pressedOrder, otherwise MouseDown if
			// a mouse button was pressed, otherwise Repaint. Unity instead calls OnGUI for a
			// Layout and a Repaint event and once more for each input event.
			Event e = new Event { type = EventType.Repaint };
			foreach (KeyCode k in Input.pressedOrder)
			{
				if (k < KeyCode.Mouse0)
				{
					e.type = EventType.KeyDown;
					e.keyCode = k;
					break;
				}
				if (e.type == EventType.Repaint)
					e.type = EventType.MouseDown;
			}
			Event.current = e;
		}

		/// <summary>Per-OnGUI resets, as Unity makes before each script's OnGUI.</summary>
		static void BeginOnGUI()
		{
			origins.Clear();
			origin = Vector2.zero;
			GUILayoutUtility.Reset();
			matrix = Matrix4x4.identity;
			color = contentColor = Color.white;
			enabled = true;
			depth = 0;
			currentSkin = null;
		}

		/// <summary>Runs OnGUI on every started, enabled behaviour (by depth, highest first) and keeps the record.</summary>
		internal static void EndFrame()
		{
			List<MonoBehaviour> list = new List<MonoBehaviour>();
			foreach (MonoBehaviour b in Engine.Behaviours)
				if (b.started)
					list.Add(b);
			List<MonoBehaviour> order = new List<MonoBehaviour>(list);
			order.Sort((a, b) => { int d = Depth(b).CompareTo(Depth(a)); return d != 0 ? d : list.IndexOf(a).CompareTo(list.IndexOf(b)); });
			Dictionary<MonoBehaviour, int> nextDepths = new Dictionary<MonoBehaviour, int>();
			foreach (MonoBehaviour b in order)
			{
				if (!Engine.Alive(b) || !b.enabled)
					continue;
				BeginOnGUI();
				if (Engine.Call(b, "OnGUI") && depth != 0)
					nextDepths[b] = depth;
			}
			depths = nextDepths;
			BeginOnGUI();
			if (act != null && !actDone)
				Console.Error.WriteLine("GUI: no enabled control matches " + act.kind + " '" + act.match + "'");
			act = null;
			last = record;
			Event.current = null;
		}

		static int Depth(MonoBehaviour b)
		{
			int d;
			return depths.TryGetValue(b, out d) ? d : 0;
		}

		/// <summary>The last frame's controls, one a line.</summary>
		internal static string Print()
		{
			StringBuilder sb = new StringBuilder();
			foreach (Control c in last)
			{
				bool blank = c.text == "" && c.image == "" && c.tooltip == "";
				if (blank && (c.kind == "label" || c.kind == "box"))
					continue;
				sb.Append('[').Append(c.kind);
				if (c.value != null)
					sb.Append(' ').Append(c.value);
				sb.Append(']');
				if (c.text != "")
					sb.Append(' ').Append(c.text);
				if (c.tooltip != "")
					sb.Append(" (tooltip: ").Append(c.tooltip).Append(')');
				if (c.image != "")
					sb.Append(" (image: ").Append(c.image).Append(')');
				if (c.name != "")
					sb.Append(" (name: ").Append(c.name).Append(')');
				if (blank && c.kind == "button" && c.style != "")
					sb.Append(" (style: ").Append(c.style).Append(')');
				if (!c.enabled)
					sb.Append(" (disabled)");
				sb.Append(c.tint);
				sb.Append('\n');
			}
			return sb.ToString();
		}
	}

	/// <summary>GUI matrix helpers.</summary>
	public static class GUIUtility
	{
		/// <summary>Scales GUI.matrix around a point of the current group.</summary>
		public static void ScaleAroundPivot(Vector2 scale, Vector2 pivotPoint)
		{
			Around(pivotPoint, Matrix4x4.TRS(Vector3.zero, Quaternion.identity, new Vector3(scale.x, scale.y, 1f)));
		}

		/// <summary>Rotates GUI.matrix by angle degrees around a point of the current group.</summary>
		public static void RotateAroundPivot(float angle, Vector2 pivotPoint)
		{
			Around(pivotPoint, Matrix4x4.TRS(Vector3.zero, Quaternion.Euler(0f, 0f, angle), Vector3.one));
		}

		static void Around(Vector2 pivot, Matrix4x4 m)
		{
			Vector3 p = new Vector3(pivot.x + GUI.origin.x, pivot.y + GUI.origin.y, 0f);
			GUI.matrix = Matrix4x4.TRS(p, Quaternion.identity, Vector3.one) * m * Matrix4x4.TRS(-p, Quaternion.identity, Vector3.one) * GUI.matrix;
		}
	}
}
