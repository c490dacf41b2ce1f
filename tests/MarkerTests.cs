/*
 * Checks the AR scene's scripts. manage with VDOTrackableEventHandler plays the place video while
 * the marker is tracked, and ObjectManagerVDO shows and hides content. SystemLock locks a video
 * full screen or moves a model under onLock, and VDOManager drives the animator and soundtrack.
 * Scene builds a SystemLock and runs one frame, while Marker builds a marker whose content holds a
 * VDOManager, each time in a new scene. SystemLock keeps its state in static fields that outlive a
 * test; the scene-start test shows that a new scene's first frame clears isLock, lockNow and
 * tempLock.
 */
using UnityEngine;
using UnityEngine.Video;
using Vuforia;
using Xunit;

public class MarkerTests : SceneTest
{
    // The AR scene's SystemLock with the parts that it drives, after its first frame.
    static SystemLock Scene()
    {
        SystemLock system = Add<SystemLock>();
        system.closebtn = new GameObject("close");
        system.lockbtn = new GameObject("lock");
        system.onMarker = new GameObject("onMarker").transform;
        system.onLock = new GameObject("onLock").transform;
        system.canvasFull = Add<Canvas>();
        system.frameDetect = new GameObject("frameDetect");
        system.frameDetect.SetActive(false);
        system.bgPlane = new GameObject("bgPlane");
        PlayerLoop.RunFrame();
        return system;
    }

    // A marker whose content holds a VDOManager with an Animator, in that scene.
    static ObjectManagerVDO Marker(bool isVdoContent)
    {
        VDOManager vdo = Add<VDOManager>();
        vdo.isAnimate = true;
        vdo.anim = vdo.gameObject.AddComponent<Animator>();
        vdo.anim.enabled = false;
        ObjectManagerVDO marker = Add<ObjectManagerVDO>();
        marker.content = vdo.gameObject;
        marker.isVdoContent = isVdoContent;
        Scene().imageTarget = marker.gameObject;
        return marker;
    }

    [Fact]
    public void TrackingPlaysThePlaceVideoAndLosingStopsIt()
    {
        manage.folderPath = "VDO/P";
        TrackableBehaviour target = Add<TrackableBehaviour>();
        manage mn = target.gameObject.AddComponent<manage>();
        mn.render = new GameObject("render");
        mn.obj = new GameObject("obj");
        mn.path = "v.mp4";
        target.gameObject.AddComponent<VDOTrackableEventHandler>().mn = mn;
        PlayerLoop.RunFrame();
        VideoPlayer player = mn.render.GetComponent<VideoPlayer>();
        // The url joins persistentDataPath, the folder that LoadFile would set, and mn.path with
        // forward slashes, here ending in /VDO/P/v.mp4.
        Assert.Equal(Application.persistentDataPath + "/VDO/P/v.mp4", player.url);
        // Each of DETECTED, TRACKED and EXTENDED_TRACKED counts as found, and the NO_POSE that
        // follows counts as lost.
        foreach (TrackableBehaviour.Status found in new[] { TrackableBehaviour.Status.DETECTED, TrackableBehaviour.Status.TRACKED, TrackableBehaviour.Status.EXTENDED_TRACKED })
        {
            target.SetStatus(found);
            Assert.True(player.isPlaying && mn.obj.activeSelf);
            target.SetStatus(TrackableBehaviour.Status.NO_POSE);
            Assert.False(player.isPlaying || mn.obj.activeSelf);
        }
    }

    [Fact]
    public void FoundShowsContentAndLostHidesItUnlessLocked()
    {
        ObjectManagerVDO model = Marker(false);
        // Model content is shown when found, but its animator stays off; only video content runs
        // the animator.
        model.FoundObj();
        Assert.True(model.content.activeSelf);
        Assert.False(model.vdoManager.anim.enabled);
        ObjectManagerVDO video = Marker(true);
        video.FoundObj();
        Assert.True(video.content.activeSelf && video.vdoManager.anim.enabled);
        video.LostObj();
        Assert.False(video.content.activeSelf || video.vdoManager.anim.enabled);
        // While locked, a found marker shows nothing, and a lost one leaves shown content in
        // place.
        SystemLock.isLock = true;
        video.FoundObj();
        Assert.False(video.content.activeSelf);
        model.LostObj();
        Assert.True(model.content.activeSelf);
    }

    [Fact]
    public void LockedVideoGoesFullScreenUntilUnlocked()
    {
        ObjectManagerVDO marker = Marker(true);
        SystemLock system = SystemLock.systemLock;
        marker.content.SetActive(true);
        // Locking a video enables the full-screen canvas, hides the marker's content and turns the
        // screen to landscape. Clearing it undoes all three, returns to portrait and shows
        // frameDetect again.
        marker.LockingNow();
        Assert.True(SystemLock.isLock && system.canvasFull.enabled && !marker.content.activeSelf);
        Assert.Equal(ScreenOrientation.Landscape, Screen.orientation);
        system.ClearLockObject();
        Assert.False(SystemLock.isLock || system.canvasFull.enabled || marker.content.activeSelf);
        Assert.Equal(ScreenOrientation.Portrait, Screen.orientation);
        Assert.True(system.frameDetect.activeSelf);
    }

    [Fact]
    public void LockedModelMovesUnderOnLockUntilUnlocked()
    {
        ObjectManagerVDO marker = Marker(false);
        SystemLock system = SystemLock.systemLock;
        GameObject part = new GameObject("part");
        part.SetActive(false);
        part.transform.SetParent(marker.content.transform);
        // Locking a model reparents its content under onLock, sets layer 8 on its children, even
        // an inactive one, keeps it as tempLock and shows the close button. Clearing puts it back
        // under onMarker on layer 0 and hides it.
        marker.LockingNow();
        Assert.Equal((system.onLock, 8, true), (marker.content.transform.parent, part.layer, system.closebtn.activeSelf));
        Assert.Same(marker.content, SystemLock.tempLock);
        system.ClearLockObject();
        Assert.Equal((system.onMarker, 0, false), (marker.content.transform.parent, part.layer, system.closebtn.activeSelf));
        Assert.False(SystemLock.lockNow || marker.content.activeSelf);
        Assert.True(system.frameDetect.activeSelf);
    }

    [Fact]
    public void SceneStartResetsTheLockAndWaitsForTheCamera()
    {
        SystemLock.isLock = SystemLock.lockNow = true;
        SystemLock.tempLock = new GameObject("old");
        SystemLock system = Scene();
        Assert.False(SystemLock.isLock || SystemLock.lockNow || SystemLock.tempLock);
        // frameDetect stays hidden while bgPlane has no MeshFilter and turns on in the first frame
        // after one is added.
        PlayerLoop.RunFrame();
        Assert.False(system.frameDetect.activeSelf);
        system.bgPlane.AddComponent<MeshFilter>();
        PlayerLoop.RunFrame();
        Assert.True(system.frameDetect.activeSelf);
    }

    [Fact]
    public void ResetModelRestoresTheStoredPosesAndClearLockDestroysThem()
    {
        SystemLock system = Scene();
        GameObject[] live = { new GameObject("content"), new GameObject("model"), new GameObject("cam") };
        Transform[] stored = { new GameObject("s0").transform, new GameObject("s1").transform, new GameObject("s2").transform };
        // Each index gets its own values, so a mixed-up pair would fail. For i = 2 the stored pose
        // is position (2, 1, 0), angles (2, 2, 0) and scale (2, 3, 0), and Quaternion compares by
        // its stored angles.
        for (int i = 0; i < 3; i++)
        {
            stored[i].position = new Vector3(i, 1, 0);
            stored[i].rotation = Quaternion.Euler(i, 2, 0);
            stored[i].localScale = new Vector3(i, 3, 0);
        }
        (SystemLock.content, SystemLock.contentModel, SystemLock.contentCam) = (live[0], live[1], live[2]);
        (SystemLock.contentTransform, SystemLock.contentModelTransform, SystemLock.contentCamTransform) = (stored[0], stored[1], stored[2]);
        // ResetModel copies each stored pose onto its live object: content, model and camera in
        // turn.
        system.ResetModel();
        for (int i = 0; i < 3; i++)
            Assert.Equal((stored[i].position, stored[i].rotation, stored[i].localScale), (live[i].transform.position, live[i].transform.rotation, live[i].transform.localScale));
        SystemLock.objManager = Marker(false);
        SystemLock.tempLock = live[0];
        system.closebtn.SetActive(true);
        system.lockbtn.SetActive(false);
        // ClearLock clears the static references at once, but the stored transforms and the
        // content last until the end of the frame, since DestroyObject only queues them. After
        // that frame they are gone, the close button is hidden and the lock button is shown.
        system.ClearLock();
        Assert.True(stored[0] && SystemLock.contentTransform == null && SystemLock.content == null && SystemLock.tempLock == null);
        PlayerLoop.RunFrame();
        Assert.False(stored[0] || stored[1] || stored[2] || live[0] || system.closebtn.activeSelf);
        Assert.True(system.lockbtn.activeSelf);
    }

    [Fact]
    public void VideoControlDrivesTheAnimatorAndOnlyASplitSoundtrack()
    {
        VDOManager vdo = Add<VDOManager>();
        vdo.isAnimate = vdo.isVDO = true;
        vdo.anim = vdo.gameObject.AddComponent<Animator>();
        vdo.audio = vdo.gameObject.AddComponent<AudioSource>();
        // Entry 0 has no split sound; entry 1 splits its sound and brings its own clip.
        vdo.mediaControl = new[] { new MediaControl(), new MediaControl { isSplitSoundFromVDO = true, sound = new AudioClip() } };
        vdo.Play(0);
        // Play(0) runs the animator but plays no audio; Play(1) also plays entry 1's clip.
        Assert.True(vdo.anim.enabled && !vdo.audio.isPlaying);
        vdo.Play(1);
        Assert.True(vdo.audio.isPlaying && vdo.audio.clip == vdo.mediaControl[1].sound);
        vdo.Pause(1);
        Assert.False(vdo.anim.enabled || vdo.audio.isPlaying);
        vdo.RunAnimation(1);
        vdo.audio.time = 5;
        // The audio time survives PauseAnimation, so the audio is paused rather than stopped: the
        // stub's Stop would reset time to 0.
        vdo.PauseAnimation(1);
        Assert.False(vdo.anim.enabled || vdo.audio.isPlaying);
        Assert.Equal(5, vdo.audio.time);
        vdo.RunAnimation(1);
        ReferAnimationSending sending = Add<ReferAnimationSending>();
        sending.vdoManager = vdo;
        // EndAnimation, delivered to ReferAnimationSending, stops the animator and the audio of
        // the VDOManager it points to.
        sending.gameObject.SendMessage("EndAnimation");
        Assert.False(vdo.anim.enabled || vdo.audio.isPlaying);
        vdo.isVDO = false;
        // With isVDO off, Play(1) leaves the split sound silent.
        vdo.Play(1);
        Assert.False(vdo.audio.isPlaying);
    }
}
