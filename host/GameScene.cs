/*
 * Builds the game's object graph in code. BuildData runs first and creates the data assets and
 * prefabs, then BuildBoot wires the boot objects to them; BuildUI is only handed to SceneManager
 * and reads the same static asset fields when it runs. Obj puts any object given no parent under
 * the current holder: Begin creates that holder, and End moves its children to the scene root and
 * destroys it. Add reuses a component of the same type already on the object, so a later Add on
 * that object sets more fields on the same instance.
 */
using System.Collections.Generic;
using Cinemachine;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// The game's scenes, as the engine would load them: the boot scene, with the states, the round's
/// objects and the data assets, and the UI scene that SceneLoader loads. Prefabs sit under an
/// inactive parent. Each scene is built under an inactive holder and then let go, so every Awake
/// runs with its fields already set, as when the engine loads a scene.
/// </summary>
public static class GameScene
{
    /// <summary>
    /// The name BuildUI is registered under and the only entry in SceneLoader's list, so both refer
    /// to the same scene.
    /// </summary>
    public const string UIScene = "UI";
    /// <summary>
    /// Sorting order for popup screens and ad canvases, above the default layer 0 that other
    /// screens use.
    /// </summary>
    const int Popup = 10;

    /// <summary>
    /// The inactive parent of the scene being built. Begin replaces it and End destroys it, so
    /// every build must start with Begin.
    /// </summary>
    static Transform _holder;
    /// <summary>
    /// Root for prefabs. It is inactive and End never releases it, so everything under it stays
    /// inactive in the hierarchy.
    /// </summary>
    static Transform _prefabs;

    /// <summary>
    /// Assets created once by BuildData. BuildUI reads _adsConfig, _lootConfig, _blocks and
    /// _levelConfig, so it depends on BuildData having run first.
    /// </summary>
    static GameplayConfig _gameplayConfig;
    static LevelConfigScriptableObject _levelConfig;
    static AllCustomizationItems _allItems;
    static CharacterCustomizationItems _defaultItems;
    static CharacterCustomizationItems _defaultSet;
    static GoldbarLootConfig _lootConfig;
    static AllPowerups _allPowerups;
    static AdsConfig _adsConfig;
    static Blocks _blocks;

    /// <summary>
    /// Builds the boot scene and registers the UI scene; the first frame starts the game.
    /// </summary>
    public static void Build()
    {
        // Only hands BuildUI to SceneManager under the UI name; no UI object is built here.
        SceneManager.RegisterScene(UIScene, BuildUI);
        _prefabs = new GameObject("Prefabs").transform;
        // Deactivated before any prefab is parented to it.
        _prefabs.gameObject.SetActive(false);
        // Must come before BuildData and BuildBoot, because Obj with no parent uses _holder.
        Begin();
        BuildData();
        BuildBoot();
        End();
    }

    static void Begin()
    {
        _holder = new GameObject("Loading").transform;
        _holder.gameObject.SetActive(false);
    }

    static void End()
    {
        // Always takes child 0: SetParent(null) removes that child from the holder and the rest
        // shift down, so a rising index would skip children.
        while (_holder.childCount > 0)
        {
            _holder.GetChild(0).SetParent(null);
        }
        // Destroyed only once empty, so no built object goes with it.
        Object.Destroy(_holder.gameObject);
    }

    // ---- building blocks ----

    static GameObject Obj(string pName, Transform pParent = null, bool pActive = true)
    {
        GameObject go = new GameObject(pName);
        // A null parent means the current holder. worldPositionStays is false, so localPosition
        // values set later are relative to the given parent.
        go.transform.SetParent(pParent != null ? pParent : _holder, false);
        go.SetActive(pActive);
        return go;
    }

    static T Add<T>(GameObject pGo, params object[] pFields) where T : Component
    {
        // Reuses an existing component of type T before adding one. Calling Add twice on one
        // object therefore configures a single component, which BlockPrefab relies on.
        T component = pGo.GetComponent<T>() ?? pGo.AddComponent<T>();
        SetFields(component, pFields);
        return component;
    }

    static void SetFields(object pTarget, object[] pFields)
    {
        // pFields alternates name and value, e.g. ("_mode", Slide, "_shownPosition", zero). An odd
        // count indexes past the end and throws, and a name that is not a string fails the cast.
        for (int i = 0; i < pFields.Length; i += 2)
        {
            Wiring.Set(pTarget, (string)pFields[i], pFields[i + 1]);
        }
    }

    static T Asset<T>(string pName, params object[] pFields) where T : ScriptableObject
    {
        // Assets are created outside the hierarchy, so no holder or parent applies.
        T asset = ScriptableObject.CreateInstance<T>();
        asset.name = pName;
        SetFields(asset, pFields);
        return asset;
    }

    /// <summary>
    /// A screen: its Canvas starts hidden when a CanvasUI shows it.
    /// </summary>
    static GameObject Screen(string pName, bool pShown = false, int pLayer = 0)
    {
        GameObject go = Obj(pName);
        Canvas canvas = Add<Canvas>(go);
        // The Canvas is enabled only when pShown is true. Every screen except TutorialScreen is
        // built hidden.
        canvas.enabled = pShown;
        canvas.sortingOrder = pLayer;
        return go;
    }

    static Button Btn(string pName, Transform pParent, bool pActive = true)
    {
        // The Image is added before the Button, so the button has a graphic on the same object;
        // Language reads it back with GetComponent.
        GameObject go = Obj(pName, pParent, pActive);
        Add<Image>(go);
        return Add<Button>(go);
    }

    static Text Txt(string pName, Transform pParent, string pText = "")
    {
        // pText defaults to "", so a text built without content still has its text set.
        Text text = Add<Text>(Obj(pName, pParent));
        text.text = pText;
        return text;
    }

    static Image Img(string pName, Transform pParent, bool pActive = true)
    {
        return Add<Image>(Obj(pName, pParent, pActive));
    }

    static MenuTweener Tweener(string pName, Transform pParent, bool pSlide = false)
    {
        // Tweeners start inactive. Slide moves between _shownPosition (0, 0) and _hiddenPosition
        // (0, -1000); otherwise the mode is Scale.
        GameObject go = Obj(pName, pParent, false);
        return Add<MenuTweener>(go, "_mode", pSlide ? MenuTweener.TweenMode.Slide : MenuTweener.TweenMode.Scale,
            "_shownPosition", Vector2.zero, "_hiddenPosition", new Vector2(0f, -1000f));
    }

    static UITextTypeWriter TypeWriter(string pName, Transform pParent)
    {
        GameObject go = Obj(pName, pParent);
        // The Text sits on the same object as the typewriter and is passed in as its _text, with a
        // character delay of 0.02 s.
        return Add<UITextTypeWriter>(go, "_text", Add<Text>(go), "_charDelay", 0.02f);
    }

    static ParticleSystem Particles(string pName, Transform pParent)
    {
        return Add<ParticleSystem>(Obj(pName, pParent));
    }

    static IconToggleButton Toggle(string pName, Transform pParent)
    {
        // The On and Off images are children of the button, and each carries a text; both texts
        // get the same name pName + "State" under different parents.
        Button button = Btn(pName, pParent);
        Image on = Img(pName + "On", button.transform);
        Image off = Img(pName + "Off", button.transform);
        Txt(pName + "State", on.transform, "on");
        Txt(pName + "State", off.transform, "off");
        return Add<IconToggleButton>(button.gameObject, "_enabledIcon", on, "_disabledIcon", off);
    }

    static Color Rgb(float pR, float pG, float pB)
    {
        // Alpha is always 1.
        return new Color(pR, pG, pB, 1f);
    }

    // ---- data ----

    static CharacterCustomizationItem Item(CustomizationType pType, int pId, string pCode, int pColor = 0)
    {
        // The prefab is named from type and id, e.g. Helmet_67, and gets a child mesh named
        // Helmet_67_Mesh under _prefabs.
        CharacterCustomizationItem item = Add<CharacterCustomizationItem>(Obj(pType + "_" + pId, _prefabs));
        item.Type = pType;
        item.Id = pId;
        item.UnlockCode = pCode;
        item.DefaultColorIndex = pColor;
        Add<MeshRenderer>(Obj(pType + "_" + pId + "_Mesh", item.transform));
        return item;
    }

    static CharacterCustomizationItems Catalogue(string pName, params CharacterCustomizationItem[] pItems)
    {
        // The items array is copied into a new list that is set as the catalogue's "Entries".
        return Asset<CharacterCustomizationItems>(pName, "Entries", new List<CharacterCustomizationItem>(pItems));
    }

    /// <summary>
    /// Looks up each id with GetEntry, so the result keeps the order of pIds, e.g. Items(helmets,
    /// 2, 3) gives helmets 2 then 3.
    /// </summary>
    static List<CharacterCustomizationItem> Items(CharacterCustomizationItems pCatalogue, params int[] pIds)
    {
        List<CharacterCustomizationItem> result = new List<CharacterCustomizationItem>();
        foreach (int id in pIds)
        {
            result.Add(pCatalogue.GetEntry(id));
        }
        return result;
    }

    static Objective Goal(BlockObjectiveType pType, int pAmount)
    {
        return new Objective { BlockObjectiveType = pType, Amount = pAmount };
    }

    static LevelConfig Lvl(int pLevel, float pSpeed, params Objective[] pObjectives)
    {
        return new LevelConfig { Level = pLevel, Speed = new Vector2(pSpeed, pSpeed), Objectives = new List<Objective>(pObjectives) };
    }

    static void BuildData()
    {
        CustomizationType helmet = CustomizationType.Helmet;
        CustomizationType attachment = CustomizationType.HelmetAttachment;
        CustomizationType eyes = CustomizationType.Eyes;
        CustomizationType nose = CustomizationType.Nose;
        CustomizationType mouth = CustomizationType.Mouth;
        // Helmet ids are not contiguous: 67 and 93 follow 6. Color indices passed here run from 0
        // to 4, and ItemColors below holds five colors.
        CharacterCustomizationItems helmets = Catalogue("AllHelmets", Item(helmet, 1, "classic"), Item(helmet, 2, "viking", 1),
            Item(helmet, 3, "knight", 2), Item(helmet, 4, "racer", 3), Item(helmet, 5, "astro", 1), Item(helmet, 6, "", 2),
            Item(helmet, 67, "", 4), Item(helmet, 93, "secret", 3));
        CharacterCustomizationItems attachments = Catalogue("AllHelmetAttachments", Item(attachment, 1, "none"),
            Item(attachment, 2, "horns", 1), Item(attachment, 3, "antenna", 2), Item(attachment, 4, "", 3));
        CharacterCustomizationItems allEyes = Catalogue("AllEyes", Item(eyes, 1, "round"), Item(eyes, 2, "sleepy"),
            Item(eyes, 3, "angry"), Item(eyes, 4, ""));
        CharacterCustomizationItems noses = Catalogue("AllNoses", Item(nose, 1, "button"), Item(nose, 2, "long"), Item(nose, 3, ""));
        CharacterCustomizationItems mouths = Catalogue("AllMouths", Item(mouth, 1, "smile"), Item(mouth, 2, "grin"),
            Item(mouth, 3, "teeth"), Item(mouth, 47, ""));
        CharacterCustomizationColors itemColors = Asset<CharacterCustomizationColors>("ItemColors", "Colors",
            new List<Color> { Rgb(1f, 0.2f, 0.2f), Rgb(0.2f, 0.4f, 1f), Rgb(0.2f, 0.8f, 0.3f), Rgb(1f, 0.8f, 0.1f), Rgb(1f, 0.84f, 0f) });
        CharacterCustomizationColors skinColors = Asset<CharacterCustomizationColors>("SkinAndNoseColors", "Colors",
            new List<Color> { Rgb(1f, 0.85f, 0.7f), Rgb(0.8f, 0.6f, 0.4f) });
        _allItems = Asset<AllCustomizationItems>("AllItems");
        _allItems.AllHelmets = helmets;
        _allItems.AllHelmetAttachments = attachments;
        _allItems.AllEyes = allEyes;
        _allItems.AllNoses = noses;
        _allItems.AllMouths = mouths;
        _allItems.ItemColors = itemColors;
        _allItems.SkinAndNoseColors = skinColors;

        // Entry 1 of each catalogue, in the order helmet, attachment, eyes, nose, mouth.
        List<CharacterCustomizationItem> starters = new List<CharacterCustomizationItem> { helmets.GetEntry(1), attachments.GetEntry(1),
            allEyes.GetEntry(1), noses.GetEntry(1), mouths.GetEntry(1) };
        _defaultSet = Asset<CharacterCustomizationItems>("DefaultSet", "Entries", starters);
        // DefaultItems copies the starters list before adding eyes 2, so DefaultSet keeps five
        // entries while DefaultItems has six.
        _defaultItems = Asset<CharacterCustomizationItems>("DefaultItems", "Entries", new List<CharacterCustomizationItem>(starters) { allEyes.GetEntry(2) });

        _lootConfig = Asset<GoldbarLootConfig>("GoldbarLoot");
        _lootConfig.AllItems = _allItems;
        // The first segment draws from five items: helmets 2 and 3, attachment 2, eyes 3 and nose
        // 2.
        List<CharacterCustomizationItem> firstItems = Items(helmets, 2, 3);
        firstItems.AddRange(Items(attachments, 2));
        firstItems.AddRange(Items(allEyes, 3));
        firstItems.AddRange(Items(noses, 2));
        // The later segment draws from helmets 4 and 5, attachment 3 and mouths 2 and 3.
        List<CharacterCustomizationItem> laterItems = Items(helmets, 4, 5);
        laterItems.AddRange(Items(attachments, 3));
        laterItems.AddRange(Items(mouths, 2, 3));
        List<CharacterCustomizationItem> laterPremium = Items(noses, 3);
        laterPremium.AddRange(Items(allEyes, 4));
        // Segments are listed by StartLevel, 0 then 2. The second segment's premium list copies
        // laterPremium (nose 3, eyes 4) and adds attachment 4.
        _lootConfig.Segments = new List<GoldbarLootSegment>
        {
            new GoldbarLootSegment { StartLevel = 0, GoldbarValue = 10, PremiumChance = 30, Items = firstItems, PremiumItems = Items(helmets, 6) },
            new GoldbarLootSegment { StartLevel = 2, GoldbarValue = 20, PremiumChance = 30, Items = laterItems,
                PremiumItems = new List<CharacterCustomizationItem>(laterPremium) { attachments.GetEntry(4) } },
        };

        _gameplayConfig = Asset<GameplayConfig>("GameplayConfig");
        // Each setting is a pair of values, e.g. Speed (3, 8) and MaxSpeed (6, 16).
        _gameplayConfig.Speed = new Vector2(3f, 8f);
        _gameplayConfig.MaxSpeed = new Vector2(6f, 16f);
        _gameplayConfig.BoostSpeed = new Vector2(1f, 3f);
        _gameplayConfig.Friction = 0.5f;
        _gameplayConfig.RotationSpeed = 90f;
        _gameplayConfig.BoostRotationSpeed = 180f;
        _gameplayConfig.RotationFriction = 1f;
        _gameplayConfig.PukkCollisionRadius = 0.6f;

        _levelConfig = Asset<LevelConfigScriptableObject>("LevelConfig");
        _levelConfig.TutorialSpeedBoosts = 3;
        _levelConfig.EndlessMode = new EndlessModeConfig { Speed = new Vector2(1.4f, 1.4f) };
        // Levels 0 to 3 raise Speed by 0.1 each, from (1, 1) to (1.3, 1.3); the endless mode
        // continues at 1.4.
        _levelConfig.Levels = new List<LevelConfig>
        {
            Lvl(0, 1f, Goal(BlockObjectiveType.Red, 2)),
            Lvl(1, 1.1f, Goal(BlockObjectiveType.Red, 2), Goal(BlockObjectiveType.Blue, 2)),
            Lvl(2, 1.2f, Goal(BlockObjectiveType.Breakable, 3), Goal(BlockObjectiveType.Green, 1)),
            Lvl(3, 1.3f, Goal(BlockObjectiveType.Yellow, 1), Goal(BlockObjectiveType.Blue, 3)),
        };

        GameObject shieldEffect = Obj("ShieldEffect", _prefabs);
        // The Bubble child is passed in as the object the effect animates.
        Add<PopwerupEffect>(shieldEffect, "_objectToAnimate", Obj("Bubble", shieldEffect.transform));
        PowerupSettings shield = Asset<PowerupSettings>("Shield");
        shield.PowerupType = PowerupType.Shield;
        shield.ActivateSound = "PowerupOn";
        shield.FinishedSound = "PowerupOff";
        shield.EffectPrefab = shieldEffect;
        shield.CollisionAmount = 2;
        // Shield replaces DeathFront with Front and DeathSqueeze with Side, with CollisionAmount
        // 2.
        shield.CollisionOverrides = new List<CollisionOverride>
        {
            new CollisionOverride { FromCollision = CollisionType.DeathFront, ToCollision = CollisionType.Front },
            new CollisionOverride { FromCollision = CollisionType.DeathSqueeze, ToCollision = CollisionType.Side },
        };
        PowerupSettings slow = Asset<PowerupSettings>("Slowmotion");
        slow.PowerupType = PowerupType.Slowmotion;
        slow.Duration = 5f;
        slow.SpeedModifier = new Vector2(0.6f, 0.5f);
        slow.RotationModifier = 0.5f;
        // Slowmotion gets an empty override list rather than none.
        slow.CollisionOverrides = new List<CollisionOverride>();
        _allPowerups = Asset<AllPowerups>("AllPowerups", "Powerups", new List<PowerupSettings> { shield, slow });

        BlockModifierConfig slowIce = Asset<BlockModifierConfig>("SlowIce");
        // The modifier the Y block carries through its _modifierConfig field.
        slowIce.Speed = new Vector2(1f, 0.6f);
        slowIce.Rotation = 2f;
        slowIce.Duration = 3f;
        // The letters here are the ones the row patterns and gate pattern in BuildLevel use. Extra
        // pairs after the objective type set type-specific fields, e.g. M moves horizontally over
        // a range of 2.
        _blocks = Asset<Blocks>("Blocks", "Entries", new List<Block>
        {
            BlockPrefab<Block>("S", BlockType.Solid, BlockObjectiveType.None),
            BlockPrefab<Block>("R", BlockType.Breakable, BlockObjectiveType.Red),
            BlockPrefab<Block>("B", BlockType.Breakable, BlockObjectiveType.Blue),
            BlockPrefab<Block>("b", BlockType.Breakable, BlockObjectiveType.Breakable),
            BlockPrefab<MovingBlock>("M", BlockType.Breakable, BlockObjectiveType.Green, "_direction", MovingBlock.MovingBlockDirection.Horizontal, "_range", 2f),
            BlockPrefab<Block>("Y", BlockType.Breakable, BlockObjectiveType.Yellow, "_modifierConfig", slowIce),
            BlockPrefab<Block>("P", BlockType.Breakable, BlockObjectiveType.None, "_awardPowerupType", PowerupType.Shield),
            BlockPrefab<Block>("Q", BlockType.Breakable, BlockObjectiveType.None, "_awardPowerupType", PowerupType.Slowmotion),
            BlockPrefab<GateBlock>("G", BlockType.Gate, BlockObjectiveType.None),
            BlockPrefab<MovingBlock>("g", BlockType.Gate, BlockObjectiveType.None, "_direction", MovingBlock.MovingBlockDirection.Horizontal, "_range", 1f),
            BlockPrefab<CoinBlock>("c", BlockType.Coin, BlockObjectiveType.None),
        });

        _adsConfig = Asset<AdsConfig>("AdsConfig");
        // The three Midavik ad weights, 40, 30 and 30, add up to 100.
        _adsConfig.MaxFreeLevel = 2;
        _adsConfig.MidavikAds = new List<MidavikAdConfig>
        {
            new MidavikAdConfig { Weight = 40, MidavikAdPrefab = FeelGoodAd() },
            new MidavikAdConfig { Weight = 30, MidavikAdPrefab = GeneralAd() },
            new MidavikAdConfig { Weight = 30, MidavikAdPrefab = RocketsAd() },
        };
        _adsConfig.OfflineAdPrefab = OfflineAd();
    }

    static Block BlockPrefab<T>(string pLetter, BlockType pType, BlockObjectiveType pObjective, params object[] pFields) where T : Block
    {
        GameObject go = Obj("Block_" + pLetter, _prefabs);
        Add<MeshRenderer>(go);
        // Fields every block shares, set first. A second Add<T> on the same object then reuses
        // this component for pFields; with no pFields it only returns it.
        T block = Add<T>(go, "_letter", pLetter, "_blockType", pType, "_blockObjectiveType", pObjective, "_icon", new Sprite());
        Add<T>(go, pFields);
        // Gate and coin blocks get extra children: a LevelNumber text, or a Coin visual.
        if (block is GateBlock)
        {
            Add<GateBlock>(go, "_levelText", Txt("LevelNumber", go.transform));
        }
        else if (block is CoinBlock)
        {
            Add<CoinBlock>(go, "_visual", Obj("Coin", go.transform));
        }
        return block;
    }

    static GameObject AdPrefab(string pName)
    {
        GameObject go = Obj(pName, _prefabs);
        // Every ad prefab's Canvas uses the Popup order.
        Add<Canvas>(go).sortingOrder = Popup;
        return go;
    }

    static MidavikAd FeelGoodAd()
    {
        GameObject go = AdPrefab("FeelGoodAd");
        return Add<FeelGoodMidavikAd>(go, "_closeButton", Btn("AdClose", go.transform), "_text", Txt("AdMessage", go.transform));
    }

    static MidavikAd GeneralAd()
    {
        GameObject go = AdPrefab("GeneralAd");
        Txt("AdMessage", go.transform, "Go premium: no ads, golden helmet and royal mouth!");
        // The OK button's action is OpenPremium, and _showBanner is on.
        return Add<GeneralMidavikAd>(go, "_showBanner", true, "_okButtonAction", MidavikAdCloseType.OpenPremium,
            "_closeButton", Btn("AdClose", go.transform), "_okButton", Btn("AdOk", go.transform));
    }

    static MidavikAd RocketsAd()
    {
        GameObject go = AdPrefab("RocketsAd");
        Txt("AdMessage", go.transform, "Try our other game!");
        return Add<NinetyNineRocketsMidavikAd>(go, "_closeButton", Btn("AdClose", go.transform), "_openLinkButton", Btn("AdOpenLink", go.transform));
    }

    static MidavikAd OfflineAd()
    {
        GameObject go = AdPrefab("OfflineAd");
        // The panel tweener starts inactive, and both buttons and the message sit under it, so the
        // panel governs their visibility.
        MenuTweener panel = Tweener("OfflinePanel", go.transform);
        Txt("AdMessage", panel.transform, "No connection. Go premium to play on without ads.");
        return Add<OfflineMidavikAd>(go, "_notNowButton", Btn("AdNotNow", panel.transform), "_premiumButton", Btn("AdPremium", panel.transform),
            "_menuTweeners", new List<MenuTweener> { panel });
    }

    // ---- boot scene ----

    static void BuildBoot()
    {
        // Objects made here with no parent go under the holder that Build's Begin created.
        Add<ApplicationEvents>(Obj("ApplicationEvents"));
        Add<AdProviderTapdaq>(Obj("AdProvider"));

        GameObject cameras = Obj("Cameras");
        GameObject mainCamera = Obj("MainCamera", cameras.transform);
        mainCamera.transform.localPosition = new Vector3(0f, 8f, -10f);
        Camera camera = Add<Camera>(mainCamera);
        Add<MainCamera>(mainCamera).targetFrameRate = 60;
        GameObject reflection = Obj("ReflectionCamera", cameras.transform);
        // Texture is set on the returned component directly, not through a name/value pair. The
        // reflection camera gets the main Camera to follow and its own Camera.
        Add<ReflectionCamera>(reflection, "_followCamera", camera, "_thisCamera", Add<Camera>(reflection)).Texture = new RenderTexture();

        GameObject loadParent = Obj("LoadScreen");
        GameObject loadPanel = Obj("LoadPanel", loadParent.transform);
        Add<Canvas>(loadPanel);
        Txt("LoadingText", loadPanel.transform, "Loading...");
        // Added with no field pairs.
        MenuTweener loadScreen = Add<MenuTweener>(loadPanel);

        // Lists UIScene, the same name Build registered BuildUI under.
        SceneLoader sceneLoader = Add<SceneLoader>(Obj("SceneLoader"), "_scenes", new List<string> { UIScene });

        GameObject world = Obj("Gameplay");
        GameEngine engine = Add<GameEngine>(Obj("GameEngine", world.transform), "_config", _gameplayConfig, "_levelConfig", _levelConfig);
        LevelBuilder builder = BuildLevel(world.transform);
        PukkMain pukk = BuildPukk(world.transform);
        GameObject coinPrefab = Obj("FlyingCoin", _prefabs);
        Add<MeshRenderer>(coinPrefab);
        // The coin pool's prefab lives under _prefabs, and the pool and target object sit under
        // Gameplay.
        CoinSpawner coinSpawner = Add<CoinSpawner>(Obj("CoinSpawner", world.transform),
            "_pool", Add<SimpleObjectPool>(Obj("CoinPool", world.transform), "_prefab", coinPrefab),
            "_target", Obj("CoinTarget", world.transform).transform);
        LevelCompleteEffects effects = Add<LevelCompleteEffects>(Obj("LevelCompleteEffects", world.transform),
            "_particles", Particles("Confetti", world.transform));
        effects._levelCompleteSound = "LevelComplete";
        // The tutorial screen's Canvas is built enabled, but both panels start inactive.
        GameObject tutorial = Screen("TutorialScreen", true);
        GameObject introPanel = Obj("IntroTutorialPanel", tutorial.transform, false);
        Txt("IntroTutorialText", introPanel.transform, "Tap SpeedButton again and again to speed up!");
        GameObject outroPanel = Obj("OutroTutorialPanel", tutorial.transform, false);
        Txt("OutroTutorialText", outroPanel.transform, "Coins fill the gold bar. A full bar opens a loot box!");
        GameObject loop = Obj("GameLoop", world.transform);

        GameObject gameplayObject = Obj("GameplayState");
        // GameplayState gets every part of a round; the intro, tutorial, outro and game-over
        // states are separate objects under GameLoop.
        GameplayState gameplay = Add<GameplayState>(gameplayObject, "_engine", engine, "_builder", builder, "_coinSpawner", coinSpawner,
            "_pukkMain", pukk, "_levelConfig", _levelConfig, "_levelCompleteEffects", effects,
            "_musicGameplayMan", Add<MusicGameplayManager>(Obj("Music", world.transform)),
            "_blockModifier", Add<BlockModifier>(Obj("BlockModifier", world.transform)), "_adsConfig", _adsConfig,
            "_intro", Add<IntroState>(Obj("Intro", loop.transform), "_duration", 1.5f),
            "_introTutorial", Add<IntroTutorialState>(Obj("IntroTutorial", loop.transform), "_panel", introPanel),
            "_outro", Add<OutroState>(Obj("Outro", loop.transform), "_duration", 1.5f),
            "_outroTutorialState", Add<OutroTutorialState>(Obj("OutroTutorial", loop.transform), "_panel", outroPanel,
                "_continueButton", Btn("OutroTutorialContinue", outroPanel.transform)),
            "_gameOverState", Add<GameOverState>(Obj("GameOver", loop.transform), "_lootConfig", _lootConfig, "_levelConfig", _levelConfig));

        GameObject splashObject = Obj("SplashState");
        SplashState splash = Add<SplashState>(splashObject);
        // The hover curve goes 0, 1, 0 over a 2 s cycle along the up axis.
        Add<Hover>(Obj("TitlePukk", splashObject.transform), "_hoverCurve", new AnimationCurve(new Keyframe(0f, 0f), new Keyframe(0.5f, 1f),
            new Keyframe(1f, 0f)), "_hoverCycleDuration", 2f, "_axis", Vector3.up);
        Add<Rotator>(Obj("TitleSnow", splashObject.transform), "_axis", Vector3.up).Rotate = true;

        // Built before the manager below, which receives them.
        CustomizeState customize = BuildCustomize();
        CoinLootState loot = BuildLoot();
        GiftState gift = BuildGift();

        // Gets every state built above, starts in Splash, and gets the item catalogues and both
        // default item lists.
        Add<ApplicationStateManager>(Obj("ApplicationStateManager"), "_sceneLoader", sceneLoader, "_loadScreen", loadScreen,
            "_startingState", ApplicationState.Splash, "_gameplayState", gameplay, "_lootState", loot, "_splashState", splash,
            "_customizeState", customize, "_codeLootState", gift, "_allItems", _allItems, "_defaultItems", _defaultItems,
            "_defaultSet", _defaultSet);
    }

    static LevelBuilder BuildLevel(Transform pWorld)
    {
        GameObject rowPrefab = Obj("Row", _prefabs);
        // The row prefab sits at x = -4, with a block offset of 2 and a visible distance of -6.
        rowPrefab.transform.localPosition = new Vector3(-4f, 0f, 0f);
        Row row = Add<Row>(rowPrefab, "_visibleDistance", -6f, "_blockOffset", 2f);

        GameObject levelObject = Obj("Level", pWorld);
        GameObject walls = Obj("Walls", levelObject.transform);
        // Walls are 30 long, at -6 and 6 on either side.
        WallBuilder wallBuilder = Add<WallBuilder>(walls, "_wallLength", 30f, "_wallGarage", Obj("WallGarage", walls.transform).transform,
            "_wallPrefabsLeft", WallPrefabs(Wall.WallSide.Left), "_wallPrefabsRight", WallPrefabs(Wall.WallSide.Right),
            "_leftWallSideOffset", -6f, "_rightWallSideOffset", 6f);
        // All row patterns and the gate pattern are five letters long.
        return Add<LevelBuilder>(levelObject, "_levelMover", Add<LevelMover>(levelObject), "_wallBuilder", wallBuilder,
            "_blockPool", Add<BlockPool>(Obj("BlockPool", levelObject.transform), "_blocks", _blocks), "_rowPrefab", row,
            "_rowPatterns", new List<string> { "SeReS", "eRebe", "BeSeR", "SePeb", "eMeRe", "ReQeS", "SeYeB", "bRecS", "eBeMS" },
            "_gatePattern", "GGgGG");
    }

    static Walls WallPrefabs(Wall.WallSide pSide)
    {
        List<Wall> entries = new List<Wall>();
        // Two prefabs per side, each with three decoration children, collected into an asset named
        // e.g. WallsLeft.
        for (int i = 0; i < 2; i++)
        {
            GameObject go = Obj("Wall" + pSide + i, _prefabs);
            List<GameObject> decorations = new List<GameObject> { Obj("Rock", go.transform), Obj("Tree", go.transform), Obj("Flag", go.transform) };
            entries.Add(Add<Wall>(go, "_gameObjectsToRamdomize", decorations, "_visibleDistance", -60f, "_wallSide", pSide));
        }
        return Asset<Walls>("Walls" + pSide, "Entries", entries);
    }

    static PukkVisual Visual(string pName, Transform pParent)
    {
        GameObject go = Obj(pName, pParent);
        GameObject head = Obj("Pukk_Head", go.transform);
        Add<MeshRenderer>(head);
        // One node for each of the five customization types, plus the head whose mesh was added
        // above.
        return Add<PukkVisual>(go, "_allItems", _allItems, "_helmetNode", Obj("HelmetNode", go.transform).transform,
            "_helmetAttachmentNode", Obj("HelmetAttachmentNode", go.transform).transform, "_eyesNode", Obj("EyesNode", go.transform).transform,
            "_noseNode", Obj("NoseNode", go.transform).transform, "_mouthNode", Obj("MouthNode", go.transform).transform, "_head", head.transform);
    }

    static PukkMain BuildPukk(Transform pWorld)
    {
        GameObject go = Obj("Pukk", pWorld);
        Add<PukkPowerup>(Obj("PukkPowerup", go.transform), "_allPowerups", _allPowerups);
        return Add<PukkMain>(go, "_visual", Visual("PukkVisual", go.transform));
    }

    static CustomizeState BuildCustomize()
    {
        GameObject go = Obj("CustomizeState");
        GameObject cameras = Obj("CustomizeCameras", go.transform, false);
        // A null parent puts the customize pukk under the holder, so after End it is a root
        // object, not a child of CustomizeState.
        PukkVisual visual = Visual("CustomizePukk", null);
        return Add<CustomizeState>(go, "_cameraContainer", cameras,
            "_pukkCustomization", Add<PukkCustomization>(visual.gameObject, "_visual", visual),
            "_cameraPanel", Add<CinemachineVirtualCamera>(Obj("CameraPanel", cameras.transform)),
            "_cameraFullscreen", Add<CinemachineVirtualCamera>(Obj("CameraFullscreen", cameras.transform)),
            "_cameraStart", Add<CinemachineVirtualCamera>(Obj("CameraStart", cameras.transform)));
    }

    static CoinLootState BuildLoot()
    {
        // Created inactive; End moves it to the root but does not activate it, so the loot state
        // starts inactive.
        GameObject go = Obj("LootState", null, false);
        GameObject screen = Obj("LootScreen", go.transform);
        Add<Canvas>(screen);
        Button[] boxes = new Button[3];
        GameObject[] marks = new GameObject[3];
        // Three loot boxes, each with its own PremiumMark text; the marks array keeps the same
        // order as the boxes.
        for (int i = 0; i < 3; i++)
        {
            boxes[i] = Btn("LootBox" + (i + 1), screen.transform);
            marks[i] = Txt("PremiumMark", boxes[i].transform, "PREMIUM").gameObject;
        }
        Add<CoinLootScene>(screen, "_boxButtons", boxes, "_premiumMarks", marks, "_itemNode", Obj("LootItemNode", screen.transform).transform,
            "_itemText", Txt("LootItemText", screen.transform), "_continueButton", Btn("LootContinue", screen.transform));
        // GetComponent returns the CoinLootScene added just above.
        return Add<CoinLootState>(go, "_lootConfig", _lootConfig, "_lootScene", screen.GetComponent<CoinLootScene>());
    }

    static GiftState BuildGift()
    {
        // Built inactive, like the loot state.
        GameObject go = Obj("GiftState", null, false);
        GameObject screen = Obj("GiftScreen", go.transform);
        Add<Canvas>(screen);
        GiftScene scene = Add<GiftScene>(screen, "_boxButton", Btn("GiftBox", screen.transform), "_itemNode", Obj("GiftItemNode", screen.transform).transform,
            "_itemText", Txt("GiftItemText", screen.transform), "_continueButton", Btn("GiftContinue", screen.transform));
        return Add<GiftState>(go, "_lootScene", scene);
    }

    // ---- UI scene ----

    static void BuildUI()
    {
        // Begin creates a fresh holder, since Build's End destroyed the previous one.
        Begin();
        // Shares the _adsConfig created in BuildData.
        Add<RestartManager>(Obj("RestartManager"), "_adsConfig", _adsConfig);
        BuildSplashUI();
        BuildServerMessageUI();
        BuildSettingsUI();
        BuildPremiumUI();
        BuildInsaleUI();
        BuildPauseUI();
        BuildInputUI();
        BuildDataUI();
        BuildMessagesUI();
        BuildGameOverUI();
        BuildCustomizeUI();
        End();
    }

    static void BuildSplashUI()
    {
        Transform t = Screen("SplashScreen").transform;
        // The logo and gift buttons are built before the start and customize buttons, so the gift
        // count text can be parented to the gift button.
        Button logo = Btn("SplashLogo", t);
        Button gift = Btn("SplashGift", t);
        Add<SplashUI>(t.gameObject, "_startButton", Btn("SplashStart", t), "_customizeButton", Btn("SplashCustomize", t),
            "_giftButton", gift, "_giftCountText", Txt("GiftCount", gift.transform), "_logoButton", logo);
    }

    static void BuildServerMessageUI()
    {
        // Popup screens use the Popup order.
        Transform t = Screen("ServerMessageScreen", false, Popup).transform;
        Add<ImageFromServer>(Obj("MessageImage", t));
        Add<ServerMessageUI>(t.gameObject, "_closeButton", Btn("MessageClose", t), "_actionButton", Btn("MessageAction", t));
    }

    static LanguageButton Language(string pCode, Transform pParent)
    {
        Button button = Btn("Language_" + pCode, pParent);
        // The button's own Image is its background, and unselected buttons show gray (0.5, 0.5,
        // 0.5).
        return Add<LanguageButton>(button.gameObject, "_languageCode", pCode, "_button", button,
            "_buttonBackgroundImage", button.GetComponent<Image>(), "_text", Txt("LanguageName", button.transform),
            "_buttonSelectedBackgroundSprite", new Sprite(), "_buttonDeselectedBackgroundSprite", new Sprite(),
            "_selectedColor", Color.white, "_deselectedColor", Rgb(0.5f, 0.5f, 0.5f));
    }

    static void BuildSettingsUI()
    {
        Transform t = Screen("SettingsScreen", false, Popup).transform;
        GameObject field = Obj("CodeField", t);
        // The settings screen offers two languages, en and de, plus sound and music toggles built
        // by Toggle.
        Add<SettingsUI>(t.gameObject, "_closeButton", Btn("SettingsClose", t),
            "_languageButtons", new List<LanguageButton> { Language("en", t), Language("de", t) },
            "_soundButton", Toggle("SoundToggle", t), "_musicButton", Toggle("MusicToggle", t),
            "_restoreButton", Btn("RestoreButton", t), "_restoreText", Txt("RestoreText", t),
            "_codeField", Add<InputField>(field), "_codeButton", Btn("CodeSubmit", t), "_codeText", Txt("CodeText", t));
    }

    static void BuildPremiumUI()
    {
        Transform t = Screen("PremiumScreen", false, Popup).transform;
        GameObject carousel = Obj("PremiumCarousel", t);
        // The three pictures become the carousel's children before ImageCarousel is added to it.
        foreach (string picture in new[] { "NoAds", "GoldenHelmet", "RoyalMouth" })
        {
            Img(picture, carousel.transform);
        }
        ImageCarousel images = Add<ImageCarousel>(carousel);
        images.ImageGap = 300f;
        images.DotGap = 20f;
        // The dot prefab goes under _prefabs; dots switch between gray and white every 3 s.
        images.DotPrefab = Img("Dot", _prefabs);
        images.DotColors = new[] { Rgb(0.5f, 0.5f, 0.5f), Color.white };
        images.SwitchDelay = 3f;
        Add<PremiumPopUpUI>(t.gameObject, "_headerText", Txt("PremiumHeader", t), "_priceText", Txt("PremiumPrice", t),
            "_failureText", Txt("PremiumFailure", t), "_carousel", images, "_buyButton", Btn("PremiumBuy", t), "_closeButton", Btn("PremiumClose", t));
    }

    static void BuildInsaleUI()
    {
        Transform t = Screen("FreeInsaleScreen", false, Popup).transform;
        MenuTweener background = Tweener("InsaleBackground", t);
        MenuTweener panel = Tweener("InsalePanel", t);
        Txt("InsaleText", panel.transform, "You reached the last free level. Play on with ads, or go premium.");
        // InsaleNotNow is the button the FreeInsale example clicks to close this screen. All three
        // buttons sit under the panel tweener.
        Add<FreeInsaleUI>(t.gameObject, "_panelTweener", panel, "_backgroundTweener", background,
            "_notNowButton", Btn("InsaleNotNow", panel.transform), "_enableAdsButton", Btn("InsaleEnableAds", panel.transform),
            "_premiumInfoButton", Btn("InsalePremium", panel.transform));
    }

    static void BuildPauseUI()
    {
        Transform t = Screen("PauseScreen").transform;
        MenuTweener background = Tweener("PausedBackground", t);
        // The menu slides, while the background uses Scale.
        MenuTweener menu = Tweener("PausedMenu", t, true);
        GameObject notPaused = Obj("NotPaused", t);
        Add<PauseUI>(t.gameObject, "_pausedBackgroundMenuTweener", background, "_pausedMenuTweener", menu,
            "_resumeButton", Btn("ResumeButton", menu.transform), "_optionsButton", Btn("PauseSettings", menu.transform),
            "_notPausedContainer", notPaused.transform, "_pauseButton", Btn("PauseButton", notPaused.transform));
    }

    static void BuildInputUI()
    {
        Transform t = Screen("InputScreen").transform;
        Button speed = Btn("SpeedButton", t);
        // BetterButton is added beside the Button and read back with GetComponent for the input
        // UI.
        Add<BetterButton>(speed.gameObject);
        Button powerup = Btn("PowerupButton", t);
        GameObject pointer = Obj("TutorialPointer", t, false);
        TutorialPointer tutorialPointer = Add<TutorialPointer>(pointer, "_handImage", Img("Hand", pointer.transform).rectTransform);
        // These settings and the bounce target are set directly on the components, not through
        // name/value pairs.
        tutorialPointer._offset = 40f;
        tutorialPointer._speed = 0.5f;
        SpeedButtonBounce bounce = Add<SpeedButtonBounce>(Obj("SpeedBounce", t));
        bounce.button = speed.gameObject;
        bounce._bounceScale = Vector3.one * 1.2f;
        Add<GameInputUI>(t.gameObject, "_speedButton", speed.GetComponent<BetterButton>(),
            "_powerupButton", Add<PowerupButton>(powerup.gameObject, "_button", powerup, "_icon", Img("PowerupIcon", powerup.transform)),
            "_tutPointer", tutorialPointer, "_speedButtonBounce", bounce);
    }

    static void BuildDataUI()
    {
        Transform t = Screen("HudScreen").transform;
        List<Image> icons = new List<Image>();
        List<Text> counts = new List<Text>();
        // Three objective slots, named ObjectiveIcon1 to 3 and ObjectiveLeft1 to 3, in matching
        // order.
        for (int i = 0; i < 3; i++)
        {
            icons.Add(Img("ObjectiveIcon" + (i + 1), t));
            counts.Add(Txt("ObjectiveLeft" + (i + 1), t));
        }
        Add<GameDataUI>(t.gameObject, "_coinsText", Txt("Coins", t), "_levelText", Txt("LevelNumber", t), "_blocks", _blocks,
            "_objectiveIcons", icons, "_objectiveTexts", counts);
    }

    static void BuildMessagesUI()
    {
        Transform t = Screen("MessagesScreen").transform;
        MenuTweener popup = Tweener("MessagePopup", t);
        // The endless popup is a prefab under _prefabs, shown for 2 s.
        GameObject endless = Obj("EndlessModePopup", _prefabs);
        Txt("EndlessText", endless.transform, "ENDLESS MODE!");
        Add<GameMessagesUI>(t.gameObject, "_popupTweener", popup, "_popupText", Txt("MessageText", popup.transform),
            "_endlessPopupPrefab", Add<EndlessModePopup>(endless, "_duration", 2f),
            "_letterBoxTweeners", new List<MenuTweener> { Tweener("LetterBoxTop", t, true), Tweener("LetterBoxBottom", t, true) });
    }

    static void BuildGameOverUI()
    {
        Transform t = Screen("GameOverScreen").transform;
        MenuTweener premium = Tweener("PremiumButtonPanel", t);
        MenuTweener buttons = Tweener("GameOverButtons", t);
        // Created before the other buttons so RestartLevelText can be parented to it below.
        Button current = Btn("GameOverRestart", buttons.transform);

        GameObject bar = Obj("Goldbar", t);
        MenuTweener barTweener = Tweener("GoldbarPanel", bar.transform);
        // Both containers start inactive under the gold bar tweener.
        GameObject lootAvailable = Obj("LootAvailable", barTweener.transform, false);
        GameObject background = Obj("GoldbarBackground", lootAvailable.transform);
        Image goldbar = Img("GoldbarFill", background.transform);
        // The fill image is 400 by 40.
        goldbar.rectTransform.sizeDelta = new Vector2(400f, 40f);
        Button lootButton = Btn("LootButton", lootAvailable.transform);
        Image lootOn = Img("LootOn", lootButton.transform);
        Image lootOff = Img("LootOff", lootButton.transform);
        Txt("LootState", lootOn.transform, "loot ready");
        Txt("LootState", lootOff.transform, "fill the bar to open");
        Add<LootboxButton>(lootButton.gameObject, "_enabledImage", lootOn, "_disabledImage", lootOff,
            "_particleSystem", Particles("LootSparkles", lootButton.transform));
        // Set on the component after it is added, through GetComponent.
        lootButton.GetComponent<LootboxButton>().EnabledSound = "LootReady";
        GameObject noLoot = Obj("NoLoot", barTweener.transform, false);
        GoldbarPanel panel = Add<GoldbarPanel>(bar, "_lootAvailableContainer", lootAvailable, "_goldbarImage", goldbar, "_maxMoveDuration", 1.5f,
            "_menuTweener", barTweener, "_goldbarLootConfig", _lootConfig, "_lootButton", lootButton.GetComponent<LootboxButton>(),
            "_particleSystem", Particles("GoldbarSparkles", bar.transform), "_goldBarBackground", background,
            "_noLootContainer", noLoot, "_noLootTypeWriter", TypeWriter("NoLootText", noLoot.transform));
        // Set directly after the panel is built.
        panel._goldBarLoop = "GoldbarLoop";

        GameObject cleared = Obj("ClearedLevel", t);
        Add<ClearedLevelPanel>(cleared, "_clearedSingleLevelText", "Level cleared!", "_clearedMultipleLevelsText", "Levels cleared!",
            "_typeWriter", TypeWriter("ClearedText", cleared.transform), "_stampImage", Img("Stamp", cleared.transform, false),
            "_stampParticles", Particles("StampParticles", cleared.transform));

        GameObject objectives = Obj("NextObjectives", t);
        GameObject entry = Obj("Objective", _prefabs);
        // The objective entry is a prefab under _prefabs, pooled by the next objectives panel.
        Add<GameOverObjective>(entry, "_icon", Img("ObjectiveIcon", entry.transform), "_amountText", Txt("ObjectiveAmount", entry.transform));
        Add<NextLevelObjectivesPanel>(objectives, "_pool", Add<SimpleObjectPool>(Obj("ObjectivePool", objectives.transform), "_prefab", entry),
            "_blocks", _blocks, "_objectiveParent", Obj("ObjectiveList", objectives.transform).transform,
            "_typeWriter", TypeWriter("ObjectivesTitle", objectives.transform));

        // The restart-current button and its text were built above; the other buttons are made
        // here.
        Add<GameOverUI>(t.gameObject, "_levelConfig", _levelConfig, "_premiumButton", Btn("GameOverPremium", premium.transform),
            "_premiumTweener", premium, "_buttonPanelMenuTweener", buttons, "_goldbarPanel", panel,
            "_restartLvl1Button", Btn("GameOverRestartLevel1", buttons.transform), "_restartCurrentLvlButton", current,
            "_currentLevelText", Txt("RestartLevelText", current.transform), "_customizeButton", Btn("GameOverCustomize", buttons.transform),
            "_settingsButton", Btn("GameOverSettings", buttons.transform));
    }

    static void BuildCustomizeUI()
    {
        Transform t = Screen("CustomizeScreen").transform;
        GameObject aspect = Obj("CustomizePanel", t);
        Add<MaxAspect>(aspect);
        Button[] types = new Button[5];
        // Five type buttons, each named by casting its index, 0 to 4, to CustomizationType, and
        // each given an AnimatedButton.
        for (int i = 0; i < types.Length; i++)
        {
            types[i] = Btn("Customize" + (CustomizationType)i, aspect.transform);
            Add<AnimatedButton>(types[i].gameObject);
        }
        Add<CustomizeUI>(t.gameObject, "_typeButtons", types, "_nextSetButton", Btn("CustomizeNextSet", t),
            "_newSetButton", Btn("CustomizeNewSet", t), "_fullscreenButton", Toggle("CustomizeFullscreen", t),
            "_backButton", Btn("CustomizeBack", t), "_playButton", Btn("CustomizePlay", t), "_giftButton", Btn("CustomizeGift", t));
    }
}
