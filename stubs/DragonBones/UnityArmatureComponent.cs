// Stand-in for DragonBones: UnityArmatureComponent and its animation of a blank armature (not the real library).
using System.Collections.Generic;
using UnityEngine;

namespace DragonBones
{
    public enum AnimationFadeOutMode
    {
        None,
        SameLayer,
        SameGroup,
        SameLayerAndGroup,
        All,
        Single
    }

    public class AnimationState
    {
        // stand-in only: the blank armature has every animation, each of this length in seconds
        internal const float PlaceholderLength = 1f;

        internal string name;
        internal int layer;
        internal string group;
        internal int playTimes;

        public float totalTime
        {
            get { return PlaceholderLength; }
        }
    }

    public class Animation
    {
        readonly List<AnimationState> states = new List<AnimationState>();

        public AnimationState FadeIn(string animationName, float fadeInTime = -1f, int playTimes = -1, int layer = 0, string group = null, AnimationFadeOutMode fadeOutMode = AnimationFadeOutMode.SameLayerAndGroup)
        {
            // fadeInTime is ignored, so matching states are dropped at once rather than faded out.
            states.RemoveAll(s => fadeOutMode == AnimationFadeOutMode.All
                || (fadeOutMode == AnimationFadeOutMode.SameLayer && s.layer == layer)
                || (fadeOutMode == AnimationFadeOutMode.SameGroup && s.group == group)
                || (fadeOutMode == AnimationFadeOutMode.SameLayerAndGroup && s.layer == layer && s.group == group));
            // A negative playTimes becomes 0, which DragonBones treats as endless looping, whereas
            // DragonBones reads -1 as the count stored in the animation data.
            var state = new AnimationState { name = animationName, layer = layer, group = group, playTimes = playTimes < 0 ? 0 : playTimes };
            states.Add(state);
            return state;
        }

        public AnimationState GetState(string animationName)
        {
            for (int i = states.Count - 1; i >= 0; i--)
            {
                if (states[i].name == animationName) return states[i];
            }
            return null;
        }
    }

    public class UnityArmatureComponent : MonoBehaviour
    {
        public float timeScale = 1f;
        readonly Animation armatureAnimation = new Animation();

        public Animation animation
        {
            get { return armatureAnimation; }
        }
    }
}
