// Stand-in for DOTween: the shortcut extension methods on engine components (not the real library).
using System;
using DG.Tweening.Core;
using DG.Tweening.Plugins.Core.PathCore;
using DG.Tweening.Plugins.Options;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    public static class ShortcutExtensions
    {
        public static TweenerCore<Vector3, Vector3, VectorOptions> DOMove(this Transform target, Vector3 endValue, float duration, bool snapping = false)
        {
            Vector3 from = Vector3.zero;
            var t = new TweenerCore<Vector3, Vector3, VectorOptions>();
            return DOTween.Setup(t, target, duration, () => from = target.position,
                p => target.position = Snap(from + (endValue - from) * p, snapping), () => (endValue - from).magnitude);
        }

        public static TweenerCore<Vector3, Vector3, VectorOptions> DOMoveX(this Transform target, float endValue, float duration, bool snapping = false)
        {
            float from = 0f;
            var t = new TweenerCore<Vector3, Vector3, VectorOptions>();
            return DOTween.Setup(t, target, duration, () => from = target.position.x, p =>
            {
                Vector3 pos = target.position;
                pos.x = snapping ? MathF.Round(from + (endValue - from) * p) : from + (endValue - from) * p;
                target.position = pos;
            }, () => Math.Abs(endValue - from));
        }

        public static TweenerCore<Vector3, Vector3, VectorOptions> DOScale(this Transform target, Vector3 endValue, float duration)
        {
            Vector3 from = Vector3.zero;
            var t = new TweenerCore<Vector3, Vector3, VectorOptions>();
            return DOTween.Setup(t, target, duration, () => from = target.localScale,
                p => target.localScale = from + (endValue - from) * p, () => (endValue - from).magnitude);
        }

        public static TweenerCore<Vector3, Vector3, VectorOptions> DOScale(this Transform target, float endValue, float duration)
        {
            return target.DOScale(new Vector3(endValue, endValue, endValue), duration);
        }

        public static TweenerCore<Quaternion, Vector3, QuaternionOptions> DORotate(this Transform target, Vector3 endValue, float duration)
        {
            Vector3 from = Vector3.zero, change = Vector3.zero;
            var t = new TweenerCore<Quaternion, Vector3, QuaternionOptions>();
            return DOTween.Setup(t, target, duration, () =>
            {
                from = target.eulerAngles;
                change = new Vector3(ShortAngle(endValue.x - from.x), ShortAngle(endValue.y - from.y), ShortAngle(endValue.z - from.z));
            }, p => target.eulerAngles = from + change * p, () => change.magnitude);
        }

        /// <summary>
        /// pathType, pathMode and resolution are ignored, so the path is always straight segments,
        /// whereas DOTween draws a curved path for PathType.CatmullRom.
        /// </summary>
        public static TweenerCore<Vector3, Path, PathOptions> DOPath(this Transform target, Vector3[] path, float duration, PathType pathType = PathType.Linear, PathMode pathMode = PathMode.Full3D, int resolution = 10)
        {
            Path p = null;
            int waypoint = -1;
            var t = new TweenerCore<Vector3, Path, PathOptions>();
            return DOTween.Setup(t, target, duration, () =>
            {
                var wps = new Vector3[path.Length + 1];
                wps[0] = target.position;
                Array.Copy(path, 0, wps, 1, path.Length);
                p = new Path(wps);
            }, perc =>
            {
                int reached;
                target.position = p.GetPoint(perc, out reached);
                int last = waypoint;
                waypoint = reached;
                if (t.onWaypointChange == null) return;
                for (int i = last + 1; i <= reached; i++) t.onWaypointChange(i);
                for (int i = last - 1; i >= reached; i--) t.onWaypointChange(i);
            }, () => p.length);
        }

        public static TweenerCore<Color, Color, ColorOptions> DOColor(this SpriteRenderer target, Color endValue, float duration)
        {
            return ToColor(target, () => target.color, c => target.color = c, endValue, duration, false);
        }

        public static TweenerCore<Color, Color, ColorOptions> DOFade(this SpriteRenderer target, float endValue, float duration)
        {
            return ToColor(target, () => target.color, c => target.color = c, new Color(0f, 0f, 0f, endValue), duration, true);
        }

        public static TweenerCore<Color, Color, ColorOptions> DOFade(this Image target, float endValue, float duration)
        {
            return ToColor(target, () => target.color, c => target.color = c, new Color(0f, 0f, 0f, endValue), duration, true);
        }

        public static TweenerCore<float, float, FloatOptions> DOFillAmount(this Image target, float endValue, float duration)
        {
            return ToFloat(target, () => target.fillAmount, v => target.fillAmount = v, endValue, duration);
        }

        public static TweenerCore<float, float, FloatOptions> DOFade(this CanvasGroup target, float endValue, float duration)
        {
            return ToFloat(target, () => target.alpha, v => target.alpha = v, endValue, duration);
        }

        public static int DOKill(this Component target, bool complete = false)
        {
            return DOTween.ForTarget(target, t => t.KillTween(complete));
        }

        public static int DOPlay(this Component target)
        {
            return DOTween.ForTarget(target, t => t.isPlaying = !t.isComplete);
        }

        public static int DOTogglePause(this Component target)
        {
            return DOTween.ForTarget(target, t => t.isPlaying = !t.isPlaying && !t.isComplete);
        }

        public static int DOFlip(this Component target)
        {
            return DOTween.ForTarget(target, t =>
            {
                t.isBackwards = !t.isBackwards;
                t.isComplete = false;
            });
        }

        /// <summary>
        /// includeDelay is ignored, because tweens in this stub have no delay.
        /// </summary>
        public static int DORewind(this Component target, bool includeDelay = true)
        {
            return DOTween.ForTarget(target, t => t.Rewind());
        }

        internal static TweenerCore<Color, Color, ColorOptions> ToColor(object target, DOGetter<Color> getter, DOSetter<Color> setter, Color endValue, float duration, bool alphaOnly)
        {
            Color from = Color.clear;
            var t = new TweenerCore<Color, Color, ColorOptions>();
            return DOTween.Setup(t, target, duration, () => from = getter(), p =>
            {
                Color c = from + (endValue - from) * p;
                if (alphaOnly)
                {
                    Color current = getter();
                    current.a = c.a;
                    c = current;
                }
                setter(c);
            }, () => alphaOnly ? Math.Abs(endValue.a - from.a) : Math.Abs(endValue.a - from.a) + Math.Abs(endValue.r - from.r) + Math.Abs(endValue.g - from.g) + Math.Abs(endValue.b - from.b));
        }

        static TweenerCore<float, float, FloatOptions> ToFloat(object target, DOGetter<float> getter, DOSetter<float> setter, float endValue, float duration)
        {
            float from = 0f;
            var t = new TweenerCore<float, float, FloatOptions>();
            return DOTween.Setup(t, target, duration, () => from = getter(), p => setter(from + (endValue - from) * p), () => Math.Abs(endValue - from));
        }

        static Vector3 Snap(Vector3 v, bool snapping)
        {
            return snapping ? new Vector3(MathF.Round(v.x), MathF.Round(v.y), MathF.Round(v.z)) : v;
        }

        static float ShortAngle(float delta)
        {
            delta %= 360f;
            if (delta > 180f) delta -= 360f;
            if (delta < -180f) delta += 360f;
            return delta;
        }
    }

    public static class ShortcutExtensionsTMPText
    {
        public static TweenerCore<Color, Color, ColorOptions> DOColor(this TMPro.TMP_Text target, Color endValue, float duration)
        {
            return ShortcutExtensions.ToColor(target, () => target.color, c => target.color = c, endValue, duration, false);
        }
    }
}
