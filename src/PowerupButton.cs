/*
 * Keeps the powerup button's state: SetPowerup shows the icon, and ClearPowerup hides it and
 * disables the button. A click only raises OnTriggerPowerup for a listener to act on.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The in-game button that shows the held powerup's icon and triggers it.
/// </summary>
public class PowerupButton : MonoBehaviour
{
    [SerializeField] private Button _button;
    [SerializeField] private Image _icon;

    public Action OnTriggerPowerup;

    void Start()
    {
        _button.onClick.AddListener(HandleClick);
        // Starts empty and non-interactable until a powerup is set and SetEnabled is called.
        ClearPowerup();
    }

    void HandleClick()
    {
        if (OnTriggerPowerup != null) { OnTriggerPowerup.Invoke(); }
    }

    public void SetPowerup(PowerupSettings pPowerup)
    {
        // Leaves the button's interactable state unchanged, so enabling it also needs SetEnabled.
        _icon.sprite = pPowerup.PowerupIcon;
        _icon.gameObject.SetActive(true);
    }

    public void ClearPowerup()
    {
        _icon.sprite = null;
        _icon.gameObject.SetActive(false);
        SetDisabled();
    }

    public void SetEnabled()
    {
        _button.interactable = true;
    }

    public void SetDisabled()
    {
        _button.interactable = false;
    }
}
