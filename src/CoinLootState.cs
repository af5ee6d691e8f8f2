/*
 * Runs the loot-box reveal. On activation it takes up to three of the player's current loot boxes,
 * marks which ones are premium and plays the loot scene with them. Opening a box unlocks and
 * highlights that item and clears the pending boxes; when the scene finishes, the state hands over
 * to Customize. A premium click opens the premium popup, and if the player is Premium once the
 * popup closes, the scene is replayed.
 */
using System.Collections.Generic;
using UnityEngine;

public class CoinLootState : State
{
	[SerializeField] private GoldbarLootConfig _lootConfig;
	[SerializeField] private CoinLootScene _lootScene;
	
	private GameData _gameData;
	private PremiumPopUpUI _premiumPopupUI;

	public void Init(GameData pData)
	{
		_lootConfig.VerifyContent();
		_gameData = pData;
		_premiumPopupUI = FindObjectOfType<PremiumPopUpUI>();
		_lootScene.OnPremiumClicked += HandlePremiumClicked;
	}
	
	private void HandlePremiumClicked()
	{
		_premiumPopupUI.Show(PremiumPopUpUI.PremiumType.Premiumbox);
		_premiumPopupUI.OnClosed += HandlePremiumPopupClosed;
		_lootScene.DisableClick();
	}

	private void HandlePremiumPopupClosed()
	{
		//Wait for IAP success
		if (_gameData.ApplicationData.GetPaymentModel() == PaymentModel.Premium)
		{
			// Handlers are removed before Activate because Activate subscribes them again; without
			// this, each box opening and each finish would be handled twice.
			_lootScene.OnFinished -= HandleFinished;
			_lootScene.OnOpenedBox -= HandleOpenedBox;	
			Activate();
		}
		
		_lootScene.EnableClick();
		_premiumPopupUI.OnClosed -= HandlePremiumPopupClosed;
	}

	public override void Activate()
	{
		base.Activate();
		
		List<CharacterCustomizationItem> lootBoxes = _gameData.AssetsData.GetCurrentLootBoxes();
		// Shuffling randomises which box lands in which of the three slots.
		lootBoxes.Shuffle();
		CharacterCustomizationItem lootItem1 = null;
		bool isPremiumItem1 = false;
		CharacterCustomizationItem lootItem2 = null;
		bool isPremiumItem2 = false;
		CharacterCustomizationItem lootItem3 = null;
		bool isPremiumItem3 = false;

		// Only the first three boxes fill slots and any further boxes are ignored; with fewer
		// boxes, the remaining items stay null and are flagged non-premium.
		for (int i = 0; i < lootBoxes.Count; i++)
		{
			switch (i)
			{
				case 0:
					lootItem1 = lootBoxes[i];
					isPremiumItem1 = _lootConfig.IsPremiumItem(lootItem1);
					break;
				case 1:
					lootItem2 = lootBoxes[i];
					isPremiumItem2 = _lootConfig.IsPremiumItem(lootItem2);
					break;
				case 2:
					lootItem3 = lootBoxes[i];
					isPremiumItem3 = _lootConfig.IsPremiumItem(lootItem3);
					break;
				default:
					break;
			}
		}
		
		_lootScene.Play(lootItem1, isPremiumItem1, lootItem2, isPremiumItem2, lootItem3, isPremiumItem3, _gameData.ApplicationData.GetPaymentModel() == PaymentModel.Premium);
		_lootScene.OnFinished += HandleFinished;
		_lootScene.OnOpenedBox += HandleOpenedBox;
	}

	private void HandleOpenedBox(CharacterCustomizationItem pItem)
	{
		_gameData.AssetsData.UnlockItem(pItem);
		_gameData.AssetsData.SetHighlightedItem(pItem);
		_gameData.AssetsData.ClearCurrentLootBoxes();
	}
	
	private void HandleFinished()
	{
		_lootScene.OnFinished -= HandleFinished;
		_lootScene.OnOpenedBox -= HandleOpenedBox;
		OnStateComplete(ApplicationState.Customize);
	}
}
