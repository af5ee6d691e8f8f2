using System;
using System.IO;
using System.Reflection;
using UnityEngine;
using Xunit;
using Random = UnityEngine.Random;
using Object = UnityEngine.Object;

/// <summary>
/// Starts the game as the host does and drives it with the host's typed commands.
/// </summary>
public abstract class HostSession
{
    protected HostSession()
    {
        Reset();
        Random.InitState(7);
    }

    /// <summary>
    /// A new world; the store's static controller of an earlier run goes too, as in a new process.
    /// </summary>
    public static void Reset()
    {
        StubEngine.ResetWorld();
        foreach (string field in new[] { "m_StoreController", "m_StoreExtensionProvider" })
        {
            typeof(PukkIAP).GetField(field, BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
        }
    }

    protected static void Launch(string pRemoteJson = null)
    {
        Program.Start(pRemoteJson);
    }

    /// <summary>
    /// Keeps PlayerPrefs in a new folder, as the host's --data does, so a relaunch finds them.
    /// </summary>
    protected static void UseNewDataDir()
    {
        string dir = Path.Combine(Path.GetTempPath(), "game-test-" + Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(dir);
        Application.persistentDataPath = dir;
    }

    /// <summary>
    /// Quits and starts the game again over the same data folder.
    /// </summary>
    protected static void Relaunch(string pRemoteJson = null)
    {
        string dir = Application.persistentDataPath;
        PlayerPrefs.Save();
        Reset();
        Application.persistentDataPath = dir;
        Launch(pRemoteJson);
    }

    protected static void Do(params string[] pLines)
    {
        foreach (string line in pLines)
        {
            Assert.Null(Program.Run(line));
        }
    }

    protected static string Screen { get { return Program.Show(); } }

    protected static GameData Data { get { return Object.FindObjectOfType<ApplicationStateManager>().GameData; } }
}
