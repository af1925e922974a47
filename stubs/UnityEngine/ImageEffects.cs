// Stand-in for the Unity engine: the image-effect helpers the game's effects build on.
namespace UnityEngine
{
	/// <summary>Base of an image effect: makes its material from the shader field; turns itself off without a usable shader.</summary>
	[RequireComponent(typeof(Camera))]
	public class ImageEffectBase : MonoBehaviour
	{
		/// <summary>The effect's shader.</summary>
		public Shader shader;
		[System.NonSerialized] Material effectMaterial;

		protected virtual void Start()
		{
			if (!shader || !shader.isSupported)
				enabled = false;
		}

		/// <summary>The material made from shader on first use.</summary>
		protected Material material
		{
			get
			{
				if (effectMaterial == null)
				{
					effectMaterial = new Material(shader);
					effectMaterial.name = GetType().Name;
				}
				return effectMaterial;
			}
		}

		protected virtual void OnDisable()
		{
			if (effectMaterial)
				DestroyImmediate(effectMaterial);
			effectMaterial = null;
		}
	}

	/// <summary>Static helpers the image effects call from OnRenderImage.</summary>
	public static class ImageEffects
	{
		/// <summary>Draws source into destination through the material.</summary>
		public static void BlitWithMaterial(Material material, RenderTexture source, RenderTexture destination)
		{
			Graphics.Blit(source, destination, material);
		}

		/// <summary>Sets a distortion's rotation (degrees), center and radius (viewport units) on the material, then blits.</summary>
		public static void RenderDistortion(Material material, RenderTexture source, RenderTexture destination, float angle, Vector2 center, Vector2 radius)
		{
			material.SetMatrix("_RotationMatrix", Matrix4x4.TRS(Vector3.zero, Quaternion.Euler(0f, 0f, angle), Vector3.one));
			material.SetVector("_CenterRadius", new Vector4(center.x, center.y, radius.x, radius.y));
			material.SetFloat("_Angle", angle * Mathf.Deg2Rad);
			Graphics.Blit(source, destination, material);
		}
	}
}
