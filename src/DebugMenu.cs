using System;
using UnityEngine;

/// <summary>
/// A developer menu, opened and closed with F12, that jumps to any scene.
/// </summary>
public class DebugMenu : MonoBehaviour
{
	private static DebugMenu instance;

	public static DebugMenu get
	{
		get
		{
			if (instance == null) {
				instance = FindObjectOfType(typeof(DebugMenu)) as DebugMenu;
			}
			return instance;
		}
	}

	public static bool exist { get { return instance != null; } }

	public bool isOpen;

	void Awake()
	{
		instance = this;
	}

	void Update()
	{
		if (Input.GetKeyDown(KeyCode.F12)) {
			isOpen = !isOpen;
		}
	}

	void OnGUI()
	{
		if (!isOpen) {
			return;
		}
		GUILayout.BeginArea(new Rect(10f, 10f, 200f, Screen.height - 20f), GUI.skin.box);
		GUILayout.Label(string.Format("{0}  time {1:0.0}  scale {2}", Application.loadedLevelName, Time.time, Time.timeScale));
		foreach (Scene scene in Enum.GetValues(typeof(Scene))) {
			if (GUILayout.Button(scene.ToString())) {
				isOpen = false;
				LevelLoader.get.Load(scene);
			}
		}
		if (GUILayout.Button("Close")) {
			isOpen = false;
		}
		GUILayout.EndArea();
	}
}
