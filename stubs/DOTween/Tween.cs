// Stand-in for DOTween: Tween, Tweener, TweenerCore and the callback delegates (not the real library).
using System;
using DG.Tweening.Core;

namespace DG.Tweening
{
    public delegate void TweenCallback();
    public delegate void TweenCallback<in T>(T value);

    /// <summary>
    /// Tweens here play once with no delay or loops, whereas DOTween tweens can also take SetDelay
    /// and SetLoops.
    /// </summary>
    public abstract class Tween
    {
        public float timeScale = 1f;
        internal object target;
        internal float duration;
        internal float elapsed;
        internal Ease easeType = DOTween.defaultEaseType;
        internal bool autoKill = DOTween.defaultAutoKill;
        internal bool isIndependentUpdate, isSpeedBased, isBackwards, isComplete, started;
        internal bool isPlaying = true;
        internal bool active = true;
        internal TweenCallback onUpdate, onComplete, onKill;
        internal TweenCallback<int> onWaypointChange;
        internal Action startup;
        internal Action<float> apply;
        internal Func<float> distance;

        internal void Update(float deltaTime, float unscaledDeltaTime)
        {
            UnityEngine.Object o = target as UnityEngine.Object;
            if (target != null && o == null)
            {
                KillTween(false);
                return;
            }
            if (!isPlaying) return;
            Startup();
            float dt = (isIndependentUpdate ? unscaledDeltaTime : deltaTime) * timeScale;
            elapsed = Math.Clamp(elapsed + (isBackwards ? -dt : dt), 0f, duration);
            Render();
            if (onUpdate != null) onUpdate();
            if (!active) return;
            if (isBackwards && elapsed <= 0f) isPlaying = false;
            else if (!isBackwards && elapsed >= duration) CompleteTween();
        }

        internal void Startup()
        {
            if (started) return;
            started = true;
            startup();
            if (isSpeedBased && distance != null) duration = duration > 0f ? distance() / duration : 0f;
        }

        internal void Render()
        {
            apply(duration > 0f ? DOTween.Evaluate(easeType, elapsed / duration) : (isBackwards ? 0f : 1f));
        }

        internal void CompleteTween()
        {
            isComplete = true;
            isPlaying = false;
            if (onComplete != null) onComplete();
            if (autoKill && active) KillTween(false);
        }

        internal void KillTween(bool complete)
        {
            if (!active) return;
            if (complete && !isComplete)
            {
                Startup();
                elapsed = duration;
                isBackwards = false;
                Render();
                CompleteTween();
                if (!active) return;
            }
            active = false;
            if (onKill != null) onKill();
        }

        internal void Rewind()
        {
            if (started)
            {
                elapsed = 0f;
                Render();
            }
            isPlaying = false;
            isComplete = false;
        }
    }

    public abstract class Tweener : Tween
    {
    }
}

namespace DG.Tweening.Core
{
    public delegate T DOGetter<out T>();
    public delegate void DOSetter<in T>(T pNewValue);

    public class TweenerCore<T1, T2, TPlugOptions> : Tweener where TPlugOptions : struct
    {
    }
}

namespace DG.Tweening.Plugins.Options
{
    public struct FloatOptions
    {
    }

    public struct NoOptions
    {
    }

    public struct ColorOptions
    {
    }

    public struct VectorOptions
    {
    }

    public struct QuaternionOptions
    {
    }

    public struct PathOptions
    {
    }
}
