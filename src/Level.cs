/*
 * Tracks a level from block collisions: each counted hit adds to a per-type tally, GetAmountLeft
 * subtracts that tally from an objective, and the first hit that leaves nothing remaining locks
 * the level and raises OnLevelComplete.
 */
using System;
using System.Collections.Generic;

/// <summary>
/// Counts the first hits on each objective's block type; complete once every objective is met.
/// </summary>
public class Level
{
    public Action<Level> OnLevelComplete;

    private LevelConfig _config;
    private Dictionary<BlockObjectiveType, int> _hits = new Dictionary<BlockObjectiveType, int>();
    private bool _isComplete;

    public Level(LevelConfig pConfig)
    {
        _config = pConfig;
    }

    public LevelConfig Config { get { return _config; } }

    public void HandleCollision(Block pBlock, CollisionType pType)
    {
        if (_isComplete || !pBlock.IsFirstCollision) { return; }

        int hits;
        // A type with no hits yet reads as 0, so its first hit stores 1.
        _hits.TryGetValue(pBlock.BlockObjectiveType, out hits);
        _hits[pBlock.BlockObjectiveType] = hits + 1;

        foreach (Objective objective in _config.Objectives)
        {
            if (GetAmountLeft(objective) > 0) { return; }
        }

        _isComplete = true;
        if (OnLevelComplete != null)
        {
            OnLevelComplete.Invoke(this);
        }
    }

    public int GetAmountLeft(Objective pObjective)
    {
        int hits;
        _hits.TryGetValue(pObjective.BlockObjectiveType, out hits);
        // Clamped at 0, so with Amount 3 and 5 hits it returns 0 rather than -2.
        return Math.Max(0, pObjective.Amount - hits);
    }
}
