// Stand-in for Unity's video module (UnityEngine.Video): a VideoPlayer that keeps the settings made on it
// and whether it plays; it decodes and shows nothing.
namespace UnityEngine.Video
{
    public enum VideoSource
    {
        Url
    }

    public enum VideoAudioOutputMode
    {
        AudioSource
    }

    public class VideoPlayer : Behaviour
    {
        public bool playOnAwake = true, waitForFirstFrame, isLooping;
        public VideoSource source;
        public VideoAudioOutputMode audioOutputMode;
        public ushort controlledAudioTrackCount;
        public AudioSource targetAudioSource;
        public string url;
        public bool isPlaying { get; private set; }

        public void SetTargetAudioSource(ushort trackIndex, AudioSource audioSource)
        {
            targetAudioSource = audioSource;
        }

        public void Play()
        {
            isPlaying = true;
        }

        public void Stop()
        {
            isPlaying = false;
        }
    }
}
