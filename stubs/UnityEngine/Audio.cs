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
		/// <summary>Plays the clip once over whatever plays.</summary>
		public void PlayOneShot(AudioClip clip)
		{
			if (clip != null)
				Engine.Heard(clip);
		}
	}

	/// <summary>The ears of the scene; volume scales everything heard.</summary>
	public class AudioListener : Behaviour
	{
		public static float volume = 1f;
	}
}
