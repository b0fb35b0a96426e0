using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Starts the game as the host does: one object with Main, the frame loop, clicks, drags and contacts.
/// </summary>
public static class Play
{
    public static string NewSaveFolder()
    {
        string folder = Path.Combine(Path.GetTempPath(), "tappydart-" + Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(folder);
        return folder;
    }

    public static void Start(string saveFolder = null)
    {
        Engine.Reset();
        Environment.SetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH", saveFolder ?? NewSaveFolder());
        UnityEngine.Random.InitState(7);
        new GameObject("Main").AddComponent<Main>();
        Engine.Run(3);
    }

    public static GameObject Find(string path) { return GameObject.Find("GameRoot/" + path); }

    public static void Click(string path) { Engine.Click(Find(path)); }

    public static bool Shown(string panel) { return Find("UIRoot/center/" + panel) != null; }

    public static SaveJson Save { get { return Manager.Get<ConfigManager>().Get<UserConfig>().GetData(); } }
}
