// Stand-in for the Unity engine: Debug, printing to stderr.
namespace UnityEngine
{
	/// <summary>Console output (stderr).</summary>
	public static class Debug
	{
		public static void Log(object message) { System.Console.Error.WriteLine("Log: " + message); }
		public static void Log(object message, Object context) { Log(message); }
		public static void LogWarning(object message) { System.Console.Error.WriteLine("Warning: " + message); }
		public static void LogError(object message) { System.Console.Error.WriteLine("Error: " + message); }
	}
}
