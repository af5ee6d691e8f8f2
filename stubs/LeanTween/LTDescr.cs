// Stand-in for LeanTween's LTDescr: one tween with its ease, delay, ping-pong loop and callback.
using System;
using UnityEngine;

public class LTDescr
{
    public int id { get; private set; }
    internal readonly GameObject Target;
    internal bool IgnoreTimeScale;
    private readonly float _time;
    private readonly Func<Vector3> _get;
    private readonly Action<Vector3> _set;
    private Vector3 _from, _to;
    private LeanTweenType _ease = LeanTweenType.linear;
    private float _delay, _passed;
    private bool _started, _pingPong, _back;
    private int _loops; // ping-pong round trips left; -1 endless
    private Action _onComplete;

    internal LTDescr(int pId, GameObject pTarget, float pTime, Vector3 pTo, Func<Vector3> pGet, Action<Vector3> pSet)
    {
        id = pId; Target = pTarget; _time = pTime; _to = pTo; _get = pGet; _set = pSet;
    }

    public LTDescr setEase(LeanTweenType easeType) { _ease = easeType; return this; }
    public LTDescr setEaseOutBack() { return setEase(LeanTweenType.easeOutBack); }
    public LTDescr setDelay(float delay) { _delay = delay; return this; }
    public LTDescr setOnComplete(Action onComplete) { _onComplete = onComplete; return this; }
    public LTDescr setIgnoreTimeScale(bool useUnScaledTime) { IgnoreTimeScale = useUnScaledTime; return this; }

    // loops: round trips there and back; 0 or below runs forever.
    public LTDescr setLoopPingPong(int loops) { _pingPong = true; _loops = loops > 0 ? loops : -1; return this; }

    // Returns true once the tween has finished.
    internal bool Advance(float pDelta)
    {
        if (_delay > 0)
        {
            _delay -= pDelta;
            if (_delay > 0) return false;
            pDelta = -_delay;
        }
        if (!_started) { _started = true; _from = _get(); }
        if (_time <= 0) { _set(_pingPong ? _from : _to); return true; }
        _passed += pDelta;
        while (_passed >= _time)
        {
            if (!_pingPong) { _set(_to); return true; }
            if (_back && _loops > 0 && --_loops == 0) { _set(_from); return true; }
            _back = !_back;
            _passed -= _time;
        }
        float p = _passed / _time;
        float e = Ease(_ease, _back ? 1 - p : p);
        _set(_from + (_to - _from) * e);
        return false;
    }

    internal void Complete() { if (_onComplete != null) _onComplete(); }

    private static float Ease(LeanTweenType pType, float p)
    {
        const float s = 1.70158f;
        float q = p - 1;
        switch (pType)
        {
            case LeanTweenType.easeInOutSine: return (1 - (float)Math.Cos(p * Math.PI)) / 2;
            case LeanTweenType.easeInBack: return p * p * ((s + 1) * p - s);
            case LeanTweenType.easeOutBack: return q * q * ((s + 1) * q + s) + 1;
            case LeanTweenType.easeOutElastic:
                return p <= 0 ? 0 : (float)(Math.Pow(2, -10 * p) * Math.Sin((p * 10 - 0.75) * (2 * Math.PI / 3)) + 1);
            default: return p;
        }
    }
}
