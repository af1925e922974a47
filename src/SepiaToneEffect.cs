using UnityEngine;

[ExecuteInEditMode]
[AddComponentMenu ("Image Effects/Sepia Tone")]
public class SepiaToneEffect : ImageEffectBase
{
	// Called by camera to apply image effect
	void OnRenderImage (RenderTexture source, RenderTexture destination)
	{
		// Renders source into destination through the effect material, once per camera frame.
		ImageEffects.BlitWithMaterial(material, source, destination);
	}
}
