/*
 * Tests single UI components built by TestObjects, with a reset world and store state for each
 * test. The components covered are the menu tweener, the splash logo's double tap, the settings
 * unlock code and the premium popup's purchase failure. Each component gets one short frame after
 * creation so its Start runs, and its private parts are reached through Wiring. The code and popup
 * tests use a GameData whose items carry unlock codes made from type and id.
 */
using System;
using System.Reflection;
using I2.Loc;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class ShellTests
{
    public ShellTests()
    {
        HostSession.Reset();
    }

    private static T Make<T>() where T : Component
    {
        var c = TestObjects.Make<T>();
        StubEngine.Step(0.02f); // runs Start
        return c;
    }

    private static void Frames(float pSeconds)
    {
        // Splits pSeconds into ten equal frames; for example, 0.5 seconds becomes ten steps of
        // 0.05.
        for (int i = 0; i < 10; i++) StubEngine.Step(pSeconds / 10);
    }

    // TestObjects' items, each with the unlock code type+id (e.g. Mouth2).
    private static GameData Data()
    {
        AllCustomizationItems all = TestObjects.All();
        foreach (var items in new[] { all.AllHelmets, all.AllHelmetAttachments, all.AllEyes, all.AllNoses, all.AllMouths })
            foreach (CharacterCustomizationItem item in items.Entries) item.UnlockCode = item.Type.ToString() + item.Id;
        return new GameData(all);
    }

    [Fact]
    public void MenuTweenerInOutAndSnap()
    {
        var menu = Make<MenuTweener>();
        menu.SnapOut();
        Assert.False(menu.gameObject.activeSelf);
        Assert.Equal(0f, menu.transform.localScale.x);
        menu.TweenIn();
        Frames(0.5f);
        Assert.True(menu.gameObject.activeSelf);
        Assert.Equal(1f, menu.transform.localScale.x, 3);
        bool done = false;
        menu.TweenOut(false, () => done = true);
        Frames(0.5f);
        Assert.True(done);
        Assert.False(menu.gameObject.activeSelf);

        // With time scale 0, a plain TweenIn leaves the scale at 0. Passing true tweens anyway,
        // and TweenOut(true) still hides the menu.
        Time.timeScale = 0;
        menu.TweenIn();
        Frames(0.5f);
        Assert.Equal(0f, menu.transform.localScale.x, 3);
        menu.TweenIn(true);
        Frames(0.5f);
        Assert.Equal(1f, menu.transform.localScale.x, 3);
        menu.TweenOut(true);
        Frames(0.5f);
        Assert.False(menu.gameObject.activeSelf);
    }

    [Fact]
    public void LogoCountsOnlyTwoQuickTaps()
    {
        var splash = Make<SplashUI>();
        int twice = 0;
        splash.OnLogoClickedTwice += () => twice++;
        Button logo = Wiring.Get<Button>(splash, "_logoButton");
        logo.onClick.Invoke();
        // Two taps 0.2 seconds apart count as one double tap. Taps a second apart do not add
        // another.
        StubEngine.Step(0.2f);
        logo.onClick.Invoke();
        Assert.Equal(1, twice);
        StubEngine.Step(1f);
        logo.onClick.Invoke();
        StubEngine.Step(1f);
        logo.onClick.Invoke();
        Assert.Equal(1, twice);
    }

    [Fact]
    public void UnlockCodeQueuesAnUnownedItem()
    {
        GameData data = Data();
        data.AssetsData.UnlockItem(data.AssetsData.GetCatalogue(CustomizationType.Helmet).Entries[0]);
        var settings = Make<SettingsUI>();
        settings.Init(new PukkIAP(data), data);
        Text said = Wiring.Get<Text>(settings, "_codeText");
        // The order matters: the mouth code is accepted because that item is unowned, "nope" is
        // unknown, and helmet1 is owned because the first helmet was unlocked above.
        foreach (var (code, term) in new[] { ("MOUTH2", "settings.code.accepted"), ("nope", "settings.code.unknown"), ("helmet1", "settings.code.owned") })
        {
            Wiring.Get<InputField>(settings, "_codeField").text = code;
            Wiring.Get<Button>(settings, "_codeButton").onClick.Invoke();
            Assert.Equal(ScriptLocalization.Get(term), said.text);
        }
        // Exactly one gift is queued: the mouth that the accepted code named.
        Assert.Same(data.AssetsData.GetCatalogue(CustomizationType.Mouth).Entries[1], Assert.Single(data.GiftData.GetAllUnopenedGifts()));
    }

    [Fact]
    public void UnpaidPremiumPurchaseShowsTheFailure()
    {
        GameData data = Data();
        data.ApplicationData.SetPaymentModel(PaymentModel.Ads);
        var popup = Make<PremiumPopUpUI>();
        Wiring.Get<ImageCarousel>(popup, "_carousel").gameObject.SetActive(false);
        popup.Init(new PukkIAP(data));
        bool closed = false;
        popup.OnClosed += () => closed = true;
        Frames(0.1f);
        popup.Show(PremiumPopUpUI.PremiumType.PukkSaves);
        // Buying is expected to fail here. The failure text shows, the popup stays open and
        // visible, and the payment model stays at Ads.
        Wiring.Get<Button>(popup, "_buyButton").onClick.Invoke();
        Frames(0.1f);
        Assert.Equal(ScriptLocalization.Get("premium.purchase.failed"), Wiring.Get<Text>(popup, "_failureText").text);
        Assert.False(closed);
        Assert.True(popup.GetComponent<Canvas>().enabled);
        Assert.Equal(PaymentModel.Ads, data.ApplicationData.GetPaymentModel());
    }
}
