using System;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Types a text into its Text one character at a time.
/// </summary>
public class UITextTypeWriter : MonoBehaviour
{
    [SerializeField] private Text _text;
    [SerializeField] private float _charDelay = 0.05f;

    private Coroutine _typing;

    public void TypeText(string pText, Action pOnComplete = null)
    {
        SetText(string.Empty);
        _typing = StartCoroutine(Type(pText, pOnComplete));
    }

    IEnumerator Type(string pText, Action pOnComplete)
    {
        for (int i = 1; i <= pText.Length; i++)
        {
            yield return new WaitForSeconds(_charDelay);
            _text.text = pText.Substring(0, i);
        }
        _typing = null;
        if (pOnComplete != null) { pOnComplete.Invoke(); }
    }

    public void Clear()
    {
        SetText(string.Empty);
    }

    /// <summary>
    /// Stops any typing in progress, so its callback never comes.
    /// </summary>
    public void SetText(string pText)
    {
        if (_typing != null)
        {
            StopCoroutine(_typing);
            _typing = null;
        }
        _text.text = pText;
    }
}
