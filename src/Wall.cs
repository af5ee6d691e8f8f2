/*
 * A wall segment for one side of the track, moved by the level mover and reporting when it leaves
 * view. Restore clears that event's listeners, so a pooled wall holds none.
 */
using System;
using System.Collections.Generic;
using UnityEngine;


public class Wall : MonoBehaviour, MovableObject
{
    [SerializeField]
    List<GameObject> _gameObjectsToRamdomize;
    [SerializeField]
    float _visibleDistance = -200;
    [SerializeField]
    WallSide _wallSide;

    public enum WallSide { Left, Right }

    public WallSide Side
    {
        get { return _wallSide; }
    }

    public Action<Wall> OnOutOfView;

    public Transform GetTransform()
    {
        return transform;
    }

    public void HandleOutOfView()
    {
        if (OnOutOfView != null)
        {
            OnOutOfView.Invoke(this);
        }
    }

    internal void Restore()
    {
        OnOutOfView = null;
    }

    /// <summary>
    /// Each optional object gets its own generator, seeded from its index plus the whole seconds
    /// since level load, and is shown when the draw is even.
    /// </summary>
    internal void RandomizeContent()
    {
        for (int i = 0; i < _gameObjectsToRamdomize.Count; i++)
        {
            System.Random rnd = new System.Random(i + (int)Time.timeSinceLevelLoad);
            bool shouldInclude = (rnd.Next(100)) % 2 == 0;
            _gameObjectsToRamdomize[i].SetActive(shouldInclude);
        }
    }

    public float GetVisibleDistance()
    {
        return _visibleDistance;
    }
}
