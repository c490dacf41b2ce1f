/*
 * Controls playback for one media entry. Play turns the animator on, and for video entries with
 * split sound it loads that entry's clip into the audio source and plays it. Pause and Stop turn
 * the animator off and pause or stop that audio.
 */
using UnityEngine;

[System.Serializable]
public class MediaControl
{
    public bool isSplitSoundFromVDO;
    public AudioClip sound;
}

public enum LinkType
{
}

public class VDOManager : MonoBehaviour {
    public bool isReady;
    public bool isVDO;
    public bool isAnimate;
    public Animator anim;//anim
    public AudioSource audio;
    public MediaControl[] mediaControl;
    /// <summary>
    /// Holds the index from the last Play call, so EndAnimation can stop the same entry without
    /// being given it.
    /// </summary>
    int tmpState;

    public LinkType vdo_LinkType;
    public string vdo_FileName;

    public void Play(int index)
    {
        tmpState = index;
        if (isAnimate)
            anim.enabled = true;
        // The array is indexed only when isVDO is true, so the index must then be within
        // mediaControl or the access throws.
        if (isVDO && mediaControl[index].isSplitSoundFromVDO)
        {
            audio.clip = mediaControl[index].sound;
            audio.Play();
        }
    }

    public void Pause(int index)
    {
        if (isAnimate)
            anim.enabled = false;
        if (isVDO && mediaControl[index].isSplitSoundFromVDO)
        {
            audio.Pause();
        }
    }

    public void Stop(int index)
    {
        if (isAnimate)
        {
            anim.enabled = false;
        }
        if (isVDO && mediaControl[index].isSplitSoundFromVDO)
        {
            audio.Stop();
        }
    }

    public void RunAnimation(int state)
    {
        Play(state);
    }
    public void PauseAnimation(int index)
    {
        Pause(index);
    }
    public void EndAnimation()
    {
        Stop(tmpState);
    }
}
