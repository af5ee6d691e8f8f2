using System;
using UnityEngine;

/// <summary>
/// App-wide input events; OnEscapePressed is the back key on a phone.
/// </summary>
public class ApplicationEvents : MonoBehaviour
{
    public static ApplicationEvents instance;

    public Action OnEscapePressed;

    private void Awake()
    {
        instance = this;
    }

    private void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape) && OnEscapePressed != null)
        {
            OnEscapePressed();
        }
    }
}
