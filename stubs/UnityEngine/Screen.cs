// Stand-in for the Unity engine: Screen, a fixed 1024x768 window.
namespace UnityEngine
{
	/// <summary>The game window: 1024 x 768.</summary>
	public static class Screen
	{
		public static int width { get { return 1024; } }
		public static int height { get { return 768; } }
		/// <summary>Whether the system mouse cursor is shown.</summary>
		public static bool showCursor { get; set; } = true;
	}
}
