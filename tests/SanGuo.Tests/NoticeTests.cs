using System.IO;
using Assets.Script.Item;
using Player;
using SanGuo.Common;
using UnityEngine;
using Xunit;

public class NoticeTests
{
    const string Views = "UIManager/m_gbAllUIParent/";
    const string Notices = Views + "Notice(Clone)/";

    /// <summary>Leaves the game from the system screen (Menu, Btn_System, btnHome) for the login scene, connected again to
    /// the game server and to the login server, which drops a message sent before its connection is made.</summary>
    internal static void Leave()
    {
        PlayerHost.Click("UIManager/m_gbMainBtnBar/Btn_Menu");
        PlayerHost.Click(Views + "Menu(Clone)/m_Table/Btn_System");
        PlayerHost.Click(Views + "System(Clone)/btnHome");
        Assert.True(Harness.RunUntil(() => GameObject.Find("LoginUI/mLoginPart") != null && UIPopupLogin.GetActiveInst().GetPeer() != null
            && UIPopupLogin.GetActiveInst().GetPeer().PeerState == ExitGames.Client.Photon.PeerStateValue.Connected
            && LoginServer.getInstance().GetNet().IsConnected));
    }

    /// <summary>The player left the game and logs in again: the notices show over the home page, as on a run's first entering.</summary>
    static void LeaveAndEnterOntoTheNotices(string name)
    {
        Leave();
        Harness.LogIn(name, "secret1");
        Assert.True(Harness.RunUntil(() => Application.loadedLevelName == "Level_1", 20f));
        Assert.True(Harness.RunUntil(() => UIManager.GetIns() != null && UIManager.GetIns().CurShowUI == GameUIType.Notice));
    }

    static Transform Notice(int index)
    {
        return GameObject.Find(Notices + "mDraggablePanel/gridObj").transform.GetChild(index);
    }

    [Fact]
    public void TheServersNoticesShowOnEnteringAndCloseForTheHomePage()
    {
        Harness.Returning("caopi241", "Zihuan");
        Harness.EnterGame("caopi241");
        LeaveAndEnterOntoTheNotices("caopi241");
        Assert.True(Harness.RunUntil(() => GameObject.Find(Notices + "mDraggablePanel/gridObj/NoticeItem(Clone)") != null));
        Assert.Equal("Welcome", Notice(0).Find("m_LabelTitle").GetComponent<UILabel>().text);
        Assert.Equal("Gift=100 gold", Notice(0).Find("m_LabelTitle1").GetComponent<UILabel>().text);
        Assert.Equal("2014-01-02", Notice(1).Find("m_LabelTime").GetComponent<UILabel>().text);
        Assert.Equal("New heroes have arrived: see them in the handbook.", Notice(1).Find("m_LabelContent").GetComponent<UILabel>().text);
        Assert.Contains("<title>Update</title>", File.ReadAllText(Path.Combine(EnginePaths.PersistentDataPath, "Notice.xml")));

        PlayerHost.Click(Notices + "m_BtnEnterGame");
        Assert.Equal(GameUIType.HomePage, UIManager.GetIns().CurShowUI);
        Assert.Null(GameObject.Find(Notices));
        // The login scene left behind no scene loader of its own.
        Assert.Single(Object.FindObjectsOfType<SceneLoader>());
    }

    [Fact]
    public void AGmBroadcastRewritesTheNoticesThatTheNextEnteringShows()
    {
        Server.PlayerState zijian = Harness.Returning("caozhi241", "Zijian");
        zijian.Items[20400011] = 1;
        zijian.TaskStars[1010101] = 3;
        Harness.EnterGame("caozhi241");
        Assert.True(Harness.RunUntil(() => TaskManager.GetInst().GetTaskStarModel(1) != null));
        // The game scene loaded the tables again: the treasure lists its two pieces once.
        Assert.Equal(2, ItemManager.getInstance().GetTreasurePieceInfo(2040001).Count);
        GmTests.OpenTheGmPanel();
        PlayerHost.Type("SuperGMUI(Clone)/scrInputGM", "broadcast Luoyang_fair");
        PlayerHost.Click("SuperGMUI(Clone)/btnGMSubmit");
        Assert.True(Harness.RunUntil(() => NoticeManager.GetInstance().GetNoticeInfo().Exists(n => n.title == "luoyang_fair")));
        Assert.Contains("<content>luoyang_fair</content>", File.ReadAllText(Path.Combine(EnginePaths.PersistentDataPath, "Notice.xml")));
        PlayerHost.Swipe(new Vector2(100, 300), new Vector2(200, 200), new Vector2(300, 400));
        Assert.True(Harness.RunUntil(() => GameObject.Find("UIManager").transform.localScale == Vector3.one));

        Harness.Returning("caochong241", "Cangshu");
        LeaveAndEnterOntoTheNotices("caochong241");
        Assert.True(Harness.RunUntil(() => GameObject.Find(Notices + "mDraggablePanel/gridObj").transform.childCount == 3));
        Assert.Equal("luoyang_fair", Notice(2).Find("m_LabelContent").GetComponent<UILabel>().text);
        Assert.False(Notice(2).Find("m_GObjBtn").gameObject.activeSelf);
        // Nothing of the player who left stays, not his treasure piece nor his level's stars.
        Assert.Equal(0, ItemManager.getInstance().GetItemCount(20400011));
        Assert.Null(TaskManager.GetInst().GetTaskStarModel(1));

        // A notice's button shows the screen it names.
        PlayerHost.Click(Notices + "mDraggablePanel/gridObj/NoticeItem(Clone)/m_GObjBtn");
        Assert.Equal(GameUIType.Strategy, UIManager.GetIns().CurShowUI);
    }
}
