// Stand-in for LeanTween: LeanTween, LTDescr and LeanTweenType, run on the frame loop (not the real library).
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Only the linear and shake eases exist here, while LeanTween's LeanTweenType also has many
/// others, such as easeInQuad and easeOutBounce.
/// </summary>
public enum LeanTweenType
{
    linear,
    easeShake
}

public class LTDescr
{
    internal GameObject target;
    internal float time, passed, speed = -1f;
    internal bool orientToPath2d, started;
    internal LeanTweenType easeType = LeanTweenType.linear;
    internal Action onComplete;
    internal Func<float> distance;
    internal Action startup;
    internal Action<float> apply;

    public LTDescr setSpeed(float speed)
    {
        this.speed = speed;
        return this;
    }

    public LTDescr setOrientToPath2d(bool doesOrient2d)
    {
        orientToPath2d = doesOrient2d;
        return this;
    }

    public LTDescr setEase(LeanTweenType easeType)
    {
        this.easeType = easeType;
        return this;
    }

    public LTDescr setEaseShake()
    {
        easeType = LeanTweenType.easeShake;
        return this;
    }

    public LTDescr setOnComplete(Action onComplete)
    {
        this.onComplete = onComplete;
        return this;
    }

    // returns false when the tween is over
    internal bool Update(float deltaTime)
    {
        if (target == null) return false;
        if (!started)
        {
            started = true;
            startup();
            if (speed > 0f) time = distance() / speed;
        }
        passed = Math.Min(passed + deltaTime, time);
        float ratio = time > 0f ? passed / time : 1f;
        apply(easeType == LeanTweenType.easeShake ? MathF.Sin(ratio * MathF.PI * 2f) : ratio);
        if (passed < time) return true;
        if (onComplete != null) onComplete();
        return false;
    }
}

public class LeanTween : MonoBehaviour
{
    static LeanTween instance;
    readonly List<LTDescr> tweens = new List<LTDescr>();

    public static LTDescr moveLocal(GameObject gameObject, Vector3 to, float time)
    {
        var d = new LTDescr();
        Vector3 from = Vector3.zero;
        d.startup = () => from = gameObject.transform.localPosition;
        d.apply = r => gameObject.transform.localPosition = from + (to - from) * r;
        d.distance = () => (to - from).magnitude;
        return Add(d, gameObject, time);
    }

    // the first and last points only shape the spline: the object goes straight through the points between
    public static LTDescr moveSpline(GameObject gameObject, Vector3[] to, float time)
    {
        var d = new LTDescr();
        float length = 0f;
        // The length here adds up straight segments. LeanTween itself follows a Catmull-Rom curve
        // through these points.
        for (int i = 1; i < to.Length - 2; i++) length += (to[i + 1] - to[i]).magnitude;
        d.startup = () => { };
        d.distance = () => length;
        d.apply = r =>
        {
            float left = r * length;
            int i = 1;
            while (i < to.Length - 3 && left > (to[i + 1] - to[i]).magnitude)
            {
                left -= (to[i + 1] - to[i]).magnitude;
                i++;
            }
            Vector3 dir = to[i + 1] - to[i];
            float segment = dir.magnitude;
            gameObject.transform.position = segment > 0f ? to[i] + dir * Math.Min(left / segment, 1f) : to[i];
            if (d.orientToPath2d && segment > 0f) gameObject.transform.eulerAngles = new Vector3(0f, 0f, Mathf.Atan2(dir.y, dir.x) * Mathf.Rad2Deg);
        };
        return Add(d, gameObject, time);
    }

    static LTDescr Add(LTDescr d, GameObject gameObject, float time)
    {
        if (instance == null)
        {
            var go = new GameObject("~LeanTween");
            DontDestroyOnLoad(go);
            instance = go.AddComponent<LeanTween>();
        }
        d.target = gameObject;
        d.time = time;
        instance.tweens.Add(d);
        return d;
    }

    void Update()
    {
        foreach (LTDescr d in tweens.ToArray())
        {
            if (!d.Update(Time.deltaTime)) tweens.Remove(d);
        }
    }
}
