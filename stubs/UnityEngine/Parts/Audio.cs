// Stand-in for Unity's engine (UnityEngine.AudioClip/AudioListener/AudioSource): playback state only, no sound.
using System;

namespace UnityEngine
{
    public class AudioClip : Object
    {
        // Not set by the game; a blank clip lasts one second so "is playing" ends as in Unity.
        public float length { get; set; } = 1f;
    }

    public class AudioListener : Behaviour
    {
        public static float volume { get; set; } = 1f;
    }

    public class AudioSource : Behaviour
    {
        private bool playing;
        private float startTime;
        private float startOffset;

        public AudioClip clip { get; set; }
        public float volume { get; set; } = 1f;
        public float pitch { get; set; } = 1f;
        public bool loop { get; set; }
        public bool playOnAwake { get; set; } = true;

        // Playback runs on unscaled game time (audio ignores Time.timeScale); a one-shot clip ends
        // after its length, a looping one plays until Stop.
        public bool isPlaying
        {
            get { return playing && (loop || Elapsed() < clip.length); }
        }

        public float time
        {
            get
            {
                if (!playing || clip.length <= 0f)
                {
                    return startOffset;
                }
                float t = Elapsed();
                return loop ? t % clip.length : Math.Min(t, clip.length);
            }
            set
            {
                startOffset = value;
                startTime = Time.unscaledTime;
            }
        }

        public void Play()
        {
            playing = clip != null;
            startTime = Time.unscaledTime;
        }

        public void Stop()
        {
            playing = false;
            startOffset = 0f;
        }

        private float Elapsed()
        {
            return startOffset + (Time.unscaledTime - startTime) * Math.Abs(pitch);
        }
    }
}
