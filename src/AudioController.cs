using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Plays the game's sounds by name. Lives across scenes.
/// </summary>
public class AudioController : MonoBehaviour, IStorable
{
	private static AudioController instance;

	public static AudioController get
	{
		get
		{
			if (instance == null) {
				GameObject go = new GameObject("AudioController");
				DontDestroyOnLoad(go);
				instance = go.AddComponent(typeof(AudioController)) as AudioController;
			}
			return instance;
		}
	}

	private AudioSource source;
	private Dictionary<string, AudioClip> clips = new Dictionary<string, AudioClip>();

	/// <summary>
	/// The volume of everything heard.
	/// </summary>
	public float masterVolume
	{
		get { return AudioListener.volume; }
		set { AudioListener.volume = value; }
	}

	void Awake()
	{
		instance = this;
		source = gameObject.AddComponent(typeof(AudioSource)) as AudioSource;
	}

	/// <summary>
	/// Plays the named sound once: a silent placeholder clip of that name, as there are no sound files.
	/// </summary>
	public void PlaySound(string name)
	{
		AudioClip clip;
		if (!clips.TryGetValue(name, out clip)) {
			clip = AudioClip.Create(name, 44100, 1, 44100, false);
			clips[name] = clip;
		}
		source.PlayOneShot(clip);
	}

	#region IStorable implementation
	public string storageID { get { return GetType().ToString(); } }

	public Hashtable storageData
	{
		get
		{
			Hashtable hashtable = new Hashtable();
			hashtable["masterVolume"] = masterVolume;
			return hashtable;
		}
		set { masterVolume = (float) value["masterVolume"]; }
	}

	/// <summary>
	/// Nothing saved keeps the volume.
	/// </summary>
	public Hashtable storageDataDefaults { get { return new Hashtable(); } }
	#endregion
}
