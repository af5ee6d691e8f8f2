using System;
using UnityEngine;

/// <summary>
/// Completes on the Update after the loop enters IntroTutorial. The speed-boost tutorial counts
/// boosts, which only happen in Gameplay, so it never waits for it: its panel stays shown through
/// gameplay until the tutorial is complete or the round ends.
/// </summary>
public class IntroTutorialState : MonoBehaviour
{
    [SerializeField] private GameObject _panel;

    public Action OnStateComplete;

    private LevelManager _levelManager;
    private bool _completeNext;

    internal void Init(GameLoopManager pLoopMan, LevelManager pLevelManager)
    {
        _levelManager = pLevelManager;
        _levelManager.OnTutorialComplete += HidePanel;
        pLoopMan.OnChangedState += HandleChangedState;
        HidePanel();
    }

    void HandleChangedState(GameLoopState pPrevState, GameLoopState pNewState)
    {
        if (pNewState == GameLoopState.IntroTutorial)
        {
            _panel.SetActive(_levelManager.IsSpeedBoostTutorial);
            _completeNext = true;
        }
        else if (pNewState == GameLoopState.Outro || pNewState == GameLoopState.NotGameLoop)
        {
            HidePanel();
        }
    }

    void HidePanel()
    {
        _panel.SetActive(false);
    }

    void Update()
    {
        if (!_completeNext) { return; }
        _completeNext = false;
        if (OnStateComplete != null) { OnStateComplete.Invoke(); }
    }
}
