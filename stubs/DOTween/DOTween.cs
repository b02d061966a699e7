// Stand-in for DOTween: the DOTween static class and the ease formulas (not the real library).
using System;
using DG.Tweening.Core;
using DG.Tweening.Plugins.Options;
using UnityEngine;

namespace DG.Tweening
{
    public enum Ease
    {
        Unset, Linear,
        InSine, OutSine, InOutSine,
        InQuad, OutQuad, InOutQuad,
        InCubic, OutCubic, InOutCubic,
        InQuart, OutQuart, InOutQuart,
        InQuint, OutQuint, InOutQuint,
        InExpo, OutExpo, InOutExpo,
        InCirc, OutCirc, InOutCirc,
        InElastic, OutElastic, InOutElastic,
        InBack, OutBack, InOutBack,
        InBounce, OutBounce, InOutBounce
    }

    public enum PathType
    {
        Linear,
        CatmullRom
    }

    public enum PathMode
    {
        Full3D
    }

    public static class DOTween
    {
        /// <summary>
        /// The default ease is a fixed constant here, whereas in DOTween, DOTween.defaultEaseType
        /// is a public field that game code can change.
        /// </summary>
        internal const Ease defaultEaseType = Ease.OutQuad;

        public static bool defaultAutoKill
        {
            get { return DOTweenRunner.Instance.defaultAutoKill; }
            set { DOTweenRunner.Instance.defaultAutoKill = value; }
        }

        public static TweenerCore<float, float, FloatOptions> To(DOGetter<float> getter, DOSetter<float> setter, float endValue, float duration)
        {
            float from = 0f;
            var t = new TweenerCore<float, float, FloatOptions>();
            Setup(t, null, duration, () => from = getter(), p => setter(from + (endValue - from) * p), () => Math.Abs(endValue - from));
            return t;
        }

        public static TweenerCore<int, int, NoOptions> To(DOGetter<int> getter, DOSetter<int> setter, int endValue, float duration)
        {
            int from = 0;
            var t = new TweenerCore<int, int, NoOptions>();
            Setup(t, null, duration, () => from = getter(), p => setter((int)Math.Round(from + (endValue - from) * (double)p)), () => Math.Abs(endValue - from));
            return t;
        }

        internal static T Setup<T>(T t, object target, float duration, Action startup, Action<float> apply, Func<float> distance) where T : Tween
        {
            t.target = target;
            t.duration = duration;
            t.startup = startup;
            t.apply = apply;
            t.distance = distance;
            DOTweenRunner.Instance.tweens.Add(t);
            return t;
        }

        internal static int ForTarget(object target, Action<Tween> action)
        {
            int count = 0;
            foreach (Tween t in DOTweenRunner.Instance.tweens.ToArray())
            {
                if (!t.active || !ReferenceEquals(t.target, target)) continue;
                action(t);
                count++;
            }
            return count;
        }

        internal static float Evaluate(Ease ease, float t)
        {
            if (ease == Ease.Unset) ease = defaultEaseType;
            if (ease == Ease.Linear) return t;
            int family = (ease - Ease.InSine) / 3;
            switch ((ease - Ease.InSine) % 3)
            {
                case 0: return EaseIn(family, t);
                case 1: return 1f - EaseIn(family, 1f - t);
                default: return t < 0.5f ? EaseIn(family, t * 2f) * 0.5f : 1f - EaseIn(family, 2f - t * 2f) * 0.5f;
            }
        }

        static float EaseIn(int family, float t)
        {
            switch (family)
            {
                case 0: return 1f - MathF.Cos(t * MathF.PI * 0.5f);
                case 1: return t * t;
                case 2: return t * t * t;
                case 3: return t * t * t * t;
                case 4: return t * t * t * t * t;
                case 5: return t <= 0f ? 0f : MathF.Pow(2f, 10f * (t - 1f));
                case 6: return 1f - MathF.Sqrt(1f - t * t);
                case 7: return t <= 0f || t >= 1f ? t : -MathF.Pow(2f, 10f * t - 10f) * MathF.Sin((t * 10f - 10.75f) * MathF.PI * 2f / 3f);
                case 8: return 2.70158f * t * t * t - 1.70158f * t * t;
                default: return 1f - OutBounce(1f - t);
            }
        }

        static float OutBounce(float t)
        {
            if (t < 1f / 2.75f) return 7.5625f * t * t;
            if (t < 2f / 2.75f) { t -= 1.5f / 2.75f; return 7.5625f * t * t + 0.75f; }
            if (t < 2.5f / 2.75f) { t -= 2.25f / 2.75f; return 7.5625f * t * t + 0.9375f; }
            t -= 2.625f / 2.75f;
            return 7.5625f * t * t + 0.984375f;
        }
    }
}
