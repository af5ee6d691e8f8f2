/*
 * Runs the customization screen as one application state. Init hooks CustomizeUI events to
 * handlers, and Activate applies the active set to the character, selects the panel camera and
 * shows the UI; Deactivate hides them again. Handlers either refresh the character visual or end
 * the state through OnStateComplete with Splash, GiftLoot or Gameplay. The play path waits for
 * RestartManager to report completion before handing over to Gameplay. Init must run before
 * Activate, which reads _gameData and _customizeUI.
 */
using DarkTonic.MasterAudio;
using UnityEngine;

public class CustomizeState : State
{
    [SerializeField] private GameObject _cameraContainer;
    [SerializeField] private PukkCustomization _pukkCustomization;

    [Header("Camera positions")]
    [SerializeField] private Cinemachine.CinemachineVirtualCamera _cameraPanel;

    [SerializeField] private Cinemachine.CinemachineVirtualCamera _cameraFullscreen;
    [SerializeField] private Cinemachine.CinemachineVirtualCamera _cameraStart;

    /// <summary>
    /// Unlock has no camera of its own, so ShowCamera leaves all three virtual cameras off for it.
    /// </summary>
    private enum CustomizeCamera
    {
        Start,
        Panel,
        Full,
        Unlock
    }

    private GameData _gameData;
    private CustomizeUI _customizeUI;
    private RestartManager _restartManager;
    private PukkAnalytics _analytics;

    /// <summary>
    /// Subscribes to the first CustomizeUI found in the scene; each further call to Init would add
    /// every handler again.
    /// </summary>
    internal void Init(GameData pGameData, RestartManager pRestartManager, PukkAnalytics pAnalytics)
    {
        _gameData = pGameData;
        _restartManager = pRestartManager;
        _analytics = pAnalytics;
        _customizeUI = FindObjectOfType<CustomizeUI>();
        _customizeUI.Init(_gameData, _analytics);
        _customizeUI.OnBackClicked += HandleBackButtonClicked;

        _customizeUI.OnGoToFullscreen += HandleFullscreenClicked;

        _customizeUI.OnItemChanged += HandleItemChanged;
        _customizeUI.OnFullSetChanged += HandleFullSetChanged;
        _customizeUI.OnOpenGift += HandleOpenGift;
        _customizeUI.OnPlayButtonClicked += HandlePlayButtonClicked;
    }

    private void HandleOpenGift()
    {
        OnStateComplete(ApplicationState.GiftLoot);
    }

    private void HandlePlayButtonClicked()
    {
        MasterAudio.StopAllPlaylists();
        _customizeUI.HideAllUI();
        // Subscribes before requesting, so the completion is caught even if RequestRestart reports
        // it straight away. The handler removes itself, so a later play click does not stack
        // subscriptions.
        _restartManager.OnRestartCalculationComplete += HandleRestartManagerComplete;
        // The restart is requested for the highest completed level.
        _restartManager.RequestRestart(_gameData.LevelData.GetMaxCompletedLevel());
    }

    private void HandleRestartManagerComplete()
    {
        _restartManager.OnRestartCalculationComplete -= HandleRestartManagerComplete;

        _cameraContainer.gameObject.SetActive(false);
        OnStateComplete(ApplicationState.Gameplay);
    }

    private void HandleFullscreenClicked(bool pFullscreen)
    {
        if (pFullscreen)
        {
            ShowCamera(CustomizeCamera.Full);
        }
        else
        {
            ShowCamera(CustomizeCamera.Panel);
        }
    }

    private void HandleBackButtonClicked()
    {
        _cameraContainer.gameObject.SetActive(false);
        OnStateComplete(ApplicationState.Splash);
    }

    public override void Activate()
    {
        _pukkCustomization.Visual.Set(_gameData.SetData.GetActiveSet());
        ShowCamera(CustomizeCamera.Panel);
        _cameraContainer.gameObject.SetActive(true);
        ShowCustomizeView();
        // Multi-touch stays off while this state is active and is turned back on in Deactivate.
        Input.multiTouchEnabled = false;
        base.Activate();

        MasterAudio.StartPlaylist("MusicMenu");
    }

    /// <summary>
    /// Turns every virtual camera off and then enables only the requested one. For example, Full
    /// leaves only _cameraFullscreen active, and Unlock leaves none active.
    /// </summary>
    private void ShowCamera(CustomizeCamera pCamera)
    {
        _cameraStart.gameObject.SetActive(false);
        _cameraPanel.gameObject.SetActive(false);
        _cameraFullscreen.gameObject.SetActive(false);

        switch (pCamera)
        {
            case CustomizeCamera.Start:
                _cameraStart.gameObject.SetActive(true);
                _cameraPanel.gameObject.SetActive(false);
                _cameraFullscreen.gameObject.SetActive(false);
                break;

            case CustomizeCamera.Panel:
                _cameraPanel.gameObject.SetActive(true);
                _cameraStart.gameObject.SetActive(false);
                _cameraFullscreen.gameObject.SetActive(false);
                break;

            case CustomizeCamera.Full:
                _cameraPanel.gameObject.SetActive(false);
                _cameraStart.gameObject.SetActive(false);
                _cameraFullscreen.gameObject.SetActive(true);
                break;

            case CustomizeCamera.Unlock:
                break;

            default:
                break;
        }
    }

    private void ShowCustomizeView()
    {
        // Shows the CustomizeUI with the panel camera enabled.
        _cameraPanel.gameObject.SetActive(true);
        _customizeUI.Show();
    }

    public override void Deactivate()
    {
        Input.multiTouchEnabled = true;
        _customizeUI.Hide();
        _cameraContainer.gameObject.SetActive(false);
        base.Deactivate();
    }

    private void HandleItemChanged()
    {
        // Re-applies the active set after a single item changes, without the scale-up animation
        // used for a full set.
        _pukkCustomization.Visual.Set(_gameData.SetData.GetActiveSet());
    }

    private void HandleFullSetChanged()
    {
        _pukkCustomization.Visual.Set(_gameData.SetData.GetActiveSet());
        _pukkCustomization.ShowScaleUpAnimation();
    }
}
