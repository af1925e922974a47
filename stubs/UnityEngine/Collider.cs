// Stand-in for the Unity engine: colliders (sphere, box) as plain geometry for Physics.
namespace UnityEngine
{
	/// <summary>A shape in world space: a sphere (c, r) or a box (c, rotation q, half size h).</summary>
	internal struct Shape
	{
		public bool box;
		public Vector3 c, h;
		public float r;
		public Quaternion q;
	}

	/// <summary>Base of all colliders.</summary>
	public class Collider : Component
	{
		/// <summary>Whether the collider takes part in physics.</summary>
		public bool enabled = true;
		/// <summary>A trigger reports OnTriggerEnter and never pushes anything.</summary>
		public bool isTrigger;

		public Rigidbody attachedRigidbody { get { return go == null ? null : go.GetComponentInParent(typeof(Rigidbody)) as Rigidbody; } }

		internal virtual Shape shape { get { Shape s = new Shape(); s.c = transform.position; s.q = Quaternion.identity; return s; } }

		internal bool live { get { return enabled && !destroyed && go != null && !go.asset && go.activeInHierarchy; } }

		/// <summary>World-space bounding box.</summary>
		public Bounds bounds { get { return Physics.ShapeBounds(shape); } }

		/// <summary>Casts a ray against this collider only.</summary>
		public bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance)
		{
			return Physics.Cast(this, ray, maxDistance, out hitInfo);
		}
	}

	/// <summary>A sphere around a local center; the radius grows with the largest scale axis.</summary>
	public class SphereCollider : Collider
	{
		public Vector3 center;
		public float radius = 0.5f;

		internal override Shape shape
		{
			get
			{
				Vector3 l = transform.lossyScale;
				Shape s = new Shape();
				s.c = transform.TransformPoint(center);
				s.q = Quaternion.identity;
				s.r = radius * Mathf.Max(Mathf.Abs(l.x), Mathf.Max(Mathf.Abs(l.y), Mathf.Abs(l.z)));
				return s;
			}
		}
	}

	/// <summary>An oriented box around a local center.</summary>
	public class BoxCollider : Collider
	{
		public Vector3 center;
		public Vector3 size = Vector3.one;

		internal override Shape shape
		{
			get
			{
				Vector3 l = transform.lossyScale;
				Shape s = new Shape();
				s.box = true;
				s.c = transform.TransformPoint(center);
				s.q = transform.rotation;
				s.h = new Vector3(Mathf.Abs(size.x * l.x), Mathf.Abs(size.y * l.y), Mathf.Abs(size.z * l.z)) * 0.5f;
				return s;
			}
		}
	}
}
