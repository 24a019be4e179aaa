using System;
using System.IO;
using System.Reflection;
using Player;
using Server;
using UnityEngine;

/// <summary>Starts levels as the host does, against one in-process server stand-in on free ports.</summary>
static class Harness
{
    static StandInServer s_Server;

    public static StandInServer Server
    {
        get { return s_Server ?? (s_Server = StandInServer.Start(0, 0)); }
    }

    /// <summary>A fresh engine and data folder, with the login singletons the scene fills renewed.</summary>
    public static string Fresh()
    {
        EngineHost.Reset();
        string data = Path.Combine(Path.GetTempPath(), "sanguo-test-" + Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(data);
        EnginePaths.PersistentDataPath = data;
        MessageMgr.sMessageMgr = new MessageMgr();
        typeof(LoginServer).GetField("sLoginServer", BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, new LoginServer());
        SanGuoC_.loginConfig = new SanGuoLoginConfig();
        PlayerHost.Install();
        return data;
    }

    /// <summary>Loads a level as Application.LoadLevel does, pointing the login server at the stand-in.</summary>
    public static void Load(string level)
    {
        Application.LoadLevel(level);
        EngineHost.Step(0f);
        LoginServer.getInstance().Port = Server.Login.Port;
    }

    /// <summary>Runs frames until the condition holds (or the time is up); returns whether it held.</summary>
    public static bool RunUntil(Func<bool> condition, float seconds = 5f)
    {
        for (float t = 0f; t < seconds; t += PlayerHost.FrameTime)
        {
            if (condition()) return true;
            EngineHost.Step(PlayerHost.FrameTime);
            System.Threading.Thread.Sleep(2);
        }
        return condition();
    }

    public static string Label(string path) { return GameObject.Find(path).GetComponent<UILabel>().text; }
}
