/*
 * A two-state toggle button that shows one of two icons for its flag. Each click flips the flag
 * and reports the new value through OnClick, while SetEnabled changes the flag and icons without
 * raising OnClick.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(Button))]
public class IconToggleButton : MonoBehaviour
{
    [SerializeField] private Image _enabledIcon;

    [SerializeField] private Image _disabledIcon;

    public Action<bool> OnClick;

    private Button _button;

    private bool _isEnabled;

    private void Start()
    {
        _button = GetComponent<Button>();

        _button.onClick.AddListener(HandleClick);

        // Shows the icon for the current flag, which may already have been set by SetEnabled
        // before Start.
        UpdateIcon();
    }

    private void HandleClick()
    {
        _isEnabled = !_isEnabled;
        UpdateIcon();
        OnClick(_isEnabled);
    }

    private void UpdateIcon()
    {
        _enabledIcon.gameObject.SetActive(_isEnabled);
        _disabledIcon.gameObject.SetActive(!_isEnabled);
    }

    public void SetEnabled(bool pEnabled)
    {
        _isEnabled = pEnabled;
        UpdateIcon();
    }
}
