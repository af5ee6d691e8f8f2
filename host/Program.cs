using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Object = UnityEngine.Object;

/// <summary>
/// The start: does the engine's part. Builds the scene, steps frames, and turns typed lines into
/// what a player does.
/// </summary>
public static class Program
{
    public const float FrameTime = 1f / 60f;

    public static int Main(string[] pArgs)
    {
        string dataDir = "save";
        string remoteJson = null;
        // Arguments are read in pairs. An unknown flag, a flag with no value, a --remote file that
        // does not exist or a platform name that does not parse prints the usage and exits with 2.
        for (int i = 0; i < pArgs.Length; i += 2)
        {
            RuntimePlatform platform;
            string value = i + 1 < pArgs.Length ? pArgs[i + 1] : null;
            if (pArgs[i] == "--remote" && File.Exists(value)) remoteJson = File.ReadAllText(value);
            else if (pArgs[i] == "--platform" && Enum.TryParse(value, true, out platform)) Application.platform = platform;
            else if (pArgs[i] == "--data" && value != null) dataDir = value;
            else
            {
                Console.Error.WriteLine("Usage: Host [--remote FILE] [--platform NAME] [--data DIR]");
                return 2;
            }
        }
        // The directory is created first, so persistentDataPath always names an existing folder,
        // given as a full path.
        Directory.CreateDirectory(dataDir);
        Application.persistentDataPath = Path.GetFullPath(dataDir);
        Start(remoteJson);
        Console.WriteLine("Ready. Commands: click NAME, drag NAME DX, type NAME TEXT, key escape, wait SECONDS, background on|off, network off|on, show, quit");
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            line = line.Trim();
            // Blank lines and lines starting with # are skipped without being echoed.
            if (line.Length == 0 || line.StartsWith("#"))
            {
                continue;
            }
            Console.WriteLine("> " + line);
            if (line == "quit")
            {
                break;
            }
            // Only FormatException and NullReferenceException are reported as "Cannot do that".
            // Any other exception ends the program.
            try
            {
                // Run returns null on success, so nothing is printed then.
                Console.Write(Run(line) is string error ? error + "\n" : "");
            }
            catch (Exception e) when (e is FormatException || e is NullReferenceException)
            {
                Console.WriteLine("Cannot do that: " + line);
            }
        }
        // Prefs are saved both on quit and when input ends.
        PlayerPrefs.Save();
        return 0;
    }

    /// <summary>
    /// Builds the scene and runs its first second; the remote settings arrive after the first
    /// frame, as a finished fetch would.
    /// </summary>
    public static void Start(string pRemoteJson)
    {
        GameScene.Build();
        // One frame runs before the remote settings load, so first-frame work sees the defaults,
        // as it would before a fetch finishes.
        StubEngine.Step(FrameTime);
        if (pRemoteJson != null)
        {
            RemoteSettings.LoadJson(pRemoteJson);
        }
        Wait(1f);
    }

    public static void Wait(float pSeconds)
    {
        // The small tolerance keeps rounding in the summed frame times from adding an extra frame,
        // so Wait(1f) steps 60 frames. Zero or negative seconds step none.
        for (float t = 0; t < pSeconds - 0.0001f; t += FrameTime)
        {
            StubEngine.Step(FrameTime);
        }
    }

    /// <summary>
    /// Runs one command and one frame after it; returns an error text or null.
    /// </summary>
    public static string Run(string pLine)
    {
        // Splitting into at most three parts keeps the spaces inside the TEXT of "type NAME TEXT".
        // The line is trimmed and non-empty, so parts[0] always exists.
        string[] parts = pLine.Split(' ', 3, StringSplitOptions.RemoveEmptyEntries);
        string arg = parts.Length > 1 ? parts[1] : "";
        switch (parts[0])
        {
            case "click":
            case "drag":
            case "type":
                GameObject target = FindActive(arg);
                if (target == null)
                {
                    return "No active object named " + arg;
                }
                // A drag without DX moves by 0, and a type without TEXT sets an empty text.
                if (parts[0] == "click") Click(target);
                else if (parts[0] == "drag") Drag(target, parts.Length > 2 ? float.Parse(parts[2]) : 0f);
                else Type(target, parts.Length > 2 ? parts[2] : "");
                break;
            case "key":
                if (arg != "escape") return "Unknown key " + arg;
                StubEngine.PressKey(KeyCode.Escape);
                break;
            // wait and show return before the trailing frame; wait has already stepped its own
            // frames.
            case "wait":
                Wait(float.Parse(arg));
                return null;
            case "background":
                StubEngine.SendApplicationPause(arg == "on");
                break;
            case "network":
                bool online = arg == "on";
                // Going offline also makes ads unavailable, and going online makes them available
                // again.
                Application.internetReachability = online ? NetworkReachability.ReachableViaLocalAreaNetwork : NetworkReachability.NotReachable;
                Tapdaq.AdManager.StubAdsAvailable = online;
                break;
            case "show":
                Console.Write(Show());
                return null;
            default:
                return "Unknown command " + parts[0];
        }
        StubEngine.Step(FrameTime);
        return null;
    }

    /// <summary>
    /// The top open layer of canvases: a popup covers the screens below it.
    /// </summary>
    static int TopLayer()
    {
        // This returns int.MinValue when no canvas is enabled, and then nothing counts as shown.
        int top = int.MinValue;
        foreach (Canvas canvas in Object.FindObjectsOfType<Canvas>())
        {
            if (canvas.enabled) top = Math.Max(top, canvas.sortingOrder);
        }
        return top;
    }

    /// <summary>
    /// The active object so named on a shown canvas of the top layer.
    /// </summary>
    public static GameObject FindActive(string pName)
    {
        int top = TopLayer();
        foreach (Transform t in Object.FindObjectsOfType<Transform>())
        {
            // The nearest canvas owns the object, so an object under a nested canvas belongs to
            // that inner canvas's layer.
            Canvas canvas = t.GetComponentInParent<Canvas>();
            if (t.name == pName && canvas != null && canvas.enabled && canvas.sortingOrder == top)
            {
                // When names repeat, the first match in FindObjectsOfType order wins.
                return t.gameObject;
            }
        }
        return null;
    }

    public static void Click(GameObject pTarget)
    {
        // Pointer down and pointer up reach their handlers even on a disabled button. Only onClick
        // needs the button to be interactable.
        foreach (IPointerDownHandler handler in pTarget.GetComponents<IPointerDownHandler>())
        {
            handler.OnPointerDown(new PointerEventData());
        }
        foreach (IPointerUpHandler handler in pTarget.GetComponents<IPointerUpHandler>())
        {
            handler.OnPointerUp(new PointerEventData());
        }
        Button button = pTarget.GetComponent<Button>();
        if (button != null && button.interactable)
        {
            button.onClick.Invoke();
        }
    }

    public static void Drag(GameObject pTarget, float pDeltaX)
    {
        // The same horizontal-only delta goes to OnDrag and then to OnEndDrag, as a one-step drag.
        PointerEventData data = new PointerEventData();
        data.delta = new Vector2(pDeltaX, 0f);
        foreach (IDragHandler handler in pTarget.GetComponents<IDragHandler>()) handler.OnDrag(data);
        foreach (IEndDragHandler handler in pTarget.GetComponents<IEndDragHandler>()) handler.OnEndDrag(data);
    }

    public static void Type(GameObject pTarget, string pText)
    {
        InputField field = pTarget.GetComponent<InputField>();
        // The text is set before onEndEdit, so listeners that read field.text see the new value.
        field.text = pText;
        field.onEndEdit.Invoke(pText);
    }

    /// <summary>
    /// What is on screen: the shown canvases of the top layer with their active buttons, texts,
    /// fields and images with a sprite, the covered ones by name, and what the shown pukks wear.
    /// </summary>
    public static string Show()
    {
        System.Text.StringBuilder result = new System.Text.StringBuilder();
        int top = TopLayer();
        foreach (Canvas canvas in Object.FindObjectsOfType<Canvas>())
        {
            if (!canvas.enabled) continue;
            // Canvases below the top layer are listed by name only.
            if (canvas.sortingOrder < top)
            {
                result.AppendLine("[" + canvas.name + "] (covered)");
                continue;
            }
            System.Text.StringBuilder lines = new System.Text.StringBuilder();
            foreach (Transform t in canvas.GetComponentsInChildren<Transform>())
            {
                // Children of a nested canvas are skipped here and listed under their own canvas.
                if (t.GetComponentInParent<Canvas>() != canvas) continue;
                Button button = t.GetComponent<Button>();
                Text text = t.GetComponent<Text>();
                InputField field = t.GetComponent<InputField>();
                if (button != null) lines.AppendLine("  button " + t.name + (button.interactable ? "" : " (disabled)"));
                if (text != null && !string.IsNullOrEmpty(text.text)) lines.AppendLine("  text " + t.name + ": " + text.text);
                if (field != null) lines.AppendLine("  field " + t.name + ": " + field.text);
                Image image = t.GetComponent<Image>();
                if (image != null && image.sprite != null) lines.AppendLine("  image " + t.name + ": " + image.sprite.name);
            }
            // A canvas with nothing to list is left out entirely.
            if (lines.Length > 0) result.Append("[" + canvas.name + "]\n" + lines);
        }
        foreach (PukkVisual visual in Object.FindObjectsOfType<PukkVisual>())
        {
            // "(Clone)" is stripped, so an instantiated item shows its asset's name.
            result.AppendLine(visual.name + " wears: " + string.Join(", ",
                Array.ConvertAll(visual.GetComponentsInChildren<CharacterCustomizationItem>(), pItem => pItem.name.Replace("(Clone)", ""))));
        }
        return result.ToString();
    }
}
