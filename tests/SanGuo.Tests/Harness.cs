using System;
using System.Collections.Generic;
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
        get { return s_Server ?? (s_Server = StandInServer.Start(0, 0, 0)); }
    }

    /// <summary>
    /// Exceptions of the first table load, done once before any test's scene: the managers keep
    /// their tables for the process, as in the game, so a later game scene loads them again.
    /// </summary>
    public static readonly List<Exception> TableLoadErrors = new List<Exception>();
    static bool s_TablesLoaded;

    /// <summary>A fresh engine and data folder, with the login singletons the scene fills renewed.</summary>
    public static string Fresh()
    {
        if (!s_TablesLoaded)
        {
            s_TablesLoaded = true;
            EngineHost.Reset();
            new GameObject("CTableManage").AddComponent<CTableManage>();
            for (int i = 0; i < 10; i++) EngineHost.Step(PlayerHost.FrameTime);
            TableLoadErrors.AddRange(EngineHost.Exceptions);
        }
        EngineHost.Reset();
        string data = Path.Combine(Path.GetTempPath(), "sanguo-test-" + Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(data);
        EnginePaths.PersistentDataPath = data;
        MessageMgr.sMessageMgr = new MessageMgr();
        // A fight request's three-second guard that a destroyed scene never got to clear.
        typeof(TaskManager).GetField("m_bIsSecondAttack", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(TaskManager.GetInst(), false);
        // Event handlers of the previous test's destroyed objects go with the old event centre.
        typeof(MsgEventCenter).GetField("ins", BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, new MsgEventCenter());
        typeof(FightSimulator).GetField("instance", BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, null);
        // The fight's handlers sit in the fight steps' static events; the next battle (BattleManager) adds them again.
        typeof(BattleManager).GetField("instance", BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, null);
        foreach (Type t in typeof(ComponentBase).Assembly.GetTypes())
            if (typeof(ComponentBase).IsAssignableFrom(t))
                foreach (FieldInfo f in t.GetFields(BindingFlags.Static | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (typeof(Delegate).IsAssignableFrom(f.FieldType)) f.SetValue(null, null);
        // The new-hand lead and the notice that continues it keep their state for the game's process: a test starts afresh.
        typeof(NewhandLeadManager).GetField("instance", BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, null);
        typeof(LoginServer).GetField("sLoginServer", BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, new LoginServer());
        // A new run's notices, already seen: the game scene opens on the home page (notice tests show them).
        typeof(NoticeManager).GetField("instance", BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, null);
        // The server time's listener (made when first asked) registers with the new event centre.
        typeof(SanGuo.Common.TimeManager).GetField("mInstans", BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, null);
        NoticeManager.GetInstance().IsFirstShowNoticePanel = false;
        // Mail, chat and friends are kept for the game's process: a test's player starts with none.
        const BindingFlags statics = BindingFlags.Static | BindingFlags.NonPublic;
        typeof(MailManager).GetField("mm", statics).SetValue(null, new MailManager());
        typeof(MailManager).GetField("Evn_MailList", statics).SetValue(null, null);
        typeof(ChatManager).GetField("_instance", statics).SetValue(null, Activator.CreateInstance(typeof(ChatManager), true));
        typeof(ChatTargetInfoWindow).GetField("instance", statics).SetValue(null, null);
        typeof(Assets.Script.Friend.FriendMgr).GetField("instance", statics).SetValue(null, new Assets.Script.Friend.FriendMgr());
        // The boss lists of the previous test's screen are gone with it.
        BossInvadeManager.GetInstance().onFindPage = null;
        SanGuoC_.loginConfig = new SanGuoLoginConfig();
        SanGuoLogin.UserID = -1;
        SanGuoLogin.UserName = SanGuoLogin.Key = SanGuoLogin.IPAddress = string.Empty;
        PlayerHost.Install();
        // Each login scene, however it is loaded, points the login server at the stand-in.
        EngineHost.LevelBuilder = name =>
        {
            PlayerHost.BuildLevel(name);
            if (name == "Level_0") LoginServer.getInstance().Port = Server.Login.Port;
        };
        return data;
    }

    /// <summary>Loads a level as Application.LoadLevel does.</summary>
    public static void Load(string level)
    {
        Application.LoadLevel(level);
        EngineHost.Step(0f);
    }

    /// <summary>A fresh engine with the login scene loaded and run a moment, until the login server is connected (the scene
    /// drops what is sent to it before); returns the data folder.</summary>
    public static string LoginScene()
    {
        string data = Fresh();
        Load("Level_0");
        RunUntil(() => false, 0.1f);
        RunUntil(() => LoginServer.getInstance().GetNet().IsConnected);
        return data;
    }

    /// <summary>The login scene with the first listed server chosen and connected, as the player does it.</summary>
    public static void LoginSceneWithServer()
    {
        LoginScene();
        PlayerHost.Click("LoginUI/mLoginPart/mLoginPanel/Area/mInputCtrl_Area");
        Xunit.Assert.True(RunUntil(() => GameObject.Find("UIGrid/Login_ServerInfo0") != null));
        PlayerHost.Click("UIGrid/Login_ServerInfo0");
        Xunit.Assert.True(RunUntil(() => UIPopupLogin.GetActiveInst().GetPeer().PeerState == ExitGames.Client.Photon.PeerStateValue.Connected));
    }

    /// <summary>A player who made his role before and whose new-hand lead is done, as the server stand-in holds him.</summary>
    public static PlayerState Returning(string name, string nick)
    {
        Account a = Server.Accounts.Register(name, "secret1");
        PlayerState p = Server.Rules.Players.Get(a);
        p.Nick = nick;
        p.Country = 3;
        p.Icon = 2;
        p.LeadStep = 100000;
        a.IsNewUser = false;
        return p;
    }

    /// <summary>The returning player logs in from the login scene and enters the game scene, onto the home page.</summary>
    public static void EnterGame(string name)
    {
        LoginSceneWithServer();
        // Entering ends with the new-hand lead's answer (UIMsg_NewHandOk), after the pushes of entering.
        bool entered = false;
        MsgEventCenter.GetIns().RegisterEvent(MsgEvent.UIMsg_NewHandOk, param => entered = true);
        LogIn(name, "secret1");
        Xunit.Assert.True(RunUntil(() => entered, 20f));
        Xunit.Assert.Equal(SanGuo.Common.GameUIType.HomePage, UIManager.GetIns().CurShowUI);
    }

    /// <summary>Fills in the login scene's register form and sends it.</summary>
    public static void Register(string name, string password)
    {
        PlayerHost.Click("LoginUI/mLoginPart/mLoginPanel/mInputCtrl_UserName_First");
        PlayerHost.Click("LoginUI/m_ComplateLoginUI/m_btnReg");
        PlayerHost.Type("LoginUI/mRegPart/mLbUserName", name);
        PlayerHost.Type("LoginUI/mRegPart/mLbPassword", password);
        PlayerHost.Type("LoginUI/mRegPart/m_labelPasswordTwo", password);
        PlayerHost.Click("LoginUI/mRegPart/mBtnRegAndBinding");
    }

    /// <summary>Fills in the login scene's login form and sends it.</summary>
    public static void LogIn(string name, string password)
    {
        PlayerHost.Click("LoginUI/mLoginPart/mLoginPanel/mInputCtrl_UserName_First");
        PlayerHost.Type("LoginUI/m_ComplateLoginUI/mInputCtrl_UserName", name);
        PlayerHost.Type("LoginUI/m_ComplateLoginUI/mInputCtrl_PassWord", password);
        PlayerHost.Click("LoginUI/m_ComplateLoginUI/m_btnLogin");
    }

    /// <summary>Runs frames until the condition holds, or until that many real seconds have passed.</summary>
    public static bool RunUntil(Func<bool> condition, float seconds = 5f)
    {
        System.Diagnostics.Stopwatch clock = System.Diagnostics.Stopwatch.StartNew();
        while (clock.Elapsed.TotalSeconds < seconds)
        {
            if (condition()) return true;
            EngineHost.Step(PlayerHost.FrameTime);
            System.Threading.Thread.Sleep(1);
        }
        return condition();
    }

    /// <summary>Whether an error dialog with that text is on screen.</summary>
    public static bool ErrorShown(string text)
    {
        GameObject manager = GameObject.Find("UIPopupErrorManager");
        foreach (Transform dialog in manager.transform)
            if (dialog.name.StartsWith("inObject_Error_") && dialog.gameObject.activeInHierarchy && dialog.Find("mLblContent").GetComponent<UILabel>().text == text) return true;
        return false;
    }

    public static string Label(string path) { return GameObject.Find(path).GetComponent<UILabel>().text; }
}
