// Stand-in for the Unity engine: Application, scene loading and host-set flags.
namespace UnityEngine
{
	/// <summary>Scene loading, run mode and paths.</summary>
	public static class Application
	{
		internal static string levelName = "";

		/// <summary>Destroys every object not kept by DontDestroyOnLoad and builds the named scene (at the end of the frame).</summary>
		public static void LoadLevel(string name) { Engine.LoadLevel(name); }

		public static string loadedLevelName { get { return levelName; } }

		/// <summary>False unless the host sets it.</summary>
		public static bool isEditor { get; set; }
		public static bool isPlaying { get { return true; } }

		/// <summary>Where saves go; by default ./save under the current directory.</summary>
		public static string persistentDataPath { get; set; } = System.IO.Path.GetFullPath("save");
	}
}
