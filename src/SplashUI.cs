using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Title screen: start, customize, the gift button (only with unopened gifts) and the logo, whose
/// two quick taps raise OnLogoClickedTwice.
/// </summary>
public class SplashUI : CanvasUI
{
    [SerializeField] private Button _startButton;
    [SerializeField] private Button _customizeButton;
    [SerializeField] private Button _giftButton;
    [SerializeField] private Text _giftCountText;
    [SerializeField] private Button _logoButton;
    [SerializeField] private float _doubleTapTime = 0.5f;

    public Action OnStart;
    public Action OnCustomize;
    public Action OnGift;
    public Action OnLogoClickedTwice;

    private float _lastLogoTapTime = float.NegativeInfinity;

    private void Start()
    {
        _startButton.onClick.AddListener(() => Raise(OnStart));
        _customizeButton.onClick.AddListener(() => Raise(OnCustomize));
        _giftButton.onClick.AddListener(() => Raise(OnGift));
        _logoButton.onClick.AddListener(HandleLogoClicked);
    }

    public void Show(int pUnopenedGifts)
    {
        _giftButton.gameObject.SetActive(pUnopenedGifts > 0);
        _giftCountText.text = pUnopenedGifts.ToString();
        base.Show();
    }

    private void HandleLogoClicked()
    {
        // A double tap uses up both taps, so a third quick tap starts a new pair.
        if (Time.unscaledTime - _lastLogoTapTime <= _doubleTapTime)
        {
            _lastLogoTapTime = float.NegativeInfinity;
            Raise(OnLogoClickedTwice);
        }
        else
        {
            _lastLogoTapTime = Time.unscaledTime;
        }
    }

    private static void Raise(Action pAction)
    {
        if (pAction != null)
        {
            pAction();
        }
    }
}
