/*
 * Start wires the buttons, and Init supplies the IAP service and the game data. Show resets the
 * feedback texts and syncs the audio toggles to Master Audio's mute flags before opening; the
 * toggles then write those flags directly. Restore results come back through the IAP's
 * OnRestoreComplete. An entered code is lower-cased and searched in each customization catalogue
 * in turn, and the first match is queued as a gift unless it is already owned.
 */
using System;
using System.Collections.Generic;
using DarkTonic.MasterAudio;
using I2.Loc;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Settings: language, sound and music, restore purchases and the unlock-code field, whose code
/// queues its item as a gift.
/// </summary>
public class SettingsUI : CanvasUI
{
    [SerializeField] private Button _closeButton;
    [SerializeField] private List<LanguageButton> _languageButtons;

    [Header("Audio")]
    [SerializeField] private IconToggleButton _soundButton;
    [SerializeField] private IconToggleButton _musicButton;

    [Header("Restore purchases")]
    [SerializeField] private Button _restoreButton;
    [SerializeField] private Text _restoreText;

    [Header("Unlock code")]
    [SerializeField] private InputField _codeField;
    [SerializeField] private Button _codeButton;
    [SerializeField] private Text _codeText;

    public Action OnClosed;

    private PukkIAP _iap;
    private GameData _gameData;

    private void Start()
    {
        _closeButton.onClick.AddListener(HandleCloseClicked);
        foreach (LanguageButton button in _languageButtons)
        {
            button.OnButtonPressed += HandleLanguageChanged;
        }
        _soundButton.OnClick += HandleSoundClicked;
        _musicButton.OnClick += HandleMusicClicked;
        _restoreButton.onClick.AddListener(HandleRestoreClicked);
        _codeButton.onClick.AddListener(HandleCodeSubmitted);
    }

    public void Init(PukkIAP pIAP, GameData pGameData)
    {
        _iap = pIAP;
        _gameData = pGameData;
        // Init must run before a restore or a code is used, because those handlers read _iap and
        // _gameData.
        _iap.OnRestoreComplete += HandleRestoreComplete;
    }

    public override void Show()
    {
        // The toggles show "on" while their audio is not muted.
        _soundButton.SetEnabled(!MasterAudio.MixerMuted);
        _musicButton.SetEnabled(!MasterAudio.PlaylistsMuted);
        _restoreText.text = "";
        _codeText.text = "";
        base.Show();
    }

    private void HandleCloseClicked()
    {
        Hide();
        if (OnClosed != null)
        {
            OnClosed();
        }
    }

    private void HandleLanguageChanged()
    {
        // After any press, every button is refreshed, not only the one pressed.
        foreach (LanguageButton button in _languageButtons)
        {
            button.UpdateButtonState();
        }
    }

    private void HandleSoundClicked(bool pEnabled)
    {
        MasterAudio.MixerMuted = !pEnabled;
    }

    private void HandleMusicClicked(bool pEnabled)
    {
        MasterAudio.PlaylistsMuted = !pEnabled;
    }

    private void HandleRestoreClicked()
    {
        _iap.RestorePurchases();
    }

    private void HandleRestoreComplete(PurchaseResult pResult, string pMessage)
    {
        // Any result other than Failed, None included, shows the complete message.
        _restoreText.text = ScriptLocalization.Get(pResult == PurchaseResult.Failed ? "settings.restore.failed" : "settings.restore.complete");
    }

    private void HandleCodeSubmitted()
    {
        // Lower-cased before lookup, so "ABC" and "abc" search for the same code.
        CharacterCustomizationItem item = FindItem(_codeField.text.ToLower());
        string term;
        if (item == null)
        {
            term = "settings.code.unknown";
        }
        else if (_gameData.GiftData.OwnGift(item))
        {
            term = "settings.code.owned";
        }
        else
        {
            // Only the item's type and id go into the queue.
            _gameData.GiftData.AddGiftToQueue(item.Type, item.Id);
            term = "settings.code.accepted";
        }
        _codeText.text = ScriptLocalization.Get(term);
    }

    private CharacterCustomizationItem FindItem(string pCode)
    {
        // An empty field would match the items that have no code.
        if (pCode == "")
        {
            return null;
        }

        // Types are searched in enum order and the first catalogue with a match wins, so a code
        // shared by two types resolves to the earlier type.
        foreach (CustomizationType type in Enum.GetValues(typeof(CustomizationType)))
        {
            CharacterCustomizationItem item = _gameData.AssetsData.GetCatalogue(type).GetEntryFromUnlockCode(pCode);
            if (item != null)
            {
                return item;
            }
        }
        return null;
    }
}
