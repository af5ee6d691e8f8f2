/*
 * Clicks on a box do nothing once a box is opened or while clicks are disabled. Otherwise a
 * premium box picked by a non-premium user raises OnPremiumClicked, and any other box shows its
 * item and name, shows continue and raises OnOpenedBox. Play loads three items and their premium
 * flags and resets the view. Continue raises OnFinished. EnableClick and DisableClick gate clicks
 * apart from the opened flag.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Three loot boxes of which one may be opened per visit; continue ends the visit.
/// </summary>
public class CoinLootScene : MonoBehaviour
{
    [SerializeField] private Button[] _boxButtons;
    [SerializeField] private GameObject[] _premiumMarks;
    [SerializeField] private Transform _itemNode;
    [SerializeField] private Text _itemText;
    [SerializeField] private Button _continueButton;

    public Action<CharacterCustomizationItem> OnOpenedBox;
    public Action OnFinished;
    public Action OnPremiumClicked;

    private CharacterCustomizationItem[] _items = new CharacterCustomizationItem[3];
    private bool[] _premium = new bool[3];
    private bool _premiumUser;
    private bool _opened;
    private bool _clickEnabled = true;

    private void Start()
    {
        for (int i = 0; i < _boxButtons.Length; i++)
        {
            // Copied on each pass so each listener keeps its own box index rather than the loop
            // variable's final value.
            int box = i;
            _boxButtons[i].onClick.AddListener(() => HandleBoxClicked(box));
        }
        _continueButton.onClick.AddListener(HandleContinueClicked);
    }

    /// <summary>
    /// A null item hides its box.
    /// </summary>
    public void Play(CharacterCustomizationItem pItem1, bool pPremium1, CharacterCustomizationItem pItem2, bool pPremium2, CharacterCustomizationItem pItem3, bool pPremium3, bool pPremiumUser)
    {
        // The view loops run to the length of _boxButtons, indexing these three-element arrays and
        // _premiumMarks with the same index.
        _items = new[] { pItem1, pItem2, pItem3 };
        _premium = new[] { pPremium1, pPremium2, pPremium3 };
        _premiumUser = pPremiumUser;
        _opened = false;

        for (int i = 0; i < _boxButtons.Length; i++)
        {
            _boxButtons[i].gameObject.SetActive(_items[i] != null);
            _premiumMarks[i].SetActive(_premium[i]);
        }
        Helpers.DestroyCurrentItem(_itemNode);
        _itemText.text = string.Empty;
        _continueButton.gameObject.SetActive(false);
    }

    public void EnableClick()
    {
        _clickEnabled = true;
    }

    public void DisableClick()
    {
        _clickEnabled = false;
    }

    private void HandleBoxClicked(int pBox)
    {
        if (!_clickEnabled || _opened)
        {
            return;
        }

        // A premium box for a non-premium user leaves _opened false, so another box can still be
        // picked in this visit.
        if (_premium[pBox] && !_premiumUser)
        {
            if (OnPremiumClicked != null)
            {
                OnPremiumClicked();
            }
            return;
        }

        // Set before the item is shown, so every later box click returns early until the next
        // Play.
        _opened = true;
        CharacterCustomizationItem item = _items[pBox];
        Helpers.SetItemOnNode(item, _itemNode);
        _itemText.text = item.name;
        _continueButton.gameObject.SetActive(true);

        if (OnOpenedBox != null)
        {
            OnOpenedBox(item);
        }
    }

    private void HandleContinueClicked()
    {
        if (OnFinished != null)
        {
            OnFinished();
        }
    }
}
