using UnityEngine;

public class BlurScript : PostEffectBase {
	public float blurSize = 1.0f;
	
	// Called by camera to apply image effect
	void OnRenderImage (RenderTexture source, RenderTexture destination) {
		_Material.SetFloat("_BlurSize", blurSize);
		
		Graphics.Blit(source,destination,_Material);
	}
}
