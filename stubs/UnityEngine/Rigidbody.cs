// Stand-in for the Unity engine: Rigidbody, moved by Physics.Simulate.
namespace UnityEngine
{
	/// <summary>How AddForce applies its vector: as a force on the mass.</summary>
	public enum ForceMode { Force = 0 }

	/// <summary>A body moved by forces, gravity and contacts; kinematic bodies only follow their transform.</summary>
	public class Rigidbody : Component
	{
		public bool isKinematic;
		public bool useGravity = true;
		public float mass = 1f;
		public float drag;
		public float angularDrag = 0.05f;
		Vector3 v, w, force;
		bool sleeping;
		int slowSteps;

		public Vector3 velocity { get { return v; } set { v = value; WakeUp(); } }
		public Vector3 angularVelocity { get { return w; } set { w = value; WakeUp(); } }

		public void AddForce(Vector3 force, ForceMode mode = ForceMode.Force)
		{
			if (force == Vector3.zero)
				return;
			this.force += force / Mathf.Max(mass, 1e-4f);
			WakeUp();
		}

		/// <summary>Stops the body until a force or a new velocity wakes it.</summary>
		public void Sleep()
		{
			sleeping = true;
			v = w = force = Vector3.zero;
		}

		public void WakeUp() { sleeping = false; slowSteps = 0; }
		public bool IsSleeping() { return sleeping; }

		internal bool dynamic { get { return !isKinematic && !destroyed && go != null && go.activeInHierarchy; } }

		/// <summary>One physics step: forces, gravity, drag, then motion; rests after half a second at crawling speed.</summary>
		internal void Step(float dt)
		{
			if (!dynamic || sleeping)
			{
				force = Vector3.zero;
				return;
			}
			slowSteps = v.sqrMagnitude < 0.02f && w.sqrMagnitude < 0.02f ? slowSteps + 1 : 0;
			if (slowSteps >= 25)
			{
				Sleep();
				return;
			}
			v += force * dt;
			if (useGravity)
				v += Physics.gravity * dt;
			force = Vector3.zero;
			v *= Mathf.Clamp01(1f - drag * dt);
			w *= Mathf.Clamp01(1f - angularDrag * dt);
			transform.position += v * dt;
			float angle = w.magnitude * dt * Mathf.Rad2Deg;
			if (angle > 1e-4f)
				transform.rotation = Quaternion.AngleAxis(angle, w.normalized) * transform.rotation;
		}

		/// <summary>Contact response: removes the approaching normal speed (bouncing it back by e); friction slows sliding and spin.</summary>
		internal void Bounce(Vector3 n, float e)
		{
			float vn = Vector3.Dot(v, n);
			if (vn >= 0f || sleeping)
				return;
			if (vn > -1f)
				e = 0f;
			Vector3 tangent = v - n * vn;
			float t = tangent.magnitude, loss = Physics.friction * -vn;
			v = (t > loss ? tangent * (1f - loss / t) : Vector3.zero) - n * vn * e;
			w *= 0.9f;
		}
	}
}
