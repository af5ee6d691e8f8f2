using UnityEngine;

/// <summary>
/// Base for the screens: Show and Hide switch the Canvas; the GameObject stays active, so
/// FindObjectOfType still finds a hidden screen.
/// </summary>
[RequireComponent(typeof(Canvas))]
public class CanvasUI : MonoBehaviour
{
    protected bool _isActive;

    private Canvas _canvas;

    public virtual void Show()
    {
        SetShown(true);
    }

    public virtual void Hide()
    {
        SetShown(false);
    }

    private void SetShown(bool pShown)
    {
        if (_canvas == null)
        {
            _canvas = GetComponent<Canvas>();
        }
        _canvas.enabled = pShown;
        _isActive = pShown;
    }
}
