// Plain stand-in for Unity's AudioSource and AudioListener: clips "play" for their length in real (unscaled) time; nothing is heard.
namespace UnityEngine
{
    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool loop;
        public float volume = 1;
        float time;	// playback position of clip, in seconds
        /// <summary>Stand-in's own: the clip last started by Play or PlayOneShot, for tests.</summary>
        public AudioClip LastPlayed;
        bool playing, paused;
        float oneShotLeft;

        public bool isPlaying => !paused && (playing || oneShotLeft > 0);

        /// <summary>Plays clip from the start, or resumes it after Pause.</summary>
        public void Play()
        {
            if (!paused) time = 0;
            paused = false;
            playing = clip != null;
            if (playing) LastPlayed = clip;
        }
        public void Pause() => paused = true;
        public void PlayOneShot(AudioClip clip, float volumeScale = 1)
        {
            if (clip == null) { Debug.LogWarning("PlayOneShot was called with a null AudioClip."); return; }
            LastPlayed = clip;
            if (clip.length > oneShotLeft) oneShotLeft = clip.length;
        }

        protected internal override void EngineTick(float dt, float unscaledDt)
        {
            if (paused) return;
            oneShotLeft -= unscaledDt;
            if (!playing || clip == null) return;
            time += unscaledDt;
            if (time < clip.length) return;
            if (loop && clip.length > 0) time %= clip.length;
            else { playing = false; time = 0; }
        }
    }

    public class AudioListener : Behaviour { }
}
