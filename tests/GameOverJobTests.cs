/*
 * Drives the game end to end through the host session. Play sets saved progress past both
 * tutorials, with a chosen max level and payment model, and then starts a round. The tests then
 * send text commands through Do and search Screen, a text listing of what is shown, for screen
 * names in brackets, button lines and text values. ToGameOver and Restart are the shared path to
 * the game over screen, and Data is read and set between commands. The tests cover the game over
 * buttons, how restart depends on the payment model, house ads, opening one loot box, and opening
 * the latest gift.
 */
using System.Collections.Generic;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

/// <summary>
/// Game over, restart rules, house ads, loot and gift, played through the host's commands.
/// </summary>
public class GameOverJobTests : HostSession
{
    // A launch past the tutorials at the given level and payment model, into a round.
    static void Play(int pLevel, PaymentModel pModel)
    {
        // The saved values are set after Launch but before SplashStart is clicked, so the round
        // starts from them.
        Launch();
        Data.LevelData.SetFirstTutorialComplete();
        Data.ApplicationData.SetOutroTutorialSeen();
        Data.LevelData.SetMaxLevel(pLevel);
        Data.ApplicationData.SetPaymentModel(pModel);
        Do("click SplashStart", "wait 1");
    }

    static void ToGameOver()
    {
        // Waits at most 300 one-second steps for the restart button, then three more. The trailing
        // newline keeps longer names such as GameOverRestartLevel1 from matching.
        for (int i = 0; i < 300 && !Screen.Contains("button GameOverRestart\n"); i++)
        {
            Do("wait 1");
        }
        Do("wait 3");
        Assert.Contains("button GameOverRestart\n", Screen);
    }

    // Restarts from game over and returns the screen right after.
    static string Restart()
    {
        ToGameOver();
        Do("click GameOverRestart", "wait 1");
        return Screen;
    }

    static CharacterCustomizationItem Item(CustomizationType pType, int pId)
    {
        return Data.AssetsData.GetItem(pType, pId);
    }

    [Fact]
    public void GameOverRestartsOpensSettingsPremiumCustomizeAndLootsAFullBar()
    {
        Play(2, PaymentModel.Free);
        ToGameOver();
        Assert.Contains("text RestartLevelText: Level 2", Screen);
        // With the bar not yet full, the loot button opens no loot screen, while the settings
        // click that follows does open settings.
        Do("click LootButton", "click GameOverSettings");
        Assert.DoesNotContain("[LootScreen]", Screen);
        Assert.Contains("[SettingsScreen]", Screen);
        Do("click SettingsClose", "click GameOverPremium");
        Assert.Contains("[PremiumScreen]", Screen);
        Do("click PremiumClose", "click GameOverRestartLevel1");
        Assert.Contains("text LevelNumber: 1\n", Screen);
        // With 50 coins banked, the next game over leaves the bar at 10 and shows the LootOn
        // marker.
        Data.AssetsData.SetCoins(50);

        ToGameOver();
        Assert.Equal(10, Data.AssetsData.GetGoldbarAmount());
        Assert.True(GameObject.Find("LootOn").activeInHierarchy);
        Do("click GameOverRestart");
        Assert.Contains("text LevelNumber: 2\n", Screen);
        ToGameOver();
        Do("click GameOverCustomize");
        Assert.Contains("[CustomizeScreen]", Screen);
        Do("click CustomizeBack", "click SplashStart");
        ToGameOver();
        // This time the loot button does open the loot screen, unlike the first click in this
        // test.
        Do("click LootButton");
        Assert.Contains("[LootScreen]", Screen);
    }

    [Fact]
    public void RestartFollowsThePaymentModel()
    {
        Play(3, PaymentModel.Ads);
        Tapdaq.TDAdType? shown = null;
        // Records the type of each ad the callbacks announce, so after the restart it holds the
        // type of the ad that was shown.
        Tapdaq.TDCallbacks.AdWillDisplay += pEvent => shown = pEvent.GetTypeOfEvent();
        // In ads mode the first restart plays a rewarded video and leaves the game over screen.
        Restart();
        Assert.Equal(Tapdaq.TDAdType.REWARDED_VIDEO, shown);
        Assert.DoesNotContain("[GameOverScreen]", Screen);
        // The search for "Ad(Clone)]" matches any instantiated ad prefab whose name ends in Ad,
        // such as OfflineAd(Clone).
        Assert.Contains("Ad(Clone)]", Restart());
        Do("key escape");
        Assert.DoesNotContain("[GameOverScreen]", Screen);
        // With the network off, restart shows the offline ad, and Not Now then goes on to level 2.
        Do("network off");
        Assert.Contains("[OfflineAd(Clone)]", Restart());
        Do("click AdNotNow");
        Assert.Contains("text LevelNumber: 2\n", Screen);

        Data.ApplicationData.SetPaymentModel(PaymentModel.Free);
        // Each pass puts the max level back to 3, restarts into the free in-sale offer and takes
        // one choice. Not Now and Premium both lead on to level 2, with 2 as the max completed
        // level.
        foreach (string choice in new[] { "InsaleNotNow", "InsalePremium", "InsaleEnableAds" })
        {
            Data.LevelData.SetMaxLevel(3);
            Assert.Contains("[FreeInsaleScreen]", Restart());
            Do("click " + choice);
            if (choice == "InsalePremium")
            {
                Assert.Contains("[PremiumScreen]", Screen);
                Do("click PremiumClose");
            }
            // Enable Ads switches the payment model to Ads, so the checks after the loop see an ad
            // rather than a level.
            if (choice != "InsaleEnableAds")
            {
                Assert.Contains("text LevelNumber: 2\n", Screen);
                Assert.Equal(2, Data.LevelData.GetMaxCompletedLevel());
            }
        }
        // Offline, the long video fails and a house ad stands in.
        Assert.Equal(PaymentModel.Ads, Data.ApplicationData.GetPaymentModel());
        Assert.Contains("Ad(Clone)]", Screen);
        Do("key escape");
        // In premium mode, restart shows no ad and goes straight to level 3.
        Data.ApplicationData.SetPaymentModel(PaymentModel.Premium);
        Assert.DoesNotContain("Ad(Clone)]", Restart());
        Assert.Contains("text LevelNumber: 3\n", Screen);
    }

    [Fact]
    public void HouseAdsActAndCloseOfflineOffersPremium()
    {
        Play(3, PaymentModel.Ads);
        // The platform is set to Android before any ad shows, and the rockets ad's link check
        // below expects the Android link.
        Application.platform = RuntimePlatform.Android;
        List<string> seen = new List<string>();
        // Runs up to 60 restarts and stops once three house ads were handled. Seen counts
        // restarts, not kinds, so the same ad twice counts twice. Restarts that show none of the
        // three fall to continue, skip the checks and are not counted.
        for (int i = 0; i < 60 && seen.Count < 3; i++)
        {
            string screen = Restart();
            if (screen.Contains("[FeelGoodAd(Clone)]"))
            {
                Assert.Matches(@"text AdMessage: Feel good \d+\n", screen);
                // The feel-good ad turns the banner flag on, and closing it with escape turns it
                // off again.
                Assert.True(Wiring.Get<bool>(AdProvider.instance, "enableShowBanner"));
                Do("key escape");
                Assert.False(Wiring.Get<bool>(AdProvider.instance, "enableShowBanner"));
            }
            else if (screen.Contains("[GeneralAd(Clone)]"))
            {
                Do("click AdOk");
                Assert.Contains("[PremiumScreen]", Screen);
                Do("click PremiumClose");
            }
            else if (screen.Contains("[RocketsAd(Clone)]"))
            {
                Do("click AdOpenLink");
                Assert.Equal("https://apps.example/android/app/sample-game", Application.LastOpenedUrl);
                Do("click AdClose");
            }
            else continue;
            seen.Add(screen);
            // After any handled ad, neither an ad nor the game over screen is left.
            Assert.DoesNotContain("Ad(Clone)]", Screen);
            Assert.DoesNotContain("[GameOverScreen]", Screen);
        }
        // Fails if 60 restarts did not bring three house ads.
        Assert.Equal(3, seen.Count);
        Do("network off");
        Assert.Contains("[OfflineAd(Clone)]", Restart());
        Do("click AdPremium");
        Assert.Contains("[PremiumScreen]", Screen);
        Do("click PremiumClose");
        Assert.DoesNotContain("[GameOverScreen]", Screen);

        // A banner that is not available while a video loads fails nothing; the video shows.
        int failed = 0, closed = 0;
        AdProvider.instance.OnExtAdFailed += () => failed++;
        AdProvider.instance.OnVideoAdClosed += () => closed++;
        AdProvider.instance.ShowBannerAdBottom();
        // Ads become available only after the banner was asked for, which is the case the comment
        // above describes; six seconds are then waited for the video.
        Tapdaq.AdManager.StubAdsAvailable = true;
        AdProvider.instance.ShowVideoScreen();
        Do("wait 6");
        Assert.Equal(0, failed);
        Assert.Equal(1, closed);
    }

    [Fact]
    public void OneLootBoxOpensAndAPremiumBoxStaysLockedUnpaid()
    {
        UseNewDataDir();
        Launch();
        CharacterCustomizationItem premium = Item(CustomizationType.Helmet, 6);
        // Three boxes are stored, the last of them a premium helmet, and the relaunch loads them.
        Data.AssetsData.SetCurrentLootBoxes(new List<CharacterCustomizationItem> { Item(CustomizationType.Helmet, 2), Item(CustomizationType.Nose, 2), premium });
        Relaunch();
        // Finds the box whose button line is followed by a PremiumMark text line. For LootBox2
        // followed by PremiumMark, group 1 gives LootBox2.
        string premiumBox = Regex.Match(Screen, @"button (LootBox\d)\n  text PremiumMark").Groups[1].Value;
        // The purchase fails, so the premium item stays locked and no item is revealed.
        Do("click " + premiumBox, "click PremiumBuy");
        Assert.Contains("text PremiumFailure:", Screen);
        Do("click PremiumClose");
        Assert.False(Data.AssetsData.IsItemUnlocked(premium));
        Assert.DoesNotContain("LootItemText", Screen);

        // Opens whichever of LootBox1 and LootBox2 is not the premium one.
        Do("click " + (premiumBox == "LootBox1" ? "LootBox2" : "LootBox1"));
        CharacterCustomizationItem item = Data.AssetsData.GetHighlightedItem();
        Assert.Contains("text LootItemText: " + item.name, Screen);
        Assert.True(Data.AssetsData.IsItemUnlocked(item));
        // One opened box ends the due loot, even though two boxes were left unopened.
        Assert.False(Data.AssetsData.HasDueLootBoxes());
        Do("click LootContinue");
        Assert.Contains("[CustomizeScreen]", Screen);
    }

    [Fact]
    public void TheLatestGiftOpensUnlockedIntoCustomize()
    {
        UseNewDataDir();
        Launch();
        // Two gifts are queued. The later one, Nose 3, is the one that opens, and the earlier one
        // stays unopened.
        Data.GiftData.AddGiftToQueue(CustomizationType.Helmet, 2);
        Data.GiftData.AddGiftToQueue(CustomizationType.Nose, 3);
        Relaunch();
        Do("click SplashGift", "click GiftBox");
        Assert.Contains("text GiftItemText: Nose_3", Screen);
        Assert.True(Data.AssetsData.IsItemUnlocked(Item(CustomizationType.Nose, 3)));
        Assert.Single(Data.GiftData.GetAllUnopenedGifts());
        Do("click GiftContinue");
        Assert.Contains("[CustomizeScreen]", Screen);
        Assert.Equal(Item(CustomizationType.Nose, 3), Data.AssetsData.GetHighlightedItem());
    }
}
