// Stand-in for the Unity engine: Rect, a 2D rectangle (GUI y runs downward).
namespace UnityEngine
{
	/// <summary>A rectangle by position and size.</summary>
	public struct Rect
	{
		public float x, y, width, height;

		public Rect(float x, float y, float width, float height) { this.x = x; this.y = y; this.width = width; this.height = height; }

		public Vector2 position { get { return new Vector2(x, y); } }

		/// <summary>Whether the point is inside (min edges in, max edges out).</summary>
		public bool Contains(Vector2 point) { return point.x >= x && point.x < x + width && point.y >= y && point.y < y + height; }
	}
}
