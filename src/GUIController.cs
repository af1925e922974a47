using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Draws the open GUI blocks of the scene, fading them in and out. A block that waits for the
/// user is modal: the blocks under it are drawn disabled and input is not free.
/// </summary>
public class GUIController : MonoBehaviour
{
	public delegate void DrawCustomBlock(GUIBlock block);

	public delegate void ProcessInputHandler();

	/// <summary>
	/// An open piece of GUI, drawn every GUI pass by its delegate.
	/// </summary>
	public class GUIBlock
	{
		public DrawCustomBlock draw;
		public bool waitForUser;
		/// <summary>Opacity, 0 to 1.</summary>
		public float alpha;
		/// <summary>Alpha change per second; negative while closing.</summary>
		public float fadeSpeed;
		public bool closing { get { return fadeSpeed < 0.0f; } }
	}

	private static GUIController instance;

	public static GUIController get
	{
		get
		{
			if (instance == null) {
				instance = new GameObject("GUIController").AddComponent(typeof(GUIController)) as GUIController;
			}
			return instance;
		}
	}

	public static bool exist { get { return instance != null; } }

	/// <summary>
	/// Seconds a block takes to fade when no time is given.
	/// </summary>
	public float defaultFadeTime = 0.25f;

	/// <summary>
	/// Raised every frame while input is free, i.e. no block waits for the user.
	/// </summary>
	public event ProcessInputHandler processInput;

	/// <summary>
	/// The tooltip of the GUI control under the mouse in the last GUI pass, or "".
	/// </summary>
	public string lastTooltip { get; set; }

	private List<GUIBlock> blocks = new List<GUIBlock>();
	private float lastRealtime;

	/// <summary>
	/// True while an open block waits for the user.
	/// </summary>
	public bool waitingForUser
	{
		get
		{
			foreach (GUIBlock block in blocks) {
				if (block.waitForUser && !block.closing) {
					return true;
				}
			}
			return false;
		}
	}

	void Awake()
	{
		instance = this;
		lastTooltip = "";
		lastRealtime = Time.realtimeSinceStartup;
	}

	public GUIBlock ShowBlock(DrawCustomBlock draw)
	{
		return ShowBlock(draw, defaultFadeTime, false);
	}

	public GUIBlock ShowBlock(DrawCustomBlock draw, float fadeTime)
	{
		return ShowBlock(draw, fadeTime, false);
	}

	public GUIBlock ShowBlock(DrawCustomBlock draw, bool waitForUser)
	{
		return ShowBlock(draw, defaultFadeTime, waitForUser);
	}

	public GUIBlock ShowBlock(DrawCustomBlock draw, float fadeTime, bool waitForUser)
	{
		GUIBlock block = new GUIBlock();
		block.draw = draw;
		block.waitForUser = waitForUser;
		block.alpha = fadeTime > 0.0f ? 0.0f : 1.0f;
		block.fadeSpeed = fadeTime > 0.0f ? 1.0f / fadeTime : 0.0f;
		blocks.Add(block);
		return block;
	}

	public void CloseBlock(GUIBlock block)
	{
		CloseBlock(block, defaultFadeTime);
	}

	/// <summary>
	/// Fades the block out over fadeTime seconds (at once for 0); null or closed blocks are ignored.
	/// </summary>
	public void CloseBlock(GUIBlock block, float fadeTime)
	{
		if (block == null || !blocks.Contains(block)) {
			return;
		}
		if (fadeTime > 0.0f) {
			block.fadeSpeed = -1.0f / fadeTime;
		} else {
			blocks.Remove(block);
		}
	}

	/// <summary>
	/// Opens the window as a block; the window closes it itself.
	/// </summary>
	public void ShowWindow(GUIWindow window, bool waitForUser)
	{
		window.block = ShowBlock(window.Draw, waitForUser);
	}

	/// <summary>
	/// Shows a message the user must answer with one of the options.
	/// </summary>
	public void ShowNotification(string text, string title, Notification.Option[] options)
	{
		ShowWindow(new Notification(text, title, options), true);
	}

	void Update()
	{
		float now = Time.realtimeSinceStartup;
		float delta = now - lastRealtime;
		lastRealtime = now;
		foreach (GUIBlock block in blocks.ToArray()) {
			block.alpha += block.fadeSpeed * delta;
			if (block.alpha >= 1.0f) {
				block.alpha = 1.0f;
				block.fadeSpeed = 0.0f;
			} else if (block.alpha <= 0.0f && block.closing) {
				blocks.Remove(block);
			}
		}

		if (!waitingForUser && processInput != null) {
			processInput();
		}
	}

	void LateUpdate()
	{
		lastTooltip = "";
	}

	void OnGUI()
	{
		GUIBlock[] open = blocks.ToArray();
		int modal = -1;
		for (int i = 0; i < open.Length; i++) {
			if (open[i].waitForUser && !open[i].closing) {
				modal = i;
			}
		}

		Color backup = GUI.color;
		for (int i = 0; i < open.Length; i++) {
			GUI.enabled = i >= modal && !open[i].closing;
			GUI.color = new Color(backup.r, backup.g, backup.b, backup.a * open[i].alpha);
			open[i].draw(open[i]);
		}
		GUI.enabled = true;
		GUI.color = backup;
		if (GUI.tooltip != "") {
			lastTooltip = GUI.tooltip;
		}

		if (lastTooltip != "") {
			Vector2 mouse = new Vector2(Input.mousePosition.x, Screen.height - Input.mousePosition.y);
			GUI.Box(new Rect(mouse.x + 16.0f, mouse.y + 16.0f, 240.0f, 40.0f), lastTooltip);
		}
	}
}
