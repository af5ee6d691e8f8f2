/*
 * Play readies the scene for an item with the box showing and the item hidden. A tap hides the
 * box, places the item on the node with its name and shows continue, which raises OnFinished with
 * that item. Play must come before a tap, since the tap uses the stored item.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One gift box: a tap opens it and shows the item, continue hands the item back.
/// </summary>
public class GiftScene : MonoBehaviour
{
    [SerializeField] private Button _boxButton;
    [SerializeField] private Transform _itemNode;
    [SerializeField] private Text _itemText;
    [SerializeField] private Button _continueButton;

    public Action<CharacterCustomizationItem> OnFinished;

    private CharacterCustomizationItem _item;

    private void Start()
    {
        _boxButton.onClick.AddListener(HandleBoxClicked);
        _continueButton.onClick.AddListener(HandleContinueClicked);
    }

    public void Play(CharacterCustomizationItem pItem)
    {
        _item = pItem;
        _boxButton.gameObject.SetActive(true);
        Helpers.DestroyCurrentItem(_itemNode);
        _itemText.text = string.Empty;
        _continueButton.gameObject.SetActive(false);
    }

    private void HandleBoxClicked()
    {
        // Hiding the box stops a second tap from placing the item again.
        _boxButton.gameObject.SetActive(false);
        Helpers.SetItemOnNode(_item, _itemNode);
        _itemText.text = _item.name;
        _continueButton.gameObject.SetActive(true);
    }

    private void HandleContinueClicked()
    {
        if (OnFinished != null)
        {
            OnFinished(_item);
        }
    }
}
