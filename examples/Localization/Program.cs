// Puts the I2 localization components on objects, switches language and prints the texts.
using System;
using System.Globalization;
using System.Linq;
using I2.Loc;
using UnityEngine;
using UnityEngine.UI;

// A global parameter manager: every text gets {[COINS]} from here.
public class CoinParams : RegisterGlobalParameters
{
    /// <summary>
    /// Answers only the parameter named COINS, with the fixed text 120; any other name gets null.
    /// </summary>
    public override string GetParameterValue(string pName)
    {
        return pName == "COINS" ? "120" : null;
    }
}

public static class Program
{
    /// <summary>
    /// Builds the components, then advances the stub engine one frame of 1/60 s after each change
    /// before printing. The unknown language Klingon is applied before Deutsch, so the middle
    /// printout shows what an unknown name leaves in place.
    /// </summary>
    public static void Main()
    {
        var label = new GameObject("Greeting");
        Text text = label.AddComponent<Text>();
        // NAME comes from a parameter manager on the Greeting object itself, while COINS comes
        // from the CoinParams global manager.
        label.AddComponent<LocalizationParamsManager>().SetParameterValue("NAME", "Ann");
        label.AddComponent<Localize>().Term = "example.greeting";
        new GameObject("Globals").AddComponent<CoinParams>();

        var menu = new GameObject("Difficulty");
        Dropdown dropdown = menu.AddComponent<Dropdown>();
        // One term for each dropdown option, in this order.
        menu.AddComponent<LocalizeDropdown>()._Terms.AddRange(new[] { "example.option.1", "example.option.2", "example.option.3" });

        // Assigned from a string; the string is the term, and printing the value shows its
        // translation.
        LocalizedString play = "gameover.playbutton";
        new GameObject("Culture").AddComponent<AutoChangeCultureInfo>();

        SetLanguage german = new GameObject("German").AddComponent<SetLanguage>();
        german._Language = "Deutsch";
        SetLanguage unknown = new GameObject("Klingon").AddComponent<SetLanguage>();
        unknown._Language = "Klingon";

        StubEngine.Step(1f / 60);
        Print("start", text, dropdown, play);
        unknown.ApplyLanguage();
        StubEngine.Step(1f / 60);
        Print("after SetLanguage Klingon (unknown)", text, dropdown, play);
        german.ApplyLanguage();
        StubEngine.Step(1f / 60);
        Print("after SetLanguage Deutsch", text, dropdown, play);
    }

    /// <summary>
    /// The last line formats 1234.5 with "N1" under the current culture, so it shows the culture's
    /// grouping and decimal marks next to a script-localized term.
    /// </summary>
    private static void Print(string pWhen, Text pText, Dropdown pDropdown, LocalizedString pPlay)
    {
        Console.WriteLine("-- " + pWhen + ": " + LocalizationManager.CurrentLanguage + ", culture " + CultureInfo.CurrentCulture.Name);
        Console.WriteLine("  Text:            " + pText.text);
        Console.WriteLine("  Dropdown:        " + string.Join(" | ", pDropdown.options.Select(o => o.text)));
        Console.WriteLine("  LocalizedString: " + pPlay);
        Console.WriteLine("  Script:          " + ScriptLocalization.Get("gamemessages.prepare") + " " + 1234.5.ToString("N1"));
    }
}
