/*
 * Shows and hides a menu with LeanTween, either by scaling it between zero and one or by sliding
 * its RectTransform between two anchored positions. Every TweenIn and TweenOut overload funnels
 * into Tween, which first cancels any tween still tracked in _tweenId, so two tweens never drive
 * the menu at once. TweenOut deactivates the object only when its tween finishes, while SnapOut
 * jumps straight to the hidden pose.
 */
using System;
using UnityEngine;

/// <summary>
/// In: activates the object and scales (or slides) it into place. Out: tweens it back, then
/// deactivates it. The bool runs the tween on unscaled time, so it moves while Time.timeScale is 0.
/// </summary>
public class MenuTweener : MonoBehaviour
{
    public enum TweenMode
    {
        Scale,
        Slide
    }

    [SerializeField] private TweenMode _mode = TweenMode.Scale;
    [SerializeField] private float _time = 0.3f;
    [Header("Slide")]
    [SerializeField] private Vector2 _shownPosition;
    [SerializeField] private Vector2 _hiddenPosition;

    /// <summary>
    /// -1 means no tween of this menu is running; both completion and Cancel reset it to -1.
    /// </summary>
    private int _tweenId = -1;

    public void TweenIn()
    {
        TweenIn(false, null);
    }

    public void TweenIn(bool pIgnoreTimeScale)
    {
        TweenIn(pIgnoreTimeScale, null);
    }

    public void TweenIn(Action pOnComplete)
    {
        TweenIn(false, pOnComplete);
    }

    public void TweenIn(bool pIgnoreTimeScale, Action pOnComplete)
    {
        // An inactive menu starts from the hidden pose, so it always tweens into place.
        if (!gameObject.activeSelf)
        {
            SetHiddenPose();
        }
        gameObject.SetActive(true);
        Tween(true, pIgnoreTimeScale, pOnComplete);
    }

    public void TweenOut()
    {
        TweenOut(false, null);
    }

    public void TweenOut(bool pIgnoreTimeScale)
    {
        TweenOut(pIgnoreTimeScale, null);
    }

    public void TweenOut(bool pIgnoreTimeScale, Action pOnComplete)
    {
        // When a cancelled out-tween is stopped by an incoming TweenIn, this callback does not
        // run, so the object stays active.
        Tween(false, pIgnoreTimeScale, () =>
        {
            gameObject.SetActive(false);
            if (pOnComplete != null)
            {
                pOnComplete();
            }
        });
    }

    public void SnapOut()
    {
        Cancel();
        SetHiddenPose();
        gameObject.SetActive(false);
    }

    private void Tween(bool pIn, bool pIgnoreTimeScale, Action pOnComplete)
    {
        Cancel();
        // Slide mode casts transform to RectTransform, so it only works on a UI object.
        LTDescr tween = _mode == TweenMode.Scale
            ? LeanTween.scale(gameObject, pIn ? Vector3.one : Vector3.zero, _time)
            : LeanTween.move((RectTransform)transform, pIn ? _shownPosition : _hiddenPosition, _time);
        // easeOutBack overshoots the target before it settles, and easeInBack pulls back before it
        // leaves.
        tween.setEase(pIn ? LeanTweenType.easeOutBack : LeanTweenType.easeInBack).setIgnoreTimeScale(pIgnoreTimeScale);
        tween.setOnComplete(() =>
        {
            _tweenId = -1;
            if (pOnComplete != null)
            {
                pOnComplete();
            }
        });
        _tweenId = tween.id;
    }

    private void Cancel()
    {
        if (_tweenId >= 0)
        {
            LeanTween.cancel(_tweenId);
            _tweenId = -1;
        }
    }

    private void SetHiddenPose()
    {
        if (_mode == TweenMode.Scale)
        {
            transform.localScale = Vector3.zero;
        }
        else
        {
            ((RectTransform)transform).anchoredPosition = _hiddenPosition;
        }
    }
}
