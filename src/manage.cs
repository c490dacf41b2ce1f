/*
 * Plays a looping video file from local storage on a render object while a target is tracked.
 * Awake adds the VideoPlayer and AudioSource itself and points the player at a path under
 * persistentDataPath. FoundObj shows obj and starts playback, and LostObj stops playback and hides
 * obj.
 */
using UnityEngine;
using UnityEngine.Video;

public class manage : MonoBehaviour {
	/// <summary>
	/// Static and shared by every instance, so it must be set before any instance's Awake builds
	/// its URL.
	/// </summary>
	public static string folderPath;

	public GameObject obj;
	public GameObject render;
	public VideoPlayer vdoPlayer;
	public string UrlYoutue;
	public string path;
	public GameObject Loading;
	public bool novdo;
	public Material VDOCol;
	SetLang_text setlangInt = new SetLang_text ();
	SetSound sets = new SetSound ();

	public void Awake(){
		render.AddComponent<VideoPlayer> ();
		render.AddComponent<AudioSource> ();
		render.GetComponent<AudioSource> ().playOnAwake = false;
		// A spatialBlend of 0 makes the sound fully 2D, so volume does not change with the
		// camera's distance.
		render.GetComponent<AudioSource> ().spatialBlend = 0;
		render.GetComponent<AudioSource> ().volume = 0.5f;
		vdoPlayer = render.GetComponent<VideoPlayer> ();
		vdoPlayer.playOnAwake = false;
		vdoPlayer.waitForFirstFrame = true;
		vdoPlayer.isLooping = true;
		vdoPlayer.source = VideoSource.Url;
		vdoPlayer.audioOutputMode = VideoAudioOutputMode.AudioSource;
		vdoPlayer.controlledAudioTrackCount = 1;
		// The first audio track of the video goes through the added AudioSource, at the volume of
		// 0.5 set above.
		vdoPlayer.SetTargetAudioSource (0, render.GetComponent<AudioSource> ());
		// For example, folderPath "videos" and path "a.mp4" give persistentDataPath/videos/a.mp4.
		vdoPlayer.url = Application.persistentDataPath + "/" + folderPath + "/" + path;

	}

	public void FoundObj()
	{
		obj.SetActive (true);
		render.GetComponent<VideoPlayer>().Play();
	}

	public void LostObj()
	{
		render.GetComponent<VideoPlayer>().Stop();
		obj.SetActive (false);
	}
}
