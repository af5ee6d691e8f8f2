/*
 * Tests round rules on a small engine. It has one row with no blocks at first, a pukk at the
 * origin with a powerup component, and a config along y of base speed 10, max 25 and boost 10,
 * with friction 1. The loop's state is written as Gameplay so the engine runs on each stepped
 * frame. Every collision the engine reports is recorded in order. Head-on hits come from blocks
 * placed just ahead of the pukk. Powerups are fired by writing the inventory slot and calling the
 * trigger.
 */
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using UnityEngine;
using Xunit;

public class RoundRulesTests
{
    GameEngine _engine;
    PukkMain _pukk;
    Row _row;
    /// <summary>
    /// Collision types in the order the engine raised them, cleared per test by the new instance.
    /// </summary>
    List<CollisionType> _hits = new List<CollisionType>();

    public RoundRulesTests()
    {
        StubEngine.ResetWorld();
        GameplayConfig config = ScriptableObject.CreateInstance<GameplayConfig>();
        config.Speed = new Vector2(0f, 10f);
        config.MaxSpeed = new Vector2(0f, 25f);
        config.BoostSpeed = new Vector2(0f, 10f);
        config.Friction = 1f;
        config.PukkCollisionRadius = 1f;

        GameObject go = new GameObject("engine");
        _engine = go.AddComponent<GameEngine>();
        Wiring.Set(_engine, "_config", config);
        LevelBuilder builder = go.AddComponent<LevelBuilder>();
        _row = new GameObject("row").AddComponent<Row>();
        Wiring.Set(_row, "_blocks", new List<Block>());
        builder.ActiveRows.Add(_row);

        GameObject pukk = new GameObject("pukk");
        _pukk = pukk.AddComponent<PukkMain>();
        pukk.AddComponent<PukkPowerup>();

        GameLoopManager loop = new GameLoopManager(_engine, null, null, null, null, null);
        _pukk.Init(null, loop, null);
        // Event source only: no session, so no level counts the hits.
        LevelManager levels = (LevelManager)RuntimeHelpers.GetUninitializedObject(typeof(LevelManager));
        _engine.Init(builder, _pukk, loop, levels, go.AddComponent<BlockModifier>());
        // Puts the loop straight into Gameplay without running any intro state.
        Wiring.Set(loop, "_currentState", GameLoopState.Gameplay);
        _engine.OnCollision += (pBlock, pType) => _hits.Add(pType);
    }

    /// <summary>
    /// Builds a bare block, with its type and objective written into its private fields.
    /// </summary>
    static Block NewBlock(BlockType pType, BlockObjectiveType pObjective = BlockObjectiveType.None)
    {
        Block block = new GameObject().AddComponent<Block>();
        Wiring.Set(block, "_blockType", pType);
        Wiring.Set(block, "_blockObjectiveType", pObjective);
        return block;
    }

    // Just ahead of the pukk, which stands at the origin.
    void AddBlockAhead(BlockType pType)
    {
        Block block = NewBlock(pType);
        block.transform.SetParent(_row.transform);
        // Every block added this way gets the same position, so one frame can reach several of
        // them.
        block.transform.position = new Vector3(0f, 0f, 1.5f);
        _row.Blocks.Add(block);
    }

    void Trigger(PowerupSettings pPowerup)
    {
        Wiring.Set(_pukk.Powerup, "_inventoryPowerup", pPowerup);
        // Fills the inventory slot, then triggers it as the player's button would.
        _pukk.Powerup.TriggerPowerup();
    }

    // Turns two head-on deaths into front hits.
    static PowerupSettings Shield()
    {
        PowerupSettings shield = ScriptableObject.CreateInstance<PowerupSettings>();
        shield.CollisionOverrides = new List<CollisionOverride>
        {
            new CollisionOverride { FromCollision = CollisionType.DeathFront, ToCollision = CollisionType.Front }
        };
        shield.CollisionAmount = 2;
        return shield;
    }

    [Fact]
    public void LevelCompletesWhenEveryObjectiveIsMetByFirstHits()
    {
        // The level needs 2 red and 1 blue block. Hitting the same red block twice and the blue
        // once leaves 1 red still to go, so a repeated hit on one block does not count again.
        Objective reds = new Objective { BlockObjectiveType = BlockObjectiveType.Red, Amount = 2 };
        Objective blues = new Objective { BlockObjectiveType = BlockObjectiveType.Blue, Amount = 1 };
        Level level = new Level(new LevelConfig { Level = 1, Objectives = new List<Objective> { reds, blues } });
        int completed = 0;
        level.OnLevelComplete += pLevel => completed++;
        Block red = NewBlock(BlockType.Breakable, BlockObjectiveType.Red);
        Block blue = NewBlock(BlockType.Breakable, BlockObjectiveType.Blue);

        foreach (Block block in new[] { red, red, blue })
        {
            // The block registers its own collision before the level sees it, which is how a
            // second hit on the same block can be told apart.
            block.Collide(CollisionType.Front);
            level.HandleCollision(block, CollisionType.Front);
        }
        Assert.Equal(0, completed);
        Assert.Equal(1, level.GetAmountLeft(reds));

        Block red2 = NewBlock(BlockType.Breakable, BlockObjectiveType.Red);
        red2.Collide(CollisionType.Front);
        level.HandleCollision(red2, CollisionType.Front);
        Assert.Equal(1, completed);
    }

    [Fact]
    public void CollisionOverrideTurnsHeadOnDeathIntoHitUntilUsedUp()
    {
        PowerupSettings shield = Shield();
        Trigger(shield);
        // With a two-use shield, three solid blocks give Front, Front, then DeathFront. The third
        // hit finds the shield used up, and no powerup is left active.
        for (int i = 0; i < 3; i++) { AddBlockAhead(BlockType.Solid); }

        StubEngine.Step(0.1f);

        Assert.Equal(new[] { CollisionType.Front, CollisionType.Front, CollisionType.DeathFront }, _hits);
        Assert.Null(_pukk.Powerup.ActivePowerup);
    }

    [Fact]
    public void PowerupWithDurationEndsAfterIt()
    {
        PowerupSettings slow = ScriptableObject.CreateInstance<PowerupSettings>();
        slow.Duration = 1f;
        slow.SpeedModifier = new Vector2(0.5f, 0.5f);
        Trigger(slow);

        // After 0.6 of the 1 second duration, the speed modifier is 0.5. After a further 0.6 (1.2
        // in all), the powerup has ended and the modifier is back to 1.
        StubEngine.Step(0.6f);
        Assert.Equal(0.5f, _pukk.Modifiers.SpeedModifier.y);

        StubEngine.Step(0.6f);
        Assert.Null(_pukk.Powerup.ActivePowerup);
        Assert.Equal(1f, _pukk.Modifiers.SpeedModifier.y);
    }

    [Fact]
    public void ANewPowerupEndsTheActiveOneWithItsEffectTimerAndCount()
    {
        PowerupSettings slow = ScriptableObject.CreateInstance<PowerupSettings>();
        slow.Duration = 1f;
        slow.EffectPrefab = new GameObject("Effect");
        Trigger(slow);
        StubEngine.Step(0.6f);
        // A second trigger before the first ends replaces it. Only one effect clone remains, and
        // the timer starts again, so 1.2 seconds after the first trigger (0.6 + 0.1 + 0.5) a
        // powerup is still active.
        Trigger(slow);
        StubEngine.Step(0.1f);
        Assert.Single(_pukk.GetComponentsInChildren<Transform>(), t => t.name == "Effect(Clone)");
        StubEngine.Step(0.5f);
        Assert.NotNull(_pukk.Powerup.ActivePowerup);

        PowerupSettings shield = Shield();
        Trigger(shield);
        // The shield replaces the running slow powerup. Its two uses cover both blocks, so neither
        // hit is a death.
        Trigger(shield);
        for (int i = 0; i < 2; i++) { AddBlockAhead(BlockType.Solid); }
        StubEngine.Step(0.1f);
        Assert.Equal(new[] { CollisionType.Front, CollisionType.Front }, _hits);
    }

    [Fact]
    public void BoostRaisesSpeedUpToMaxAndFrictionBringsItBack()
    {
        int boosts = 0;
        _engine.OnSpeedBoost += () => boosts++;
        // Each boost adds 10 to the current speed: 10 becomes 20, then 30 is capped at 25, and the
        // third stays at 25. The event still fires three times.
        for (int i = 0; i < 3; i++) { _engine.TriggerSpeedBoost(); }
        Assert.Equal(25f, _engine.CurrentSpeed.y);
        Assert.Equal(3, boosts);

        // Sixty frames of 0.1 seconds (6 seconds) of friction bring the speed back down to within
        // 0.1 above the base 10.
        for (int i = 0; i < 60; i++) { StubEngine.Step(0.1f); }
        Assert.InRange(_engine.CurrentSpeed.y, 10f, 10.1f);
    }

    [Fact]
    public void HeadOnSolidHitEndsGameplayOnce()
    {
        int complete = 0;
        _engine.OnGameplayComplete += () => complete++;
        // Two head-on solid blocks give two DeathFront collisions over two frames, but gameplay
        // completion fires only once.
        AddBlockAhead(BlockType.Solid);
        AddBlockAhead(BlockType.Solid);

        StubEngine.Step(0.1f);
        StubEngine.Step(0.1f);

        Assert.Equal(new[] { CollisionType.DeathFront, CollisionType.DeathFront }, _hits);
        Assert.Equal(1, complete);
    }
}
