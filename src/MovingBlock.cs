/*
 * A block that patrols back and forth around its placed position, either sideways or along the
 * depth axis, at a fixed speed. Setup records the start position one physics step later and sets
 * the first target. LateUpdate then moves toward that target and flips it at each end. Collisions
 * on non-solid blocks, and any remote trigger, stop the motion until the next Setup.
 */
using System.Collections;
using UnityEngine;

public class MovingBlock : Block
{
    public enum MovingBlockDirection
    {
        Vertical,
        Horizontal
    }

    [Space]
    [Header("Moving block properties")]

    [SerializeField]
    MovingBlockDirection _direction;

    [SerializeField]
    float _speed = 1.0f;

    [SerializeField]
    float _range = 4.0f;

    float _currentSpeed;

    Vector3 _minRangePosition;

    Vector3 _maxRangePosition;

    Vector3 _startLocalPosition; 

    Vector3 _targetLocalPosition;

    bool _move;

    internal override void Setup(int pCurrentLevel)
    {
        // The wait matters because Row sets the block's parent and position only after Setup
        // returns; reading the position at once would record a stale start.
        StartCoroutine(SetupRoutine());
        base.Setup(pCurrentLevel);
    }

    IEnumerator SetupRoutine()
    {
        yield return new WaitForFixedUpdate();
        _startLocalPosition = gameObject.transform.localPosition;
        CalculateRangePositions();
        _targetLocalPosition = _maxRangePosition + _startLocalPosition;
        _move = true;
    }

    /// <summary>
    /// Offsets are relative to the start, half the range each way, so a range of 4 gives ±2.
    /// Vertical motion runs along z, and the first target lies toward -z.
    /// </summary>
    void CalculateRangePositions()
    {
        if (_direction == MovingBlockDirection.Horizontal)
        {
            _minRangePosition = Vector3.left * _range * 0.5f;
            _maxRangePosition = Vector3.right * _range * 0.5f;
        }
        else if(_direction == MovingBlockDirection.Vertical)
        {
            _minRangePosition = Vector3.forward * _range * 0.5f;
            _maxRangePosition = Vector3.back * _range * 0.5f;
        }
    }

    /// <summary>
    /// Heads to the max end only when sitting exactly at the min end; any other position, including
    /// the max end, sends it to the min end.
    /// </summary>
    void SetOppositeTargetPosition()
    {
        if (transform.localPosition.Vector3Equal(_minRangePosition + _startLocalPosition))
        {
            _targetLocalPosition = _maxRangePosition + _startLocalPosition;
        }
        else
        {
            _targetLocalPosition = _minRangePosition + _startLocalPosition;
        }
    }

    /// <summary>
    /// Solid blocks keep moving after a hit; all other block types stop.
    /// </summary>
    protected override void HandleFrontCollision()
    {
        if (_blockType != BlockType.Solid)
        {
            _move = false;
        }
        base.HandleFrontCollision();
    }

    protected override void HandleSideCollision()
    {
        if (_blockType != BlockType.Solid)
        {
            _move = false;
        }
        base.HandleSideCollision();
    }


    protected override void RemoteTrigger()
    {
        _move = false;
        base.RemoteTrigger();
    }

    void LateUpdate()
    {
        if (!_move) return;

        transform.localPosition = Vector3.MoveTowards(transform.localPosition, _targetLocalPosition, _speed * Time.deltaTime);
        if (transform.localPosition.Vector3Equal(_targetLocalPosition))
        {
            SetOppositeTargetPosition();
        }
    }
}
