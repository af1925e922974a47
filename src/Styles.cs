using UnityEngine;

/// <summary>
/// The game's own GUI styles, made from the current skin on first use (inside OnGUI).
/// </summary>
public class Styles
{
	private static Styles instance;

	public static Styles get
	{
		get
		{
			if (instance == null) {
				instance = new Styles();
			}
			return instance;
		}
	}

	/// <summary>A button showing just its image.</summary>
	public GUIStyle iconButton;
	public GUIStyle defaultButton;
	/// <summary>Small square stat buttons.</summary>
	public GUIStyle plus;
	public GUIStyle minus;
	/// <summary>A thin line drawn with a box.</summary>
	public GUIStyle seperatorLine;
	public GUIStyle framedBox;

	Styles()
	{
		iconButton = Make(GUI.skin.button, "iconButton");
		defaultButton = Make(GUI.skin.button, "defaultButton");
		plus = Make(GUI.skin.button, "plus");
		plus.normal.background = AssetController.get.GetTexture2DByName("Plus");
		minus = Make(GUI.skin.button, "minus");
		minus.normal.background = AssetController.get.GetTexture2DByName("Minus");
		seperatorLine = Make(GUI.skin.box, "seperatorLine");
		framedBox = Make(GUI.skin.box, "framedBox");
	}

	static GUIStyle Make(GUIStyle from, string name)
	{
		GUIStyle style = new GUIStyle(from);
		style.name = name;
		style.alignment = TextAnchor.MiddleCenter;
		return style;
	}
}
