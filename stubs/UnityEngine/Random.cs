// Stand-in for the Unity engine: Random, from one seed the host sets.
namespace UnityEngine
{
	/// <summary>Seeded pseudo random numbers.</summary>
	public static class Random
	{
		static System.Random rng = new System.Random(0);
		static int currentSeed;

		public static int seed
		{
			get { return currentSeed; }
			set { currentSeed = value; rng = new System.Random(value); }
		}

		/// <summary>0..1 inclusive.</summary>
		public static float value { get { return (float)(rng.Next(0, 16777217) / 16777216.0); } }

		/// <summary>min..max inclusive.</summary>
		public static float Range(float min, float max) { return min + (max - min) * value; }

		/// <summary>min..max-1 (min when max &lt;= min).</summary>
		public static int Range(int min, int max) { return max <= min ? min : rng.Next(min, max); }

		public static Vector3 onUnitSphere
		{
			get
			{
				float z = Range(-1f, 1f), a = Range(0f, 2f * Mathf.PI), r = Mathf.Sqrt(1f - z * z);
				return new Vector3(r * Mathf.Cos(a), r * Mathf.Sin(a), z);
			}
		}

	}
}
