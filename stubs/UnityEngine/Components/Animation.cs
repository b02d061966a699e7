// Stand-in for the Unity engine: legacy Animation with one blank clip (not the real engine).
using UnityEngine;

namespace UnityEngine
{
    public class Animation : Behaviour
    {
        private bool playing;
        private float elapsed;

        /// <summary>
        /// Every Animation starts with a blank clip here, whereas in Unity the clip is whatever was
        /// assigned and may be null.
        /// </summary>
        public AnimationClip clip { get; set; } = new AnimationClip();
        public bool playAutomatically { get; set; } = true;

        public bool isPlaying
        {
            get { return playing; }
        }

        public bool Play()
        {
            if (clip == null)
            {
                return false;
            }
            playing = true;
            elapsed = 0f;
            return true;
        }

        public void Stop()
        {
            playing = false;
            elapsed = 0f;
        }

        private void OnEnable()
        {
            if (playAutomatically)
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
            if (!playing)
            {
                return;
            }
            elapsed += Time.deltaTime;
            if (clip == null || elapsed >= clip.length)
            {
                Stop();
            }
        }
    }
}
