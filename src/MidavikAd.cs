/*
 * Base for in-house ad popups. Escape closes the popup, and Close unsubscribes from escape,
 * reports the close type through OnClose and destroys the GameObject.
 */
using UnityEngine;
using System;

public class MidavikAd : MonoBehaviour
{
    public Action<MidavikAdCloseType> OnClose;

    void Awake()
    {
        ApplicationEvents.instance.OnEscapePressed += HandleEscapePressed;
    }

    private void HandleEscapePressed()
    {
        Close(MidavikAdCloseType.Close);
    }

    protected void Close(MidavikAdCloseType pCloseType)
    {
        ApplicationEvents.instance.OnEscapePressed -= HandleEscapePressed;

        if (OnClose != null)
        {
            OnClose(pCloseType);
        }

        // Cleared so that listeners cannot be raised again while the object waits to be destroyed
        // at the end of the frame.
        OnClose = null;
        Destroy(gameObject);
    }
}
