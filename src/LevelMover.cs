/*
 * Scrolls the level during gameplay. Each LateUpdate advances a global ice shader offset and moves
 * every registered movable by a step derived from the engine's forward speed. Objects past their
 * visible distance are unregistered and told they left view, which lets owners such as the wall
 * builder recycle them. The ice offset resets when a session enters Intro.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class LevelMover : MonoBehaviour
{
    List<MovableObject> _movables = new List<MovableObject>();
    GameLoopManager _loopMan;
    float _iceOffset;

    internal void Init(GameLoopManager pLoopMan)
    {
        _loopMan = pLoopMan;
        _loopMan.OnChangedState += HandleChangedState;
    }

    void HandleChangedState(GameLoopState pPrevState, GameLoopState pNewState)
    {
        if (pNewState == GameLoopState.Intro) { ResetIce(); }
    }

    void ResetIce()
    {
        _iceOffset = 0;
        Shader.SetGlobalFloat("_iceOffset", _iceOffset);
    }

    /// <summary>
    /// Duplicates are rejected with an error, so no object is moved twice in one frame.
    /// </summary>
    public void AddMovable(MovableObject pObject)
    {
        if (_movables == null)
            _movables = new List<MovableObject>();
        
        if(_movables.Contains(pObject))
        {
            Debug.LogError("movable already exist " + pObject.GetTransform().name);
            return;
        }

        _movables.Add(pObject);
    }

    void LateUpdate()
    {
        if (_loopMan == null || _loopMan.CurrentState != GameLoopState.Gameplay) return;

        MoveIce();

        MoveObjects();
    }

    void MoveIce()
    {
        _iceOffset += _loopMan.Engine.CurrentSpeed.y * Time.deltaTime;
        // Wraps the offset into 25-unit tiles; the shader receives the fraction of one tile.
        while (_iceOffset > 25f) { _iceOffset -= 25f; }
        Shader.SetGlobalFloat("_iceOffset", _iceOffset / 25f);
    }

    internal void Cleanup()
    {
        _movables.Clear();
    }

    void MoveObjects()
    {
        // At 60 fps the exponent is 1 and the step is speed/60, so speed 6 moves 0.1 units. At 30
        // fps the exponent is 2 and the step becomes 1 - 0.9², which is 0.19 units.
        Vector3 movementVector = -transform.forward * (1f - Mathf.Pow(1f - _loopMan.Engine.CurrentSpeed.y/60f, 60*Time.deltaTime));
        List<MovableObject> toRemove = new List<MovableObject>();
        for (int i = 0; i < _movables.Count; i++)
        {
            _movables[i].GetTransform().position += movementVector;
            if (_movables[i].GetTransform().localPosition.z < _movables[i].GetVisibleDistance())
            {
                toRemove.Add(_movables[i]);
            }
        }

        // Removal runs after the move loop so indices stay valid, and each object is removed
        // before its handler runs, so a handler may register new objects.
        for (int i = 0; i < toRemove.Count; i++)
        {
            _movables.Remove(toRemove[i]);
            toRemove[i].HandleOutOfView();
        }
    }
}
