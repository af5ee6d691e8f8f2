/*
 * In Gameplay, each Update eases the speed and rotation toward targets built from the config, the
 * level speed, the pukk's modifiers and the block modifier. It then slides the pukk along x
 * between the track's edges and tests it against every unhit block of the active rows. A hit is
 * typed as front, side or death, and the pukk's modifiers may override that type. The block and
 * the block modifier get the hit, OnCollision reports it, and the first death raises
 * OnGameplayComplete. Entering Intro resets speed, direction, position and completion; starting a
 * level or endless mode sets the level speed.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Runs the round while the loop is in Gameplay: speed with friction and boosts, the pukk sliding
/// between the track's edges, and the pukk's hits on the rows' blocks.
/// </summary>
public class GameEngine : MonoBehaviour
{
    [SerializeField] private GameplayConfig _config;
    [SerializeField] private LevelConfigScriptableObject _levelConfig;
    [SerializeField] private float _trackHalfWidth = 5f;
    /// <summary>
    /// Half the side of a square block, used both in the nearest-point test and in the squeeze
    /// check.
    /// </summary>
    [SerializeField] private float _blockHalfSize = 1f;

    public Action<Block, CollisionType> OnCollision;
    public Action OnGameplayComplete;
    public Action OnSpeedBoost;

    private LevelBuilder _builder;
    private PukkMain _pukk;
    private GameLoopManager _loopMan;
    private BlockModifier _blockModifier;

    private Vector2 _currentSpeed;
    /// <summary>
    /// Scales the config speed per axis; it stays one until a level or endless mode starts.
    /// </summary>
    private Vector2 _levelSpeed = Vector2.one;
    private float _rotationSpeed;
    private float _direction = 1f;
    private Vector3 _startPosition;
    /// <summary>
    /// Keeps OnGameplayComplete to one raise per round even if more death hits follow.
    /// </summary>
    private bool _isComplete;

    public Vector2 CurrentSpeed { get { return _currentSpeed; } }

    internal void Init(LevelBuilder pBuilder, PukkMain pPukk, GameLoopManager pLoopMan, LevelManager pLevelManager, BlockModifier pBlockModifier)
    {
        _builder = pBuilder;
        _pukk = pPukk;
        _loopMan = pLoopMan;
        _blockModifier = pBlockModifier;
        // The pukk's position at Init is both the track's centre for the edge limits and where
        // Intro puts it back.
        _startPosition = _pukk.transform.position;

        _loopMan.OnChangedState += HandleChangedState;
        pLevelManager.OnLevelStarted += HandleLevelStarted;
        pLevelManager.OnEndlessModeStarted += HandleEndlessModeStarted;
    }

    void HandleChangedState(GameLoopState pPrevState, GameLoopState pNewState)
    {
        if (pNewState != GameLoopState.Intro) { return; }

        _levelSpeed = Vector2.one;
        _currentSpeed = _config.Speed;
        _rotationSpeed = _config.RotationSpeed;
        _direction = 1f;
        _pukk.transform.position = _startPosition;
        _isComplete = false;
    }

    void HandleLevelStarted(Level pLevel)
    {
        _levelSpeed = _levelConfig.GetSpeed(pLevel.Config.Level);
    }

    void HandleEndlessModeStarted(EndlessModeConfig pConfig)
    {
        _levelSpeed = pConfig.Speed;
    }

    public void TriggerSpeedBoost()
    {
        Vector2 speed = _currentSpeed + _config.BoostSpeed;
        // Each axis is capped by MaxSpeed on its own; the friction step in Update then eases the
        // boosted speed back toward the target.
        _currentSpeed = new Vector2(Mathf.Min(speed.x, _config.MaxSpeed.x), Mathf.Min(speed.y, _config.MaxSpeed.y));
        _rotationSpeed += _config.BoostRotationSpeed;

        if (OnSpeedBoost != null)
        {
            OnSpeedBoost.Invoke();
        }
    }

    void Update()
    {
        if (_loopMan == null || _loopMan.CurrentState != GameLoopState.Gameplay) { return; }

        float dt = Time.deltaTime;
        PukkModifiers mods = _pukk.Modifiers;

        Vector2 target = Scale(Scale(Scale(_config.Speed, _levelSpeed), mods.SpeedModifier), _blockModifier.Speed);
        // Exponential ease: with Friction 2 and dt 0.016 the gap to the target shrinks by 3.2%
        // this frame; the clamp keeps a long frame from overshooting.
        _currentSpeed += (target - _currentSpeed) * Mathf.Clamp01(_config.Friction * dt);

        float rotationTarget = _config.RotationSpeed * mods.RotationModifier * _blockModifier.Rotation;
        _rotationSpeed += (rotationTarget - _rotationSpeed) * Mathf.Clamp01(_config.RotationFriction * dt);

        float radius = _config.PukkCollisionRadius * mods.SizeModifier;
        MovePukk(dt, radius);
        CheckCollisions(radius);
    }

    static Vector2 Scale(Vector2 pA, Vector2 pB)
    {
        return new Vector2(pA.x * pB.x, pA.y * pB.y);
    }

    void MovePukk(float pDt, float pRadius)
    {
        Transform pukk = _pukk.transform;
        Vector3 pos = pukk.position;
        // The pukk's centre stays one radius inside each edge, so a larger pukk has less room.
        float limit = _trackHalfWidth - pRadius;

        pos.x += _currentSpeed.x * _direction * pDt;
        // Reaching an edge clamps the pukk onto it and reverses the direction of travel.
        if (pos.x > _startPosition.x + limit) { pos.x = _startPosition.x + limit; _direction = -1f; }
        else if (pos.x < _startPosition.x - limit) { pos.x = _startPosition.x - limit; _direction = 1f; }

        pukk.position = pos;
        pukk.Rotate(Vector3.up, _rotationSpeed * pDt);
    }

    /// <summary>
    /// Circle against square: the nearest point of the block to the pukk tells whether it was hit,
    /// and from the front (along z) or the side (along x). Index loops, since a hit may turn rows
    /// into coins.
    /// </summary>
    void CheckCollisions(float pRadius)
    {
        Vector3 pukkPosition = _pukk.transform.position;
        List<Row> rows = _builder.ActiveRows;

        for (int r = 0; r < rows.Count; r++)
        {
            List<Block> blocks = rows[r].Blocks;
            for (int b = 0; blocks != null && b < blocks.Count; b++)
            {
                // A death hit can end Gameplay in the middle of the loop, and the remaining blocks
                // are then left unhit.
                if (_loopMan.CurrentState != GameLoopState.Gameplay) { return; }

                Block block = blocks[b];
                if (block.HasCollided) { continue; }

                Vector3 blockPosition = block.transform.position;
                float dx = pukkPosition.x - blockPosition.x;
                float dz = pukkPosition.z - blockPosition.z;
                // Distance past the block's square on each axis: dx 1.5 with half size 1 gives cx
                // 0.5, and a centre inside the square gives zero on both.
                float cx = dx - Mathf.Clamp(dx, -_blockHalfSize, _blockHalfSize);
                float cz = dz - Mathf.Clamp(dz, -_blockHalfSize, _blockHalfSize);
                if (cx * cx + cz * cz > pRadius * pRadius) { continue; }

                // Ties, including a centre inside the block, count as a front hit.
                bool isFront = Mathf.Abs(cz) >= Mathf.Abs(cx);
                Hit(block, isFront ? FrontType(block) : SideType(block, dx, pRadius));
            }
        }
    }

    CollisionType FrontType(Block pBlock)
    {
        return pBlock.BlockType == BlockType.Solid ? CollisionType.DeathFront : CollisionType.Front;
    }

    /// <summary>
    /// A solid block turns the pukk away, or squeezes it when the gap to the edge is too narrow.
    /// </summary>
    CollisionType SideType(Block pBlock, float pDx, float pRadius)
    {
        if (pBlock.BlockType != BlockType.Solid) { return CollisionType.Side; }

        float side = Mathf.Sign(pDx);
        // The track edge on the pukk's side of the block, and the block face turned toward that
        // edge.
        float edge = _startPosition.x + side * _trackHalfWidth;
        float face = pBlock.transform.position.x + side * _blockHalfSize;
        // A gap narrower than the pukk's diameter squeezes it: half width 5, block at x 3, half
        // size 1 and radius 0.6 leave a gap of 1, which is under 1.2.
        if (Mathf.Abs(edge - face) < pRadius * 2f) { return CollisionType.DeathSqueeze; }

        // Sends the pukk away from the block, toward the side it hit from.
        _direction = side;
        return CollisionType.Side;
    }

    void Hit(Block pBlock, CollisionType pType)
    {
        // The overridden type is what the block, the block modifier's caller, listeners and the
        // death check all use.
        CollisionType type = _pukk.Modifiers.OverrideCollision(pType);

        pBlock.Collide(type);

        if (pBlock.ModifierConfig != null)
        {
            _blockModifier.Apply(pBlock.ModifierConfig);
        }

        if (OnCollision != null)
        {
            OnCollision.Invoke(pBlock, type);
        }

        bool isDeath = type == CollisionType.DeathFront || type == CollisionType.DeathSide || type == CollisionType.DeathSqueeze;
        if (isDeath && !_isComplete)
        {
            _isComplete = true;
            if (OnGameplayComplete != null)
            {
                OnGameplayComplete.Invoke();
            }
        }
    }
}
