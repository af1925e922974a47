// Stand-in for the Unity engine: automatic GUI layout, placed with a plain stacking layout.
using System.Collections.Generic;

namespace UnityEngine
{
	/// <summary>A size or stretch hint for a layout control.</summary>
	public sealed class GUILayoutOption
	{
		internal enum Kind { Width, Height, MinWidth, ExpandWidth }
		internal Kind kind;
		internal float value;
		internal GUILayoutOption(Kind kind, float value) { this.kind = kind; this.value = value; }
	}

	/// <summary>Controls placed one after another in horizontal and vertical groups.</summary>
	public static class GUILayout
	{
		public static GUILayoutOption Width(float width) { return new GUILayoutOption(GUILayoutOption.Kind.Width, width); }
		public static GUILayoutOption Height(float height) { return new GUILayoutOption(GUILayoutOption.Kind.Height, height); }
		public static GUILayoutOption MinWidth(float minWidth) { return new GUILayoutOption(GUILayoutOption.Kind.MinWidth, minWidth); }
		public static GUILayoutOption ExpandWidth(bool expand) { return new GUILayoutOption(GUILayoutOption.Kind.ExpandWidth, expand ? 1 : 0); }

		public static void Label(string text, params GUILayoutOption[] options) { Label(new GUIContent(text), GUI.skin.label, options); }
		public static void Label(string text, GUIStyle style, params GUILayoutOption[] options) { Label(new GUIContent(text), style, options); }
		public static void Label(GUIContent content, GUIStyle style, params GUILayoutOption[] options)
		{
			GUI.Add("label", GUILayoutUtility.GetRect(content, style, options), content, style);
		}

		public static void Box(string text, GUIStyle style, params GUILayoutOption[] options) { Box(new GUIContent(text), style, options); }
		public static void Box(GUIContent content, GUIStyle style, params GUILayoutOption[] options)
		{
			GUI.Add("box", GUILayoutUtility.GetRect(content, style, options), content, style);
		}

		public static bool Button(string text, params GUILayoutOption[] options) { return Button(new GUIContent(text), GUI.skin.button, options); }
		public static bool Button(GUIContent content, GUIStyle style, params GUILayoutOption[] options)
		{
			return GUI.Button(GUILayoutUtility.GetRect(content, style, options), content, style);
		}

		public static bool Toggle(bool value, string text, params GUILayoutOption[] options)
		{
			GUIContent content = new GUIContent(text);
			return GUI.DoToggle(GUILayoutUtility.GetRect(content, GUI.skin.toggle, options), value, content, GUI.skin.toggle);
		}

		public static string TextField(string text, params GUILayoutOption[] options)
		{
			return GUI.DoTextField(GUILayoutUtility.GetRect(new GUIContent(text), GUI.skin.textField, options), text, GUI.skin.textField);
		}

		public static float HorizontalSlider(float value, float leftValue, float rightValue, params GUILayoutOption[] options)
		{
			GUIStyle style = GUI.skin.horizontalSlider;
			Rect r = GUILayoutUtility.Place(new Vector2(100f, 12f), style, options);
			return GUI.DoSlider(r, value, leftValue, rightValue, style);
		}

		public static void Space(float pixels) { GUILayoutUtility.Space(pixels); }

		/// <summary>Takes up the free room; the plain layout gives it none.</summary>
		public static void FlexibleSpace() { GUILayoutUtility.Space(0f); }

		public static void BeginHorizontal(params GUILayoutOption[] options) { GUILayoutUtility.Begin(true, GUIStyle.none, options); }
		public static void BeginHorizontal(GUIStyle style, params GUILayoutOption[] options) { GUILayoutUtility.Begin(true, style, options); }
		public static void EndHorizontal() { GUILayoutUtility.End(); }
		public static void BeginVertical(params GUILayoutOption[] options) { GUILayoutUtility.Begin(false, GUIStyle.none, options); }
		public static void BeginVertical(GUIStyle style, params GUILayoutOption[] options) { GUILayoutUtility.Begin(false, style, options); }
		public static void EndVertical() { GUILayoutUtility.End(); }

		/// <summary>A layout area at a fixed rect of the current group.</summary>
		public static void BeginArea(Rect screenRect) { BeginArea(screenRect, GUIStyle.none); }
		public static void BeginArea(Rect screenRect, GUIStyle style) { GUILayoutUtility.BeginArea(screenRect, style); }
		public static void EndArea() { GUILayoutUtility.EndArea(); }

		/// <summary>A scrolled vertical group; the position comes back unchanged (the host does not scroll).</summary>
		public static Vector2 BeginScrollView(Vector2 scrollPosition, params GUILayoutOption[] options)
		{
			GUILayoutUtility.BeginScroll(scrollPosition);
			return scrollPosition;
		}

		public static void EndScrollView() { GUILayoutUtility.EndArea(); }
	}

	/// <summary>The layout state: a stack of groups, each stacking its controls.</summary>
	public static class GUILayoutUtility
	{
		const float spacing = 4f;

		class Group
		{
			public float x0, y0, cx, cy, w, h, width;
			public bool horizontal, area, scroll;
			public RectOffset padding;
		}

		static Stack<Group> groups = new Stack<Group>();
		static Group top = new Group();

		internal static void Reset()
		{
			groups.Clear();
			top = new Group { width = Screen.width, padding = new RectOffset() };
		}

		/// <summary>Reserves a rect for the content in the current group (relative to the area).</summary>
		public static Rect GetRect(GUIContent content, GUIStyle style, params GUILayoutOption[] options)
		{
			return Place(style.CalcSize(content), style, options);
		}

		internal static Rect Place(Vector2 size, GUIStyle style, GUILayoutOption[] options)
		{
			bool stretch = style.stretchWidth;
			bool fixedW = false;
			foreach (GUILayoutOption o in options)
				switch (o.kind)
				{
					case GUILayoutOption.Kind.Width: size.x = o.value; fixedW = true; break;
					case GUILayoutOption.Kind.Height: size.y = o.value; break;
					case GUILayoutOption.Kind.MinWidth: size.x = Mathf.Max(size.x, o.value); break;
					case GUILayoutOption.Kind.ExpandWidth: stretch = o.value != 0; break;
				}
			// Stretching fills only a vertical group's width, because rects are placed at once
			// with no layout pass. In a horizontal group, expanding controls keep their own size,
			// unlike Unity, which shares the group's free width among them.
			if (stretch && !fixedW && !top.horizontal && top.width > 0)
				size.x = Mathf.Max(size.x, top.width - top.padding.horizontal);
			Rect r = new Rect(top.x0 + top.cx, top.y0 + top.cy, size.x, size.y);
			Advance(size);
			return r;
		}

		static void Advance(Vector2 size)
		{
			if (top.horizontal)
			{
				top.cx += size.x + spacing;
				top.h = Mathf.Max(top.h, size.y);
			}
			else
			{
				top.cy += size.y + spacing;
				top.w = Mathf.Max(top.w, size.x);
			}
		}

		internal static void Space(float pixels)
		{
			if (top.horizontal)
				top.cx += pixels;
			else
				top.cy += pixels;
		}

		internal static void Begin(bool horizontal, GUIStyle style, GUILayoutOption[] options)
		{
			float width = top.horizontal ? 0f : top.width - top.padding.horizontal;
			foreach (GUILayoutOption o in options)
				if (o.kind == GUILayoutOption.Kind.Width)
					width = o.value;
			RectOffset pad = style.padding;
			Push(new Group { x0 = top.x0 + top.cx + pad.left, y0 = top.y0 + top.cy + pad.top, width = width, horizontal = horizontal, padding = pad });
		}

		internal static void End()
		{
			if (groups.Count == 0 || top.area)
			{
				Debug.LogError("GUI Error: You are pushing more GUIClips than you are popping. Make sure they are balanced");
				return;
			}
			Group g = top;
			top = groups.Pop();
			Vector2 size = g.horizontal ? new Vector2(g.cx, g.h) : new Vector2(g.w, g.cy);
			size += new Vector2(g.padding.horizontal, g.padding.vertical);
			if (g.width > 0 && !top.horizontal)
				size.x = Mathf.Max(size.x, g.width);
			Advance(size);
		}

		static void Push(Group g)
		{
			groups.Push(top);
			top = g;
		}

		internal static void BeginArea(Rect r, GUIStyle style)
		{
			GUI.PushOrigin(r.position);
			Push(new Group { x0 = style.padding.left, y0 = style.padding.top, width = r.width, area = true, padding = style.padding });
		}

		internal static void BeginScroll(Vector2 scroll)
		{
			float width = top.horizontal ? 0f : top.width - top.padding.horizontal;
			GUI.PushOrigin(new Vector2(top.x0 + top.cx - scroll.x, top.y0 + top.cy - scroll.y));
			Push(new Group { width = width, area = true, scroll = true, padding = new RectOffset() });
		}

		/// <summary>Closes an area or a scroll view; a scroll view takes room in its parent.</summary>
		internal static void EndArea()
		{
			if (groups.Count == 0 || !top.area)
			{
				Debug.LogError("GUI Error: EndArea or EndScrollView without a matching Begin");
				return;
			}
			Group g = top;
			top = groups.Pop();
			GUI.PopOrigin();
			if (g.scroll)
				Advance(new Vector2(g.w, g.cy));
		}
	}
}
