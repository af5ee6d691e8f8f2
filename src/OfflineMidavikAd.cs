/*
 * Popup offering premium or not now, whose buttons close with OpenPremium or Close. Its tweeners
 * start tweening in from Awake, before the AdProvider check in Start can deactivate the object.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class OfflineMidavikAd : MidavikAd
{
    [SerializeField]
    private Button _notNowButton;
    [SerializeField]
    private Button _premiumButton;
	[SerializeField]
	private List<MenuTweener> _menuTweeners;

	private void Awake()
	{
		foreach (var menuTweener in _menuTweeners) {
			menuTweener.TweenIn ();
		}
	}

    void Start()
    {
        if (AdProvider.instance == null)
        {
            Debug.LogError("Missing AdProvider!");
            this.gameObject.SetActive(false);
            return;
        }

        _notNowButton.onClick.AddListener(HandleNotNowClicked);
        _premiumButton.onClick.AddListener(HandlePremiumClicked);
    }

    void HandlePremiumClicked()
    {
        Close(MidavikAdCloseType.OpenPremium);
    }

    void HandleNotNowClicked()
    {
        Close(MidavikAdCloseType.Close);
    }
}
