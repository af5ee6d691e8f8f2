/*
 * Handles in-game pausing. A pause button, the escape key or the app being paused switches to a
 * paused view that stops time and pauses the game loop, and resume or escape again switches back.
 * Show subscribes the escape handler and the pause button, and Hide removes them, so they are live
 * only while the canvas is shown. Opening settings detaches the escape handler until settings
 * closes, so escape cannot toggle the pause view in the meantime.
 */
using UnityEngine;
using UnityEngine.UI;


public class PauseUI : CanvasUI {
    private enum PauseView {
        Ingame, Paused
    }

    [SerializeField]
    private MenuTweener _pausedBackgroundMenuTweener;

    [Header("Pause content")]

    [SerializeField]
    private MenuTweener _pausedMenuTweener;

    [SerializeField]
    private Button _resumeButton;

    [SerializeField]
    private Button _optionsButton;

    [Header("Not paused content")]

    [SerializeField]
    private Transform _notPausedContainer;

    [SerializeField]
    private Button _pauseButton;

    private GameLoopManager _loopMan;
    private SettingsUI _settingsUI;
    /// <summary>
    /// Tracks which view is showing, so escape knows whether to pause or resume.
    /// </summary>
    private PauseView _currentView;

    void Start() {
        _resumeButton.onClick.AddListener(HandleResumeButtonClicked);
        _optionsButton.onClick.AddListener(HandleSettingsClicked);
    }

    internal void Init(GameLoopManager pLoopMan) {
        _loopMan = pLoopMan;
        _loopMan.OnChangedState += HandleChangedState;
        _settingsUI = FindObjectOfType<SettingsUI>();
    }

    private void HandleChangedState(GameLoopState pPrevState, GameLoopState pNewState) {
        // Returning to Gameplay from Paused skips Show, which would add the escape handler and the
        // pause listener a second time.
        if ( pNewState == GameLoopState.Gameplay && pPrevState != GameLoopState.Paused ) {
            Show();
        } else if ( pNewState == GameLoopState.Outro || pNewState == GameLoopState.GameOver ) {
            Hide();
        } else if ( pNewState == GameLoopState.Intro ) {
            _pausedBackgroundMenuTweener.TweenOut();
        }
    }

    public override void Hide() {
        ApplicationEvents.instance.OnEscapePressed -= HandleEscapePressed;
        // Restores normal time in case the game was paused when the canvas was hidden.
        Time.timeScale = 1;
        _pauseButton.onClick.RemoveListener(HandlePauseButtonClicked);
        base.Hide();
    }

    void HandleSettingsClicked() {
        ApplicationEvents.instance.OnEscapePressed -= HandleEscapePressed;
        _settingsUI.Show();
        // The handler unsubscribes itself on close, so each opening of settings leaves a single
        // subscription.
        _settingsUI.OnClosed += HandleSettingsClosed;
    }

    void HandleSettingsClosed() {
        _settingsUI.OnClosed -= HandleSettingsClosed;
        ApplicationEvents.instance.OnEscapePressed += HandleEscapePressed;
    }

    public override void Show() {
        ApplicationEvents.instance.OnEscapePressed += HandleEscapePressed;
        _pauseButton.onClick.AddListener(HandlePauseButtonClicked);
        ShowView(PauseView.Ingame);
        base.Show();
    }

    void ShowView(PauseView pView) {
        switch (pView) {
            case PauseView.Ingame:
                _pausedBackgroundMenuTweener.TweenOut(true);
                _notPausedContainer.gameObject.SetActive(true);
                _pausedMenuTweener.TweenOut(true);
                break;
            case PauseView.Paused:
                _pausedBackgroundMenuTweener.TweenIn(true);
                _notPausedContainer.gameObject.SetActive(false);
                _pausedMenuTweener.TweenIn(true);
                break;
            default:
                break;
        }
        _currentView = pView;
    }

    void PauseGame() {
        Time.timeScale = 0;
        _loopMan.Pause();
    }

    void ResumeGame() {
        Time.timeScale = 1;
        _loopMan.Resume();
    }

    void HandleEscapePressed() {
        if ( _currentView == PauseView.Ingame ) {
            PauseGame();
            ShowView(PauseView.Paused);
        } else if ( _currentView == PauseView.Paused ) {
            ResumeGame();
            ShowView(PauseView.Ingame);
        }
    }

    void HandlePauseButtonClicked() {
        PauseGame();
        ShowView(PauseView.Paused);
    }

    void HandleResumeButtonClicked() {
        ResumeGame();
        ShowView(PauseView.Ingame);
    }

    void OnApplicationPause(bool pPauseStatus) {
        // Pauses only when _isActive is set, so an application pause while the canvas is not
        // active does nothing here.
        if ( pPauseStatus && _isActive) {
            PauseGame();
            ShowView(PauseView.Paused);
        }
    }
}
