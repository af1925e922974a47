using UnityEngine;

/// <summary>
/// The base of the mini games: whether a match is playing, and the pause screen that Escape
/// opens while playing, from where the player goes on or forfeits.
/// </summary>
public abstract class MiniGame : MonoBehaviour
{
	protected bool _playing;
	bool _paused;
	float timeScaleBeforePause = 1f;
	GUIController.GUIBlock pauseBlock;

	public bool playing
	{
		get { return _playing; }
		protected set { _playing = value; }
	}

	public bool paused
	{
		get { return _paused; }
	}

	/// <summary>
	/// Name of the texture on the pause screen's continue button.
	/// </summary>
	public abstract string continueButtonTexture { get; }

	/// <summary>
	/// Ends the match at once, as a loss for the player.
	/// </summary>
	public abstract void ForceEndGame();

	// LateUpdate, since the subclasses' own Update hides a base one.
	void LateUpdate()
	{
		if (Input.GetKeyDown(KeyCode.Escape)) {
			if (paused)
				Continue();
			else if (playing)
				Pause();
		}
	}

	void Pause()
	{
		_paused = true;
		timeScaleBeforePause = Time.timeScale;
		Time.timeScale = 0f;
		pauseBlock = GUIController.get.ShowBlock(DrawPauseScreen, 0f, true);
	}

	void Continue()
	{
		GUIController.get.CloseBlock(pauseBlock, 0f);
		pauseBlock = null;
		Time.timeScale = timeScaleBeforePause;
		_paused = false;
	}

	void DrawPauseScreen(GUIController.GUIBlock block)
	{
		GUILayout.BeginArea(CameraController.get.screenRect);
		GUIUtilities.BeginCenter();
		GUILayout.BeginVertical(GUI.skin.window);

		GUIUtilities.HorizontalCentered(GUIElementType.LABEL, Local.STR["Paused"]);
		GUILayout.BeginHorizontal();
		GUILayout.FlexibleSpace();
		if (GUIUtilities.Button(new GUIContent(AssetController.get.GetTexture2DByName(continueButtonTexture), Local.STR["Continue"]), Styles.get.iconButton)) {
			Continue();
		}
		GUILayout.Space(20f);
		if (GUIUtilities.Button(new GUIContent(AssetController.get.GetTexture2DByName("Exit"), Local.STR["Forfeit"]), Styles.get.iconButton)) {
			Continue();
			ForceEndGame();
		}
		GUILayout.FlexibleSpace();
		GUILayout.EndHorizontal();

		GUILayout.EndVertical();
		GUIUtilities.EndCenter();
		GUILayout.EndArea();
	}
}
