using UnityEngine;

/// <summary>
/// Drives the scene's camera: keeps a sphere of interest in view from an azimuth, and draws the
/// screen fade. Lives on the main camera of each scene.
/// </summary>
public class CameraController : MonoBehaviour
{
	private static CameraController instance;

	/// <summary>
	/// The controller on the scene's main camera.
	/// </summary>
	public static CameraController get
	{
		get
		{
			if (instance == null) {
				instance = Camera.main.gameObject.AddComponent(typeof(CameraController)) as CameraController;
			}
			return instance;
		}
	}

	/// <summary>
	/// The camera the player looks through.
	/// </summary>
	public static Camera main { get { return get.closeCamera; } }

	public Camera closeCamera { get; private set; }

	/// <summary>
	/// Horizontal angle of the view, in radians; 0 looks along -z, PI along +z.
	/// </summary>
	public float azimuth;

	/// <summary>
	/// Angle of the view above the ground, in degrees.
	/// </summary>
	public float elevation = 25.0f;

	/// <summary>
	/// Set while a cutscene has the camera.
	/// </summary>
	public bool cutscene;

	/// <summary>
	/// Darkness of the screen fade, 0 (none) to 1 (black).
	/// </summary>
	public float fade;

	public bool drawFade { get { return fade > 0.0f; } }

	public Rect screenRect { get { return new Rect(0, 0, Screen.width, Screen.height); } }

	private ShowSphere primaryBehaviour;

	void Awake()
	{
		instance = this;
		closeCamera = GetComponent(typeof(Camera)) as Camera;
	}

	/// <summary>
	/// From now on the camera frames the sphere the behaviour gives, every frame.
	/// </summary>
	public void SetPrimaryBehaviour(ShowSphere behaviour)
	{
		primaryBehaviour = behaviour;
	}

	public void ClearPrimaryBehaviour()
	{
		primaryBehaviour = null;
	}

	/// <summary>
	/// Turns off the image effects on the camera.
	/// </summary>
	public void ClearEffect()
	{
		foreach (Component effect in GetComponents(typeof(ImageEffectBase))) {
			((ImageEffectBase)effect).enabled = false;
		}
	}

	void LateUpdate()
	{
		if (primaryBehaviour == null || cutscene) {
			return;
		}
		Sphere sphere = primaryBehaviour();
		float distance = sphere.radius / Mathf.Sin(closeCamera.fieldOfView * 0.5f * Mathf.Deg2Rad);
		float up = elevation * Mathf.Deg2Rad;
		Vector3 direction = new Vector3(Mathf.Sin(azimuth) * Mathf.Cos(up), Mathf.Sin(up), Mathf.Cos(azimuth) * Mathf.Cos(up));
		transform.position = sphere.center + direction * distance;
		transform.LookAt(sphere.center);
	}

	void OnGUI()
	{
		GUI.depth = -1000;
		if (drawFade) {
			Color backup = GUI.color;
			GUI.color = new Color(0, 0, 0, fade);
			GUI.DrawTexture(screenRect, AssetController.get.GetTexture2DByName("Fade"));
			GUI.color = backup;
		}
	}
}
