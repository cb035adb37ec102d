// Stand-in for the LeanTween library: a small working tween engine with the calls the game makes.
// Tweens are moved every frame by an updater component on a kept object; the start value is taken
// when a tween first runs, and a tween whose object is destroyed is dropped.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public enum LeanTweenType { notUsed, linear, easeInSine, easeOutSine, easeInOutSine, easeInCubic, easeOutCubic, easeInOutCubic, easeInBack, easeOutBack, easeInOutBack, punch }

public class LTDescr
{
    internal GameObject target;
    internal float time, passed;
    internal LeanTweenType ease = LeanTweenType.linear;
    internal Func<Func<float, float>> begin;
    private Func<float, float> _apply;
    private Action<float> _onUpdate;
    private Action _onComplete;
    private int _loops = 1;
    private bool _pingPong, _forward = true, _cancelled;

    public LTDescr setEase(LeanTweenType easeType) { ease = easeType; return this; }
    public LTDescr setEaseInSine() => setEase(LeanTweenType.easeInSine);
    public LTDescr setEaseInOutSine() => setEase(LeanTweenType.easeInOutSine);
    public LTDescr setEaseOutBack() => setEase(LeanTweenType.easeOutBack);
    public LTDescr setEaseInBack() => setEase(LeanTweenType.easeInBack);
    public LTDescr setOnUpdate(Action<float> onUpdate) { _onUpdate = onUpdate; return this; }
    public LTDescr setOnComplete(Action onComplete) { _onComplete = onComplete; return this; }
    public LTDescr setLoopPingPong() => setLoopPingPong(-1);
    public LTDescr setLoopPingPong(int loops) { _pingPong = true; _loops = loops < 0 ? -1 : loops * 2; return this; }
    /// <summary>
    /// Here reset only marks the tween to be dropped at its next step; LeanTween's own reset clears
    /// the descriptor's settings instead of stopping anything.
    /// </summary>
    public LTDescr reset() { _cancelled = true; return this; }

    private float Eased(float t)
    {
        switch (ease)
        {
            case LeanTweenType.linear: return t;
            case LeanTweenType.punch: return (float)Math.Sin(Math.PI * t) * (1 - t);
            // Every ease-in curve here is the same quadratic and every ease-out its mirror, so the
            // back eases never overshoot and sine and cubic look alike, unlike LeanTween's curves;
            // punch rises and falls back to zero, and any other type gives a smoothstep.
            case LeanTweenType.easeInSine: case LeanTweenType.easeInCubic: case LeanTweenType.easeInBack: return t * t;
            case LeanTweenType.easeOutSine: case LeanTweenType.easeOutCubic: case LeanTweenType.easeOutBack: return 1 - (1 - t) * (1 - t);
            default: return t * t * (3 - 2 * t);
        }
    }

    /// <summary>Moves the tween on; returns false once it is finished or dropped.</summary>
    internal bool Step(float deltaTime)
    {
        if (_cancelled || (target is object && !target)) return false;
        if (_apply == null)
        {
            _apply = begin();
            if (time <= 0) return Finish();
        }
        passed += deltaTime;
        float t = Math.Min(passed / time, 1f);
        float value = _apply(Eased(_forward ? t : 1 - t));
        _onUpdate?.Invoke(value);
        if (t < 1f) return true;
        if (_pingPong && _loops != 0)
        {
            if (_loops > 0) _loops--;
            if (_loops != 0)
            {
                _forward = !_forward;
                passed = 0;
                return true;
            }
        }
        _onComplete?.Invoke();
        return false;
    }

    private bool Finish()
    {
        float value = _apply(Eased(1f));
        _onUpdate?.Invoke(value);
        _onComplete?.Invoke();
        return false;
    }
}

public class LeanTween : MonoBehaviour
{
    private static readonly List<LTDescr> _tweens = new List<LTDescr>();
    private static LeanTween _updater;

    private void Update()
    {
        foreach (var tween in _tweens.ToList())
        {
            bool running;
            try { running = tween.Step(Time.deltaTime); }
            catch (Exception e) { Debug.LogError(e); running = false; }
            if (!running) _tweens.Remove(tween);
        }
    }

    internal static LTDescr Add(GameObject target, float time, Func<Func<float, float>> begin)
    {
        if (!_updater)
        {
            var go = new GameObject("~LeanTween");
            DontDestroyOnLoad(go);
            _updater = go.AddComponent<LeanTween>();
        }
        var tween = new LTDescr { target = target, time = time, begin = begin };
        _tweens.Add(tween);
        return tween;
    }

    private static Func<Func<float, float>> Between<T>(Func<T> get, Action<T> set, T to, Func<T, T, float, T> lerp) =>
        () => { T from = get(); return r => { set(lerp(from, to, r)); return r; }; };

    private static Vector3 Lerp(Vector3 a, Vector3 b, float r) => a + (b - a) * r;
    private static float Lerp(float a, float b, float r) => a + (b - a) * r;
    private static Color Lerp(Color a, Color b, float r) => a + (b - a) * r;

    public static LTDescr value(GameObject gameObject, float from, float to, float time) =>
        Add(gameObject, time, () => r => Lerp(from, to, r));

    public static LTDescr value(GameObject gameObject, Action<Color> callOnUpdate, Color from, Color to, float time) =>
        Add(gameObject, time, () => r => { callOnUpdate(Lerp(from, to, r)); return r; });

    public static LTDescr moveX(GameObject gameObject, float to, float time) =>
        Add(gameObject, time, Between(() => gameObject.transform.position.x,
            x => { var p = gameObject.transform.position; p.x = x; gameObject.transform.position = p; }, to, Lerp));

    public static LTDescr moveY(GameObject gameObject, float to, float time) =>
        Add(gameObject, time, Between(() => gameObject.transform.position.y,
            y => { var p = gameObject.transform.position; p.y = y; gameObject.transform.position = p; }, to, Lerp));

    public static LTDescr scale(GameObject gameObject, Vector3 to, float time) =>
        Add(gameObject, time, Between(() => gameObject.transform.localScale, s => gameObject.transform.localScale = s, to, Lerp));

    internal static LTDescr alpha(GameObject gameObject, float to, float time)
    {
        var graphic = gameObject.GetComponent<Graphic>();
        return Add(gameObject, time, Between(() => graphic == null ? 1f : graphic.color.a,
            a => { if (graphic != null) graphic.color = new Color(graphic.color.r, graphic.color.g, graphic.color.b, a); }, to, Lerp));
    }

    internal static LTDescr moveLocalX(GameObject gameObject, float to, float time) =>
        Add(gameObject, time, Between(() => gameObject.transform.localPosition.x,
            x => { var p = gameObject.transform.localPosition; p.x = x; gameObject.transform.localPosition = p; }, to, Lerp));

    internal static LTDescr rotateZ(GameObject gameObject, float to, float time) =>
        Add(gameObject, time, Between(() => gameObject.transform.localEulerAngles.z,
            z => { var e = gameObject.transform.localEulerAngles; e.z = z; gameObject.transform.localEulerAngles = e; }, to, Lerp));
}

public static class LeanTweenExtensions
{
    public static LTDescr LeanScale(this GameObject gameObject, Vector3 to, float time) => LeanTween.scale(gameObject, to, time);
    public static LTDescr LeanAlpha(this GameObject gameObject, float to, float time) => LeanTween.alpha(gameObject, to, time);
    public static LTDescr LeanMoveLocalX(this GameObject gameObject, float to, float time) => LeanTween.moveLocalX(gameObject, to, time);
    public static LTDescr LeanRotateZ(this GameObject gameObject, float to, float time) => LeanTween.rotateZ(gameObject, to, time);
}
