using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The remote message popup; both buttons hide it before raising their event. The image shows
/// itself: the ImageFromServer loads the one the remote settings name.
/// </summary>
public class ServerMessageUI : CanvasUI
{
    [SerializeField] private Button _closeButton;
    [SerializeField] private Button _actionButton;

    public Action OnCloseButtonClicked;
    public Action OnActionButtonClicked;

    private void Start()
    {
        _closeButton.onClick.AddListener(HandleCloseClicked);
        _actionButton.onClick.AddListener(HandleActionClicked);
    }

    private void HandleCloseClicked()
    {
        Hide();
        if (OnCloseButtonClicked != null)
        {
            OnCloseButtonClicked();
        }
    }

    private void HandleActionClicked()
    {
        Hide();
        if (OnActionButtonClicked != null)
        {
            OnActionButtonClicked();
        }
    }

    /// <summary>
    /// Hides it without raising either event, when the title screen is left.
    /// </summary>
    public void ForceHide()
    {
        Hide();
    }
}
