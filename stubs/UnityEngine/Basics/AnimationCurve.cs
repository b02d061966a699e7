// Stand-in for the Unity engine: AnimationCurve and Keyframe, evaluated linearly between keys (not the real engine).
using System;

namespace UnityEngine
{
    /// <summary>
    /// Keys are joined by straight lines here. Unity's AnimationCurve instead uses cubic Hermite
    /// segments shaped by each key's tangents.
    /// </summary>
    [Serializable]
    public struct Keyframe
    {
        public float time;
        public float value;

        public Keyframe(float time, float value)
        {
            this.time = time;
            this.value = value;
        }
    }

    [Serializable]
    public class AnimationCurve
    {
        private Keyframe[] m_Keys;

        public AnimationCurve(params Keyframe[] keys)
        {
            this.keys = keys;
        }

        public Keyframe[] keys
        {
            get { return (Keyframe[])m_Keys.Clone(); }
            set
            {
                m_Keys = value != null ? (Keyframe[])value.Clone() : new Keyframe[0];
                Array.Sort(m_Keys, (a, b) => a.time.CompareTo(b.time));
            }
        }

        public float Evaluate(float time)
        {
            if (m_Keys.Length == 0)
            {
                return 0f;
            }
            if (time <= m_Keys[0].time)
            {
                return m_Keys[0].value;
            }
            for (int i = 1; i < m_Keys.Length; i++)
            {
                Keyframe b = m_Keys[i];
                if (time <= b.time)
                {
                    Keyframe a = m_Keys[i - 1];
                    float span = b.time - a.time;
                    return span > 0f ? Mathf.LerpUnclamped(a.value, b.value, (time - a.time) / span) : b.value;
                }
            }
            return m_Keys[m_Keys.Length - 1].value;
        }
    }
}
