/*
 * Game-over screen that shows the goldbar panel, a button panel and a premium button, and forwards
 * button clicks to public actions for outside code to handle. Start finds the SettingsUI in the
 * scene and attaches all button listeners. Show refreshes the restart buttons for the current
 * level, shows the goldbar panel and tweens in the buttons. Hide snaps every part out before
 * hiding the canvas.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

public class GameOverUI : CanvasUI {

    public GoldbarPanel GoldbarPanel {
        get {
            return _goldbarPanel;
        }
    }

    [Space]
    [SerializeField]
    private LevelConfigScriptableObject _levelConfig;

    [Header("Premium button")]
    [SerializeField]
    private Button _premiumButton;

    [SerializeField]
    private MenuTweener _premiumTweener;

    [Header("Tweeners")]

    [SerializeField]
    private MenuTweener _buttonPanelMenuTweener;

    [Header("Goldbar")]

    [SerializeField]
    private GoldbarPanel _goldbarPanel;

    public System.Action OnCustomizeButtonClicked;

    [Header("Restart Buttons")]

    [SerializeField]
    private Button _restartLvl1Button;

    [SerializeField]
    private Button _restartCurrentLvlButton;

    [SerializeField]
    private Text _currentLevelText;

    [Header("Left buttons")]

    [SerializeField]
    private Button _customizeButton;

    [SerializeField]
    private Button _settingsButton;


    public System.Action OnLevel1ButtonClicked;
    public System.Action OnRestartCurrentLevelButtonClicked;
    public System.Action OnPremiumButtonClicked;

    private SettingsUI _settingsUI;

    internal void Start() {
        _settingsUI = FindObjectOfType<SettingsUI>();

        _restartLvl1Button.onClick.AddListener(HandleRestartLvl1ButtonClicked);
        _restartCurrentLvlButton.onClick.AddListener(HandleRestartCurrentLevelButtonClicked);
        _settingsButton.onClick.AddListener(HandleSettingsButtonClicked);
        _customizeButton.onClick.AddListener(HandleCustomizeButtonClicked);
        _premiumButton.onClick.AddListener(HandlePremiumButtonClicked);
    }

    void HandlePremiumButtonClicked() {
        // The premium action is invoked only when something has subscribed to it.
        if ( OnPremiumButtonClicked != null ) {
            OnPremiumButtonClicked();
        }
    }

    void HandleCustomizeButtonClicked() {
        OnCustomizeButtonClicked();   
    }

    void HandleSettingsButtonClicked() {
        _settingsUI.Show();
    }

    void HandleRestartCurrentLevelButtonClicked() {
        OnRestartCurrentLevelButtonClicked();
    }

    void HandleRestartLvl1ButtonClicked() {
        OnLevel1ButtonClicked();
    }

    public void ShowPremiumButton() {
        _premiumTweener.TweenIn(true);
    }

    public void HidePremiumButton() {
        _premiumTweener.TweenOut();
    }

    public void Show(int pCompletedLevels, int pCurrentlevel, int pCurrentGoldbarAmount, int pCurrentGoldLevel, int pCurrentBankAmount, bool pLootAvailable = true) {
        base.Show();
        UpdateButtons(pCurrentlevel);
        _goldbarPanel.Show(pCurrentGoldbarAmount,pCurrentBankAmount,pCurrentGoldLevel,pLootAvailable);

        _buttonPanelMenuTweener.TweenIn(true);

    }

    /// <summary>
    /// Level 0 shows the plain play label. A level at or beyond the configured level count shows
    /// the endless-mode label. Any other level shows the localized level text, a space and the
    /// number, so level 3 of 10 ends in " 3". The restart-from-level-1 button appears only above
    /// level 1.
    /// </summary>
    private void UpdateButtons(int pCurrentlevel) {
        _restartLvl1Button.gameObject.SetActive( pCurrentlevel > 1);

        if ( pCurrentlevel == 0 ) {
            _currentLevelText.text = I2.Loc.ScriptLocalization.Get("gameover.playbutton");
            return;
        } 

        if ( pCurrentlevel >= _levelConfig.Levels.Count ) {
            _currentLevelText.text =  I2.Loc.ScriptLocalization.Get("gameover.playbutton.endlessmode");
        } else {
            string levelButton = I2.Loc.ScriptLocalization.Get("gameover.levelbutton");
            _currentLevelText.text = levelButton+" "+pCurrentlevel;
        }
    }

    /// <summary>
    /// Snapping rather than tweening leaves nothing mid-animation when the canvas is hidden.
    /// </summary>
    public override void Hide() {
        _goldbarPanel.Hide();
        _buttonPanelMenuTweener.SnapOut();
        _premiumTweener.SnapOut();
        base.Hide();
    }

}
