/*
 * Renders a planar reflection. Each frame, this camera mirrors the follow camera across the plane
 * y = ground_y and aims at the ground point the follow camera looks at. Its projection is flipped
 * vertically and culling is inverted during its render. Global shader flags mark this render as
 * the reflection pass.
 */
using UnityEngine;

public class ReflectionCamera : MonoBehaviour {
	public RenderTexture Texture;
	public float ground_y;

	[SerializeField] private Camera _followCamera;
	[SerializeField] private Camera _thisCamera;

	[SerializeField] private float _lowestFPSAllowed;

	// Use this for initialization
	public void Start () {
		// Viewport height is the screen's height over width; 1920x1080 gives 0.5625.
		_thisCamera.rect = new Rect(0,0,1, (float)Screen.height/(float)Screen.width);
		Shader.SetGlobalFloat("_screenAspect", (float)Screen.width/(float)Screen.height );
	}
	
	// Update is called once per frame
	public void Update () {
		// Mirrors the height: a follow camera at y 5 above ground_y 1 puts this one at -3.
		transform.localPosition = new Vector3 (_followCamera.transform.localPosition.x, -_followCamera.transform.localPosition.y + 2 * ground_y, _followCamera.transform.localPosition.z);
		Vector3 rayDirection = _followCamera.transform.localToWorldMatrix.MultiplyVector(Vector3.forward);
		float dif = (_followCamera.transform.localPosition.y - ground_y);
		// This is the distance along the forward ray to the plane: with ground_y 0, height 5 and
		// ray y -0.5 it is -10, so the target lies 10 units ahead, at height 0.
		float distToCameraY = dif / rayDirection.y;
		Vector3 target = _followCamera.transform.localPosition - distToCameraY * rayDirection;
		transform.LookAt ( target + transform.parent.position );
	    _thisCamera.fieldOfView = _followCamera.fieldOfView;
	}

	private const string REFLECTIONS_KEY = "reflections";
	
	public void OnPreCull () {
		Camera cam = GetComponent<Camera>();
		cam.ResetWorldToCameraMatrix ();
		cam.ResetProjectionMatrix ();
		// The matrices are reset first so the flip is applied once rather than compounding every
		// frame.
		cam.projectionMatrix = cam.projectionMatrix * Matrix4x4.Scale (new Vector3 (1, -1, 1));
	}
	public void OnPreRender () {
		// The vertical flip reverses triangle winding, so culling is inverted here and restored in
		// OnPostRender.
		GL.invertCulling = true;
		Shader.SetGlobalInt("_reflectionCam",1);
		Shader.SetGlobalInt("_guiCam",0);
	}
	public void OnPostRender () {
		GL.invertCulling = false;
	}
}
