/*
 * Keeps the track lined with wall pairs, pooling left and right wall instances in a hidden garage.
 * On entering Intro, or Gameplay from the title screen, it lays the starting pairs behind the
 * origin and one more at the front. After that, a new pair is added whenever the last placed left
 * wall has moved a full wall length. Each active wall is registered with the level mover; once out
 * of view, it triggers a replacement if one is needed and goes back to its side's pool. Init
 * creates the pools and subscribes to state changes, and Update does nothing before it runs.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class WallBuilder : MonoBehaviour
{
    [SerializeField]
    float _wallLength = 31.3f;
    [SerializeField]
    int _startingWalls = 2;
    [SerializeField]
    Transform _wallGarage;
    [SerializeField]
    int _prePoolAmount = 1;
    [SerializeField]
    Walls _wallPrefabsLeft;
    [SerializeField]
    Walls _wallPrefabsRight;
    [SerializeField]
    float _leftWallSideOffset = -1.0f;
    [SerializeField]
    float _rightWallSideOffset = -1.0f;

    /// <summary>
    /// Pooled, inactive walls for each side; GetAvailableWall takes from these lists and ReturnWall
    /// puts walls back.
    /// </summary>
    List<Wall> _availableLeftWalls;
    List<Wall> _availableRightWalls;
    /// <summary>
    /// Walls on both sides that are currently placed and moving.
    /// </summary>
    List<Wall> _activeWalls;

    LevelMover _levelMover;

    /// <summary>
    /// The most recent left wall placed by AddWall. Right walls share its z, so it alone sets the
    /// spacing, and null means the next wall goes at z 0.
    /// </summary>
    Wall _lastWall;
    Wall _lastRightWall;

    GameLoopManager _loopMan;

    internal void Init(LevelMover pMover, GameLoopManager pLoopMan)
    {
        _loopMan = pLoopMan;

        _activeWalls = new List<Wall>();

        _levelMover = pMover;

        _availableLeftWalls = new List<Wall>();
        _availableRightWalls = new List<Wall>();

        AddPrefabsToPool(_wallPrefabsLeft.Entries);
        AddPrefabsToPool(_wallPrefabsRight.Entries);

        _loopMan.OnChangedState += HandleChangedState;
    }

    void HandleChangedState(GameLoopState pPrevState, GameLoopState pNewState)
    {
        // Both entry paths are covered, so walls exist whether play starts through Intro or
        // directly from the title screen.
        if (pNewState == GameLoopState.Intro || (pNewState == GameLoopState.Gameplay && pPrevState == GameLoopState.Titlescreen))
        {
            AddStartingWalls();
            AddWall();
        }
    }

    internal void Cleanup()
    {
        // Clearing this makes the next AddWall start again at z 0.
        _lastWall = null;

        // Works on a copy because ReturnWall removes each wall from _activeWalls while the loop
        // runs.
        List<Wall> walls = new List<Wall>();
        walls.AddRange(_activeWalls);

        foreach (Wall w in walls)
        {
            ReturnWall(w);
        }
        walls.Clear();
        _activeWalls.Clear();
    }

    /// <summary>
    /// Wraps a single prefab so a refill uses the same loop, which still adds _prePoolAmount
    /// copies.
    /// </summary>
    private void AddPrefabsToPool(Wall pEntry)
    {
        List<Wall> entries = new List<Wall>();
        entries.Add(pEntry);
        AddPrefabsToPool(entries);
    }

    /// <summary>
    /// Each copy is parked inactive in the garage and sorted by its own Side value, not by the
    /// prefab list it came from.
    /// </summary>
    void AddPrefabsToPool(List<Wall> pWallEntries)
    {
        for (int t = 0; t < _prePoolAmount; t++)
        {
            foreach(Wall w in pWallEntries)
            {
                Wall newWall = GameObject.Instantiate(w);
                newWall.transform.SetParent(_wallGarage);
                newWall.transform.localPosition = Vector3.zero;
                newWall.gameObject.SetActive(false);

                if (newWall.Side == Wall.WallSide.Left)
                {
                    _availableLeftWalls.Add(newWall);
                }
                else
                {
                    _availableRightWalls.Add(newWall);
                }
            }
        }
    }

    void Update()
    {
        if (_loopMan == null)
            return;

        if (IsNewWallNeeded() && _loopMan.CurrentState == GameLoopState.Gameplay)
        {
            AddWall();
        }
    }

    /// <summary>
    /// Starting pairs go behind the origin without updating _lastWall. Example: a length of 31.3
    /// and 2 starting walls give z -31.3 and -62.6.
    /// </summary>
    private void AddStartingWalls()
    {
        for (int i = 1; i <= _startingWalls; i++)
        {
            float zOffset = -(_wallLength * i);

            Wall wall = GetAvailableWall(Wall.WallSide.Left);
            Vector3 leftWallPos = new Vector3(_leftWallSideOffset, 0.0f, zOffset);
            wall.transform.localPosition = leftWallPos;

            Wall rightWall = GetAvailableWall(Wall.WallSide.Right);
            Vector3 rightWallPos = new Vector3(_rightWallSideOffset, 0.0f, zOffset);
            rightWall.transform.localPosition = rightWallPos;
        }
    }

    /// <summary>
    /// Places the new pair one length beyond the last left wall so segments join up. Example: a
    /// last wall at z -31.4 puts the new pair at -0.1.
    /// </summary>
    void AddWall()
    {
        Vector3 pos = Vector3.zero;
        if (_lastWall != null)
        {
            pos = _lastWall.transform.localPosition;
            pos.z += _wallLength;
        }

        Wall wall = GetAvailableWall(Wall.WallSide.Left);
        Vector3 wallPos = pos;
        wallPos.x = _leftWallSideOffset;
        wall.transform.localPosition = wallPos;

        Wall rightWall = GetAvailableWall(Wall.WallSide.Right);
        Vector3 rightWallPos = pos;
        rightWallPos.x = _rightWallSideOffset;
        rightWall.transform.localPosition = rightWallPos;

        _lastWall = wall;
    }

    /// <summary>
    /// An empty side pool is topped up from one random prefab before a wall is picked. The chosen
    /// wall is activated, subscribed, randomized and reparented under this builder. It is then
    /// removed from the pool and added to both the mover and the active list.
    /// </summary>
    Wall GetAvailableWall(Wall.WallSide pSide)
    {
        List<Wall> list = null;

        if (pSide == Wall.WallSide.Left)
        {
            list = _availableLeftWalls;
            if (list.Count <= 0) AddPrefabsToPool(_wallPrefabsLeft.Entries.RandomItem());
        }
        else
        {
            list = _availableRightWalls;
            if (list.Count <= 0) AddPrefabsToPool(_wallPrefabsRight.Entries.RandomItem());
        }


        Wall wall = list.RandomItem();
        wall.gameObject.SetActive(true);
        wall.OnOutOfView += HandleOutOfView;
        wall.RandomizeContent();

        wall.transform.SetParent(transform);

        list.Remove(wall);

        _levelMover.AddMovable(wall);

        _activeWalls.Add(wall);

        return wall;
    }

    /// <summary>
    /// Adds any needed wall before recycling this one.
    /// </summary>
    void HandleOutOfView(Wall pWall)
    {
        if (IsNewWallNeeded())
        {
            AddWall();
        }
        ReturnWall(pWall);
    }

    /// <summary>
    /// Parks the wall inactive at the garage origin with its listeners cleared, and makes it
    /// available to its side again.
    /// </summary>
    void ReturnWall(Wall pWall)
    {
        if (pWall.Side == Wall.WallSide.Left)
        {
            _availableLeftWalls.Add(pWall);
        }
        else
        {
            _availableRightWalls.Add(pWall);
        }

        pWall.OnOutOfView -= HandleOutOfView;

        pWall.Restore();
        
        _activeWalls.Remove(pWall);
        pWall.transform.SetParent(_wallGarage);
        pWall.transform.localPosition = Vector3.zero;
        pWall.gameObject.SetActive(false);
    }

    /// <summary>
    /// Measures distance from the origin in either direction; with no last wall, a new one is
    /// always needed.
    /// </summary>
    bool IsNewWallNeeded()
    {
        if(_lastWall == null)
            return true;

        float distanceTravelled = Mathf.Abs(_lastWall.transform.localPosition.z);
        bool isNewWallNeeded = distanceTravelled >= _wallLength;
        return isNewWallNeeded;
    }
}
