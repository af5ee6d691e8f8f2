/*
 * Boots the game once every scene has loaded, then switches between five application states. Init
 * builds one GameData, hands it to IAP, the settings and premium UIs, analytics and the states,
 * and listens for each state's completion. A finishing state names the next state, which SetState
 * activates while deactivating the other four, and then reports through OnSetState. The first
 * state is Loot when loot boxes are due, otherwise the inspector's starting state.
 */
using System;
using UnityEngine;

public class ApplicationStateManager : MonoBehaviour
{
	[SerializeField] private SceneLoader _sceneLoader;
	[SerializeField] private MenuTweener _loadScreen;
	
	[Header("States")] 
	[SerializeField]private ApplicationState _startingState;
	[SerializeField] private GameplayState _gameplayState;
	[SerializeField] private CoinLootState _lootState;
	[SerializeField] private SplashState _splashState;
	[SerializeField] private CustomizeState _customizeState;
	[SerializeField] private GiftState _codeLootState;

	[Header("Assets")] 
	[SerializeField] private AllCustomizationItems _allItems;
	[SerializeField] private CharacterCustomizationItems _defaultItems;
	[SerializeField] private CharacterCustomizationItems _defaultSet;

	private RestartManager _restartManager;
	private PukkAnalytics _analytics;
	private GameData _gameData;
	private PukkIAP _iap;
	private SettingsUI _settingsUI;
	private PremiumPopUpUI _premiumPopupUI;
	
	public GameData GameData { get { return _gameData; } }

	public Action<ApplicationState> OnSetState;
	
	private void Start()
	{
		AdjustSettings();
		// Init unsubscribes itself from this event, so later scene loads do not build GameData
		// again.
		_sceneLoader.OnAllScenesLoaded += Init;
	}

	private void AdjustSettings()
	{
		Application.targetFrameRate = 60;
	}
	
	private void Init()
	{
		_restartManager = FindObjectOfType<RestartManager>();
		_settingsUI = FindObjectOfType<SettingsUI>();
		_premiumPopupUI = FindObjectOfType<PremiumPopUpUI>();
		// GameData must exist first, because IAP, both UIs, analytics and every state take this
		// same instance.
		_gameData = new GameData(_allItems);
		_iap = new PukkIAP(_gameData);
		_settingsUI.Init(_iap, _gameData);
		_premiumPopupUI.Init(_iap);
		// Runs before the states' Init calls, so the default items and the active set are already
		// in GameData when the states receive it.
		UnlockDefaultItems();
		
		_analytics = new PukkAnalytics(_gameData);
		
		_gameplayState.Init(_gameData, _restartManager, _analytics);
		_gameplayState.OnStateComplete += HandleStateComplete;
		
		_restartManager.Init(_gameData);
		
		_splashState.Init(_gameData, _iap);
		_splashState.OnStateComplete += HandleStateComplete;
		
		_lootState.Init(_gameData);
		_lootState.OnStateComplete += HandleStateComplete;
		
		_customizeState.Init(_gameData, _restartManager, _analytics);
		_customizeState.OnStateComplete += HandleStateComplete;

		_codeLootState.Init(_gameData);
		_codeLootState.OnStateComplete += HandleStateComplete;

		_sceneLoader.OnAllScenesLoaded -= Init;
		_loadScreen.TweenOut(true, () =>
		{
			Destroy(_loadScreen.transform.parent.gameObject);
		});

		// Pending loot boxes take priority over the configured starting state.
		if (_gameData.AssetsData.HasDueLootBoxes())
		{
			SetState(ApplicationState.Loot);
		}
		else
		{
			SetState(_startingState);
		}
	}
	
	/// <summary>
	/// A first start is detected when there are no stored sets or no active set. In that case the
	/// default items are unlocked, and a new set is built from the default set's items, each of
	/// which is also unlocked; that set is stored and made active at index 0. The Premium unlock
	/// below runs on every Init, not only on the first start, whenever the payment model is
	/// Premium.
	/// </summary>
	private void UnlockDefaultItems()
	{
		if (_gameData.SetData.GetSets().Count <= 0 || _gameData.SetData.GetActiveSet() == null)
		{
			Debug.Log("This is first start. Setting default set");
			//Initialize default items
			foreach (CharacterCustomizationItem defaultItem in _defaultItems.Entries)
			{
				_gameData.AssetsData.UnlockItem(defaultItem);
			}
			
			//Initialize default set
			var set = new CharacterCustomizationSet();
			foreach (CharacterCustomizationItem item in _defaultSet.Entries)
			{
				_gameData.AssetsData.UnlockItem(item);
				set.SetItem(item);
			}
			_gameData.SetData.StoreSet(set);
			_gameData.SetData.SetActiveSet(0);
		}
		
		if (_gameData.ApplicationData.GetPaymentModel() == PaymentModel.Premium)
		{
			_gameData.AssetsData.UnlockHelmet(67);
			_gameData.AssetsData.UnlockMouth(47);
		}

	}

	private void HandleStateComplete(ApplicationState pNextState)
	{
		SetState(pNextState);
	}

	/// <summary>
	/// Each case activates exactly one state and deactivates the other four. An unhandled value
	/// logs an error and leaves every state as it was.
	/// </summary>
	private void SetState(ApplicationState pState)
	{
		switch (pState)
		{
			case ApplicationState.Splash:
				_customizeState.Deactivate();
				_splashState.Activate();
				_gameplayState.Deactivate();
				_lootState.Deactivate();
				_codeLootState.Deactivate();
				break;
			case ApplicationState.Gameplay:
				_customizeState.Deactivate();
				_splashState.Deactivate();
				_lootState.Deactivate();
				_gameplayState.Activate();
				_codeLootState.Deactivate();
				break;
			case ApplicationState.Loot:
				_customizeState.Deactivate();
				_splashState.Deactivate();
				_gameplayState.Deactivate();
				_lootState.Activate();
				_codeLootState.Deactivate();
				break;
			case ApplicationState.Customize:
				_customizeState.Activate();
				_splashState.Deactivate();
				_gameplayState.Deactivate();
				_lootState.Deactivate();
				_codeLootState.Deactivate();
				break;
			case ApplicationState.GiftLoot:
				_codeLootState.Activate();
				_customizeState.Deactivate();
				_splashState.Deactivate();
				_gameplayState.Deactivate();
				_lootState.Deactivate();
				break;
			default:
				Debug.LogError("Not setup to handle state " + pState);
				break;
		}
		
		// OnSetState fires even after the default case's error, carrying the unhandled value.
		if(OnSetState != null)
			OnSetState(pState);
	}

	private void OnDestroy()
	{
		_gameplayState.OnStateComplete -= HandleStateComplete;
		_splashState.OnStateComplete -= HandleStateComplete;
		_lootState.OnStateComplete -= HandleStateComplete;
		_customizeState.OnStateComplete -= HandleStateComplete;
		_codeLootState.OnStateComplete -= HandleStateComplete;
	}
}
