/*
 * Finds the scene's SystemLock on wake and logs a message when clicked.
 */
using UnityEngine;

public class ClickFullscreen : MonoBehaviour {
	public string vdoPath;
	public AudioClip sound;
	public SystemLock system;

	void Awake ()
	{
		system = GameObject.Find ("SystemLock").GetComponent<SystemLock> ();
	}

	void OnMouseDown ()
	{
		Debug.Log ("FullScreen");
	}
}
