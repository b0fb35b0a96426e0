/*
 * Test helpers that boot the game the way the host does and then drive it like a player. Start
 * builds a fresh scene with a seeded random and its own save folder, then runs a short burst of
 * frames. The other helpers find UI by path under GameRoot/UIRoot, click it, send contacts from
 * the current dart and read state through Manager lookups. They all share static state: Folder,
 * the engine's scene and the console writer. That is why the assembly attribute makes the tests
 * run one at a time.
 */
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Plays the game as the host does: one object with Main, the frame loop, clicks, drags and contacts.
/// </summary>
public static class Play
{
    public static string Folder;

    public static void Start(string saveFolder = null)
    {
        Engine.Reset();
        // Unless a folder is given, each start gets a new temp folder with a random suffix, so one
        // test's save never reaches another.
        Folder = saveFolder ?? Path.Combine(Path.GetTempPath(), "tappydart-" + Guid.NewGuid().ToString("N"));
        // Set before Main is created, so the value is already in place when its startup runs.
        Environment.SetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH", Folder);
        // A fixed seed of 7 makes random choices repeat from run to run.
        UnityEngine.Random.InitState(7);
        new GameObject("Main").AddComponent<Main>();
        Engine.Run(0.1f);
    }

    /// <summary>A new save at this level index with this weapon, started again.</summary>
    public static void StartAt(int levelIndex, int weapon = 0)
    {
        Start();
        Save.levelIndex = levelIndex;
        Save.usingWeapon = weapon;
        // The second start reuses Folder instead of a new temp folder, so it begins from the save
        // just edited.
        Start(Folder);
    }

    /// <summary>The lobby's Start button.</summary>
    public static void Begin()
    {
        Click("center/LobbyPanel/Start");
        Engine.Run(0.1f);
    }

    public static void Throw()
    {
        Click("center/IngamePanel/ThrowButton");
        Engine.Run(0.1f);
    }

    public static GameObject Ui(string path) { return GameObject.Find("GameRoot/UIRoot/" + path); }

    public static void Click(string path) { Engine.Click(Ui(path)); }

    public static string Text(string path) { return Ui(path).GetComponent<Text>().text; }

    public static IDart Dart { get { return Manager.Get<Game>().dart; } }

    /// <summary>
    /// The dart is read from Game on each call.
    /// </summary>
    public static void Hit(GameObject target) { Engine.Touch(Dart.gameObject, target); }

    public static void Hit(string name) { Hit(GameObject.Find(name)); }

    public static SaveJson Save { get { return Manager.Get<ConfigManager>().Get<UserConfig>().GetData(); } }

    public static GoodsManager Goods { get { return Manager.Get<GoodsManager>(); } }

    public static List<object> Record(GameEvent evt)
    {
        List<object> seen = new List<object>();
        // The listener is never removed, so the list keeps growing as later events fire.
        Manager.Get<EventSystem>().AddListener(evt, (e, data) => seen.Add(data));
        return seen;
    }

    public static string Console(Action action)
    {
        TextWriter was = System.Console.Out;
        StringWriter output = new StringWriter();
        System.Console.SetOut(output);
        // The finally block puts the old writer back even when the action throws.
        try { action(); }
        finally { System.Console.SetOut(was); }
        return output.ToString();
    }
}
