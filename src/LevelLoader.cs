using System.Collections;
using UnityEngine;

/// <summary>
/// Loads scenes: the screen fades out, the level loads, and the new scene fades in. Lives across
/// scenes.
/// </summary>
public class LevelLoader : MonoBehaviour
{
	private static LevelLoader instance;

	public static LevelLoader get
	{
		get
		{
			if (instance == null) {
				GameObject go = new GameObject("LevelLoader");
				DontDestroyOnLoad(go);
				instance = go.AddComponent(typeof(LevelLoader)) as LevelLoader;
			}
			return instance;
		}
	}

	/// <summary>
	/// Seconds of each fade, real time.
	/// </summary>
	public float fadeTime = 0.5f;

	/// <summary>
	/// True from Load until the new scene has faded in.
	/// </summary>
	public bool isFading { get; private set; }

	void Awake()
	{
		instance = this;
	}

	public void Load(Scene scene)
	{
		Load(scene.ToString());
	}

	/// <summary>
	/// Loads the named level; ignored while another load is under way.
	/// </summary>
	public void Load(string level)
	{
		if (!isFading) {
			isFading = true;
			StartCoroutine(FadeAndLoad(level));
		}
	}

	IEnumerator FadeAndLoad(string level)
	{
		yield return StartCoroutine(Fade(0.0f, 1.0f));
		Application.LoadLevel(level);
		// The level is loaded at the end of this frame.
		yield return 0;
		yield return StartCoroutine(Fade(1.0f, 0.0f));
		isFading = false;
	}

	IEnumerator Fade(float from, float to)
	{
		float start = Time.realtimeSinceStartup;
		float t = 0.0f;
		while (t < 1.0f) {
			t = Mathf.Clamp01((Time.realtimeSinceStartup - start) / fadeTime);
			CameraController.get.fade = Mathf.Lerp(from, to, t);
			yield return 0;
		}
	}
}
