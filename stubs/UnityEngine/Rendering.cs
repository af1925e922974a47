// Stand-in for the Unity engine: renderers, materials, shaders, textures and Graphics.Blit (recorded, nothing drawn).
using System.Collections.Generic;

namespace UnityEngine
{
	/// <summary>Draws its object with a material; bounds come from a collider on the object, else a unit cube of its transform.</summary>
	public class Renderer : Component
	{
		public bool enabled = true;
		[System.NonSerialized] Material own;

		/// <summary>This renderer's own material (a plain diffuse one, made on first use).</summary>
		public Material material
		{
			get
			{
				if (own == null)
					own = new Material(Shader.Find("Diffuse"));
				return own;
			}
			set { own = value; }
		}

		/// <summary>World-space box around what is drawn.</summary>
		public Bounds bounds
		{
			get
			{
				Collider c = GetComponent(typeof(Collider)) as Collider;
				if (c != null)
					return c.bounds;
				Vector3 s = transform.lossyScale;
				return new Bounds(transform.position, new Vector3(Mathf.Abs(s.x), Mathf.Abs(s.y), Mathf.Abs(s.z)));
			}
		}
	}

	/// <summary>Renderer of a plain mesh.</summary>
	public class MeshRenderer : Renderer { }

	/// <summary>A named shader; the stand-in supports every shader.</summary>
	public sealed class Shader : Object
	{
		static Dictionary<string, Shader> shaders = new Dictionary<string, Shader>();

		internal Shader() { }

		public static Shader Find(string name)
		{
			Shader s;
			if (!shaders.TryGetValue(name, out s))
			{
				s = new Shader();
				s.name = name;
				shaders[name] = s;
			}
			return s;
		}

		public bool isSupported { get { return !destroyed; } }
	}

	/// <summary>A shader with named property values.</summary>
	public class Material : Object
	{
		public Shader shader;
		Dictionary<string, object> values = new Dictionary<string, object>();

		public Material(Shader shader) { this.shader = shader; name = shader == null ? "" : shader.name; }

		/// <summary>The main colour (white until set).</summary>
		public Color color { get { object v; return values.TryGetValue("_Color", out v) ? (Color)v : Color.white; } set { values["_Color"] = value; } }
		public void SetFloat(string propertyName, float value) { values[propertyName] = value; }
		public void SetVector(string propertyName, Vector4 vector) { values[propertyName] = vector; }
		public void SetMatrix(string propertyName, Matrix4x4 matrix) { values[propertyName] = matrix; }

		/// <summary>"shader name _A=1.5 _B=(x, y, z, w) ...", the float and vector values in the order set.</summary>
		internal string Describe()
		{
			string text = shader == null ? name : shader.name;
			foreach (KeyValuePair<string, object> p in values)
				if (p.Value is float f)
					text += " " + p.Key + "=" + f.ToString("0.###", System.Globalization.CultureInfo.InvariantCulture);
				else if (p.Value is Vector4 v)
					text += string.Format(System.Globalization.CultureInfo.InvariantCulture, " {0}=({1:0.###}, {2:0.###}, {3:0.###}, {4:0.###})", p.Key, v.x, v.y, v.z, v.w);
			return text;
		}
	}

	/// <summary>Base of textures: a name and a size.</summary>
	public class Texture : Object
	{
		internal int w = 64, h = 64;
		public int width { get { return w; } }
		public int height { get { return h; } }
	}

	/// <summary>An image; art the game lacks is a blank 64 x 64 placeholder.</summary>
	public class Texture2D : Texture
	{
		internal Texture2D() { }
		public Texture2D(int width, int height) { w = width; h = height; }
	}

	/// <summary>An off-screen image a camera or Graphics.Blit draws into.</summary>
	public class RenderTexture : Texture
	{
		public RenderTexture(int width, int height, int depth) { w = width; h = height; }
	}

	/// <summary>Drawing calls; Blit records what it would draw (read by the host as Engine.blits).</summary>
	public static class Graphics
	{
		internal static List<string> frameBlits = new List<string>();

		public static void Blit(Texture source, RenderTexture dest, Material mat, int pass = -1)
		{
			frameBlits.Add((source == null ? "null" : source.name) + " -> " + (dest == null ? "screen" : dest.name) + (mat == null ? "" : " (" + mat.Describe() + ")"));
		}
	}
}
