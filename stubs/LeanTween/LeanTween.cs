// Stand-in for the LeanTween tweening library (global LeanTween and LTDescr), written for this project:
// the members the game calls. Tweens run on the engine's frame loop: a hidden runner object (kept across
// scene loads) advances every tween by Time.deltaTime in its Update, sets the tweened value, calls the
// update callbacks, and on reaching the end value removes the tween and calls its completion callback.
// A tween whose GameObject is destroyed is dropped without completing; a cancelled one never completes.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public static class LeanTween
{
    static readonly List<LTDescr> tweens = new List<LTDescr>();
    static int lastId;
    static LeanTweenRunner runner;

    public static int tweensRunning { get { return tweens.Count; } }

    public static LTDescr value(float from, float to, float time)
    {
        return Add(new LTDescr(LTDescr.Kind.Value, null, from, to, time));
    }

    public static LTDescr value(GameObject gameObject, float from, float to, float time)
    {
        return Add(new LTDescr(LTDescr.Kind.Value, gameObject, from, to, time));
    }

    public static LTDescr value(GameObject gameObject, Action<float, float> callOnUpdateRatio, float from, float to, float time)
    {
        return Add(new LTDescr(LTDescr.Kind.Value, gameObject, from, to, time)).setOnUpdateRatio(callOnUpdateRatio);
    }

    public static LTDescr moveLocal(GameObject gameObject, Vector3 to, float time)
    {
        return Add(new LTDescr(LTDescr.Kind.MoveLocal, gameObject, 0f, 1f, time) { toVector = to });
    }

    public static LTDescr moveLocalX(GameObject gameObject, float to, float time)
    {
        return Add(new LTDescr(LTDescr.Kind.MoveLocalX, gameObject, 0f, to, time));
    }

    public static LTDescr moveX(GameObject gameObject, float to, float time)
    {
        return Add(new LTDescr(LTDescr.Kind.MoveX, gameObject, 0f, to, time));
    }

    // A RectTransform moves by its anchoredPosition3D.
    public static LTDescr move(RectTransform rectTransform, Vector3 to, float time)
    {
        return Add(new LTDescr(LTDescr.Kind.MoveAnchored, rectTransform.gameObject, 0f, 1f, time) { toVector = to, rect = rectTransform });
    }

    public static LTDescr scale(GameObject gameObject, Vector3 to, float time)
    {
        return Add(new LTDescr(LTDescr.Kind.Scale, gameObject, 0f, 1f, time) { toVector = to });
    }

    // Fades the colour alpha of every Graphic (Image, Text, ...) on the object and its children.
    public static LTDescr alpha(RectTransform rectTransform, float to, float time)
    {
        return Add(new LTDescr(LTDescr.Kind.Alpha, rectTransform.gameObject, 0f, to, time));
    }

    // Turns the object by `add` degrees about `axis` (its own axes) over `time`.
    public static LTDescr rotateAround(GameObject gameObject, Vector3 axis, float add, float time)
    {
        return Add(new LTDescr(LTDescr.Kind.RotateAround, gameObject, 0f, add, time) { axis = axis });
    }

    public static void cancel(int id)
    {
        for (int i = 0; i < tweens.Count; i++)
        {
            if (tweens[i].id != id) continue;
            tweens[i].removed = true;
            tweens.RemoveAt(i);
            return;
        }
    }

    public static void cancelAll()
    {
        foreach (var t in tweens) t.removed = true;
        tweens.Clear();
    }

    public static void reset()
    {
        cancelAll();
    }

    static LTDescr Add(LTDescr tween)
    {
        tween.id = ++lastId;
        tweens.Add(tween);
        if (runner == null)
        {
            var go = new GameObject("~LeanTween");
            UnityEngine.Object.DontDestroyOnLoad(go);
            runner = go.AddComponent<LeanTweenRunner>();
        }
        return tween;
    }

    internal static void Update(float dt)
    {
        foreach (var t in tweens.ToArray())
        {
            if (t.removed) continue;
            if (t.TargetLost())
            {
                t.removed = true;
                tweens.Remove(t);
                continue;
            }
            if (!t.Step(dt) || t.removed) continue;
            t.removed = true;
            tweens.Remove(t);
            if (t.onComplete != null) t.onComplete();
        }
    }
}

internal class LeanTweenRunner : MonoBehaviour
{
    void Update()
    {
        LeanTween.Update(Time.deltaTime);
    }
}

public class LTDescr
{
    internal enum Kind { Value, MoveLocal, MoveLocalX, MoveX, MoveAnchored, Scale, Alpha, RotateAround }
    enum Loop { Once, Clamp, PingPong }

    public int id { get; internal set; }

    internal bool removed;
    internal Action onComplete;
    internal Vector3 toVector;
    internal Vector3 axis;
    internal RectTransform rect;

    readonly Kind kind;
    readonly GameObject target;
    readonly bool hasTarget;
    float from, to;
    readonly float time;
    float passed;
    bool started, inOutSine, outSine, backwards;
    Loop loop = Loop.Once;
    Vector3 fromVector;
    Graphic[] graphics;
    float turned;
    // The easing of the time ratio (linear unless set).
    Func<float, float> ease = r => r;
    Action<float> onUpdate;
    Action<float, float> onUpdateRatio;

    internal LTDescr(Kind kind, GameObject target, float from, float to, float time)
    {
        this.kind = kind;
        this.target = target;
        hasTarget = !ReferenceEquals(target, null);
        this.from = from;
        this.to = to;
        this.time = time;
    }

    public LTDescr setOnComplete(Action onComplete) { this.onComplete = onComplete; return this; }
    public LTDescr setOnUpdate(Action<float> onUpdate) { this.onUpdate = onUpdate; return this; }
    public LTDescr setOnUpdateRatio(Action<float, float> onUpdateRatio) { this.onUpdateRatio = onUpdateRatio; return this; }
    public LTDescr setEaseInOutSine() { inOutSine = true; return this; }
    public LTDescr setEaseOutSine() { outSine = true; return this; }
    public LTDescr setLoopClamp() { loop = Loop.Clamp; return this; }
    public LTDescr setLoopPingPong() { loop = Loop.PingPong; return this; }
    public LTDescr setEaseInQuart() { ease = r => r * r * r * r; return this; }

    internal bool TargetLost()
    {
        return hasTarget && target == null;
    }

    // The start values are read when the tween first runs, as the object is then.
    void Begin()
    {
        started = true;
        switch (kind)
        {
            case Kind.MoveLocal: fromVector = target.transform.localPosition; break;
            case Kind.MoveLocalX: from = target.transform.localPosition.x; break;
            case Kind.MoveX: from = target.transform.position.x; break;
            case Kind.MoveAnchored: fromVector = rect.anchoredPosition3D; break;
            case Kind.Scale: fromVector = target.transform.localScale; break;
            case Kind.Alpha:
                graphics = target.GetComponentsInChildren<Graphic>();
                from = graphics.Length > 0 ? graphics[0].color.a : to;
                break;
        }
    }

    // Advances the tween; true when it has reached its end and does not loop.
    internal bool Step(float dt)
    {
        if (!started) Begin();
        passed += dt;
        // A small tolerance, so that a whole number of frames (whose float sum falls just short) ends on time.
        float t = ease(passed + 1e-5f >= time ? 1f : passed / time);
        float ratio = backwards ? 1f - t : t;
        float eased = inOutSine ? (float)(-(Math.Cos(Math.PI * ratio) - 1.0) / 2.0) : outSine ? (float)Math.Sin(ratio * Math.PI / 2.0) : ratio;
        float value = from + (to - from) * eased;
        Apply(eased, value);
        if (onUpdate != null) onUpdate(value);
        if (onUpdateRatio != null) onUpdateRatio(value, ratio);
        if (t < 1f) return false;
        if (loop == Loop.Once) return true;
        passed = time > 0f ? passed - time : 0f;
        if (loop == Loop.PingPong) backwards = !backwards;
        else turned = 0f;
        return false;
    }

    void Apply(float eased, float value)
    {
        switch (kind)
        {
            case Kind.MoveLocal: target.transform.localPosition = Vector3.Lerp(fromVector, toVector, eased); break;
            case Kind.MoveLocalX:
                var local = target.transform.localPosition;
                local.x = value;
                target.transform.localPosition = local;
                break;
            case Kind.MoveX:
                var world = target.transform.position;
                world.x = value;
                target.transform.position = world;
                break;
            case Kind.MoveAnchored: rect.anchoredPosition3D = Vector3.Lerp(fromVector, toVector, eased); break;
            case Kind.Scale: target.transform.localScale = Vector3.Lerp(fromVector, toVector, eased); break;
            case Kind.Alpha:
                foreach (var g in graphics)
                {
                    if (g == null) continue;
                    var c = g.color;
                    c.a = value;
                    g.color = c;
                }
                break;
            case Kind.RotateAround:
                target.transform.Rotate(axis, value - turned);
                turned = value;
                break;
        }
    }
}
