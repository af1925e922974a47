// Stand-in for the Unity engine: the host's record of sounds, particle bursts and blits.
using System.Collections.Generic;

namespace UnityEngine
{
	public static partial class Engine
	{
		/// <summary>Every sound played, oldest first: "clip name (volume v)", v is AudioListener.volume.</summary>
		public static readonly List<string> sounds = new List<string>();
		/// <summary>Every particle burst, oldest first: "emitter name: count".</summary>
		public static readonly List<string> bursts = new List<string>();

		/// <summary>The last rendered frame's image-effect blits: "source -> destination (shader _Param=value ...)".</summary>
		public static string[] blits { get { return Graphics.frameBlits.ToArray(); } }

		internal static void Heard(AudioClip clip)
		{
			sounds.Add(string.Format(System.Globalization.CultureInfo.InvariantCulture, "{0} (volume {1:0.##})", clip.name, AudioListener.volume));
		}
	}
}
