// Stand-in for the Unity engine: AudioSource, AudioClip, AudioListener (play state only, no sound; not the real engine).
using UnityEngine;

namespace UnityEngine
{
    public class AudioClip : Object
    {
        // stand-in only: a blank placeholder clip of the fixed placeholder length
        public AudioClip(string name)
        {
            this.name = name;
        }

        public float length
        {
            get { return 1f; }
        }
    }

    public class AudioListener : Behaviour
    {
        public static float volume { get; set; } = 1f;
        public static bool pause { get; set; }
    }

    public class AudioSource : Behaviour
    {
        private bool playing;
        private bool paused;
        private float delay;
        private float oneShotLeft;

        public AudioClip clip { get; set; }
        public float volume { get; set; } = 1f;
        public float pitch { get; set; } = 1f;
        public bool mute { get; set; }
        public bool loop { get; set; }
        public bool playOnAwake { get; set; } = true;
        public float time { get; set; }

        public bool isPlaying
        {
            get { return (playing && !paused) || oneShotLeft > 0f; }
        }

        public void Play()
        {
            PlayDelayed(0f);
        }

        public void PlayDelayed(float delay)
        {
            if (clip == null)
            {
                return;
            }
            playing = true;
            paused = false;
            time = 0f;
            this.delay = delay;
        }

        public void PlayOneShot(AudioClip clip, float volumeScale = 1f)
        {
            // Here a one-shot only keeps isPlaying true for the clip's length, and volumeScale is
            // ignored, whereas Unity scales the one-shot's volume by it.
            if (clip != null && pitch != 0f)
            {
                oneShotLeft = Mathf.Max(oneShotLeft, clip.length / Mathf.Abs(pitch));
            }
        }

        public void Stop()
        {
            playing = false;
            paused = false;
            time = 0f;
            oneShotLeft = 0f;
        }

        public void Pause()
        {
            paused = playing;
        }

        public void UnPause()
        {
            paused = false;
        }

        private void OnEnable()
        {
            if (playOnAwake)
            {
                Play();
            }
        }

        private void OnDisable()
        {
            Stop();
        }

        private void Update()
        {
            if (AudioListener.pause)
            {
                return;
            }
            float dt = Time.unscaledDeltaTime;
            oneShotLeft = Mathf.Max(0f, oneShotLeft - dt);
            if (!playing || paused)
            {
                return;
            }
            if (delay > 0f)
            {
                delay -= dt;
                return;
            }
            time += dt * Mathf.Abs(pitch);
            if (clip == null || time >= clip.length)
            {
                if (loop && clip != null)
                {
                    time %= clip.length;
                }
                else
                {
                    playing = false;
                    time = 0f;
                }
            }
        }
    }
}
