/*
 * A button that reports clicks through OnClick together with its current enabled flag, and shows
 * either the enabled or the disabled image.
 */
using DarkTonic.MasterAudio;
using System;
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(Button))]
public class LootboxButton : MonoBehaviour
{
    [SerializeField] private Image _enabledImage;

    [SerializeField] private Image _disabledImage;

    [SerializeField] private ParticleSystem _particleSystem;

    public Action<bool> OnClick;

    [SoundGroupAttribute]
    public string EnabledSound;

    private Button _button;

    private bool _isEnabled;

    private void Start()
    {
        _button = GetComponent<Button>();

        _button.onClick.AddListener(HandleClick);

        UpdateIcon();
    }

    private void HandleClick()
    {
        if (OnClick != null)
        {
            OnClick(_isEnabled);
        }
    }

    /// <summary>
    /// Turning enabled on plays the particles and pops the enabled image from zero to full size
    /// with an elastic ease over 0.85 seconds. It also plays EnabledSound. This runs on every
    /// SetEnabled(true), even when already enabled, and in Start if the flag is already true.
    /// </summary>
    private void UpdateIcon()
    {
        _enabledImage.gameObject.SetActive(_isEnabled);
        _disabledImage.gameObject.SetActive(!_isEnabled);

        if (_isEnabled)
        {
            _particleSystem.Play();

            _enabledImage.transform.localScale = Vector3.zero;
            LeanTween.scale(_enabledImage.gameObject, Vector3.one, 0.85f).setEase(LeanTweenType.easeOutElastic);
            MasterAudio.PlaySound(EnabledSound);
        }
    }

    public void SetEnabled(bool pEnabled)
    {
        _isEnabled = pEnabled;
        UpdateIcon();
    }
}
