// Stand-in for the Unity engine: Time, driven by the fixed frame step of Engine.
namespace UnityEngine
{
	/// <summary>Game time: scaled by timeScale; realtimeSinceStartup is unscaled.</summary>
	public static class Time
	{
		internal static double elapsed, realElapsed;
		internal static float frameDelta = Engine.deltaTime;

		/// <summary>Scaled seconds since start, as of the start of this frame.</summary>
		public static float time { get { return (float)elapsed; } }
		/// <summary>Scaled seconds of this frame (fixedDeltaTime inside FixedUpdate).</summary>
		public static float deltaTime { get { return Engine.inFixed ? fixedDeltaTime : frameDelta; } }
		public static float fixedDeltaTime = Engine.deltaTime;
		/// <summary>Game speed; 0 pauses FixedUpdate, physics and scaled time.</summary>
		public static float timeScale = 1f;
		/// <summary>Unscaled seconds since start.</summary>
		public static float realtimeSinceStartup { get { return (float)realElapsed; } }
		public static int frameCount { get; internal set; }
	}
}
