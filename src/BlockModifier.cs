using System.Collections;
using UnityEngine;

/// <summary>
/// Holds the speed and rotation factors of the last hit block's modifier for its duration.
/// </summary>
public class BlockModifier : MonoBehaviour
{
    private GameLoopManager _loopMan;
    private Vector2 _speed = Vector2.one;
    private float _rotation = 1f;
    private Coroutine _routine;

    public Vector2 Speed { get { return _speed; } }
    public float Rotation { get { return _rotation; } }

    internal void Init(GameLoopManager pLoopMan)
    {
        _loopMan = pLoopMan;
        _loopMan.OnChangedState += HandleChangedState;
    }

    void HandleChangedState(GameLoopState pPrevState, GameLoopState pNewState)
    {
        // A new round cancels any pending reset and restores the factors, so a modifier never
        // carries over into it.
        if (pNewState == GameLoopState.Intro)
        {
            StopRoutine();
            ResetFactors();
        }
    }

    internal void Apply(BlockModifierConfig pConfig)
    {
        // A new modifier replaces the current one and restarts the timer, so the old routine
        // cannot reset the new factors early.
        StopRoutine();
        _speed = pConfig.Speed;
        _rotation = pConfig.Rotation;
        _routine = StartCoroutine(ResetRoutine(pConfig.Duration));
    }

    IEnumerator ResetRoutine(float pDuration)
    {
        yield return new WaitForSeconds(pDuration);
        // The handle is cleared first, so StopRoutine never stops a routine that has already
        // finished.
        _routine = null;
        ResetFactors();
    }

    void StopRoutine()
    {
        if (_routine != null)
        {
            StopCoroutine(_routine);
            _routine = null;
        }
    }

    void ResetFactors()
    {
        _speed = Vector2.one;
        _rotation = 1f;
    }
}
