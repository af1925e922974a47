using UnityEngine;

/// <summary>
/// A titled window in the middle of the screen, shown as a GUI block by GUIController.ShowWindow.
/// </summary>
public abstract class GUIWindow
{
	public string title;

	/// <summary>
	/// The block showing the window; set by ShowWindow.
	/// </summary>
	public GUIController.GUIBlock block;

	protected GUIWindow(string title)
	{
		this.title = title;
	}

	public void Draw(GUIController.GUIBlock me)
	{
		Rect area = GUIUtilities.CenterScreenRect(new Rect(0, 0, 400.0f, 200.0f), CameraController.get.screenRect);
		GUILayout.BeginArea(area, GUI.skin.window);
		GUILayout.Label(title);
		DrawContents();
		GUILayout.EndArea();
	}

	/// <summary>
	/// Draws what is inside the window.
	/// </summary>
	protected abstract void DrawContents();

	/// <summary>
	/// Closes the window at once.
	/// </summary>
	protected void Close()
	{
		GUIController.get.CloseBlock(block, 0.0f);
	}
}
