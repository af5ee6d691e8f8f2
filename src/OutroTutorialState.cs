/*
 * Reacts only to entering OutroTutorial. It shows the panel, or flags completion at once when the
 * panel has already been seen. Both that path and the continue tap only set _completeNext, and
 * Update raises OnStateComplete, so completion never fires inside the state-change callback.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Shows its panel until the player has seen it once, waiting for the continue tap; otherwise
/// completes on the next Update.
/// </summary>
public class OutroTutorialState : MonoBehaviour
{
    [SerializeField] private GameObject _panel;
    [SerializeField] private Button _continueButton;

    public Action OnStateComplete;

    private ApplicationData _appData;
    private bool _completeNext;

    internal void Init(GameLoopManager pLoopMan, ApplicationData pAppData)
    {
        _appData = pAppData;
        pLoopMan.OnChangedState += HandleChangedState;
        _continueButton.onClick.AddListener(HandleContinueClicked);
        _panel.SetActive(false);
    }

    void HandleChangedState(GameLoopState pPrevState, GameLoopState pNewState)
    {
        if (pNewState != GameLoopState.OutroTutorial) { return; }
        if (_appData.HasSeenOutroTutorial()) { _completeNext = true; }
        else { _panel.SetActive(true); }
    }

    void HandleContinueClicked()
    {
        // Stored before completing, so later outros skip the panel.
        _appData.SetOutroTutorialSeen();
        _panel.SetActive(false);
        _completeNext = true;
    }

    void Update()
    {
        if (!_completeNext) { return; }
        // Cleared first, so each completion fires the event once.
        _completeNext = false;
        if (OnStateComplete != null) { OnStateComplete.Invoke(); }
    }
}
