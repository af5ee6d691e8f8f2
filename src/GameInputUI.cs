/*
 * Connects the in-game speed and powerup buttons and the tutorial pointer to the game loop, the
 * level manager and the powerup component of PukkMain. Init has to run before any event arrives,
 * because it stores the three references and subscribes every handler. Button presses act only in
 * the Gameplay state. Game-loop state changes show or hide the panel and clear the powerup slot.
 */
using DarkTonic.MasterAudio;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Purchasing;

public class GameInputUI : CanvasUI {

    [SerializeField]
    private BetterButton _speedButton;

    [SerializeField]
    private PowerupButton _powerupButton;

    [SerializeField]
    private TutorialPointer _tutPointer;

    [SerializeField]
    private SpeedButtonBounce _speedButtonBounce;

    private GameLoopManager _loopMan;
    private LevelManager _levelManager;
    private PukkMain _pukkMain;

    /// <summary>
    /// The pointer's Init records its starting position, and the pointer's Show later returns the
    /// hand to that position.
    /// </summary>
    internal void Init(GameLoopManager pGameLoopManager, LevelManager pLevelManager, PukkMain pPukkMain) {
        _levelManager = pLevelManager;
        _loopMan = pGameLoopManager;
        _pukkMain = pPukkMain;

        _pukkMain.Powerup.OnPickedUpPowerup +=HandlePickedUpPowerup;
        _pukkMain.Powerup.OnFinishedPowerup += HandlePowerupFinished;
        _pukkMain.Powerup.OnActivatedPowerup += HandlePowerupActivated;

        _loopMan.OnChangedState += HandleChangedState;

        _speedButton.OnButtonDown += HandleSpeedButtonClicked;
        _powerupButton.OnTriggerPowerup += HandlePowerupButtonClicked;

        _levelManager.OnTutorialStarted += HandleTutorialStarted;
        _levelManager.OnTutorialComplete += HandleTutorialComplete;

        _tutPointer.Init();
    }

    void HandlePowerupActivated(PowerupSettings pPowerup) {
        _powerupButton.ClearPowerup();
    }

    /// <summary>
    /// After a powerup ends, the button is re-enabled only when another powerup is waiting in
    /// inventory.
    /// </summary>
    void HandlePowerupFinished(PowerupSettings pPowerup) {
        if ( _pukkMain.Powerup.InventoryPowerup != null ) {
            _powerupButton.SetEnabled();
        }
    }

    /// <summary>
    /// A picked-up powerup is shown on the button, but the button stays disabled while another
    /// powerup is still active, so the new one cannot be triggered on top of it.
    /// </summary>
    void HandlePickedUpPowerup(PowerupSettings pPowerup) {
        _powerupButton.SetPowerup(_pukkMain.Powerup.InventoryPowerup);
        if ( _pukkMain.Powerup.ActivePowerup != null ) {
            _powerupButton.SetDisabled();
        } else {
            _powerupButton.SetEnabled();
        }
    }

    private void HandleTutorialComplete() {
        _tutPointer.Hide();
    }

    private void HandleTutorialStarted() {
        _tutPointer.Show();
    }

    void HandleChangedState(GameLoopState pPrevState, GameLoopState pNewState) {
        switch (pNewState) {
            case GameLoopState.Gameplay:
                Show();
                break;
            case GameLoopState.Outro:
                _powerupButton.ClearPowerup();
                Hide();
                break;
            // Game over clears the powerup slot but leaves this panel visible.
            case GameLoopState.GameOver:
                _powerupButton.ClearPowerup();
                break;
            case GameLoopState.NotGameLoop:
                _powerupButton.ClearPowerup();
                Hide();
                _tutPointer.Hide();
                break;
            case GameLoopState.Paused:
                break;
            default:
                break;
        }
    }

    void HandlePowerupButtonClicked() {
        if ( _loopMan.CurrentState == GameLoopState.Gameplay ) {
            _pukkMain.Powerup.TriggerPowerup();
        }
    }

    /// <summary>
    /// The bounce plays on every press, even outside Gameplay when no speed boost is triggered.
    /// </summary>
    private void HandleSpeedButtonClicked() {
        if ( _loopMan.CurrentState == GameLoopState.Gameplay ) {
            _loopMan.Engine.TriggerSpeedBoost();
        }

        _speedButtonBounce.Bounce();
    }
}
