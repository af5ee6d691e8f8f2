/*
 * Drives level progression for each play session. Entering the Intro state picks a starting level
 * from saved progress, then begins the speed boost tutorial, endless mode or a numbered level.
 * Gameplay collisions are filtered, and then either start the prepared level at a gate or are
 * passed to the current level. When a Level reports completion, progress is saved and the next
 * level is prepared, or endless mode begins once the configured levels run out. Listeners follow
 * all of this through the public Action fields.
 */
using System;
using UnityEngine;

public class LevelManager
{
    GameLoopManager _loopMan;
    GameData _gameData;
    LevelConfigScriptableObject _levelConfig;
    SpeedBoostTutorial _speedBoostTutorial;
    AdsConfig _adsConfig;
    PukkAnalytics _analytics;

    Level _currentLevel;

    /// <summary>
    /// Holds -1 until the first session starts, then the number of the level being prepared or
    /// played.
    /// </summary>
    int _currentLevelNumber = -1;

    bool _isEndlessMode;

    public Action OnNewSession;
    public Action<Level> OnLevelInit;
    public Action<Level> OnLevelStarted;
    public Action<Level> OnLevelComplete;
    public Action<EndlessModeConfig> OnEndlessModeInit;
    public Action<EndlessModeConfig> OnEndlessModeStarted;
    public Action OnTutorialComplete;
    public Action OnTutorialStarted;

    public bool IsSpeedBoostTutorial { get; private set; }

    public int CompletedLevelsThisSession { get; internal set; }

    public LevelManager(GameLoopManager pLoopMan,
                        GameData pData,
                        LevelConfigScriptableObject pLevelConfig,
                        AdsConfig pAdsConfig,
                        PukkAnalytics pAnalytics)
    {
        _gameData = pData;
        _loopMan = pLoopMan;
        _loopMan.Engine.OnCollision += HandleCollision;
        _loopMan.OnChangedState += HandleChangedState;
        _levelConfig = pLevelConfig;
        _adsConfig = pAdsConfig;
        _analytics = pAnalytics;
    }

    /// <summary>
    /// Leaving the game loop drops the level and the tutorial, and entering Intro starts a fresh
    /// session. Other states are ignored.
    /// </summary>
    void HandleChangedState(GameLoopState pPrevState, GameLoopState pNewState)
    {
        switch (pNewState)
        {
            case GameLoopState.NotGameLoop:
                _currentLevel = null;
                _speedBoostTutorial = null;
                break;
            case GameLoopState.Intro:
                StartNewSession();
                break;
        }
    }

    void StartNewSession()
    {
        // Raised before any session state changes, so listeners still see the previous session's
        // values, such as CompletedLevelsThisSession.
        if (OnNewSession != null)
            OnNewSession.Invoke();

        _currentLevelNumber = 0;
        _isEndlessMode = false;

        // Checked in order: a requested restart plays level 1; when offline with the ads payment
        // model, play starts at the ads config's MaxFreeLevel; otherwise it resumes from the
        // stored highest completed level.
        if (_gameData.LevelData.StartFromBeginning) { _currentLevelNumber = 1; }
        else if (Application.internetReachability == NetworkReachability.NotReachable && _gameData.ApplicationData.GetPaymentModel() == PaymentModel.Ads) _currentLevelNumber = _adsConfig.MaxFreeLevel;
        else _currentLevelNumber = _gameData.LevelData.GetMaxCompletedLevel();

        // Example: with 10 configured levels, a starting number of 10 or more begins endless mode.
        bool endlessModeStart = _currentLevelNumber >= _levelConfig.Levels.Count;

        // The restart request is consumed here, so the next session resumes normally.
        _gameData.LevelData.StartFromBeginning = false;

        // An unfinished first tutorial takes precedence, and the chosen level is prepared only
        // after the tutorial completes.
        if (!_gameData.LevelData.HasCompletedFirstTutorial())
        {
            StartTutorial();
        }
        else if (endlessModeStart)
        {
            InitEndlessMode();
        }
        else
        {
            InitUpcomingLevel();
        }

        CompletedLevelsThisSession = 0;

        // Sent with the chosen number even when the tutorial or endless mode starts instead.
        _analytics.SendLevelStartEvent(_currentLevelNumber);
    }

    void StartTutorial()
    {
        _speedBoostTutorial = new SpeedBoostTutorial(_loopMan, _levelConfig, _gameData.LevelData);
        _speedBoostTutorial.OnSpeedBoostTutorialComplete += HandleSpeedBoostTutorialComplete;
        IsSpeedBoostTutorial = true;
        if (OnTutorialStarted != null) { OnTutorialStarted.Invoke(); }
    }

    /// <summary>
    /// Unsubscribes before dropping the tutorial, then prepares the level chosen when the session
    /// started.
    /// </summary>
    void HandleSpeedBoostTutorialComplete()
    {
        _speedBoostTutorial.OnSpeedBoostTutorialComplete -= HandleSpeedBoostTutorialComplete;
        _speedBoostTutorial = null;
        IsSpeedBoostTutorial = false;
        if (OnTutorialComplete != null) { OnTutorialComplete.Invoke(); }
        InitUpcomingLevel();
    }

    /// <summary>
    /// Endless mode has no Level object, so collisions are no longer forwarded to one.
    /// </summary>
    void InitEndlessMode()
    {
        _currentLevel = null;
        _isEndlessMode = true;
        if (OnEndlessModeInit != null)
            OnEndlessModeInit.Invoke(_levelConfig.EndlessMode);
    }

    /// <summary>
    /// Only builds the level and announces it; it is started later, when a gate block is hit during
    /// gameplay.
    /// </summary>
    void InitUpcomingLevel()
    {
        LevelConfig config = _levelConfig.GetLevelConfig(_currentLevelNumber);

        _currentLevel = new Level(config);

        _currentLevel.OnLevelComplete += HandleLevelComplete;

        if (OnLevelInit != null)
            OnLevelInit.Invoke(_currentLevel);
    }

    void StartUpcomingLevel()
    {
        if (OnLevelStarted != null)
            OnLevelStarted.Invoke(_currentLevel);
    }

    void HandleLevelComplete(Level pLevel)
    {
        CompleteCurrentLevel();
    }

    void CompleteCurrentLevel()
    {
        CompletedLevelsThisSession++;

        // The next number comes from the finished level's config, not from the counter. Example:
        // finishing level 4 with 5 configured levels gives 5, which is not below the count, so
        // endless mode begins.
        int nextLevel = _currentLevel.Config.Level + 1;
        _gameData.LevelData.CheckForNewMaxLevel(nextLevel);

        _currentLevelNumber = nextLevel;

        // Listeners receive the finished level before the next one replaces it.
        if (OnLevelComplete != null)
            OnLevelComplete.Invoke(_currentLevel);

        if (_currentLevelNumber >= _levelConfig.Levels.Count)
        {
            Debug.Log("Reached end of level config. Initiating endless mode");
            InitEndlessMode();
        }
        else
        {
            InitUpcomingLevel();
        }
    }

    /// <summary>
    /// Acts only on collisions during gameplay that did not kill the player, and only on the first
    /// hit of each block.
    /// </summary>
    void HandleCollision(Block pBlock, CollisionType pColType)
    {
        if (_loopMan.CurrentState != GameLoopState.Gameplay)
            return;

        if (pColType == CollisionType.DeathFront ||
           pColType == CollisionType.DeathSide ||
           pColType == CollisionType.DeathSqueeze)
            return;

        if (!pBlock.IsFirstCollision) { return; }

        // In endless mode only gates matter, and each one signals that endless mode has started;
        // other blocks are ignored.
        if (_isEndlessMode)
        {
            if (pBlock.BlockType == BlockType.Gate)
                if (OnEndlessModeStarted != null) { OnEndlessModeStarted.Invoke(_levelConfig.EndlessMode); }
        }
        else if (pBlock.BlockType == BlockType.Gate)
        {
            StartUpcomingLevel();
        }
        else
        {
            _currentLevel.HandleCollision(pBlock, pColType);
        }
    }
}
