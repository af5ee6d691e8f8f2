using System;
using I2.Loc;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Offers premium: a header for what opened it, the store's price and a carousel of its perks.
/// It closes after a purchase; a failed one is shown and the popup stays.
/// </summary>
public class PremiumPopUpUI : CanvasUI
{
    public enum PremiumType
    {
        PukkSaves,
        Premiumbox
    }

    [SerializeField] private Text _headerText;
    [SerializeField] private Text _priceText;
    [SerializeField] private Text _failureText;
    [SerializeField] private ImageCarousel _carousel;
    [SerializeField] private Button _buyButton;
    [SerializeField] private Button _closeButton;

    public Action OnClosed;

    private PukkIAP _iap;

    private void Start()
    {
        _buyButton.onClick.AddListener(HandleBuyClicked);
        _closeButton.onClick.AddListener(Close);
    }

    public void Init(PukkIAP pIAP)
    {
        _iap = pIAP;
        _iap.OnPurchaseComplete += HandlePurchaseComplete;
    }

    public void Show(PremiumType pType)
    {
        _headerText.text = ScriptLocalization.Get(pType == PremiumType.PukkSaves ? "premium.header.pukksaves" : "premium.header.premiumbox");
        _priceText.text = _iap.LocalizedPrice;
        _failureText.text = "";
        _carousel.ActiveImage = 0;
        base.Show();
    }

    private void HandleBuyClicked()
    {
        _iap.BuyPremium();
    }

    private void HandlePurchaseComplete(PurchaseResult pResult, string pMessage)
    {
        // Purchases made while the popup is hidden are not its business.
        if (!_isActive)
        {
            return;
        }

        if (pResult == PurchaseResult.Purchased)
        {
            Close();
        }
        else
        {
            _failureText.text = ScriptLocalization.Get("premium.purchase.failed");
        }
    }

    private void Close()
    {
        Hide();
        if (OnClosed != null)
        {
            OnClosed();
        }
    }
}
