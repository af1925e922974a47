// Stand-in for the Unity engine: audio that records what played (nothing is heard).
namespace UnityEngine
{
	/// <summary>A sound; the stand-in's clips are silent.</summary>
	public sealed class AudioClip : Object
	{
		internal AudioClip() { }

		/// <summary>A silent clip named name.</summary>
		public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
		{
			AudioClip c = new AudioClip();
			c.name = name;
			return c;
		}
	}

	/// <summary>Plays clips; every play is added to Engine.sounds.</summary>
	public class AudioSource : Behaviour
	{
		public float volume = 1f;

		/// <summary>Plays the clip once over whatever plays, at volume times volumeScale.</summary>
		public void PlayOneShot(AudioClip clip, float volumeScale = 1f)
		{
			if (clip != null)
				Engine.Heard(clip, volume * volumeScale);
		}
	}

	/// <summary>The ears of the scene; volume scales everything heard.</summary>
	public class AudioListener : Behaviour
	{
		static float masterVolume = 1f;

		public static float volume { get { return masterVolume; } set { masterVolume = Mathf.Clamp01(value); } }
	}
}
