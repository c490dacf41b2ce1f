/*
 * Applies a screen orientation chosen in the Inspector when the object wakes and exposes it
 * through a static instance. It also offers switches for all four autorotation directions, loading
 * a named scene, and switching Vuforia between the front and back cameras.
 */
using UnityEngine;
using Vuforia;
public class fixRotate : MonoBehaviour {

	public static fixRotate instance;
	public static bool captureCount = false;
	public string sceneToGo;
	public ScreenOrientation orientation;
	
	void Awake (){
		instance = this;
		Screen.orientation = orientation;
	}
	
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
	}
	
	public void SetAutoRotate(bool isBlockRotate){
		// Passing true disables all four autorotate directions and false enables them all; Unity
		// applies these flags only while Screen.orientation is AutoRotation.
		if (isBlockRotate) {
			Screen.autorotateToPortrait = false;
			Screen.autorotateToLandscapeLeft = false;
			Screen.autorotateToLandscapeRight = false;
			Screen.autorotateToPortraitUpsideDown = false;
		} else {
			Screen.autorotateToPortrait = true;
			Screen.autorotateToLandscapeLeft = true;
			Screen.autorotateToLandscapeRight = true;
			Screen.autorotateToPortraitUpsideDown = true;
		}
	}
	
	public void ScreenRotate (){
		Application.LoadLevel (sceneToGo);
	}

	public void Swap()
	{
		// Stores the opposite camera direction in the Vuforia configuration and then reloads the
		// current scene, so Vuforia starts with the new direction.
		if(CameraDevice.Instance.GetCameraDirection() == CameraDevice.CameraDirection.CAMERA_FRONT)
		{
			VuforiaConfiguration.Instance.Vuforia.CameraDirection = CameraDevice.CameraDirection.CAMERA_BACK;
			Application.LoadLevel(Application.loadedLevel);
		}
		else
		{
			VuforiaConfiguration.Instance.Vuforia.CameraDirection = CameraDevice.CameraDirection.CAMERA_FRONT;
			Application.LoadLevel(Application.loadedLevel);
		}
	}
}
