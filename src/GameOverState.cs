/*
 * Entering GameOver moves coins from the bank into the gold bar when loot is available. It then
 * shows the game-over UI, the cleared-level panel, the next objectives and the premium button as
 * needed, and leaving GameOver hides the panels. The restart buttons ask RestartManager for a
 * level and raise OnRestartClicked once its calculation completes. The loot button rolls the
 * boxes, empties the bar and raises the gold level before raising OnLootButtonClicked. Init has to
 * run before the loop reaches GameOver, since Show and the hiding use the panels it finds.
 */
using System;
using UnityEngine;

/// <summary>
/// Runs the game-over screen: fills the gold bar from the bank, restarts, customizes or loots.
/// </summary>
public class GameOverState : MonoBehaviour
{
    [SerializeField] private GoldbarLootConfig _lootConfig;
    [SerializeField] private LevelConfigScriptableObject _levelConfig;

    public Action OnRestartClicked;
    public Action OnLootButtonClicked;
    public Action OnCustomizeButtonClicked;

    private GameData _gameData;
    private LevelManager _levelManager;
    private RestartManager _restartManager;
    private GameOverUI _gameOverUI;
    private ClearedLevelPanel _clearedLevelPanel;
    private NextLevelObjectivesPanel _objectivesPanel;
    private PremiumPopUpUI _premiumPopupUI;

    // Looked up on first use: GameDataUI asks for it before Init runs.
    public GameOverUI GameOverUI
    {
        get
        {
            if (_gameOverUI == null)
            {
                // FindObjectOfType gives null when no GameOverUI exists, so the lookup repeats on
                // every get until one is found.
                _gameOverUI = FindObjectOfType<GameOverUI>();
            }
            return _gameOverUI;
        }
    }

    internal void Init(GameLoopManager pLoopMan, GameData pGameData, LevelManager pLevelManager, RestartManager pRestartManager)
    {
        _gameData = pGameData;
        _levelManager = pLevelManager;
        _restartManager = pRestartManager;
        _clearedLevelPanel = FindObjectOfType<ClearedLevelPanel>();
        _objectivesPanel = FindObjectOfType<NextLevelObjectivesPanel>();
        _premiumPopupUI = FindObjectOfType<PremiumPopUpUI>();

        GameOverUI.OnLevel1ButtonClicked += HandleLevel1Clicked;
        GameOverUI.OnRestartCurrentLevelButtonClicked += HandleRestartCurrentLevelClicked;
        GameOverUI.OnCustomizeButtonClicked += HandleCustomizeClicked;
        GameOverUI.OnPremiumButtonClicked += HandlePremiumClicked;
        GameOverUI.GoldbarPanel.OnLootbuttonClicked += HandleLootClicked;

        pLoopMan.OnChangedState += HandleChangedState;
    }

    private void HandleChangedState(GameLoopState pPrevState, GameLoopState pNewState)
    {
        if (pNewState == GameLoopState.GameOver)
        {
            Show();
        }
        else if (pPrevState == GameLoopState.GameOver)
        {
            // Uses the field directly; the GameOverUI property filled it during Init.
            _gameOverUI.Hide();
            _clearedLevelPanel.Hide();
            _objectivesPanel.Hide();
        }
    }

    /// <summary>
    /// The UI gets the amounts from before the move, so the bar animates the withdrawal. Coins move
    /// only while loot can be earned, as the bar is only shown then.
    /// </summary>
    private void Show()
    {
        AssetsData assets = _gameData.AssetsData;
        int goldLevel = assets.GetGoldLevel();
        int bank = assets.GetCoins();
        int bar = assets.GetGoldbarAmount();
        int level = _gameData.LevelData.GetMaxCompletedLevel();
        bool lootAvailable = _lootConfig.HasEnoughItems(goldLevel, assets.GetUnlockedItems());

        if (lootAvailable)
        {
            // GoldbarPanel works out how much of the bank the bar takes from the price, bank and
            // bar; the bank plus the bar stays the same.
            int withdraw = GoldbarPanel.GetWithdrawAmount(_lootConfig.GetPrice(goldLevel), bank, bar);
            assets.SetCoins(bank - withdraw);
            assets.SetGoldbarAmount(bar + withdraw);
        }

        // The level passed is the highest completed level from LevelData, while the first argument
        // counts only this session's clears.
        _gameOverUI.Show(_levelManager.CompletedLevelsThisSession, level, bar, goldLevel, bank, lootAvailable);

        if (_levelManager.CompletedLevelsThisSession > 0)
        {
            // Passes whether more than one level was cleared this session.
            _clearedLevelPanel.Show(_levelManager.CompletedLevelsThisSession > 1);
        }

        // Endless mode has no objectives to show.
        if (level < _levelConfig.Levels.Count)
        {
            _objectivesPanel.Show(_levelConfig.GetLevelConfig(level));
        }

        if (_gameData.ApplicationData.GetPaymentModel() == PaymentModel.Premium)
        {
            _gameOverUI.HidePremiumButton();
        }
        else
        {
            _gameOverUI.ShowPremiumButton();
        }
    }

    private void HandleLevel1Clicked()
    {
        // Recorded in LevelData before the restart for level 1 is requested.
        _gameData.LevelData.StartFromBeginning = true;
        RequestRestart(1);
    }

    private void HandleRestartCurrentLevelClicked()
    {
        // The restart level is the highest completed level.
        RequestRestart(_gameData.LevelData.GetMaxCompletedLevel());
    }

    private void RequestRestart(int pLevel)
    {
        // Removing before adding keeps one subscription if restart is clicked again before the
        // calculation completes.
        _restartManager.OnRestartCalculationComplete -= HandleRestartComplete;
        _restartManager.OnRestartCalculationComplete += HandleRestartComplete;
        _restartManager.RequestRestart(pLevel);
    }

    private void HandleRestartComplete()
    {
        // Unsubscribes on completion, so a restart calculation started elsewhere later does not
        // raise OnRestartClicked.
        _restartManager.OnRestartCalculationComplete -= HandleRestartComplete;
        if (OnRestartClicked != null)
        {
            OnRestartClicked();
        }
    }

    private void HandleCustomizeClicked()
    {
        if (OnCustomizeButtonClicked != null)
        {
            OnCustomizeButtonClicked();
        }
    }

    private void HandlePremiumClicked()
    {
        _premiumPopupUI.Show(PremiumPopUpUI.PremiumType.PukkSaves);
    }

    /// <summary>
    /// The boxes are rolled here, so a loot screen left unopened still finds them on the next launch.
    /// </summary>
    private void HandleLootClicked()
    {
        AssetsData assets = _gameData.AssetsData;
        int goldLevel = assets.GetGoldLevel();
        // The boxes are rolled for the current gold level before it is raised, and then the bar is
        // emptied.
        assets.SetCurrentLootBoxes(_lootConfig.GetRandomItems(goldLevel, assets.GetUnlockedItems()));
        assets.SetGoldbarAmount(0);
        assets.SetGoldLevel(goldLevel + 1);
        if (OnLootButtonClicked != null)
        {
            OnLootButtonClicked();
        }
    }
}
