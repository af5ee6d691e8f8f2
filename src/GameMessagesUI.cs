/*
 * Drives the in-game message layer. Letterbox bars tween in at Intro and out at Gameplay, and a
 * sequence of localized popups follows tutorial completion. An endless-mode popup freezes time
 * until it finishes. That popup is allowed only after a level has been completed in the current
 * session, and a new session resets the permission. Init must be called to hook the level-manager
 * and game-loop events.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class GameMessagesUI : CanvasUI {

    [SerializeField]
    private MenuTweener _popupTweener;

    [SerializeField]
    private float _getReadyDelay = 2f;

    [SerializeField]
    private float _popupDuration = 2f;


    [SerializeField]
    private EndlessModePopup _endlessPopupPrefab;

    [SerializeField]
    private Text _popupText;

    [Header("LetterBox")]

    [SerializeField]
    private List<MenuTweener> _letterBoxTweeners;



    private LevelManager _levelManager;
    private GameLoopManager _loopMan;

    /// <summary>
    /// Set by a level completion and cleared by a new session, so entering endless mode without
    /// first completing a level shows no popup.
    /// </summary>
    private bool _allowEndlessPopup = false;

    public void Init(LevelManager pLevelManager, GameLoopManager pLoopMan) {
        _levelManager = pLevelManager;
        _levelManager.OnTutorialComplete += HandleTutorialComplete;
        _levelManager.OnEndlessModeStarted += HandleEndlessModeStarted;
        _levelManager.OnLevelComplete += HandleLevelComplete;
        _levelManager.OnNewSession += HandleNewSession;

        _loopMan = pLoopMan;
        _loopMan.OnChangedState += HandleChangedState;
    }

    void HandleNewSession() {
        _allowEndlessPopup = false;
    }

    void HandleLevelComplete(Level pLevel) {
        _allowEndlessPopup = true;
    }

    void HandleEndlessModeStarted(EndlessModeConfig pConfig) {
        if ( !_allowEndlessPopup) {
            return;
        }

        EndlessModePopup popup = Instantiate(_endlessPopupPrefab);
        popup.transform.SetParent(transform);

        popup.OnFinished += HandlePopupFinished;

        popup.Show();
        // Time stops after the popup is shown; HandlePopupFinished restores a time scale of 1 when
        // the popup's OnFinished fires.
        Time.timeScale = 0;
    }

    private void HandlePopupFinished() {
        Time.timeScale = 1;
    }

    void HandleChangedState(GameLoopState pPrevState, GameLoopState pNewState) {
        switch (pNewState) {
            case GameLoopState.NotGameLoop:
                _popupTweener.SnapOut();
                HideLetterBox(true);
                Hide();
                break;
            case GameLoopState.Intro:
                Show();
                ShowLetterBox();
                break;
            case GameLoopState.Gameplay:
                HideLetterBox(false);
                break;
        }
    }

    /// <summary>
    /// Snapping is used when leaving the game loop so the bars vanish at once; otherwise they tween
    /// out.
    /// </summary>
    void HideLetterBox( bool pSnap) {
        foreach ( MenuTweener lb in _letterBoxTweeners ) {
            if ( pSnap ) {
                lb.SnapOut();        
            } else {
                lb.TweenOut(true);
            }
        }
    }

    void ShowLetterBox() {
        foreach( MenuTweener lb in _letterBoxTweeners ) {
            lb.TweenIn(true);
        }
    }

    void HandleTutorialComplete() {
        StartCoroutine(TutorialCompleteRoutine());
    }


    /// <summary>
    /// Shows the tutorial-complete text for _popupDuration and tweens it out. It then waits
    /// _getReadyDelay and shows the prepare text for another _popupDuration. With the defaults of
    /// 2s each, the whole sequence lasts about 6s.
    /// </summary>
    IEnumerator TutorialCompleteRoutine() {

        _popupText.text = I2.Loc.ScriptLocalization.Get("gamemessages.tutorialcomplete");
        _popupTweener.TweenIn();

        yield return new WaitForSeconds(_popupDuration);

        _popupTweener.TweenOut();
        
        yield return new WaitForSeconds(_getReadyDelay);
        _popupText.text = I2.Loc.ScriptLocalization.Get("gamemessages.prepare");
        _popupTweener.TweenIn();

        yield return new WaitForSeconds(_popupDuration);

        _popupTweener.TweenOut();
    }

}
