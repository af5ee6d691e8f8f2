using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Customize screen: a button per customization type steps that slot of the active set through
/// the unlocked items; sets can be cycled or copied into a new one.
/// </summary>
public class CustomizeUI : CanvasUI
{
    // One per CustomizationType, in the enum's order.
    [SerializeField] private Button[] _typeButtons;
    [SerializeField] private Button _nextSetButton;
    [SerializeField] private Button _newSetButton;
    [SerializeField] private IconToggleButton _fullscreenButton;
    [SerializeField] private Button _backButton;
    [SerializeField] private Button _playButton;
    [SerializeField] private Button _giftButton;

    public Action OnBackClicked;
    public Action<bool> OnGoToFullscreen;
    public Action OnItemChanged;
    public Action OnFullSetChanged;
    public Action OnOpenGift;
    public Action OnPlayButtonClicked;

    private GameData _gameData;

    internal void Init(GameData pGameData, PukkAnalytics pAnalytics)
    {
        _gameData = pGameData;
        for (int i = 0; i < _typeButtons.Length; i++)
        {
            CustomizationType type = (CustomizationType)i;
            _typeButtons[i].onClick.AddListener(() => StepItem(type));
        }
        _nextSetButton.onClick.AddListener(HandleNextSetClicked);
        _newSetButton.onClick.AddListener(HandleNewSetClicked);
        _fullscreenButton.OnClick += pFullscreen => Raise(OnGoToFullscreen, pFullscreen);
        _backButton.onClick.AddListener(() => Raise(OnBackClicked));
        _playButton.onClick.AddListener(() => Raise(OnPlayButtonClicked));
        _giftButton.onClick.AddListener(() => Raise(OnOpenGift));
    }

    /// <summary>
    /// The type of a newly won item comes first among the type buttons.
    /// </summary>
    public override void Show()
    {
        base.Show();
        _fullscreenButton.SetEnabled(false);
        _giftButton.gameObject.SetActive(_gameData.GiftData.GetAllUnopenedGifts().Count > 0);
        CharacterCustomizationItem highlighted = _gameData.AssetsData.GetHighlightedItem();
        if (highlighted == null)
        {
            return;
        }
        // Re-parenting puts a button last, so all but the highlighted type's go after it.
        Transform first = _typeButtons[(int)highlighted.Type].transform;
        foreach (Button button in _typeButtons)
        {
            Transform parent = button.transform.parent;
            if (button.transform != first)
            {
                button.transform.SetParent(null, false);
                button.transform.SetParent(parent, false);
            }
        }
    }

    public void HideAllUI()
    {
        Hide();
    }

    /// <summary>
    /// Next unlocked item of the type after the worn one, in catalogue order, wrapping around.
    /// </summary>
    private void StepItem(CustomizationType pType)
    {
        List<CharacterCustomizationItem> entries = _gameData.AssetsData.GetCatalogue(pType).Entries;
        CharacterCustomizationSet set = _gameData.SetData.GetActiveSet();
        CharacterCustomizationItem current = set.GetItem(pType);
        int start = current == null ? -1 : entries.FindIndex(pEntry => pEntry.Id == current.Id);
        for (int i = 1; i <= entries.Count; i++)
        {
            CharacterCustomizationItem item = entries[(start + i) % entries.Count];
            if (_gameData.AssetsData.IsItemUnlocked(item))
            {
                set.SetItem(item);
                _gameData.SetData.SaveActiveSet();
                Raise(OnItemChanged);
                return;
            }
        }
    }

    private void HandleNextSetClicked()
    {
        SetData sets = _gameData.SetData;
        sets.SetActiveSet((sets.GetActiveSetIndex() + 1) % sets.GetSets().Count);
        Raise(OnFullSetChanged);
    }

    private void HandleNewSetClicked()
    {
        SetData sets = _gameData.SetData;
        CharacterCustomizationSet copy = new CharacterCustomizationSet();
        foreach (CharacterCustomizationItem item in sets.GetActiveSet().GetItems())
        {
            copy.SetItem(item);
        }
        sets.StoreSet(copy);
        sets.SetActiveSet(sets.GetSets().Count - 1);
        Raise(OnFullSetChanged);
    }

    private static void Raise(Action pAction)
    {
        if (pAction != null)
        {
            pAction();
        }
    }

    private static void Raise(Action<bool> pAction, bool pValue)
    {
        if (pAction != null)
        {
            pAction(pValue);
        }
    }
}
