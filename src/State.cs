/*
 * The base for application states. Activate and Deactivate toggle the GameObject, and
 * OnStateComplete reports which state comes next.
 */
using System;
using UnityEngine;

public abstract class State : MonoBehaviour
{
    public Action<ApplicationState> OnStateComplete;

    public virtual void Activate()
    {
        gameObject.SetActive(true);
    }

    public virtual void Deactivate()
    {
        gameObject.SetActive(false);
    }
}
