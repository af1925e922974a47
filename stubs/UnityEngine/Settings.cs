// Stand-in for the Unity engine: QualitySettings and Gizmos.
namespace UnityEngine
{
	/// <summary>The quality levels, Fastest (0) to Fantastic (5).</summary>
	public static class QualitySettings
	{
		static int level = 3;

		public static int GetQualityLevel() { return level; }

		public static void SetQualityLevel(int index) { level = Mathf.Clamp(index, 0, 5); }
	}

	/// <summary>Editor-only drawing: at run time calls are only counted.</summary>
	public static class Gizmos
	{
		public static Color color = Color.white;
		internal static int drawn;

		public static void DrawSphere(Vector3 center, float radius) { drawn++; }
		public static void DrawWireSphere(Vector3 center, float radius) { drawn++; }
	}
}
