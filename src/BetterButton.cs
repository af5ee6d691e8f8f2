/*
 * Tracks pointer presses on a UI Button so other code can poll whether it is held or was pressed
 * or released this frame. It also raises OnButtonDown on each press.
 */
using System;

using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

[RequireComponent(typeof(Button))]
public class BetterButton : MonoBehaviour, IPointerDownHandler, IPointerUpHandler
{
    public Action OnButtonDown;
    private bool _downThisFrame;
    private bool _upThisFrame;
    private bool _buttonDown;

    public bool ButtonDownThisFrame
    {
        get
        {
            return _downThisFrame;
        }
    }

    public bool ButtonUpThisFrame
    {
        get
        {
            return _upThisFrame;
        }
    }

    public bool ButtonDown
    {
        get
        {
            return _buttonDown;
        }
    }

    public void OnPointerDown(PointerEventData eventData)
    {
        if (OnButtonDown != null)
        {
            // OnButtonDown is raised before the flags are set, so a listener still sees the
            // previous values of ButtonDown and ButtonDownThisFrame.
            OnButtonDown();
        }
        _buttonDown = true;
        _downThisFrame = true;
    }

    public void OnPointerUp(PointerEventData eventData)
    {
        _buttonDown = false;
        _upThisFrame = true;
    }

    /// <summary>
    /// Clears the one-frame flags at the end of each frame. A flag set by a pointer event can be
    /// read during that frame's Update calls and is false again by the next frame.
    /// </summary>
    private void LateUpdate()
    {
        _downThisFrame = false;
        _upThisFrame = false;
    }
}
