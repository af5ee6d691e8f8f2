/*
 * Tests the localization components, each on freshly built objects in a reset world. It covers a
 * text whose term fills in a parameter, a language switcher, a dropdown whose options follow a
 * list of terms, and a popup that appears after a delay. The constructor's reset runs before every
 * test, so objects and the current language from one test do not carry into the next.
 */
using System.Linq;
using I2.Loc;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class LocalizationTests
{
    public LocalizationTests()
    {
        StubEngine.ResetWorld();
    }

    /// <summary>
    /// Puts a Text, a parameter manager and a Localize component on one object. The manager goes
    /// back through the out argument, so a test can change parameter values and then read the
    /// localized text.
    /// </summary>
    private static Text Greeting(out LocalizationParamsManager pParams)
    {
        var go = new GameObject("Greeting");
        Text text = go.AddComponent<Text>();
        pParams = go.AddComponent<LocalizationParamsManager>();
        go.AddComponent<Localize>().Term = "example.greeting";
        return text;
    }

    [Fact]
    public void ParameterShowsAtOnceOrAtNextLocalization()
    {
        Text text = Greeting(out LocalizationParamsManager paramsManager);
        paramsManager.SetParameterValue("NAME", "Ann");
        Assert.StartsWith("Hello Ann,", text.text);
        // The false argument stores the new value without localizing again. The text keeps the
        // earlier value until LocalizeAll runs two lines below.
        paramsManager.SetParameterValue("NAME", "Bob", false);
        Assert.StartsWith("Hello Ann,", text.text);
        LocalizationManager.LocalizeAll();
        Assert.StartsWith("Hello Bob,", text.text);
    }

    [Fact]
    public void SetLanguageSwitchesOnlyToAnExistingLanguage()
    {
        Text text = Greeting(out _);
        var set = new GameObject("Lang").AddComponent<SetLanguage>();
        // This language name is not among the sources, so the assertions expect the current
        // language to stay English and the greeting to stay in English.
        set._Language = "Klingon";
        set.ApplyLanguage();
        Assert.Equal("English", LocalizationManager.CurrentLanguage);
        Assert.StartsWith("Hello", text.text);
        set._Language = "Deutsch";
        set.ApplyLanguage();
        Assert.Equal("Deutsch", LocalizationManager.CurrentLanguage);
        Assert.StartsWith("Hallo", text.text);
    }

    [Fact]
    public void DropdownRebuildsOptionsInTermOrderOnLanguageChange()
    {
        var go = new GameObject("Dropdown");
        Dropdown dropdown = go.AddComponent<Dropdown>();
        // The terms are added in descending order, and the expected options keep that order, so
        // the dropdown follows the list of terms rather than sorting.
        go.AddComponent<LocalizeDropdown>()._Terms.AddRange(new[] { "example.option.3", "example.option.1" });
        // One frame lets the dropdown localizer run its start and fill in the options.
        StubEngine.Step(Program.FrameTime);
        Assert.Equal(new[] { "Hard", "Easy" }, dropdown.options.Select(o => o.text));
        // The language is set directly with no frame stepped, yet the options are expected to be
        // rebuilt at once.
        LocalizationManager.CurrentLanguage = "Deutsch";
        Assert.Equal(new[] { "Schwer", "Leicht" }, dropdown.options.Select(o => o.text));
    }

    [Fact]
    public void FreeInsalePopupShowsHalfASecondAfterStart()
    {
        var go = new GameObject("FreeInsale");
        FreeInsaleUI ui = go.AddComponent<FreeInsaleUI>();
        Canvas canvas = go.GetComponent<Canvas>();
        canvas.enabled = false;
        foreach (string f in new[] { "_panelTweener", "_backgroundTweener" })
            Wiring.Set(ui, f, new GameObject(f).AddComponent<MenuTweener>());
        foreach (string f in new[] { "_notNowButton", "_enableAdsButton", "_premiumInfoButton" })
            Wiring.Set(ui, f, new GameObject(f).AddComponent<Button>());
        Wiring.Set(go.AddComponent<FreeInsaleInitiatlizer>(), "_freeInsaleUI", ui);
        // Steps of 0.1 and 0.3 seconds add up to 0.4, still short of half a second, so the canvas
        // must stay hidden. The next 0.2 step crosses the mark at 0.6.
        StubEngine.Step(0.1f);
        StubEngine.Step(0.3f);
        Assert.False(canvas.enabled);
        StubEngine.Step(0.2f);
        Assert.True(canvas.enabled);
    }
}
