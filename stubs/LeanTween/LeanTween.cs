// Stand-in for LeanTween (tweening): tweens advance each frame through a hidden driver behaviour.
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Only linear and four other ease curves exist in this stub; LeanTween's LeanTweenType offers many
/// more, such as easeInQuad or easeOutBounce.
/// </summary>
public enum LeanTweenType { linear, easeInOutSine, easeInBack, easeOutBack, easeOutElastic }

public static class LeanTween
{
    private static readonly List<LTDescr> _tweens = new List<LTDescr>();
    private static int _lastId;
    private static LeanTweenDriver _driver;

    static LeanTween() { StubEngine.OnReset += () => { _tweens.Clear(); _lastId = 0; _driver = null; }; }

    public static LTDescr scale(GameObject gameObject, Vector3 to, float time)
    {
        Transform t = gameObject.transform;
        return Add(gameObject, time, to, () => t.localScale, v => t.localScale = v);
    }

    public static LTDescr moveLocal(GameObject gameObject, Vector3 to, float time)
    {
        Transform t = gameObject.transform;
        return Add(gameObject, time, to, () => t.localPosition, v => t.localPosition = v);
    }

    public static LTDescr move(GameObject gameObject, Vector3 to, float time)
    {
        Transform t = gameObject.transform;
        return Add(gameObject, time, to, () => t.position, v => t.position = v);
    }

    // Moves the anchored position.
    public static LTDescr move(RectTransform rectTrans, Vector3 to, float time)
    {
        return Add(rectTrans.gameObject, time, to, () => new Vector3(rectTrans.anchoredPosition.x, rectTrans.anchoredPosition.y, 0),
            v => rectTrans.anchoredPosition = new Vector2(v.x, v.y));
    }

    // Fades the colour alpha of the Image (or Text) on the object.
    public static LTDescr alpha(RectTransform rectTrans, float to, float time)
    {
        var g = rectTrans.GetComponent<UnityEngine.UI.Graphic>();
        return Add(rectTrans.gameObject, time, new Vector3(to, 0, 0), () => new Vector3(g != null ? g.color.a : 0, 0, 0), v =>
        {
            if (g == null) return;
            Color c = g.color;
            c.a = v.x;
            g.color = c;
        });
    }

    public static void cancel(int uniqueId) { _tweens.RemoveAll(t => t.id == uniqueId); }
    public static void cancel(GameObject gameObject) { _tweens.RemoveAll(t => t.Target == gameObject); }

    public static bool isTweening(RectTransform rectTransform)
    {
        return _tweens.Exists(t => t.Target == rectTransform.gameObject);
    }

    private static LTDescr Add(GameObject target, float time, Vector3 to, Func<Vector3> get, Action<Vector3> set)
    {
        if (_driver == null) _driver = new GameObject("~LeanTween").AddComponent<LeanTweenDriver>();
        var d = new LTDescr(++_lastId, target, time, to, get, set);
        _tweens.Add(d);
        return d;
    }

    internal static void Tick()
    {
        foreach (LTDescr t in _tweens.ToArray())
        {
            if (!_tweens.Contains(t)) continue; // cancelled by an earlier callback
            if (t.Target == null) { _tweens.Remove(t); continue; } // its object was destroyed
            if (!t.Advance(t.IgnoreTimeScale ? Time.unscaledDeltaTime : Time.deltaTime)) continue;
            _tweens.Remove(t);
            t.Complete();
        }
    }
}

internal class LeanTweenDriver : MonoBehaviour
{
    private void Update() { LeanTween.Tick(); }
}
