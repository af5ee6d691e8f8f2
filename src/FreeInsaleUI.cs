/*
 * Drives a popup with three buttons. Each button reports its choice through OnClosed and then
 * hides the popup. Show runs the base show and then tweens the panel and background in, while Hide
 * snaps both out before the base hide.
 */
using UnityEngine;
using System;
using UnityEngine.UI;

public class FreeInsaleUI : CanvasUI
{
    /// <summary>
    /// Raised before Hide, so a listener still sees the popup shown. When it is null, the click
    /// only hides the popup.
    /// </summary>
    public Action<CloseType> OnClosed;
    public enum CloseType
    {
        NotNow,
        EnableAds,
        OpenPremium
    }

    [Header("Tweeners")]
    [SerializeField] private MenuTweener _panelTweener;
    [SerializeField] private MenuTweener _backgroundTweener;

    [Header("Buttons")]
    [SerializeField] private Button _notNowButton;
    [SerializeField] private Button _enableAdsButton;
    [SerializeField] private Button _premiumInfoButton;

    private RestartManager _restartManager;

    internal void Start ()
    {
        _notNowButton.onClick.AddListener(HandleNotNowButtonClicked);
        _enableAdsButton.onClick.AddListener(HandleEnableAdsButtonClicked);
        _premiumInfoButton.onClick.AddListener(HandlePremiumInfoButtonClicked);
    }

    private void HandleNotNowButtonClicked()
    {
        if (OnClosed != null)
        {
            OnClosed(CloseType.NotNow);
        }

        Hide();
    }

    private void HandleEnableAdsButtonClicked()
    {
        if (OnClosed != null)
        {
            OnClosed(CloseType.EnableAds);
        }

        Hide();
    }

    private void HandlePremiumInfoButtonClicked()
    {
        if (OnClosed != null)
        {
            OnClosed(CloseType.OpenPremium);
        }

        Hide();
    }

    public override void Show()
    {
        base.Show();

        _panelTweener.TweenIn(true, null);
        _backgroundTweener.TweenIn(true, null);
    }

    public override void Hide()
    {
        // Snapping instead of tweening makes the panel and background vanish at once, before
        // base.Hide runs.
        _panelTweener.SnapOut();
        _backgroundTweener.SnapOut();

        base.Hide();
    }
}
