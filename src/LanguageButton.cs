/*
 * A button for one language code that makes that language current in I2 Localization when clicked.
 * Its background sprite and text colour show whether it is the current language. UpdateButtonState
 * reads LocalizationManager's current code, applies the selected or unselected look, and writes
 * the language name for _languageCode into the label. It is public, so it can be run again after
 * the language changes.
 */
using I2.Loc;
using System;
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(Button))]
public class LanguageButton : MonoBehaviour
{
    [SerializeField] private string _languageCode;

    [SerializeField] private Button _button;

    [Header("Button references")]
    [SerializeField] private Image _buttonBackgroundImage;

    [SerializeField] private Text _text;

    [Header("Button state images")]
    [SerializeField] private Sprite _buttonSelectedBackgroundSprite;

    [SerializeField] private Sprite _buttonDeselectedBackgroundSprite;
    [SerializeField] private Color _selectedColor;
    [SerializeField] private Color _deselectedColor;

    public Action OnButtonPressed;

    private bool _buttonSelected;

    private void Start()
    {
        _buttonSelected = false;
        _button.onClick.AddListener(HandleButtonClick);
        UpdateButtonState();
    }

    public void UpdateButtonState()
    {
        if (LocalizationManager.CurrentLanguageCode == _languageCode)
        {
            SetSelected();
        }
        else
        {
            SetNotSelected();
        }

        // The label shows the language name that I2 Localization returns for _languageCode, not
        // the code itself.
        _text.text = LocalizationManager.GetLanguageFromCode(_languageCode);
    }

    private void SetSelected()
    {
        _buttonSelected = true;
        SetButtonGraphics(_buttonSelected);
    }

    private void SetNotSelected()
    {
        _buttonSelected = false;
        SetButtonGraphics(_buttonSelected);
    }

    private void SetButtonGraphics(bool pSelected)
    {
        if (pSelected)
        {
            _buttonBackgroundImage.sprite = _buttonSelectedBackgroundSprite;
            _text.color = _selectedColor;
        }
        else
        {
            _buttonBackgroundImage.sprite = _buttonDeselectedBackgroundSprite;
            _text.color = _deselectedColor;
        }
    }

    /// <summary>
    /// The language is set even if this button already showed as selected. _buttonSelected is not
    /// updated here, so it still reflects the last UpdateButtonState call. OnButtonPressed fires
    /// only when this click switched away from a different language.
    /// </summary>
    private void HandleButtonClick()
    {
        LocalizationManager.CurrentLanguageCode = _languageCode;

        if (_buttonSelected)
        {
            return;
        }

        if (OnButtonPressed != null)
        {
            OnButtonPressed.Invoke();
        }
    }
}
