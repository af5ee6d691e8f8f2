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
        string remoteFile = null;
        string dataDir = "save";
        for (int i = 0; i + 1 < pArgs.Length; i += 2)
        {
            switch (pArgs[i])
            {
                case "--remote": remoteFile = pArgs[i + 1]; break;
                case "--platform": Application.platform = (RuntimePlatform)Enum.Parse(typeof(RuntimePlatform), pArgs[i + 1], true); break;
                case "--data": dataDir = pArgs[i + 1]; break;
                default: Console.Error.WriteLine("Unknown option " + pArgs[i]); return 2;
            }
        }
        Directory.CreateDirectory(dataDir);
        Application.persistentDataPath = Path.GetFullPath(dataDir);
        Start(remoteFile != null ? File.ReadAllText(remoteFile) : null);
        Console.WriteLine("Ready. Commands: click NAME, drag NAME DX, type NAME TEXT, key escape, wait SECONDS, background on|off, network off|on, show, quit");
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            line = line.Trim();
            if (line.Length == 0 || line.StartsWith("#"))
            {
                continue;
            }
            Console.WriteLine("> " + line);
            if (line == "quit")
            {
                break;
            }
            string error = Run(line);
            if (error != null)
            {
                Console.WriteLine(error);
            }
        }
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
        StubEngine.Step(FrameTime);
        if (pRemoteJson != null)
        {
            RemoteSettings.LoadJson(pRemoteJson);
        }
        Wait(1f);
    }

    public static void Wait(float pSeconds)
    {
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
                if (parts[0] == "click") Click(target);
                else if (parts[0] == "drag") Drag(target, parts.Length > 2 ? float.Parse(parts[2]) : 0f);
                else Type(target, parts.Length > 2 ? parts[2] : "");
                break;
            case "key":
                if (arg != "escape") return "Unknown key " + arg;
                StubEngine.PressKey(KeyCode.Escape);
                break;
            case "wait":
                Wait(float.Parse(arg));
                return null;
            case "background":
                StubEngine.SendApplicationPause(arg == "on");
                break;
            case "network":
                bool online = arg == "on";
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
    /// The active object so named that is on screen: not under a hidden canvas.
    /// </summary>
    public static GameObject FindActive(string pName)
    {
        foreach (Transform t in Object.FindObjectsOfType<Transform>())
        {
            Canvas canvas = t.GetComponentInParent<Canvas>();
            if (t.name == pName && (canvas == null || canvas.enabled))
            {
                return t.gameObject;
            }
        }
        return null;
    }

    public static void Click(GameObject pTarget)
    {
        foreach (IPointerDownHandler handler in pTarget.GetComponents<IPointerDownHandler>())
        {
            handler.OnPointerDown(new PointerEventData());
        }
        Button button = pTarget.GetComponent<Button>();
        if (button != null && button.interactable)
        {
            button.onClick.Invoke();
        }
    }

    public static void Drag(GameObject pTarget, float pDeltaX)
    {
        PointerEventData data = new PointerEventData();
        data.delta = new Vector2(pDeltaX, 0f);
        foreach (IDragHandler handler in pTarget.GetComponents<IDragHandler>()) handler.OnDrag(data);
        foreach (IEndDragHandler handler in pTarget.GetComponents<IEndDragHandler>()) handler.OnEndDrag(data);
    }

    public static void Type(GameObject pTarget, string pText)
    {
        InputField field = pTarget.GetComponent<InputField>();
        field.text = pText;
        field.onEndEdit.Invoke(pText);
    }

    /// <summary>
    /// What is on screen: the enabled canvases with their active buttons and texts.
    /// </summary>
    public static string Show()
    {
        System.Text.StringBuilder result = new System.Text.StringBuilder();
        foreach (Canvas canvas in Object.FindObjectsOfType<Canvas>())
        {
            if (!canvas.enabled || !canvas.gameObject.activeInHierarchy) continue;
            result.AppendLine("[" + canvas.name + "]");
            foreach (Transform t in canvas.GetComponentsInChildren<Transform>())
            {
                if (t.GetComponentInParent<Canvas>() != canvas) continue;
                Button button = t.GetComponent<Button>();
                Text text = t.GetComponent<Text>();
                if (button != null) result.AppendLine("  button " + t.name + (button.interactable ? "" : " (disabled)"));
                if (text != null && !string.IsNullOrEmpty(text.text)) result.AppendLine("  text " + t.name + ": " + text.text);
            }
        }
        return result.ToString();
    }
}
