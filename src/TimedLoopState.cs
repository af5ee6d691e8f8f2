using System;
using UnityEngine;

/// <summary>
/// Waits its duration after the loop enters its state, then completes from its own Update.
/// </summary>
public abstract class TimedLoopState : MonoBehaviour
{
    [SerializeField] private float _duration = 1f;

    public Action OnStateComplete;

    private bool _running;
    private float _timeLeft;

    internal void Init(GameLoopManager pLoopMan)
    {
        pLoopMan.OnChangedState += HandleChangedState;
    }

    void HandleChangedState(GameLoopState pPrevState, GameLoopState pNewState)
    {
        // Only starts the wait: completing inside this call would change state within a state change.
        _running = pNewState == WaitsIn;
        _timeLeft = _duration;
    }

    protected abstract GameLoopState WaitsIn { get; }

    void Update()
    {
        if (!_running) { return; }
        _timeLeft -= Time.deltaTime;
        if (_timeLeft > 0f) { return; }
        _running = false;
        if (OnStateComplete != null) { OnStateComplete.Invoke(); }
    }
}
