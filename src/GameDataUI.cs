using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The round's HUD: coins in the bank, the level number and each objective's count left. At game
/// over it counts the coins down while the gold bar fills.
/// </summary>
public class GameDataUI : CanvasUI
{
    [SerializeField] private Text _coinsText;
    [SerializeField] private Text _levelText;
    [SerializeField] private Blocks _blocks;

    [Header("Objectives, one icon and count per slot")]
    [SerializeField] private List<Image> _objectiveIcons;
    [SerializeField] private List<Text> _objectiveTexts;

    private GameData _gameData;
    private Level _level;
    private int _bankBefore;

    internal void Init(GameLoopManager pLoopMan, GameData pGameData, CoinSpawner pCoinSpawner, GameOverState pGameOverState, LevelManager pLevelManager)
    {
        _gameData = pGameData;
        pLoopMan.OnChangedState += HandleChangedState;
        pLoopMan.Engine.OnCollision += HandleCollision;
        pCoinSpawner.OnCoinArrived += ShowCoins;
        pGameOverState.GameOverUI.GoldbarPanel.OnCountdown += HandleCountdown;
        pLevelManager.OnNewSession += HandleNewSession;
        pLevelManager.OnLevelInit += ShowLevel;
        pLevelManager.OnLevelStarted += ShowLevel;
        pLevelManager.OnEndlessModeInit += HandleEndlessModeInit;
    }

    void HandleChangedState(GameLoopState pPrevState, GameLoopState pNewState)
    {
        switch (pNewState)
        {
            case GameLoopState.Intro:
                StopAllCoroutines();
                ShowCoins();
                Show();
                break;
            // No coins are collected after gameplay, so this is the bank before game over moves
            // coins into the gold bar.
            case GameLoopState.Outro:
                _bankBefore = _gameData.AssetsData.GetCoins();
                break;
            case GameLoopState.NotGameLoop:
                StopAllCoroutines();
                Hide();
                break;
        }
    }

    void ShowCoins()
    {
        _coinsText.text = _gameData.AssetsData.GetCoins().ToString();
    }

    // The level is set up after the new session starts; the tutorial and endless mode have none.
    void HandleNewSession()
    {
        ShowLevel(null);
    }

    void HandleEndlessModeInit(EndlessModeConfig pConfig)
    {
        ShowLevel(null);
    }

    void ShowLevel(Level pLevel)
    {
        _level = pLevel;
        _levelText.text = _level == null ? string.Empty : _level.Config.Level.ToString();
        ShowObjectives();
    }

    // The level manager counts the hit before this runs, as it subscribed first.
    void HandleCollision(Block pBlock, CollisionType pCollisionType)
    {
        if (_level != null) { ShowObjectives(); }
    }

    void ShowObjectives()
    {
        for (int i = 0; i < _objectiveTexts.Count; i++)
        {
            bool used = _level != null && i < _level.Config.Objectives.Count;
            _objectiveIcons[i].gameObject.SetActive(used);
            _objectiveTexts[i].gameObject.SetActive(used);
            if (!used) { continue; }

            Objective objective = _level.Config.Objectives[i];
            _objectiveIcons[i].sprite = _blocks.GetBlock(objective.BlockObjectiveType).Icon;
            _objectiveTexts[i].text = _level.GetAmountLeft(objective).ToString();
        }
    }

    void HandleCountdown(float pDuration)
    {
        StartCoroutine(CountDown(_bankBefore, _gameData.AssetsData.GetCoins(), pDuration));
    }

    IEnumerator CountDown(int pFrom, int pTo, float pDuration)
    {
        for (float t = 0f; t < pDuration; t += Time.deltaTime)
        {
            _coinsText.text = Mathf.RoundToInt(Mathf.Lerp(pFrom, pTo, t / pDuration)).ToString();
            yield return null;
        }
        _coinsText.text = pTo.ToString();
    }
}
