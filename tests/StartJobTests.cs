/*
 * Plays the start of the game end to end through text commands: first launch and relaunch, the
 * title, server messages from remote JSON, a round, the first tutorial, level gates, powerups and
 * pause. The waiting helpers step game time until a screen text or condition appears, with a fixed
 * cap, so a missing result fails the assertion instead of hanging. Tests whose outcome depends on
 * the level layout seed the random generator before launching. Some tests reset and launch again
 * inside one test to check a second setup.
 */
using System.Collections.Generic;
using DarkTonic.MasterAudio;
using UnityEngine;
using Xunit;

/// <summary>
/// Launch, title, server messages, the round, tutorial, levels, powerups and pause, played through the host's commands.
/// </summary>
public class StartJobTests : HostSession
{
    /// <summary>
    /// Waits one second at a time, at most 120 times, then reports whether the text is on screen.
    /// </summary>
    static bool WaitFor(string pText)
    {
        for (int i = 0; i < 120 && !Screen.Contains(pText); i++)
        {
            Do("wait 1");
        }
        return Screen.Contains(pText);
    }

    /// <summary>
    /// Waits a quarter second at a time, at most 240 times (60 seconds), then checks the condition
    /// once more.
    /// </summary>
    static bool Until(System.Func<bool> pCondition)
    {
        for (int i = 0; i < 240 && !pCondition(); i++)
        {
            Do("wait 0.25");
        }
        return pCondition();
    }

    /// <summary>
    /// Builds one server message as a JSON object by joining strings: id, type, data, a fixed image
    /// name and the always-show flag.
    /// </summary>
    static string Message(int pId, string pType, string pData, bool pAlwaysShow)
    {
        return "{\"varMessageId\": " + pId + ", \"varMessageType\": \"" + pType + "\", \"varMessageData\": \"" + pData
            + "\", \"varMessageImage\": \"blank\", \"varMessageAlwaysShow\": " + (pAlwaysShow ? "true" : "false") + "}";
    }

    [Fact]
    public void LaunchUnlocksDefaultsOnceThenPremiumItemsAndDueLoot()
    {
        UseNewDataDir();
        Launch();
        // The first launch on empty data lands on the splash with one set and default items
        // unlocked.
        Assert.Null(GameObject.Find("LoadScreen"));
        Assert.Contains("[SplashScreen]", Screen);
        Assert.Single(Data.SetData.GetSets());
        Assert.True(Data.AssetsData.IsItemUnlocked(Data.AssetsData.GetItem(CustomizationType.Eyes, 2)));
        // Premium and three due loot items are stored before the relaunch. The next launch is
        // expected to open on the loot screen, unlock further items and still hold a single set.
        Data.ApplicationData.SetPaymentModel(PaymentModel.Premium);
        Data.AssetsData.SetCurrentLootBoxes(new System.Collections.Generic.List<CharacterCustomizationItem> {
            Data.AssetsData.GetItem(CustomizationType.Helmet, 2), Data.AssetsData.GetItem(CustomizationType.Helmet, 3),
            Data.AssetsData.GetItem(CustomizationType.Nose, 2) });

        Relaunch();

        Assert.Contains("[LootScreen]", Screen);
        Assert.DoesNotContain("[SplashScreen]", Screen);
        Assert.Single(Data.SetData.GetSets());
        Assert.True(Data.AssetsData.IsItemUnlocked(Data.AssetsData.GetItem(CustomizationType.Helmet, 67)));
        Assert.True(Data.AssetsData.IsItemUnlocked(Data.AssetsData.GetItem(CustomizationType.Mouth, 47)));
    }

    [Fact]
    public void TitleOpensRoundCustomizeAndTheLogoGiftOnlyWhileLocked()
    {
        Launch();
        // Two logo taps open the gift while its helmet is locked. Once it has been opened, two
        // more taps leave the splash in place.
        Do("click SplashLogo", "click SplashLogo");
        Assert.Contains("[GiftScreen]", Screen);
        Do("click GiftBox");
        Assert.Contains("Helmet_93", Screen);
        Do("click GiftContinue");
        Assert.Contains("[CustomizeScreen]", Screen);
        Assert.DoesNotContain("[GiftScreen]", Screen);
        Do("click CustomizeBack", "click SplashLogo", "click SplashLogo");
        Assert.Contains("[SplashScreen]", Screen);
        Do("click SplashCustomize");
        Assert.Contains("[CustomizeScreen]", Screen);
        Do("click CustomizeBack", "click SplashStart", "wait 2");
        Assert.Contains("[InputScreen]", Screen);
    }

    [Fact]
    public void ServerMessagesShowOncePerIdUnlessAlwaysShown()
    {
        UseNewDataDir();
        // On a fresh data folder, message 1 shows on launch, and its action opens the message's
        // link and closes the screen.
        Launch(Message(1, "url", "https://example.org/news", false));
        Assert.Contains("[ServerMessageScreen]", Screen);
        Assert.Contains("  image MessageImage: blank\n", Screen);
        Do("click MessageAction");
        Assert.Equal("https://example.org/news", Application.LastOpenedUrl);
        Assert.DoesNotContain("[ServerMessageScreen]", Screen);

        // The same id is not shown again. An always-show message is shown even with that seen id.
        // A message of type "nothing" is not shown.
        Relaunch(Message(1, "url", "https://example.org/news", false));
        Assert.DoesNotContain("[ServerMessageScreen]", Screen);
        Relaunch(Message(1, "information", "", true));
        Do("click MessageClose");
        Assert.DoesNotContain("[ServerMessageScreen]", Screen);
        Relaunch(Message(2, "nothing", "", false));
        Assert.DoesNotContain("[ServerMessageScreen]", Screen);

        // A gift message queues its item at launch, so one unopened gift exists before the action
        // is clicked.
        Relaunch(Message(3, "gift", "helmet:4", false));
        Assert.Single(Data.GiftData.GetAllUnopenedGifts());
        Do("click MessageAction", "click GiftBox");
        Assert.Contains("Helmet_4", Screen);

        // Settings that arrive after the message image is gone leave it alone.
        Object.Destroy(GameObject.Find("MessageImage"));
        Do("wait 0.1");
        RemoteSettings.LoadJson(Message(4, "information", "", false));
    }

    [Fact]
    public void ARoundEndsOnAHeadOnSolidHitAndTeachesTheOutroOnce()
    {
        Launch();
        Data.LevelData.SetFirstTutorialComplete();
        Block lastBlock = null;
        CollisionType lastType = CollisionType.Front;
        Do("click SplashStart", "wait 2");
        // Subscribed after the round starts, so it holds the last collision before the round ends.
        Object.FindObjectOfType<GameEngine>().OnCollision += (pBlock, pType) => { lastBlock = pBlock; lastType = pType; };
        Assert.Equal("MusicGameplay", MasterAudio.CurrentPlaylist);
        Transform row = Object.FindObjectOfType<LevelBuilder>().ActiveRows[0].transform;
        Transform wall = Object.FindObjectOfType<Wall>().transform;
        float rowZ = row.position.z;
        float wallZ = wall.position.z;
        float speed = Object.FindObjectOfType<GameEngine>().CurrentSpeed.y;
        // The speed button raises the current speed. Half a second later, the row and the wall
        // have moved toward lower z.
        Do("click SpeedButton");
        Assert.True(Object.FindObjectOfType<GameEngine>().CurrentSpeed.y > speed);
        Do("wait 0.5");
        Assert.True(row.position.z < rowZ);
        Assert.True(wall.position.z < wallZ);

        // The first round ends on a head-on solid hit and shows the outro tutorial. After a
        // restart, the round reaches game over without it.
        Assert.True(WaitFor("button OutroTutorialContinue"));
        Assert.Equal(BlockType.Solid, lastBlock.BlockType);
        Assert.Equal(CollisionType.DeathFront, lastType);
        Do("click OutroTutorialContinue", "wait 1");
        Assert.Contains("[GameOverScreen]", Screen);

        Do("click GameOverRestart");
        Assert.True(WaitFor("[GameOverScreen]"));
        Assert.DoesNotContain("OutroTutorialContinue", Screen);
    }

    [Fact]
    public void FirstPlayTeachesTheSpeedBoostThenStartsLevelZero()
    {
        Launch();
        Do("click SplashStart", "wait 2");
        Assert.NotNull(GameObject.Find("TutorialPointer"));
        Assert.Contains("IntroTutorialText", Screen);
        // Two taps leave the tutorial unfinished and the button released. The third tap completes
        // it, and level 0 starts.
        Do("click SpeedButton", "click SpeedButton", "wait 1");
        Assert.False(Object.FindObjectOfType<BetterButton>().ButtonDown);
        Assert.DoesNotContain("Tutorial complete!", Screen);
        Assert.False(Data.LevelData.HasCompletedFirstTutorial());
        Do("click SpeedButton", "wait 1");
        Assert.Contains("Tutorial complete!", Screen);
        Assert.Contains("LevelNumber: 0", Screen);
        Assert.True(Data.LevelData.HasCompletedFirstTutorial());
    }

    [Fact]
    public void GatesStartLevelsWhoseObjectivesLeadThroughCoinsToEndlessMode()
    {
        // Seed 8 fixes the layout that the expected objective counts, level changes and coin
        // blocks rely on.
        Random.InitState(8);
        Launch();
        Data.LevelData.SetFirstTutorialComplete();
        Do("click SplashStart", "wait 2");
        int started = -1;
        Wiring.Get<LevelManager>(Object.FindObjectOfType<GameplayState>(), "_levelManager").OnLevelStarted += pLevel => started = pLevel.Config.Level;
        Assert.Contains("LevelNumber: 0", Screen);
        Assert.Contains("ObjectiveLeft1: 2", Screen);
        Assert.True(WaitFor("ObjectiveLeft1: 1"));
        Assert.Equal(0, started);
        Assert.True(WaitFor("LevelNumber: 1"));
        Assert.Equal(1, Data.LevelData.GetMaxCompletedLevel());
        Assert.NotEmpty(Object.FindObjectsOfType<CoinBlock>());
        Assert.True(Until(() => Data.AssetsData.GetCoins() > 0 && started == 1));

        // Second setup: with max level 3, starting a round shows the endless mode banner, raises
        // the max to 4 and freezes time until the banner goes.
        Reset();
        Random.InitState(10);
        Launch();
        Data.LevelData.SetFirstTutorialComplete();
        Data.LevelData.SetMaxLevel(3);
        Do("click SplashStart");
        Assert.True(WaitFor("ENDLESS MODE!"));
        Assert.Equal(4, Data.LevelData.GetMaxCompletedLevel());
        Assert.Equal(0f, Time.timeScale);
        Do("wait 3");
        Assert.DoesNotContain("ENDLESS MODE!", Screen);
        Assert.Equal(1f, Time.timeScale);
    }

    [Fact]
    public void PowerupsAreTakenUsedAndEndAmongMovingAndModifierBlocks()
    {
        Random.InitState(8);
        Launch();
        Data.LevelData.SetFirstTutorialComplete();
        Do("click SplashStart", "wait 2");
        List<CollisionType> solidHits = new List<CollisionType>();
        Object.FindObjectOfType<GameEngine>().OnCollision += (pBlock, pType) => { if (pBlock.BlockType == BlockType.Solid) solidHits.Add(pType); };
        PukkPowerup powerup = Object.FindObjectOfType<PukkMain>().Powerup;
        Assert.True(WaitFor("button PowerupButton\n"));
        Do("click PowerupButton");
        Assert.NotNull(GameObject.Find("ShieldEffect(Clone)"));
        // With seed 8, the shield taken first is expected to turn the solid hits into Front, Side,
        // Front before it ends.
        Assert.True(Until(() => Object.FindObjectOfType<BlockModifier>().Speed.y == 0.6f));
        Assert.True(Until(() => powerup.ActivePowerup == null));
        Assert.Equal(new[] { CollisionType.Front, CollisionType.Side, CollisionType.Front }, solidHits);
        Assert.Null(GameObject.Find("ShieldEffect(Clone)"));
        Transform moving = Object.FindObjectOfType<MovingBlock>().transform;
        float x = moving.localPosition.x;
        Do("wait 0.2");
        Assert.NotEqual(x, moving.localPosition.x);

        Reset();
        // Seed 4 gives a slow-motion powerup that is still active 4.9 seconds after the click and
        // has ended 0.2 seconds later.
        Random.InitState(4);
        Launch();
        Data.LevelData.SetFirstTutorialComplete();
        Do("click SplashStart");
        Assert.True(WaitFor("button PowerupButton\n"));
        Do("click PowerupButton", "wait 4.9");
        Assert.Equal(PowerupType.Slowmotion, Object.FindObjectOfType<PukkMain>().Powerup.ActivePowerup.PowerupType);
        Do("wait 0.2");
        Assert.Null(Object.FindObjectOfType<PukkMain>().Powerup.ActivePowerup);
    }

    [Fact]
    public void PauseByButtonEscapeAndBackgroundFreezesTime()
    {
        Launch();
        Do("click SplashStart", "wait 2", "click PauseButton");
        Assert.Equal(0f, Time.timeScale);
        Assert.Contains("button ResumeButton", Screen);
        Do("click PauseSettings");
        Assert.Contains("[SettingsScreen]", Screen);
        // Escape after closing settings resumes time, and a second escape pauses again. Going to
        // the background after resuming pauses once more and shows the resume button.
        Do("click SettingsClose", "key escape");
        Assert.Equal(1f, Time.timeScale);
        Do("key escape");
        Assert.Equal(0f, Time.timeScale);
        Do("click ResumeButton", "background on");
        Assert.Equal(0f, Time.timeScale);
        Assert.Contains("button ResumeButton", Screen);
    }
}
