/*
 * Applies a full-screen ripple to the camera image. The base class builds a material from the
 * assigned shader the first time it is needed. The subclass sends the wave parameters to that
 * material every frame, then blits source to destination through it. OnEnable resets the origin to
 * the screen centre and the start time, so the wave restarts whenever the component is enabled.
 */
using UnityEngine;

[ExecuteInEditMode]
[RequireComponent(typeof(Camera))]
public class PostEffectBase : MonoBehaviour {
	public Shader shader;
	private Material _material;

	public Material _Material
	{
		get
		{
			// The material is built once, on first access; if the shader is missing or unsupported
			// this stays null and creation is retried on each later access.
			if(_material == null)
			{
				_material = GenerateMaterial(shader);
			}
			return _material;
		}

	}
	protected Material GenerateMaterial(Shader shader)
	{
		if (shader == null)
		{
			return null;
		}
		if (!shader.isSupported)
		{
			return null;
		}

		Material m = new Material(shader);
		m.hideFlags = HideFlags.DontSave;
		if (m)
		{
			return m;
		}
		return null;
	}

	void OnDestroy()
	{
		if (_material)
		{
			DestroyImmediate(_material);
		}
	}
}

public class WaterWaveScript : PostEffectBase {
	float waveStartTime;
	public float distanceFactor = 60;
	public float timeFactor =- 30;
	public float totalFactor = 1;
	public float waveWidth =0.3f;
	public float waveSpeed = 0.3f;
	private Vector4 startPos = new Vector4(0.5f, 0.5f, 0, 0);
	
	// Called by camera to apply image effect
	void OnRenderImage (RenderTexture source, RenderTexture destination) {
		// The wave radius grows linearly from the enable time; e.g. 2 seconds after enable at
		// speed 0.3 the front sits 0.6 from the origin.
		float curWaveDis = (Time.time - waveStartTime) * waveSpeed;
		
		_Material.SetFloat("_distanceFactor", distanceFactor);
		_Material.SetFloat("_timeFactor", timeFactor);
		_Material.SetFloat("_totalFactor", totalFactor);
		_Material.SetFloat("_waveWidth", waveWidth);
		_Material.SetFloat("_curWaveDis", curWaveDis);
		_Material.SetVector("_startPos", startPos);
		
		Graphics.Blit(source,destination,_Material); 
											
	}
	
	void OnEnable()
	{
		startPos = new Vector4(0.5f, 0.5f, 0, 0);
		waveStartTime = Time.time; 	
	}
	
	void Update () 
	{

	}
}
