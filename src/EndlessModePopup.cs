using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// Shows for its duration in unscaled time (the game is frozen meanwhile), then raises OnFinished
/// and destroys itself.
/// </summary>
public class EndlessModePopup : MonoBehaviour
{
    [SerializeField] private float _duration = 2f;

    public Action OnFinished;

    public void Show()
    {
        gameObject.SetActive(true);
        StartCoroutine(ShowRoutine());
    }

    IEnumerator ShowRoutine()
    {
        yield return new WaitForSecondsRealtime(_duration);
        if (OnFinished != null) { OnFinished.Invoke(); }
        Destroy(gameObject);
    }
}
