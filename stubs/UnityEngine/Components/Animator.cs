// Stand-in for the Unity engine: Animator, AnimatorStateInfo, AnimatorClipInfo, RuntimeAnimatorController, AnimationClip (blank clips, not the real engine).
using System.Collections.Generic;
using UnityEngine;

namespace UnityEngine
{
    public enum AnimatorUpdateMode
    {
        Normal = 0,
        AnimatePhysics = 1,
        UnscaledTime = 2
    }

    public class AnimationClip : Object
    {
        /// <summary>
        /// Every clip here lasts this fixed second, whereas Unity takes a clip's length from its
        /// animation data.
        /// </summary>
        internal const float PlaceholderLength = 1f;

        public float length
        {
            get { return PlaceholderLength; }
        }

        public float averageDuration
        {
            get { return PlaceholderLength; }
        }
    }

    public class RuntimeAnimatorController : Object
    {
        private readonly List<AnimationClip> clips = new List<AnimationClip>();

        // stand-in only: a controller whose states have blank clips of these names
        public RuntimeAnimatorController(params string[] stateNames)
        {
            foreach (string stateName in stateNames)
            {
                Clip(stateName);
            }
        }

        public AnimationClip[] animationClips
        {
            get
            {
                // An empty controller still reports one clip named blank here, unlike Unity, where
                // a controller with no clips gives an empty array.
                if (clips.Count == 0)
                {
                    Clip("blank");
                }
                return clips.ToArray();
            }
        }

        internal AnimationClip Clip(string stateName)
        {
            foreach (AnimationClip clip in clips)
            {
                if (clip.name == stateName)
                {
                    return clip;
                }
            }
            AnimationClip created = new AnimationClip();
            created.name = stateName;
            clips.Add(created);
            return created;
        }
    }

    public struct AnimatorClipInfo
    {
        internal AnimatorClipInfo(AnimationClip clip)
        {
            this.clip = clip;
            weight = 1f;
        }

        public AnimationClip clip { get; private set; }
        public float weight { get; private set; }
    }

    public struct AnimatorStateInfo
    {
        private string stateName;

        internal AnimatorStateInfo(string stateName, float normalizedTime)
        {
            this.stateName = stateName;
            this.normalizedTime = normalizedTime;
        }

        public float normalizedTime { get; private set; }

        public float length
        {
            get { return AnimationClip.PlaceholderLength; }
        }

        public bool IsName(string name)
        {
            return stateName != null && (name == stateName || name == "Base Layer." + stateName);
        }
    }

    public class Animator : Behaviour
    {
        private class State
        {
            public Animator owner;
            public Dictionary<string, float> floats = new Dictionary<string, float>();
            public Dictionary<string, int> ints = new Dictionary<string, int>();
            public Dictionary<string, bool> bools = new Dictionary<string, bool>();
            public List<KeyValuePair<string, KeyValuePair<string, object>>> clipEndEvents = new List<KeyValuePair<string, KeyValuePair<string, object>>>();
        }

        private State data;
        private string currentState;
        private float stateTime;
        private bool endReached;

        // stand-in only: the state the controller enters on its own (entry state), or null
        public string defaultState;

        // stand-in only: the states whose clips loop; their end events fire each time round
        public string[] loopingStates;

        public float speed { get; set; } = 1f;
        public AnimatorUpdateMode updateMode { get; set; }
        public RuntimeAnimatorController runtimeAnimatorController { get; set; } = new RuntimeAnimatorController();

        private State Data
        {
            get
            {
                if (data == null || data.owner != this)
                {
                    State copy = new State();
                    copy.owner = this;
                    if (data != null)
                    {
                        copy.floats = new Dictionary<string, float>(data.floats);
                        copy.ints = new Dictionary<string, int>(data.ints);
                        copy.bools = new Dictionary<string, bool>(data.bools);
                        copy.clipEndEvents = new List<KeyValuePair<string, KeyValuePair<string, object>>>(data.clipEndEvents);
                    }
                    data = copy;
                }
                return data;
            }
        }

        // stand-in only: stands for an animation event at the end of the state's clip calling methodName (with the
        // event's parameter, when it has one)
        public void AddClipEndEvent(string stateName, string methodName, object parameter = null)
        {
            Data.clipEndEvents.Add(new KeyValuePair<string, KeyValuePair<string, object>>(stateName, new KeyValuePair<string, object>(methodName, parameter)));
        }

        public void Play(string stateName, int layer = -1, float normalizedTime = float.NegativeInfinity)
        {
            if (float.IsNegativeInfinity(normalizedTime))
            {
                if (stateName == currentState)
                {
                    return;
                }
                normalizedTime = 0f;
            }
            currentState = stateName;
            stateTime = normalizedTime * AnimationClip.PlaceholderLength;
            endReached = false;
        }

        /// <summary>
        /// The state is entered at once and the transition duration is ignored, whereas Unity
        /// blends into the new state over that time.
        /// </summary>
        public void CrossFade(string stateName, float normalizedTransitionDuration, int layer = -1, float normalizedTimeOffset = float.NegativeInfinity)
        {
            Play(stateName, layer, normalizedTimeOffset);
        }

        /// <summary>
        /// The trigger's name is played as a state name here, whereas Unity sets a parameter that
        /// the controller's transitions read.
        /// </summary>
        public void SetTrigger(string name)
        {
            Play(name, -1, 0f);
        }

        /// <summary>
        /// Stored parameters never drive any transition here, unlike Unity, where the controller's
        /// transitions test them.
        /// </summary>
        public void SetBool(string name, bool value)
        {
            Data.bools[name] = value;
        }

        public bool GetBool(string name)
        {
            bool value;
            return Data.bools.TryGetValue(name, out value) && value;
        }

        public void SetFloat(string name, float value)
        {
            Data.floats[name] = value;
        }

        public float GetFloat(string name)
        {
            float value;
            return Data.floats.TryGetValue(name, out value) ? value : 0f;
        }

        public void SetInteger(string name, int value)
        {
            Data.ints[name] = value;
        }

        public int GetInteger(string name)
        {
            int value;
            return Data.ints.TryGetValue(name, out value) ? value : 0;
        }

        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
        {
            return new AnimatorStateInfo(currentState, stateTime / AnimationClip.PlaceholderLength);
        }

        public AnimatorClipInfo[] GetCurrentAnimatorClipInfo(int layerIndex)
        {
            if (currentState == null || runtimeAnimatorController == null)
            {
                return new AnimatorClipInfo[0];
            }
            return new AnimatorClipInfo[] { new AnimatorClipInfo(runtimeAnimatorController.Clip(currentState)) };
        }

        /// <summary>
        /// The body is empty here, whereas Unity's StopPlayback leaves the recorder's playback
        /// mode.
        /// </summary>
        public void StopPlayback()
        {
        }

        public void Rebind()
        {
            Data.floats.Clear();
            Data.ints.Clear();
            Data.bools.Clear();
            currentState = null;
            stateTime = 0f;
            endReached = false;
        }

        private void OnDisable()
        {
            currentState = null;
            stateTime = 0f;
            endReached = false;
        }

        private void Update()
        {
            if (currentState == null)
            {
                if (defaultState == null)
                {
                    return;
                }
                Play(defaultState, -1, 0f);
            }
            // AnimatePhysics advances by the frame's deltaTime here, whereas Unity steps such an
            // Animator in the physics loop.
            stateTime += (updateMode == AnimatorUpdateMode.UnscaledTime ? Time.unscaledDeltaTime : Time.deltaTime) * speed;
            if (endReached || stateTime < AnimationClip.PlaceholderLength)
            {
                return;
            }
            endReached = loopingStates == null || System.Array.IndexOf(loopingStates, currentState) < 0;
            if (!endReached)
            {
                stateTime -= AnimationClip.PlaceholderLength;
            }
            string ended = currentState;
            foreach (KeyValuePair<string, KeyValuePair<string, object>> clipEvent in Data.clipEndEvents.ToArray())
            {
                if (clipEvent.Key == ended && this != null)
                {
                    SendMessage(clipEvent.Value.Key, clipEvent.Value.Value);
                }
            }
        }
    }
}
