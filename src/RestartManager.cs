/*
 * Decides what happens when the player restarts a level, based on the saved payment model. Premium
 * players continue. Free and ads players may get an insale screen, a premium popup, an own ad, a
 * video ad or a no-connection ad. Each product subscribes a close or fail handler that removes
 * itself and then opens the next product or calls FinishRestart. FinishRestart keeps or clamps
 * level progress and raises OnRestartCalculationComplete. Init must run before RequestRestart so
 * the popups and game data are set.
 */
using System.Collections.Generic;
using UnityEngine;

public class RestartManager : MonoBehaviour
{
	public enum CommunicationProduct
	{
		ExtVideoLong,
		ExtVideoShort,
		MidavikAd,
		IntInsale,
		IntPremiumPopup,
		NoConnectionAd,
		None
	}

	[SerializeField] private AdsConfig _adsConfig;

	/// <summary>
	/// Raised when the chain of popups and ads ends, whether or not progress was kept.
	/// </summary>
	public System.Action OnRestartCalculationComplete;

	private GameData _gameData;
	private PremiumPopUpUI _premiumPopup;
	private FreeInsaleUI _freeInsale;

	public void Init(GameData pData)
	{
		_premiumPopup = FindObjectOfType<PremiumPopUpUI> ();
		_freeInsale = FindObjectOfType<FreeInsaleUI> ();
		_gameData = pData;
	}
	
	public void RequestRestart(int pRequestedLevel)
	{
		PaymentModel model = _gameData.ApplicationData.GetPaymentModel();

		switch (model)
		{
			case PaymentModel.Free:
				RequestRestartFree(pRequestedLevel);
				break;
			case PaymentModel.Ads:
				RequestRestartAds(pRequestedLevel);
				break;
			case PaymentModel.Premium:
				RequestRestartPremium(pRequestedLevel);
				break;
		}
	}

	private void RequestRestartPremium(int pRequestedLevel)
	{
		FinishRestart(true);
	}

	private void RequestRestartFree(int pRequestedLevel)
	{
		// Free players whose best completed level is within MaxFreeLevel always continue.
		int maxLevelAchieved = _gameData.LevelData.GetMaxCompletedLevel();

		//Pass free
		if ( maxLevelAchieved <= _adsConfig.MaxFreeLevel )
		{
			FinishRestart(true);
			return;
		}

		// At requested level 1 or lower, the insale opens only with FreeInsaleProbability; later
		// levels always open it. Skipping it means FinishRestart(false).
		bool mustOpenInsale = false;
		//If first time on the session
		if (pRequestedLevel <= 1)
		{
			//Random
			if(Extensions.GetRandomBoolean(_adsConfig.FreeInsaleProbability) )
			{
				mustOpenInsale = true;
			}
		}
		else
		{
			mustOpenInsale = true;
		}

		if (mustOpenInsale)
		{
			OpenProduct(CommunicationProduct.IntInsale);
		}
		else
		{
			FinishRestart(false);
		}
	}

	private void RequestRestartAds(int pRequestedLevel)
	{
		// This compares the requested level, whereas the free path compares the best completed
		// level.
		if (pRequestedLevel <= _adsConfig.MaxFreeLevel)
		{
			FinishRestart(true);return;
		}

		// Offline players get the no-connection ad from the config instead of a network ad.
		if (Application.internetReachability == NetworkReachability.NotReachable)
		{
			OpenProduct(CommunicationProduct.NoConnectionAd);
		}
		else
		{
			//Random
			OpenProduct(GetRandomAdProduct());
		}
	}

	private void HandleFreeInsaleClosed(FreeInsaleUI.CloseType pCloseType)
	{
		// Unsubscribing first means a later Show won't run this handler twice.
		_freeInsale.OnClosed -= HandleFreeInsaleClosed;
		
		switch(pCloseType)
		{
			case FreeInsaleUI.CloseType.NotNow:
				FinishRestart(false);
			break;
			case FreeInsaleUI.CloseType.EnableAds:
				// Choosing ads switches the saved model to Ads and shows the long rewarded video
				// at once.
				_gameData.ApplicationData.SetPaymentModel(PaymentModel.Ads);
				OpenProduct(CommunicationProduct.ExtVideoLong);
			break;
			case FreeInsaleUI.CloseType.OpenPremium:
				OpenProduct(CommunicationProduct.IntPremiumPopup);
			break;
		}
	}

	private CommunicationProduct GetRandomAdProduct()
	{
		// The first two ads are fixed: the long video, then an own ad. From the third ad on, the
		// choice is weighted.
		int numberOfAdsSeen = _gameData.ApplicationData.GetNumberOfSeenAds();
		if (numberOfAdsSeen == 0)
		{
			return CommunicationProduct.ExtVideoLong;
		}

		if (numberOfAdsSeen == 1)
		{
			return CommunicationProduct.MidavikAd;
		}

		List<int> rates = new List<int>();
		int totalRate = 0;

		rates.Add(_adsConfig.LongAdWeight);
		rates.Add(_adsConfig.ShortAdWeight);
		rates.Add(_adsConfig.MidavikAdWeight);

		foreach(int rate in rates)
		{
			totalRate += rate;
		}

		int i = 0;
		int itemSum = 0;
		// Weighted pick: with weights 5, 3 and 2 the total is 10; a roll of 7 passes 5 and stops
		// at 8, choosing index 1, the short video.
		int randomNumber = Random.Range(1, totalRate + 1);
		
		for (i = 0; i < rates.Count; i++)
		{
			itemSum += rates[i];
			if (itemSum >= randomNumber)
			{
				break;
			}
		}

		CommunicationProduct ret = CommunicationProduct.None;

		switch(i)
		{
			case 0:
				ret = CommunicationProduct.ExtVideoLong;
			break;
			case 1:
				ret = CommunicationProduct.ExtVideoShort;
			break;
			case 2:
				ret = CommunicationProduct.MidavikAd;
			break;
		}

		// If every weight is zero, the roll is 1 and no running sum reaches it, so i ends at 3 and
		// this returns MidavikAd.
		if (ret == CommunicationProduct.None)
		{
			Debug.LogError("Random ad function failing. Shouldn't end up here. Fallbacking to midavik ad");
			ret = CommunicationProduct.MidavikAd;
		}
		return ret;
	}

	private void OpenProduct (CommunicationProduct pProduct)
	{
		switch (pProduct)
		{
			case CommunicationProduct.IntInsale:
			// Each case subscribes its handler before showing. The ad cases count the ad as seen
			// when it opens, not when it closes.
			_freeInsale.OnClosed += HandleFreeInsaleClosed;
			_freeInsale.Show();
			break;
			case CommunicationProduct.IntPremiumPopup:
			_premiumPopup.OnClosed += HandlePremiumPopupClosed;
			_premiumPopup.Show(PremiumPopUpUI.PremiumType.PukkSaves);
			break;
			case CommunicationProduct.MidavikAd:
			AdProvider.instance.OnExtAdFailed += OnMidavikAdWithBannerFailed;

			// The config picks the own-ad instance, and its OnClose drives the next step.
			MidavikAd midavikAd = _adsConfig.GetRandomMidavikAdInstance();
			midavikAd.OnClose += HandleMidavikAdClosed;
			_gameData.ApplicationData.IncrementSeenAds();
			break;
			case CommunicationProduct.ExtVideoShort:
			AdProvider.instance.OnVideoAdClosed += HandleShortVideoClosed;
			AdProvider.instance.OnExtAdFailed += HandleShortVideoFail;
			AdProvider.instance.ShowVideoScreen();
			_gameData.ApplicationData.IncrementSeenAds();
			break;
			case CommunicationProduct.ExtVideoLong:
			AdProvider.instance.OnVideoAdClosed += HandleLongVideoClosed;
			AdProvider.instance.OnExtAdFailed += HandleLongVideoFail;
			AdProvider.instance.ShowRewardedVideoScreen();
			_gameData.ApplicationData.IncrementSeenAds();
			break;
			case CommunicationProduct.NoConnectionAd:
			MidavikAd noConnectionAd = _adsConfig.GetNoConnectionAd();
			noConnectionAd.OnClose += HandleNoConnectionAdClosed;
			break;
			// None, or any unhandled value, lets the player continue.
			default:
			Debug.LogError("Restart manager should not end up in this state. Allowing player to continue...");
			FinishRestart(true);
			break;
		}
	}

	private void OnMidavikAdWithBannerFailed()
	{
		AdProvider.instance.OnExtAdFailed -= OnMidavikAdWithBannerFailed;
	}

	/// <summary>
	/// Only the premium choice opens another product; every other close type continues.
	/// </summary>
	private void HandleNoConnectionAdClosed (MidavikAdCloseType pCloseType)
	{
		if (pCloseType == MidavikAdCloseType.OpenPremium) 
		{
			OpenProduct (CommunicationProduct.IntPremiumPopup);
		} 
		else 
		{
			FinishRestart (true);
		}
	}

	private void HandleMidavikAdClosed (MidavikAdCloseType pCloseType) 
	{
		AdProvider.instance.OnExtAdFailed -= OnMidavikAdWithBannerFailed;
		switch (pCloseType) {
			case MidavikAdCloseType.Close:
				FinishRestart (true);
				break;
			case MidavikAdCloseType.OpenPremium:
				OpenProduct (CommunicationProduct.IntPremiumPopup);
				break;
			case MidavikAdCloseType.OpenPushNotifications:
				FinishRestart (true);
				break;
			case MidavikAdCloseType.RateApp:
				FinishRestart (true);
				break;
		}
	}

	/// <summary>
	/// A failed video falls back to an own ad. Both video handlers are removed first so later video
	/// events don't reach them.
	/// </summary>
	private void HandleLongVideoFail ()
	{
		AdProvider.instance.OnVideoAdClosed -= HandleLongVideoClosed;
		AdProvider.instance.OnExtAdFailed -= HandleLongVideoFail;

		Debug.LogWarning("Failed to show long video ad. Showing midavik ad");
		OpenProduct(CommunicationProduct.MidavikAd);
	}

	private void HandleShortVideoFail ()
	{
		AdProvider.instance.OnVideoAdClosed -= HandleShortVideoClosed;
		AdProvider.instance.OnExtAdFailed -= HandleShortVideoFail;

		Debug.LogWarning("Failed to show short video ad. Showing midavik ad");
		OpenProduct(CommunicationProduct.MidavikAd);
	}

	private void HandleShortVideoClosed ()
	{
		AdProvider.instance.OnVideoAdClosed -= HandleShortVideoClosed;	
		AdProvider.instance.OnExtAdFailed -= HandleShortVideoFail;	
		FinishRestart (true);
	}

	private void HandleLongVideoClosed ()
	{
		AdProvider.instance.OnVideoAdClosed -= HandleLongVideoClosed;
		AdProvider.instance.OnExtAdFailed -= HandleLongVideoFail;
		FinishRestart (true);
	}

	private void HandlePremiumPopupClosed () 
	{
		_premiumPopup.OnClosed -= HandlePremiumPopupClosed;

		bool canContinue = true;
		PaymentModel model = _gameData.ApplicationData.GetPaymentModel ();

		// The player continues unless the model is still Free when the popup closes.
		if (model == PaymentModel.Free) {
			canContinue = false;
		}

		FinishRestart (canContinue);
	}

	private void FinishRestart(bool pCanContinue)
	{
		if (pCanContinue == false)
		{
			int maxLevelReached = _gameData.LevelData.GetMaxCompletedLevel();
			// Without continuation, the max level is clamped to the free limit: a best of 7 with
			// MaxFreeLevel 3 sets 3, while a best of 2 stays 2.
			int settedLevel = Mathf.Min(maxLevelReached, _adsConfig.MaxFreeLevel);
			_gameData.LevelData.SetMaxLevel(settedLevel);
		}

		if (OnRestartCalculationComplete != null)
		{
			OnRestartCalculationComplete();
		}
	}
}
