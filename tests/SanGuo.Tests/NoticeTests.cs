using System.IO;
using Player;
using SanGuo.Common;
using UnityEngine;
using Xunit;

public class NoticeTests
{
    const string Notices = "UIManager/m_gbAllUIParent/Notice(Clone)/";

    /// <summary>A new run: the player logs in and the notices show over the home page on entering.</summary>
    static void EnterOntoTheNotices(string name)
    {
        Harness.LoginSceneWithServer();
        NoticeManager.GetInstance().IsFirstShowNoticePanel = true;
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
        EnterOntoTheNotices("caopi241");
        Assert.True(Harness.RunUntil(() => GameObject.Find(Notices + "mDraggablePanel/gridObj/NoticeItem(Clone)") != null));
        Assert.Equal("Welcome", Notice(0).Find("m_LabelTitle").GetComponent<UILabel>().text);
        Assert.Equal("Gift=100 gold", Notice(0).Find("m_LabelTitle1").GetComponent<UILabel>().text);
        Assert.Equal("2014-01-02", Notice(1).Find("m_LabelTime").GetComponent<UILabel>().text);
        Assert.Equal("New heroes have arrived: see them in the handbook.", Notice(1).Find("m_LabelContent").GetComponent<UILabel>().text);
        Assert.Contains("<title>Update</title>", File.ReadAllText(Path.Combine(EnginePaths.PersistentDataPath, "Notice.xml")));

        PlayerHost.Click(Notices + "m_BtnEnterGame");
        Assert.Equal(GameUIType.HomePage, UIManager.GetIns().CurShowUI);
        Assert.Null(GameObject.Find(Notices));
    }

    [Fact]
    public void AGmBroadcastRewritesTheNoticesThatTheNextEnteringShows()
    {
        Harness.Returning("caozhi241", "Zijian");
        Harness.EnterGame("caozhi241");
        GmTests.OpenTheGmPanel();
        PlayerHost.Type("SuperGMUI(Clone)/scrInputGM", "broadcast Luoyang_fair");
        PlayerHost.Click("SuperGMUI(Clone)/btnGMSubmit");
        Assert.True(Harness.RunUntil(() => NoticeManager.GetInstance().GetNoticeInfo().Exists(n => n.title == "luoyang_fair")));
        Assert.Contains("<content>luoyang_fair</content>", File.ReadAllText(Path.Combine(EnginePaths.PersistentDataPath, "Notice.xml")));

        Harness.Returning("caochong241", "Cangshu");
        EnterOntoTheNotices("caochong241");
        Assert.True(Harness.RunUntil(() => GameObject.Find(Notices + "mDraggablePanel/gridObj").transform.childCount == 3));
        Assert.Equal("luoyang_fair", Notice(2).Find("m_LabelContent").GetComponent<UILabel>().text);
        Assert.False(Notice(2).Find("m_GObjBtn").gameObject.activeSelf);

        // A notice's button shows the screen it names.
        PlayerHost.Click(Notices + "mDraggablePanel/gridObj/NoticeItem(Clone)/m_GObjBtn");
        Assert.Equal(GameUIType.Strategy, UIManager.GetIns().CurShowUI);
    }
}
