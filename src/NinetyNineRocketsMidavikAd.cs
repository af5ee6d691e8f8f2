/*
 * Popup that opens a store page for the running platform and closes through its close button. It
 * deactivates itself in Start if no AdProvider exists. The open button leaves the popup up, so
 * only closing or escape dismisses it.
 */
using UnityEngine;
using UnityEngine.UI;

public class NinetyNineRocketsMidavikAd : MidavikAd
{
    [SerializeField]
    private Button _closeButton;
    [SerializeField]
    private Button _openLinkButton;
    [SerializeField]
    private string _IOSLink = "https://apps.example/ios/app/sample-game";
    [SerializeField]
    private string _androidLink = "https://apps.example/android/app/sample-game";

    void Start()
    {
        if (AdProvider.instance == null)
        {
            Debug.LogError("Missing AdProvider!");
            this.gameObject.SetActive(false);
            return;
        }

        _closeButton.onClick.AddListener(HandleCloseButtonClicked);

        _openLinkButton.onClick.AddListener(HandleOpenButtonClicked);
    }

    void HandleOpenButtonClicked()
    {
        // Only iPhone and Android players open a link; the editor and every other platform just
        // log a message.
        if (Application.platform == RuntimePlatform.IPhonePlayer)
        {
            Application.OpenURL(_IOSLink);
        }
        else if (Application.platform == RuntimePlatform.Android)
        {
            Application.OpenURL(_androidLink);
        }
        else
        {
            Debug.Log("Unsupported platform");
        }
    }

    void HandleCloseButtonClicked()
    {
        Close(MidavikAdCloseType.Close);
    }
}
