/*
 * Configurable in-house ad popup. Its OK button closes with the close type set in the inspector,
 * and its close button closes with Close. The bottom banner is requested in Start and hidden in
 * OnDestroy only when _showBanner is set, which keeps the two calls paired.
 */
using UnityEngine;
using UnityEngine.UI;

public class GeneralMidavikAd : MidavikAd
{
    [SerializeField]
    private bool _showBanner;
	[SerializeField]
	private MidavikAdCloseType _okButtonAction;
    [SerializeField]
    private Button _closeButton;
    [SerializeField]
    private Button _okButton;
    
    void Start()
    {
        if (AdProvider.instance == null)
        {
            Debug.LogError("Missing AdProvider!");
            this.gameObject.SetActive(false);
            return;
        }

        _closeButton.onClick.AddListener(HandleCloseButtonClicked);
        _okButton.onClick.AddListener(HandlePremiumPopupButtonClicked);

        if (_showBanner)
        {
            AdProvider.instance.ShowBannerAdBottom();
        }
    }

    void HandlePremiumPopupButtonClicked()
    {
		Close(_okButtonAction);
    }

    void HandleCloseButtonClicked()
    {
        Close(MidavikAdCloseType.Close);
    }

    void OnDestroy()
    {
        // Checks _showBanner again so that a popup that never asked for a banner does not hide one
        // shown by something else.
        if (_showBanner && AdProvider.instance != null)
        {
            AdProvider.instance.HideBannerAd();
        }
    }
}
