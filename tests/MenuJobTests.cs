/*
 * Plays the menus end to end through text commands on a launched game: customizing sets, the
 * settings screen, the premium popup, and progress kept across a relaunch. Each command must
 * return null from the command runner. Assertions read either the rendered screen text or the live
 * GameData taken from the application state manager.
 */
using DarkTonic.MasterAudio;
using UnityEngine;
using Xunit;

/// <summary>
/// Customize, settings, the premium popup and progress, played through the host's commands.
/// </summary>
public class MenuJobTests : HostSession
{
    /// <summary>
    /// Returns the item of the given type worn by the set at index pSet, read from the live game
    /// data.
    /// </summary>
    static CharacterCustomizationItem Worn(int pSet, CustomizationType pType)
    {
        return Data.SetData.GetSets()[pSet].GetItem(pType);
    }

    [Fact]
    public void CustomizeStepsItemsSetsFullscreenBackAndPlay()
    {
        Launch();
        // After one click each, the eyes are expected at Id 2 and the helmet at Id 1. The
        // character's eyes node must show the same eyes item.
        Do("click SplashCustomize", "click CustomizeEyes", "click CustomizeHelmet");
        Assert.Equal(2, Worn(0, CustomizationType.Eyes).Id);
        Assert.Equal(1, Worn(0, CustomizationType.Helmet).Id);
        PukkVisual visual = Object.FindObjectOfType<PukkCustomization>().Visual;
        Assert.Equal(2, Wiring.Get<Transform>(visual, "_eyesNode").GetComponentInChildren<CharacterCustomizationItem>().Id);
        // A new set becomes active at index 1 and keeps its own items: one eyes click there gives
        // Id 1, while set 0 keeps Id 2.
        Do("click CustomizeNewSet", "click CustomizeEyes");
        Assert.Equal(1, Data.SetData.GetActiveSetIndex());
        Assert.Equal(1, Worn(1, CustomizationType.Eyes).Id);
        // With two sets, next set wraps from index 1 back to 0.
        Do("click CustomizeNextSet");
        Assert.Equal(0, Data.SetData.GetActiveSetIndex());
        // Fullscreen switches between two camera objects, and only one of them exists at a time.
        Do("click CustomizeFullscreen");
        Assert.NotNull(GameObject.Find("CameraFullscreen"));
        Assert.Null(GameObject.Find("CameraPanel"));
        Do("click CustomizeFullscreen");
        Assert.NotNull(GameObject.Find("CameraPanel"));
        Do("click CustomizeBack");
        Assert.Contains("[SplashScreen]", Screen);
        Do("click SplashCustomize");
        // The screen line lists the items worn by the active set, so reopening customize still
        // shows Eyes_2. One more eyes click brings them to Eyes_1.
        Assert.Contains("CustomizePukk wears: Helmet_1, HelmetAttachment_1, Eyes_2, Nose_1, Mouth_1\n", Screen);
        Do("click CustomizeEyes");
        Assert.Contains("CustomizePukk wears: Helmet_1, HelmetAttachment_1, Eyes_1, Nose_1, Mouth_1\n", Screen);
        Do("click CustomizePlay", "wait 2");
        Assert.Contains("[InputScreen]", Screen);
        Assert.DoesNotContain("[CustomizeScreen]", Screen);
    }

    [Fact]
    public void SettingsSwitchLanguageMuteRestoreAndQueueACode()
    {
        Launch();
        // Opens settings from the pause menu during a round. Each wait lets the menu tweens finish
        // before the next click.
        Do("click SplashStart", "wait 2", "click PauseButton", "wait 1", "click PauseSettings", "wait 1");
        Do("click SoundToggle", "click MusicToggle");
        Assert.True(MasterAudio.MixerMuted);
        Assert.True(MasterAudio.PlaylistsMuted);
        Do("click RestoreButton");
        Assert.Contains("text RestoreText: Restore failed.", Screen);
        Do("type CodeField golden", "click CodeSubmit");
        Assert.Contains("text CodeText: Unknown code.", Screen);
        Do("type CodeField SECRET", "click CodeSubmit");
        Assert.Contains("text CodeText: Code accepted", Screen);
        Assert.Equal(93, Data.GiftData.GetAllUnopenedGifts()[0].Id);
        // The field still holds the accepted code, so a second submit reports the item as already
        // owned. After switching to German, the same answer comes back in German.
        Do("click CodeSubmit");
        Assert.Contains("text CodeText: You already own this item.", Screen);
        Do("click Language_de", "click CodeSubmit");
        Assert.Contains("text CodeText: Du besitzt diesen Gegenstand schon.", Screen);
        Do("click SettingsClose");
        Assert.DoesNotContain("[SettingsScreen]", Screen);
    }

    [Fact]
    public void PremiumPopupShowsThePriceAndTheUnpaidAnswer()
    {
        Launch();
        Data.LevelData.SetMaxLevel(3);
        Do("click SplashCustomize", "click CustomizePlay", "wait 1", "click InsalePremium");
        Assert.Contains("text PremiumHeader: Go Premium: no more ads", Screen);
        Assert.Contains("text PremiumPrice: $2.99", Screen);
        // The purchase is expected to fail here: the popup shows the failure text and the payment
        // model stays Free.
        Do("click PremiumBuy");
        Assert.Contains("text PremiumFailure: The purchase failed.", Screen);
        Assert.Equal(PaymentModel.Free, Data.ApplicationData.GetPaymentModel());
        Do("click PremiumClose", "wait 2");
        Assert.DoesNotContain("[PremiumScreen]", Screen);
        Assert.Contains("[InputScreen]", Screen);
        Assert.Equal(2, Data.LevelData.GetMaxCompletedLevel());
    }

    [Fact]
    public void ProgressSurvivesARelaunch()
    {
        // A fresh data folder means the first launch starts without saved PlayerPrefs, and the
        // relaunch reads what this run saved.
        UseNewDataDir();
        Launch();
        Do("click SplashCustomize", "click CustomizeEyes", "click CustomizeNewSet", "click CustomizeBack", "click SplashStart");
        // Plays the round to game over with at most 120 one-second waits. It clicks the outro
        // tutorial continue when that is on screen, and otherwise presses speed.
        for (int i = 0; i < 120 && !Screen.Contains("[GameOverScreen]"); i++)
        {
            string screen = Screen;
            if (screen.Contains("button OutroTutorialContinue")) Do("click OutroTutorialContinue");
            else if (screen.Contains("button SpeedButton")) Do("click SpeedButton");
            Do("wait 1");
        }
        // Redeems a code, opens the resulting gift from customize and steps the helmet. The
        // relaunch can then check the unlocked item, the worn helmet and the goldbars.
        Do("wait 4", "click GameOverSettings", "type CodeField secret", "click CodeSubmit", "click SettingsClose");
        Do("click GameOverCustomize", "click CustomizeGift", "click GiftBox", "click GiftContinue", "click CustomizeHelmet");
        // These values are read before the relaunch. The relaunched game must report the same
        // goldbars, and its round screen must show the same level and coins.
        int level = Data.LevelData.GetMaxCompletedLevel(), bar = Data.AssetsData.GetGoldbarAmount(), coins = Data.AssetsData.GetCoins();
        Assert.True(level > 0 && bar > 0);

        // Relaunch saves PlayerPrefs, resets the world and the store's static state, and launches
        // again over the same folder.
        Relaunch();

        Assert.True(Data.AssetsData.IsItemUnlocked(Data.AssetsData.GetItem(CustomizationType.Helmet, 93)));
        Assert.Equal(2, Data.SetData.GetSets().Count);
        Assert.Equal(1, Data.SetData.GetActiveSetIndex());
        // Set 1 is still active, and it is expected to wear the helmet with Id 93 reached by the
        // helmet click after the gift.
        Assert.Equal(93, Worn(1, CustomizationType.Helmet).Id);
        Assert.Equal(2, Worn(1, CustomizationType.Eyes).Id);
        Assert.Equal(bar, Data.AssetsData.GetGoldbarAmount());
        Do("click SplashStart", "wait 2");
        Assert.Contains("text LevelNumber: " + level, Screen);
        Assert.Contains("text Coins: " + coins, Screen);
    }
}
