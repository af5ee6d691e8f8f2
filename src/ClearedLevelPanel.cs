/*
 * Shows a cleared-level message through a typewriter, then drops a stamp image onto it with a
 * scale tween and a particle burst. Show always calls Hide first, so the text, stamp, particles
 * and any running stamp coroutine are reset before new text is typed. The stamp sequence starts
 * only from the typewriter's completion callback.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;


public class ClearedLevelPanel : MonoBehaviour {


    [SerializeField]
    private string _clearedSingleLevelText;

    [SerializeField]
    private string _clearedMultipleLevelsText;

    [SerializeField]
    private UITextTypeWriter _typeWriter;

    [SerializeField]
    private Image _stampImage;


    [SerializeField]
    private ParticleSystem _stampParticles;

    private Coroutine _animateStampCoroutine;

    /// <summary>
    /// Guards the typewriter callback so that if Hide runs before typing finishes, the stamp is not
    /// started.
    /// </summary>
    private bool _isVisible = false;

    void Awake() {
        Hide();
    }

    public void Hide() {
        _isVisible = false;
        _stampParticles.Stop();
        _typeWriter.Clear();
        _stampImage.gameObject.SetActive(false);
        if ( _animateStampCoroutine != null ) {
            StopCoroutine(_animateStampCoroutine);
        }
    }

    public void Show(bool pMultipleLevels) {
        Hide();
        _isVisible = true;
        _stampImage.gameObject.SetActive(false);
        if ( pMultipleLevels ) {
            _typeWriter.TypeText(_clearedMultipleLevelsText,HandleTypeTextComplete);
        } else {
            _typeWriter.TypeText(_clearedSingleLevelText,HandleTypeTextComplete);
        }
    }

    private void HandleTypeTextComplete() {
        if ( _isVisible ) {
            _animateStampCoroutine = StartCoroutine(AnimateStamp());
        }
    }

    /// <summary>
    /// Waits 0.15s, then shows the stamp at 2.3x scale and tweens it down to 1x over 0.19s. The
    /// particles start 0.1s after that, partway through the shrink.
    /// </summary>
    private IEnumerator AnimateStamp() {

        yield return new WaitForSeconds(0.15f);

        _stampImage.gameObject.SetActive(true);
        _stampImage.transform.localScale = Vector3.one * 2.3f;

        LeanTween.scale(_stampImage.gameObject, Vector3.one, 0.19f).setEase(LeanTweenType.easeOutBack);

        yield return new WaitForSeconds(0.1f);

        _stampParticles.Play();
    }
}
