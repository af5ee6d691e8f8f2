/*
 * Tests game over, loot box and customize components directly, without the host. The constructor
 * resets the stub world and builds a small in-memory catalogue of four helmets and one mouth, with
 * the other categories empty, plus one loot segment and a GameData over them. GameOverRig
 * assembles a game loop whose only state is the game over state, together with its UI and wired
 * config, so tests can fire state changes by hand and step frames. Fields are set and read by name
 * through Wiring.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class GameOverLootTests
{
    private readonly AllCustomizationItems _all = ScriptableObject.CreateInstance<AllCustomizationItems>();
    private readonly GoldbarLootConfig _loot = ScriptableObject.CreateInstance<GoldbarLootConfig>();
    private readonly List<CharacterCustomizationItem> _helmets = new();
    private GameData _data;
    private AssetsData Assets => _data.AssetsData;

    /// <summary>
    /// xUnit builds a new instance for each test, so every test starts from a reset world and
    /// untouched data.
    /// </summary>
    public GameOverLootTests()
    {
        StubEngine.ResetWorld();
        for (int i = 0; i < 4; i++) _helmets.Add(TestObjects.Item(CustomizationType.Helmet, i));
        _all.AllHelmets = TestObjects.Catalogue(_helmets.ToArray());
        _all.AllHelmetAttachments = _all.AllEyes = _all.AllNoses = TestObjects.Catalogue();
        _all.AllMouths = TestObjects.Catalogue(TestObjects.Item(CustomizationType.Mouth, 0));
        _loot.AllItems = _all;
        // One segment priced at 100, with the four helmets as its regular pool and the mouth as
        // its premium pool. A chance of 0 keeps the premium out of the picks.
        _loot.Segments = new() { new() { GoldbarValue = 100, Items = _helmets, PremiumItems = _all.AllMouths.Entries, PremiumChance = 0 } };
        _data = new GameData(_all);
    }

    /// <summary>
    /// The int array only sets the count: each slot becomes a new Button, and the element values
    /// are ignored.
    /// </summary>
    private static Button[] Buttons(int pCount) => Array.ConvertAll(new int[pCount], i => TestObjects.Make<Button>());

    private GameLoopManager GameOverRig(out GameOverUI pUI)
    {
        GameObject engine = new GameObject();
        // The engine object is made inactive before GameEngine is added, so under the stub's
        // life-cycle rules that component gets no Awake or OnEnable.
        engine.SetActive(false);
        GameOverState state = TestObjects.Make<GameOverState>();
        GameLoopManager loop = new GameLoopManager(engine.AddComponent<GameEngine>(), null, null, null, null, state);
        pUI = TestObjects.Make<GameOverUI>();
        TestObjects.Make<ClearedLevelPanel>();
        TestObjects.Make<NextLevelObjectivesPanel>();
        // The panel and the state get the same loot config, so the bar's price and the loot pick
        // come from the one segment.
        Wiring.Set(pUI.GoldbarPanel, "_goldbarLootConfig", _loot);
        Wiring.Set(state, "_lootConfig", _loot);
        LevelConfigScriptableObject levels = ScriptableObject.CreateInstance<LevelConfigScriptableObject>();
        levels.Levels = new(); // no objectives panel
        Wiring.Set(state, "_levelConfig", levels);
        state.Init(loop, _data, new LevelManager(loop, _data, null, null, null), null);
        // One 0.1-second step lets the new components run a frame before a test fires any state
        // change.
        StubEngine.Step(0.1f);
        return loop;
    }

    [Fact]
    public void GameOverFillsTheBarFromTheBankAndLootEmptiesIt()
    {
        Assets.SetCoins(50);
        Assets.SetGoldbarAmount(30);
        GameLoopManager loop = GameOverRig(out GameOverUI ui);

        // Worked example: a bar of 30 plus all 50 coins makes 80, still below the price of 100, so
        // every coin goes in.
        loop.OnChangedState(GameLoopState.OutroTutorial, GameLoopState.GameOver);
        Assert.Equal(0, Assets.GetCoins());
        Assert.Equal(80, Assets.GetGoldbarAmount());

        loop.OnChangedState(GameLoopState.GameOver, GameLoopState.NotGameLoop);
        // Worked example: the bar at 80 needs 20 more to reach 100, so 20 of the 40 coins are
        // taken and 20 stay banked.
        Assets.AddCoins(40);
        loop.OnChangedState(GameLoopState.OutroTutorial, GameLoopState.GameOver);
        Assert.Equal(20, Assets.GetCoins());
        Assert.Equal(100, Assets.GetGoldbarAmount());

        for (int i = 0; i < 30; i++) StubEngine.Step(0.1f);
        // Looting empties the full bar, raises the gold level to 1 and stores three boxes.
        Wiring.Get<LootboxButton>(ui.GoldbarPanel, "_lootButton").GetComponent<Button>().onClick.Invoke();
        Assert.Equal(0, Assets.GetGoldbarAmount());
        Assert.Equal(1, Assets.GetGoldLevel());
        Assert.Equal(3, Assets.GetCurrentLootBoxes().Count);
    }

    [Fact]
    public void TooFewUnownedItemsGiveNoLootAndKeepTheBank()
    {
        // Owning two of the four helmets leaves two regular items unowned, fewer than the three a
        // loot needs. So game over takes no coins and shows the no-loot container.
        Assets.UnlockItem(_helmets[0]);
        Assets.UnlockItem(_helmets[1]);
        Assets.SetCoins(50);
        GameLoopManager loop = GameOverRig(out GameOverUI ui);

        loop.OnChangedState(GameLoopState.OutroTutorial, GameLoopState.GameOver);

        Assert.Equal(50, Assets.GetCoins());
        Assert.True(Wiring.Get<GameObject>(ui.GoldbarPanel, "_noLootContainer").activeSelf);
    }

    [Fact]
    public void ALootVisitUnlocksOnlyTheOpenedBox()
    {
        Assets.SetCurrentLootBoxes(_helmets.GetRange(0, 3));
        CoinLootScene scene = TestObjects.Make<CoinLootScene>();
        Button[] boxes = Buttons(3);
        Wiring.Set(scene, "_boxButtons", boxes);
        Wiring.Set(scene, "_premiumMarks", Array.ConvertAll(boxes, b => new GameObject()));
        CoinLootState state = TestObjects.Make<CoinLootState>();
        Wiring.Set(state, "_lootConfig", _loot);
        Wiring.Set(state, "_lootScene", scene);
        // Next captures the state the loot state asks for on completion. It is subscribed after
        // Init and before Activate.
        ApplicationState? next = null;
        state.Init(_data);
        state.OnStateComplete += s => next = s;
        state.Activate();
        StubEngine.Step(0.1f);

        // Two boxes are clicked, then continue. The unlocked items are exactly the highlighted
        // one, so the second click unlocks nothing.
        boxes[1].onClick.Invoke();
        boxes[2].onClick.Invoke();
        Wiring.Get<Button>(scene, "_continueButton").onClick.Invoke();

        Assert.Equal(new[] { Assets.GetHighlightedItem() }, Assets.GetUnlockedItems());
        Assert.False(Assets.HasDueLootBoxes());
        Assert.Equal(ApplicationState.Customize, next);
    }

    /// <summary>
    /// A second GameData over the same catalogue is built, so the helmet is read from stored data
    /// rather than from _data in memory.
    /// </summary>
    private int SavedHelmet() => new GameData(_all).SetData.GetActiveSet().GetItem(CustomizationType.Helmet).Id;

    [Fact]
    public void TheCustomizeStepSkipsLockedItemsAndSavesTheActiveSet()
    {
        // Helmets 0 and 2 are unlocked and 1 and 3 are locked, with helmet 0 active at the start.
        Assets.UnlockItem(_helmets[0]);
        Assets.UnlockItem(_helmets[2]);
        CharacterCustomizationSet set = new();
        set.SetItem(_helmets[0]);
        _data.SetData.StoreSet(set);
        _data.SetData.SetActiveSet(0);
        CustomizeUI ui = TestObjects.Make<CustomizeUI>();
        Button[] types = Buttons(5); // Helmet first
        Wiring.Set(ui, "_typeButtons", types);
        ui.Init(_data, null);

        // Worked example: from helmet 0 the next unlocked one is 2, skipping 1; from 2 it wraps
        // round to 0, skipping 3.
        types[0].onClick.Invoke();
        Assert.Equal(2, SavedHelmet());
        types[0].onClick.Invoke();
        Assert.Equal(0, SavedHelmet());
    }
}
