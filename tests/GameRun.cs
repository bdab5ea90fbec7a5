// Test helper: starts a fresh run of the game in this process, as a new start of the program would:
// the engine stand-in emptied, the game's managers, models, singletons and event listeners dropped,
// its static flags, numbers and tables as at load, PlayerPrefs read again from a data folder.
// Also shared by the tests: the progress the next run reads, a UI tap, what is logged, whether a panel is up.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using UnityEngine;
using Xunit;

static class GameRun
{
    static Dictionary<FieldInfo, object> atLoad;
    const string DataDir = "<data folder>";

    public static string NewDataDir()
    {
        string dir = Path.Combine(Path.GetTempPath(), "farm-tests", Path.GetRandomFileName());
        Directory.CreateDirectory(dir);
        return dir;
    }

    // A new run over `dir` (a new data folder when null); returns the folder.
    public static string Restart(string dir = null)
    {
        dir = dir ?? NewDataDir();
        EngineHost.Reset();
        EngineHost.PersistentDataPath = NewDataDir();   // PlayerPrefs reads its file again below
        EngineHost.PersistentDataPath = dir;
        bool first = atLoad == null;
        atLoad ??= new Dictionary<FieldInfo, object>();
        HashSet<Type> types = new HashSet<Type>();
        foreach (Type type in typeof(Mgr).Assembly.GetTypes())   // with singleton bases such as MonoSingleton<T>
            for (Type b = type; b != null && b.Assembly == type.Assembly; b = b.BaseType)
                if (!b.ContainsGenericParameters) types.Add(b);
        foreach (Type t in types)
        {
            foreach (FieldInfo f in t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
            {
                if (f.IsLiteral || f.IsInitOnly || f.FieldType.IsArray || f.FieldType == typeof(object)) continue;
                if (f.FieldType.IsValueType || f.FieldType == typeof(string) || typeof(IList).IsAssignableFrom(f.FieldType))
                {
                    // a path into the data folder, as a type's initializer makes it, points into this run's folder
                    if (first) atLoad[f] = f.GetValue(null) is string path ? path.Replace(dir, DataDir) : Copy(f.GetValue(null));
                    else f.SetValue(null, atLoad[f] is string path ? path.Replace(DataDir, dir) : Copy(atLoad[f]));
                    continue;
                }
                if (f.GetValue(null) is IDictionary runtimeState) runtimeState.Clear();
                else f.SetValue(null, null);
            }
        }
        return dir;
    }

    // a list copied with the lists inside it, so the game's changes to a table stay in one run
    static object Copy(object value)
    {
        if (!(value is IList list)) return value;
        IList copy = (IList)Activator.CreateInstance(list.GetType());
        foreach (object item in list) copy.Add(Copy(item));
        return copy;
    }

    // Mgr.inst.Init driven by frames, as S0 starts it; true once its callback ran.
    public static bool StartManagers(int maxFrames = 600)
    {
        bool done = false;
        Mgr.inst.Init(() => done = true);
        for (int i = 0; i < maxFrames && !done; i++) EngineHost.Step(1f / 60);
        return done;
    }

    // The data the game reads once the managers are up (ClassThatShowPopup.OnRemoteConfigSuccess).
    public static void LoadData()
    {
        DicStatic.Init();
        DataStatic.Init();
    }

    // The game started as the host program starts it: S0 in the boot scene, frames until the main
    // panel shows; false when it does not within maxFrames.
    public static bool Boot(int maxFrames = 3600)
    {
        EngineHost.SetScreen(720, 1280);
        EngineHost.SceneBuilder = Scenes.Build;
        Scenes.Boot();
        for (int i = 0; i < maxFrames; i++)
        {
            if (Scenes.MainPanelShown()) return true;
            EngineHost.Step(1f / 60);
        }
        return false;
    }

    // A fresh run whose player `progress` sets up, saved and started again over its data folder up to
    // the main panel in its level scene; returns the folder.
    public static string BootSaved(Action<PlayerModel> progress)
    {
        string dir = Restart();
        Assert.True(StartManagers());
        LoadData();
        progress(DataStatic.player);
        DataStatic.player.Save();
        Restart(dir);
        Assert.True(Boot());
        return dir;
    }

    // BootSaved, then 1.5 s for the ad service, which comes up 1 s after the managers; returns the folder.
    public static string BootWith(Action<PlayerModel> progress)
    {
        string dir = BootSaved(progress);
        EngineHost.Run(90);
        return dir;
    }

    // The player's progress as the next run reads it after the game saves on losing focus.
    public static PlayerModel Saved(string dir)
    {
        EngineHost.RaiseApplicationFocus(false);
        Restart(dir);
        Assert.True(StartManagers());
        LoadData();
        return DataStatic.player;
    }

    // A tap on a UI object (its path under the scene, or the object), then one frame.
    public static void Tap(object target)
    {
        Assert.True(target is string path ? EngineHost.TapUI(path) : EngineHost.TapUI((GameObject)target), "tap " + target);
        EngineHost.Step(1f / 60);
    }

    // What the stand-ins and the game log (Debug.Log) while act runs.
    public static string Log(Action act)
    {
        TextWriter console = Console.Out;
        var log = new StringWriter();
        Console.SetOut(log);
        try { act(); }
        finally { Console.SetOut(console); }
        return log.ToString();
    }

    public static bool Shown<T>() where T : PririTo.UIObject, new() => Mgr.uiMgr.Get<T>() != null;
}
