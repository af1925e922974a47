// Stand-in for the Unity engine: Physics (plain contacts, raycasts, overlap tests) and its result types.
using System.Collections.Generic;

namespace UnityEngine
{
	/// <summary>What a raycast hit.</summary>
	public struct RaycastHit
	{
		public Vector3 point, normal;
		public float distance;
		internal Collider col;

		public Collider collider { get { return col; } }
	}

	/// <summary>One point of a contact; normal points from the other collider toward this one.</summary>
	public struct ContactPoint
	{
		public Vector3 point, normal;
		public Collider thisCollider;
	}

	/// <summary>What OnCollisionEnter receives: the other collider and the contact.</summary>
	public class Collision
	{
		public Collider collider { get; internal set; }
		public Transform transform { get { return collider.transform; } }
		public GameObject gameObject { get { return collider.gameObject; } }
		public ContactPoint[] contacts { get; internal set; }
	}

	/// <summary>Plain physics: rigidbody motion, contact push-out and bounce, enter messages, ray and overlap queries.</summary>
	public static class Physics
	{
		public const int IgnoreRaycastLayer = 1 << 2;
		public const int DefaultRaycastLayers = ~IgnoreRaycastLayer;
		public const int AllLayers = -1;
		public static Vector3 gravity = new Vector3(0f, -9.81f, 0f);
		internal const float restitution = 0.5f, friction = 0.4f, skin = 0.01f;
		static HashSet<long> ignored = new HashSet<long>(), touching = new HashSet<long>();

		static long Key(Object a, Object b)
		{
			long x = a.GetInstanceID(), y = b.GetInstanceID();
			return x < y ? (x << 32) | (uint)y : (y << 32) | (uint)x;
		}

		/// <summary>Stops contacts between the two colliders.</summary>
		public static void IgnoreCollision(Collider collider1, Collider collider2) { ignored.Add(Key(collider1, collider2)); }

		static List<Collider> Live()
		{
			List<Collider> list = new List<Collider>();
			foreach (GameObject go in Engine.objects.ToArray())
				if (!go.destroyed && go.activeInHierarchy)
					foreach (Component c in go.components)
						if (c is Collider col && col.live)
							list.Add(col);
			return list;
		}

		/// <summary>One step: moves dynamic bodies, separates touching pairs, then sends OnTriggerEnter/OnCollisionEnter for new pairs.</summary>
		internal static void Simulate(float dt)
		{
			foreach (GameObject go in Engine.objects.ToArray())
				if (!go.destroyed && go.activeInHierarchy)
					foreach (Component c in go.components.ToArray())
						if (c is Rigidbody rb)
							rb.Step(dt);
			List<Collider> cols = Live();
			int n = cols.Count;
			Shape[] shapes = new Shape[n];
			Rigidbody[] bodies = new Rigidbody[n];
			for (int i = 0; i < n; i++)
			{
				shapes[i] = cols[i].shape;
				bodies[i] = cols[i].attachedRigidbody;
			}
			HashSet<long> now = new HashSet<long>();
			List<Collision> enters = new List<Collision>();
			List<Collider> triggers = new List<Collider>();
			for (int i = 0; i < n; i++)
				for (int j = i + 1; j < n; j++)
				{
					Collider a = cols[i], b = cols[j];
					Rigidbody ra = bodies[i], rb = bodies[j];
					if ((ra == null && rb == null) || (ra != null && ra == rb) || a.gameObject == b.gameObject)
						continue;
					bool trigger = a.isTrigger || b.isTrigger;
					bool da = ra != null && ra.dynamic, db = rb != null && rb.dynamic;
					if (!trigger && !da && !db)
						continue;
					long key = Key(a, b);
					Vector3 normal, point;
					float depth;
					if (ignored.Contains(key) || !Touch(shapes[i], shapes[j], out normal, out depth, out point))
						continue;
					now.Add(key);
					if (!trigger)
					{
						float move = Mathf.Max(depth, 0f) * (da && db ? 0.5f : 1f);
						if (da)
							Push(ra, normal * move, normal, cols, shapes, bodies);
						if (db)
							Push(rb, -normal * move, -normal, cols, shapes, bodies);
					}
					if (touching.Contains(key))
						continue;
					if (trigger)
					{
						triggers.Add(a);
						triggers.Add(b);
						continue;
					}
					enters.Add(Hit(a, b, point, normal));
					enters.Add(Hit(b, a, point, -normal));
				}
			touching = now;
			for (int i = 0; i < triggers.Count; i += 2)
			{
				Send(triggers[i], "OnTriggerEnter", triggers[i + 1]);
				Send(triggers[i + 1], "OnTriggerEnter", triggers[i]);
			}
			foreach (Collision c in enters)
				Send(c.contacts[0].thisCollider, "OnCollisionEnter", c);
		}

		static void Push(Rigidbody body, Vector3 move, Vector3 normal, List<Collider> cols, Shape[] shapes, Rigidbody[] bodies)
		{
			body.transform.position += move;
			body.Bounce(normal, restitution);
			for (int k = 0; k < cols.Count; k++)
				if (bodies[k] == body)
					shapes[k] = cols[k].shape;
		}

		static Collision Hit(Collider self, Collider other, Vector3 point, Vector3 normal)
		{
			ContactPoint cp = new ContactPoint();
			cp.point = point;
			cp.normal = normal;
			cp.thisCollider = self;
			Collision c = new Collision();
			c.collider = other;
			c.contacts = new ContactPoint[] { cp };
			return c;
		}

		static void Send(Collider to, string message, object arg)
		{
			if (!to || !to.gameObject.activeInHierarchy)
				return;
			to.gameObject.Send(message, arg);
			Rigidbody rb = to.attachedRigidbody;
			if (rb != null && rb.gameObject != to.gameObject)
				rb.gameObject.Send(message, arg);
		}

		/// <summary>Whether two shapes touch (within skin); normal points from b toward a, depth is the overlap.</summary>
		internal static bool Touch(Shape a, Shape b, out Vector3 normal, out float depth, out Vector3 point)
		{
			if (a.box && b.box)
			{
				Bounds ba = ShapeBounds(a), bb = ShapeBounds(b);
				float[] d = A(ba.center - bb.center), o = A(ba.extents + bb.extents), n = new float[3];
				depth = float.MaxValue;
				int axis = 0;
				for (int i = 0; i < 3; i++)
					if (o[i] - Mathf.Abs(d[i]) < depth)
					{
						depth = o[i] - Mathf.Abs(d[i]);
						axis = i;
					}
				n[axis] = d[axis] >= 0f ? 1f : -1f;
				normal = V(n);
				point = (Vector3.Max(ba.min, bb.min) + Vector3.Min(ba.max, bb.max)) * 0.5f;
				return depth >= -skin;
			}
			if (a.box)
			{
				bool hit = Touch(b, a, out normal, out depth, out point);
				normal = -normal;
				return hit;
			}
			if (!b.box)
			{
				Vector3 d = a.c - b.c;
				float dist = d.magnitude;
				normal = dist > 1e-6f ? d / dist : Vector3.up;
				depth = a.r + b.r - dist;
				point = b.c + normal * b.r;
				return depth >= -skin;
			}
			Vector3 lv = Quaternion.Inverse(b.q) * (a.c - b.c), cv = Vector3.Max(-b.h, Vector3.Min(b.h, lv)), off = lv - cv;
			if (off.sqrMagnitude < 1e-12f)
			{
				float[] l = A(lv), h = A(b.h), c = A(cv), nl = new float[3];
				int axis = 0;
				for (int i = 1; i < 3; i++)
					if (h[i] - Mathf.Abs(l[i]) < h[axis] - Mathf.Abs(l[axis]))
						axis = i;
				nl[axis] = l[axis] >= 0f ? 1f : -1f;
				depth = a.r + h[axis] - Mathf.Abs(l[axis]);
				c[axis] = h[axis] * nl[axis];
				normal = b.q * V(nl);
				point = b.c + b.q * V(c);
			}
			else
			{
				depth = a.r - off.magnitude;
				normal = b.q * off.normalized;
				point = b.c + b.q * cv;
			}
			return depth >= -skin;
		}

		static float[] A(Vector3 v) { return new float[] { v.x, v.y, v.z }; }
		static Vector3 V(float[] a) { return new Vector3(a[0], a[1], a[2]); }

		internal static Bounds ShapeBounds(Shape s)
		{
			if (!s.box)
				return new Bounds(s.c, Vector3.one * (2f * s.r));
			Vector3 x = s.q * new Vector3(s.h.x, 0f, 0f), y = s.q * new Vector3(0f, s.h.y, 0f), z = s.q * new Vector3(0f, 0f, s.h.z);
			Vector3 e = new Vector3(Mathf.Abs(x.x) + Mathf.Abs(y.x) + Mathf.Abs(z.x), Mathf.Abs(x.y) + Mathf.Abs(y.y) + Mathf.Abs(z.y), Mathf.Abs(x.z) + Mathf.Abs(y.z) + Mathf.Abs(z.z));
			return new Bounds(s.c, e * 2f);
		}

		/// <summary>Ray against one collider; a ray starting inside a shape does not hit it.</summary>
		internal static bool Cast(Collider col, Ray ray, float maxDistance, out RaycastHit hit)
		{
			hit = new RaycastHit();
			Shape s = col.shape;
			Vector3 o = ray.origin, d = ray.direction.normalized, normal;
			float t;
			if (s.box)
			{
				Quaternion inv = Quaternion.Inverse(s.q);
				float[] lo = A(inv * (o - s.c)), ld = A(inv * d), h = A(s.h), nl = new float[3];
				float far = float.MaxValue;
				int axis = -1;
				t = float.MinValue;
				for (int i = 0; i < 3; i++)
				{
					if (Mathf.Abs(ld[i]) < 1e-8f)
					{
						if (Mathf.Abs(lo[i]) > h[i])
							return false;
						continue;
					}
					float t1 = (-h[i] - lo[i]) / ld[i], t2 = (h[i] - lo[i]) / ld[i];
					if (Mathf.Min(t1, t2) > t)
					{
						t = Mathf.Min(t1, t2);
						axis = i;
					}
					far = Mathf.Min(far, Mathf.Max(t1, t2));
				}
				if (axis < 0 || t > far || t < 0f)
					return false;
				nl[axis] = ld[axis] > 0f ? -1f : 1f;
				normal = s.q * V(nl);
			}
			else
			{
				Vector3 oc = o - s.c;
				float b = Vector3.Dot(oc, d), cc = oc.sqrMagnitude - s.r * s.r, disc = b * b - cc;
				t = -b - Mathf.Sqrt(Mathf.Max(disc, 0f));
				if (cc <= 0f || disc < 0f || t < 0f)
					return false;
				normal = (o + d * t - s.c).normalized;
			}
			if (t > maxDistance)
				return false;
			hit.point = o + d * t;
			hit.normal = normal;
			hit.distance = t;
			hit.col = col;
			return true;
		}

		/// <summary>Every collider in the mask the ray hits within maxDistance, in no set order.</summary>
		public static RaycastHit[] RaycastAll(Ray ray, float maxDistance = Mathf.Infinity, int layerMask = DefaultRaycastLayers)
		{
			List<RaycastHit> hits = new List<RaycastHit>();
			RaycastHit hit;
			foreach (Collider c in Live())
				if ((layerMask & (1 << c.gameObject.layer)) != 0 && Cast(c, ray, maxDistance, out hit))
					hits.Add(hit);
			return hits.ToArray();
		}

		/// <summary>The nearest hit of the ray.</summary>
		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance = Mathf.Infinity, int layerMask = DefaultRaycastLayers)
		{
			hitInfo = new RaycastHit();
			bool any = false;
			foreach (RaycastHit h in RaycastAll(ray, maxDistance, layerMask))
				if (!any || h.distance < hitInfo.distance)
				{
					hitInfo = h;
					any = true;
				}
			return any;
		}

		public static bool Raycast(Vector3 origin, Vector3 direction, float maxDistance = Mathf.Infinity, int layerMask = DefaultRaycastLayers)
		{
			return RaycastAll(new Ray(origin, direction), maxDistance, layerMask).Length > 0;
		}

		/// <summary>Colliders in the mask that overlap the sphere.</summary>
		public static Collider[] OverlapSphere(Vector3 position, float radius, int layerMask = AllLayers)
		{
			List<Collider> found = new List<Collider>();
			Shape s = new Shape();
			s.c = position;
			s.r = radius;
			s.q = Quaternion.identity;
			Vector3 n, p;
			float depth;
			foreach (Collider c in Live())
				if ((layerMask & (1 << c.gameObject.layer)) != 0 && Touch(s, c.shape, out n, out depth, out p) && depth >= 0f)
					found.Add(c);
			return found.ToArray();
		}
	}
}
