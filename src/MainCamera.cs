using UnityEngine;

[ExecuteInEditMode]
public class MainCamera : MonoBehaviour {

	public int targetFrameRate;
	public bool guiCam;

	// Use this for initialization
	public void Start () {
		Application.targetFrameRate = targetFrameRate;
	}
	
	// Update is called once per frame
	public void Update () {
	}

	/// <summary>
	/// The reflection camera sets these globals to 1 and 0. This resets them before each render by
	/// this camera.
	/// </summary>
	public void OnPreRender(){
		Shader.SetGlobalInt("_reflectionCam",0);
		Shader.SetGlobalInt("_guiCam",guiCam?1:0);
	}
}
