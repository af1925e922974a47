// Stand-in for the Unity engine: GUI styles, content, skins, fonts and their enums.
using System;

namespace UnityEngine
{
	public enum TextAnchor { UpperLeft, MiddleLeft, MiddleCenter, MiddleRight }
	public enum ScaleMode { StretchToFill, ScaleToFit }
	public enum ImagePosition { ImageLeft, ImageAbove, ImageOnly, TextOnly }

	/// <summary>A font asset; text is measured with a plain metric from its size.</summary>
	public class Font : Object
	{
		public Font() { }
	}

	/// <summary>Edge sizes of a rectangle (padding, margin, border).</summary>
	public class RectOffset
	{
		public int left, right, top, bottom;
		public RectOffset() { }
		public RectOffset(int left, int right, int top, int bottom) { this.left = left; this.right = right; this.top = top; this.bottom = bottom; }
		public int horizontal { get { return left + right; } }
		public int vertical { get { return top + bottom; } }
		internal RectOffset Copy() { return new RectOffset(left, right, top, bottom); }
	}

	/// <summary>Look of a style in one state.</summary>
	public class GUIStyleState
	{
		public Color textColor = Color.black;
		public Texture2D background;
		internal void CopyFrom(GUIStyleState o) { textColor = o.textColor; background = o.background; }
	}

	/// <summary>What a control shows: text, image and tooltip.</summary>
	public class GUIContent
	{
		public string text = "", tooltip = "";
		public Texture image;

		public GUIContent() { }
		public GUIContent(string text) : this(text, null, "") { }
		public GUIContent(string text, Texture image) : this(text, image, "") { }
		public GUIContent(string text, string tooltip) : this(text, null, tooltip) { }
		public GUIContent(Texture image, string tooltip) : this("", image, tooltip) { }
		public GUIContent(string text, Texture image, string tooltip) { this.text = text ?? ""; this.image = image; this.tooltip = tooltip ?? ""; }

		public static GUIContent none { get { return new GUIContent(); } }
	}

	/// <summary>How a control looks; sizes content with a plain text metric.</summary>
	public class GUIStyle
	{
		public string name = "";
		GUIStyleState normalState = new GUIStyleState(), hoverState = new GUIStyleState(), activeState = new GUIStyleState();
		public Font font;
		public TextAnchor alignment;
		public bool wordWrap, stretchWidth = true;
		public ImagePosition imagePosition;
		public RectOffset padding = new RectOffset();

		public GUIStyle() { }

		/// <summary>A copy of another style.</summary>
		public GUIStyle(GUIStyle other)
		{
			name = other.name;
			normalState.CopyFrom(other.normalState);
			hoverState.CopyFrom(other.hoverState);
			activeState.CopyFrom(other.activeState);
			font = other.font;
			alignment = other.alignment;
			wordWrap = other.wordWrap;
			stretchWidth = other.stretchWidth;
			imagePosition = other.imagePosition;
			padding = other.padding.Copy();
		}

		// Assigning a state copies its values, as Unity does.
		public GUIStyleState normal { get { return normalState; } set { normalState.CopyFrom(value); } }
		public GUIStyleState hover { get { return hoverState; } set { hoverState.CopyFrom(value); } }
		public GUIStyleState active { get { return activeState; } set { activeState.CopyFrom(value); } }

		static GUIStyle noneStyle;
		/// <summary>The empty style: no background, no padding.</summary>
		public static GUIStyle none { get { return noneStyle ?? (noneStyle = new GUIStyle { stretchWidth = false }); } }

		const float Size = 14f, LineHeight = 18f;

		Vector2 TextSize(string text)
		{
			if (string.IsNullOrEmpty(text))
				return Vector2.zero;
			string[] lines = text.Split('\n');
			int longest = 0;
			foreach (string l in lines)
				longest = Math.Max(longest, l.Length);
			return new Vector2(Mathf.Ceil(longest * Size * 0.5f), lines.Length * LineHeight);
		}

		/// <summary>Size of the content with padding, 7 pixels a character and 18 a line.</summary>
		public Vector2 CalcSize(GUIContent content)
		{
			Vector2 t = imagePosition == ImagePosition.ImageOnly ? Vector2.zero : TextSize(content.text);
			Vector2 i = content.image == null || imagePosition == ImagePosition.TextOnly ? Vector2.zero : new Vector2(content.image.width, content.image.height);
			Vector2 s = imagePosition == ImagePosition.ImageAbove
				? new Vector2(Mathf.Max(t.x, i.x), t.y + i.y)
				: new Vector2(t.x + i.x, Mathf.Max(t.y, i.y));
			return new Vector2(s.x + padding.horizontal, Mathf.Max(s.y, LineHeight) + padding.vertical);
		}

		public override string ToString() { return name; }
	}

	/// <summary>A set of GUI styles; the default one is made in code.</summary>
	public class GUISkin : Object
	{
		public Font font;
		public GUIStyle box = Make("box", 4), button = Make("button", 4), toggle = Make("toggle", 2), label = Make("label", 2),
			textField = Make("textfield", 3), window = Make("window", 8), horizontalSlider = Make("horizontalslider", 0);

		static GUIStyle Make(string name, int pad)
		{
			GUIStyle s = new GUIStyle { name = name, padding = new RectOffset(pad, pad, pad / 2, pad / 2) };
			s.normal.textColor = Color.white;
			return s;
		}
	}
}
