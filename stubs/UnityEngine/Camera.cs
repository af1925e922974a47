// Stand-in for the Unity engine: Camera, a perspective projection from its transform onto the screen.
using System.Collections.Generic;

namespace UnityEngine
{
	/// <summary>A full-screen perspective camera looking down its transform's forward axis; screen y grows upward.</summary>
	public class Camera : Behaviour
	{
		/// <summary>Vertical field of view in degrees.</summary>
		public float fieldOfView = 60f;
		public float nearClipPlane = 0.3f;
		[System.NonSerialized] RenderTexture image, effectImage;

		/// <summary>The enabled camera tagged MainCamera, else the first enabled camera.</summary>
		public static Camera main
		{
			get
			{
				List<Camera> all = All();
				Camera tagged = all.Find(c => c.gameObject.tag == "MainCamera");
				return tagged != null || all.Count == 0 ? tagged : all[0];
			}
		}

		static List<Camera> All()
		{
			List<Camera> list = new List<Camera>();
			foreach (GameObject go in Engine.objects.ToArray())
				if (!go.destroyed && !go.asset && go.activeInHierarchy)
					foreach (Component c in go.components)
						if (c is Camera cam && cam.enabled && !cam.destroyed)
							list.Add(cam);
			return list;
		}

		float tanHalf { get { return Mathf.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad); } }
		float aspect { get { return (float)Screen.width / Screen.height; } }

		/// <summary>World point to pixels; z is the distance in front of the camera (negative behind).</summary>
		public Vector3 WorldToScreenPoint(Vector3 position)
		{
			Vector3 l = Quaternion.Inverse(transform.rotation) * (position - transform.position);
			float z = Mathf.Abs(l.z) < 1e-6f ? 1e-6f : l.z;
			return new Vector3((l.x / (z * tanHalf * aspect) + 1f) * 0.5f * Screen.width, (l.y / (z * tanHalf) + 1f) * 0.5f * Screen.height, l.z);
		}

		/// <summary>The ray from the near plane through the pixel.</summary>
		public Ray ScreenPointToRay(Vector3 position)
		{
			Vector3 local = new Vector3((position.x / Screen.width * 2f - 1f) * tanHalf * aspect, (position.y / Screen.height * 2f - 1f) * tanHalf, 1f);
			Vector3 d = transform.rotation * local;
			return new Ray(transform.position + d * nearClipPlane, d);
		}

		/// <summary>Each enabled camera runs the OnRenderImage effects on its object, each effect's output feeding the next.</summary>
		internal static void RenderAll()
		{
			Graphics.frameBlits.Clear();
			foreach (Camera cam in All())
			{
				if (!cam || !cam.enabled)
					continue;
				if (cam.image == null)
				{
					cam.image = new RenderTexture(Screen.width, Screen.height, 24);
					cam.image.name = cam.name;
					cam.effectImage = new RenderTexture(Screen.width, Screen.height, 24);
					cam.effectImage.name = cam.name + " effect";
				}
				RenderTexture src = cam.image, dst = cam.effectImage;
				foreach (MonoBehaviour b in cam.GetComponents<MonoBehaviour>())
					if (b.enabled && Engine.Alive(b) && Engine.Call(b, "OnRenderImage", src, dst))
					{
						RenderTexture t = src;
						src = dst;
						dst = t;
					}
			}
		}
	}
}
