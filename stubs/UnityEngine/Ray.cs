// Stand-in for the Unity engine: Ray.
namespace UnityEngine
{
	/// <summary>A half line: origin and unit direction.</summary>
	public struct Ray
	{
		Vector3 rayOrigin, rayDirection;

		public Ray(Vector3 origin, Vector3 direction) { rayOrigin = origin; rayDirection = direction.normalized; }

		public Vector3 origin { get { return rayOrigin; } set { rayOrigin = value; } }
		public Vector3 direction { get { return rayDirection; } set { rayDirection = value.normalized; } }
	}
}
