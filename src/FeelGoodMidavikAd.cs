/*
 * Popup that shows a localized message picked at random, wires its close button and asks for a
 * bottom banner while it is up; OnDestroy hides the banner again. Without an AdProvider it
 * deactivates itself in Start.
 */
using UnityEngine;
using UnityEngine.UI;
using I2.Loc;

public class FeelGoodMidavikAd : MidavikAd
{
    [SerializeField]
    private Button _closeButton;
    [SerializeField]
    private Text _text;

    private string _localizationPrefix = "ad.feelgood.message.";
    private int messageVariants = 30;

    void Start()
    {
        if (AdProvider.instance == null)
        {
            Debug.LogError("Missing AdProvider!");
            this.gameObject.SetActive(false);
            return;
        }
        // The integer Range excludes its maximum, so with 30 variants the index runs from 1 to 30,
        // giving for example the term ad.feelgood.message.7.
        var randomMessageIndex = UnityEngine.Random.Range(1, messageVariants + 1);

        _text.text = ScriptLocalization.Get(_localizationPrefix + randomMessageIndex);
        
        _closeButton.onClick.AddListener(HandleCloseButtonClicked);

        AdProvider.instance.ShowBannerAdBottom();
    }

    void HandleCloseButtonClicked()
    {
        Close(MidavikAdCloseType.Close);
    }

    void OnDestroy()
    {
        if (AdProvider.instance != null)
        {
            AdProvider.instance.HideBannerAd();
        }
    }
}
