/*
 * Exposes the customize pukk's visual and plays its pop-in.
 */
using UnityEngine;

/// <summary>
/// The pukk shown on the customize screen.
/// </summary>
public class PukkCustomization : MonoBehaviour
{
    [SerializeField] private PukkVisual _visual;
    [SerializeField] private float _scaleUpTime = 0.4f;

    public PukkVisual Visual { get { return _visual; } }

    public void ShowScaleUpAnimation()
    {
        // The scale is reset to zero first, so each call replays the grow from nothing;
        // easeOutBack overshoots slightly before it settles at one.
        _visual.transform.localScale = Vector3.zero;
        LeanTween.scale(_visual.gameObject, Vector3.one, _scaleUpTime).setEase(LeanTweenType.easeOutBack);
    }
}
