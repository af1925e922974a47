using UnityEngine;

/// <summary>
/// Passes global signals (plain strings) to whoever listens. Lives across scenes.
/// </summary>
public class GameController : MonoBehaviour
{
	public delegate void SignalHandler(string signal);

	private static GameController instance;

	/// <summary>
	/// Gets and autoinitializes singleton object.
	/// </summary>
	public static GameController get
	{
		get
		{
			if (instance == null) {
				GameObject go = new GameObject("GameController");
				DontDestroyOnLoad(go);
				instance = go.AddComponent(typeof(GameController)) as GameController;
			}
			return instance;
		}
	}

	public static bool exist { get { return instance != null; } }

	/// <summary>
	/// Raised with every signal sent.
	/// </summary>
	public event SignalHandler signalEvent;

	/// <summary>
	/// The game starts here: the saved game is loaded before any scene reads it.
	/// </summary>
	void Awake()
	{
		instance = this;
		PlayerProfileController.Load();
	}

	public void SendSignal(string signal)
	{
		if (signalEvent != null) {
			signalEvent(signal);
		}
	}
}
