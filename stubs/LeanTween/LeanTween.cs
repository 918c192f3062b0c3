// Stand-in for the LeanTween library: tweens that run over time in the frame loop; not the real library.
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Only the linear and easeOutBack ease types exist in this stub, while the real LeanTweenType enum
/// offers many more.
/// </summary>
public enum LeanTweenType
{
    linear,
    easeOutBack
}

public class LTDescr
{
    internal GameObject target;
    internal Func<Vector3> get;
    internal Action<Vector3> set;
    internal Vector3 from, to;
    internal float time, passed, delay;
    internal bool started;
    internal LeanTweenType ease;
    internal Action onComplete;

    public LTDescr setEase(LeanTweenType easeType)
    {
        ease = easeType;
        return this;
    }

    public LTDescr setDelay(float delay)
    {
        this.delay = delay;
        return this;
    }

    public LTDescr setOnComplete(Action onComplete)
    {
        this.onComplete = onComplete;
        return this;
    }

    internal bool Advance(float deltaTime)
    {
        if (target == null) return true;
        if ((delay -= deltaTime) > 0f) return false;
        if (!started) from = get();
        started = true;
        passed += deltaTime;
        float t = time <= 0f ? 1f : Mathf.Clamp01(passed / time);
        if (ease == LeanTweenType.easeOutBack) t = 1f + 2.70158f * Mathf.Pow(t - 1f, 3f) + 1.70158f * Mathf.Pow(t - 1f, 2f);
        set(from + (to - from) * t);
        if (t < 1f || passed < time) return false;
        onComplete?.Invoke();
        return true;
    }
}

public class LeanTween : MonoBehaviour
{
    static readonly List<LTDescr> tweens = new List<LTDescr>();
    static LeanTween runner;

    void Update()
    {
        foreach (var tween in tweens.ToArray())
            if (tween.Advance(Time.deltaTime)) tweens.Remove(tween);
    }

    static LTDescr Add(GameObject target, Func<Vector3> get, Action<Vector3> set, Vector3 to, float time)
    {
        if (runner == null) runner = new GameObject("~LeanTween").AddComponent<LeanTween>();
        var tween = new LTDescr { target = target, get = get, set = set, to = to, time = time };
        tweens.Add(tween);
        return tween;
    }

    static LTDescr Local(GameObject g, int axis, float to, float time) => Add(g, () => g.transform.localPosition, v =>
    {
        var p = g.transform.localPosition;
        if (axis == 0) p.x = v.x; else p.y = v.y;
        g.transform.localPosition = p;
    }, new Vector3(to, to, 0f), time);

    static LTDescr Rotate(GameObject g, int axis, float to, float time) => Add(g, () => g.transform.localEulerAngles, v =>
    {
        var e = g.transform.localEulerAngles;
        if (axis == 1) e.y = v.y; else e.z = v.z;
        g.transform.localEulerAngles = e;
    }, new Vector3(0f, to, to), time);

    public static LTDescr move(GameObject gameObject, Vector3 to, float time) =>
        Add(gameObject, () => gameObject.transform.position, v => gameObject.transform.position = v, to, time);

    public static LTDescr moveLocalX(GameObject gameObject, float to, float time) => Local(gameObject, 0, to, time);

    public static LTDescr moveLocalY(GameObject gameObject, float to, float time) => Local(gameObject, 1, to, time);

    public static LTDescr rotateY(GameObject gameObject, float to, float time) => Rotate(gameObject, 1, to, time);

    public static LTDescr rotateZ(GameObject gameObject, float to, float time) => Rotate(gameObject, 2, to, time);
}
