/*
 * The title-screen application state. Init hooks SplashUI buttons that hide the splash and move on
 * to Gameplay, Customize or GiftLoot, and Activate shows the splash with the count of unopened
 * gifts. It also shows at most one server message per component lifetime from Unity Remote
 * Settings, either on Activate or when settings arrive later. The message's action button is
 * routed by type: information closes, url opens _messageData as a link, and gift queues the item
 * and leads to GiftLoot. Handlers on ServerMessageUI are added when a message is shown and removed
 * when it is closed or acted on.
 */
using System;
using UnityEngine;

public class SplashState : State
{
    private SplashUI _splashUI;
    private ServerMessageUI _serverMessageUI;

    private GameData _gameData;

    /// <summary>
    /// _enableMessages is true only while this state is active. _isStarted turns true in Start, and
    /// _isFirstOpen turns false after the first attempt that finds any remote settings.
    /// </summary>
    private bool _enableMessages;
    private bool _isStarted;
    private bool _isFirstOpen = true;

    private string _messageData;

    private void Start()
    {
        _isStarted = true;
        // Remote settings can arrive after Activate, so each update retries OpenServerMessage; its
        // guards stop a second message from showing.
        RemoteSettings.Updated += HandleRemoteSettingsUpdated;
    }

    internal void Init(GameData pGameData, PukkIAP pIAP)
    {
        _gameData = pGameData;

        _splashUI = FindObjectOfType<SplashUI>();
        _splashUI.OnStart += HandleStart;
        _splashUI.OnCustomize += HandleCustomize;
        _splashUI.OnLogoClickedTwice += HandleLogoClickedTwice;
        _splashUI.OnGift += HandleGiftClicked;

        _serverMessageUI = FindObjectOfType<ServerMessageUI>();
    }

    private void HandleLogoClickedTwice()
    {
        // On a double logo click, looks up helmet item 93. If the item exists and is still locked,
        // it is queued as a gift and the state moves to GiftLoot; otherwise nothing happens.
        CharacterCustomizationItem item = _gameData.AssetsData.GetItem(CustomizationType.Helmet, 93);
        if (item != null)
        {
            if (!_gameData.AssetsData.IsItemUnlocked(item))
            {
                _gameData.GiftData.AddGiftToQueue(item.Type, item.Id);
                _splashUI.Hide();
                OnStateComplete(ApplicationState.GiftLoot);
            }
        }
    }

    private void HandleGiftClicked()
    {
        _splashUI.Hide();
        OnStateComplete(ApplicationState.GiftLoot);
    }

    private void HandleCustomize()
    {
        _splashUI.Hide();
        OnStateComplete(ApplicationState.Customize);
    }

    private void HandleStart()
    {
        _splashUI.Hide();
        OnStateComplete(ApplicationState.Gameplay);
    }

    public override void Activate()
    {
        _enableMessages = true;
        OpenServerMessage();
        _splashUI.Show(_gameData.GiftData.GetAllUnopenedGifts().Count);

        base.Activate();
    }

    public override void Deactivate()
    {
        _enableMessages = false;
        _serverMessageUI.ForceHide();
        base.Deactivate();
    }

    private void HandleRemoteSettingsUpdated()
    {
        OpenServerMessage();
    }

    /// <summary>
    /// Example: an update with zero remote keys returns before _isFirstOpen is cleared, so a later
    /// update with values can still show a message. Once past that check, a message id that was
    /// already seen without varMessageAlwaysShow ends the attempt for good.
    /// </summary>
    private void OpenServerMessage()
    {
        if (!_enableMessages)
        {
            return;
        }

        if (!_isStarted)
        {
            return;
        }

        if (RemoteSettings.GetCount() == 0)
        {
            return;
        }

        if (!_isFirstOpen)
        {
            return;
        }
        _isFirstOpen = false;

        bool alwaysShow = RemoteSettings.GetBool("varMessageAlwaysShow");

        int id = RemoteSettings.GetInt("varMessageId");

        if (_gameData.ApplicationData.HasSeenMessage(id) && !alwaysShow)
        {
            return;
        }

        // The id is stored before anything is shown, so the message counts as seen even if the
        // user never interacts with it.
        _gameData.ApplicationData.StoreServerMessageID(id);

        _messageData = RemoteSettings.GetString("varMessageData");

        string messageType = RemoteSettings.GetString("varMessageType");

        // The type is matched case-insensitively, so "URL" and "url" both reach HandleURLMessage.
        messageType = messageType.ToLower();

        switch (messageType)
        {
            case "information":
                HandleInformationMessage();
                break;

            case "url":
                HandleURLMessage();
                break;

            case "gift":
                HandleGiftMessage();
                break;

            case "nothing":
                break;

            default:
                Debug.LogWarning("Unsupported message type " + messageType);
                break;
        }
    }

    private void HandleGiftMessage()
    {
        // Returns without a message if the gift data matches no item or the item is already owned.
        CharacterCustomizationItem item = _gameData.GiftData.ParseGift(_messageData);

        if (item == null)
        {
            Debug.LogWarning("Handling gift message but didn't find item. Message data " + _messageData);
            return;
        }

        if (_gameData.GiftData.OwnGift(item))
        {
            return;
        }

        // The gift is queued before the message shows, so closing the message still leaves it in
        // the queue for the splash gift button.
        _gameData.GiftData.AddGiftToQueue(item.Type, item.Id);

        _serverMessageUI.OnCloseButtonClicked += HandleServerMessageClose;
        _serverMessageUI.OnActionButtonClicked += HandleGiftActionButtonClicked;
        _serverMessageUI.Show();
    }

    private void HandleGiftActionButtonClicked()
    {
        _serverMessageUI.OnCloseButtonClicked -= HandleServerMessageClose;
        _serverMessageUI.OnActionButtonClicked -= HandleGiftActionButtonClicked;

        _splashUI.Hide();
        OnStateComplete(ApplicationState.GiftLoot);
    }

    /// <summary>
    /// Removes every handler that any message type may have added; removing a handler that was
    /// never added leaves a C# delegate unchanged.
    /// </summary>
    private void HandleServerMessageClose()
    {
        _serverMessageUI.OnActionButtonClicked -= HandleURLButtonClicked;
        _serverMessageUI.OnActionButtonClicked -= HandleGiftActionButtonClicked;
        _serverMessageUI.OnCloseButtonClicked -= HandleServerMessageClose;
        _serverMessageUI.OnActionButtonClicked -= HandleServerMessageClose;
    }

    private void HandleURLMessage()
    {
        _serverMessageUI.OnActionButtonClicked += HandleURLButtonClicked;
        _serverMessageUI.OnCloseButtonClicked += HandleServerMessageClose;
        _serverMessageUI.Show();
    }

    private void HandleURLButtonClicked()
    {
        _serverMessageUI.OnCloseButtonClicked -= HandleServerMessageClose;
        _serverMessageUI.OnActionButtonClicked -= HandleURLButtonClicked;
        Application.OpenURL(_messageData);
    }

    /// <summary>
    /// Information messages bind both buttons to the close handler, so either button just detaches
    /// the handlers.
    /// </summary>
    private void HandleInformationMessage()
    {
        _serverMessageUI.OnCloseButtonClicked += HandleServerMessageClose;
        _serverMessageUI.OnActionButtonClicked += HandleServerMessageClose;
        _serverMessageUI.Show();
    }
}
