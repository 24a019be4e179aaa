using Player;
using Server;
using UnityEngine;
using Xunit;

public class GmTests
{
    const string Panel = "SuperGMUI(Clone)/";
    const string Info = "UIManager/m_gbMainInfoUI/";

    /// <summary>Once the server has opened the GM tools, the GM gesture: a stroke right and down, then up and to the right of its start, within a second.</summary>
    internal static void OpenTheGmPanel()
    {
        Assert.True(Harness.RunUntil(() => SuperGMManager.Instance.IsOpen(SuperGMManager.OpenType.TypeGM)));
        PlayerHost.Swipe(new Vector2(100, 300), new Vector2(200, 200), new Vector2(300, 400));
        Assert.True(Harness.RunUntil(() => GameObject.Find("SuperGMUI(Clone)") != null));
        // The panel clears its lines a moment after it opens.
        Harness.RunUntil(() => false, 0.2f);
    }

    static void Send(string command)
    {
        PlayerHost.Type(Panel + "scrInputGM", command);
        PlayerHost.Click(Panel + "btnGMSubmit");
    }

    [Fact]
    public void TheGmGestureOpensTheGmPanelWhoseCommandsTheServerAppliesToThePlayer()
    {
        PlayerState p = Harness.Returning("dianwei241", "Ewen");
        Harness.EnterGame("dianwei241");
        OpenTheGmPanel();
        Assert.True(GameObject.Find("UIManager").transform.localScale.x < 1f);

        Send("money 500");
        Assert.True(Harness.RunUntil(() => Harness.Label(Info + "Label_PlayerInfo_Money") == "10500"));
        Send("gold 300");
        Assert.True(Harness.RunUntil(() => Harness.Label(Info + "Label_PlayerInfo_Gold") == "500"));
        // 450 experience: level 2 takes 100, level 3 would take 400 more.
        Send("exp 450");
        Assert.True(Harness.RunUntil(() => Harness.Label(Info + "Label_PlayerInfo_Level") == "2"));
        Assert.Equal(350, p.Exp);
        Send("item 4200001 3");
        Assert.True(Harness.RunUntil(() => p.Items[4200001] == 8));
        Send("card 1430010 1 1");
        Assert.True(Harness.RunUntil(() => p.Cards.Exists(c => c.CardId == 1430010)));

        // The same gesture closes it and gives the screens back.
        PlayerHost.Swipe(new Vector2(100, 300), new Vector2(200, 200), new Vector2(300, 400));
        Assert.True(Harness.RunUntil(() => GameObject.Find("SuperGMUI(Clone)") == null && GameObject.Find("UIManager").transform.localScale == Vector3.one));
    }

    [Fact]
    public void TheSystemScreensGmBarSendsItsCommand()
    {
        Harness.Returning("yuejin241", "Wenqian");
        Harness.EnterGame("yuejin241");
        PlayerHost.Click("UIManager/m_gbMainBtnBar/Btn_Menu");
        PlayerHost.Click("UIManager/m_gbAllUIParent/Menu(Clone)/m_Table/Btn_System");
        PlayerHost.Click("UIManager/m_gbAllUIParent/System(Clone)/btnGM");
        PlayerHost.Type("Anchor/gmPanel/Input", "money 250");
        PlayerHost.Click("Anchor/gmPanel/btnSend");
        Assert.Null(GameObject.Find("Anchor/gmPanel"));
        Assert.True(Harness.RunUntil(() => Harness.Label(Info + "Label_PlayerInfo_Money") == "10250"));
    }

    [Fact]
    public void TheGmPanelSendsNeitherAnUnknownCommandNorEmptyText()
    {
        PlayerState p = Harness.Returning("lidian241", "Mancheng");
        Harness.EnterGame("lidian241");
        OpenTheGmPanel();
        Send("silver 500");
        Send(string.Empty);
        // Empty text only puts the cursor back on the command line.
        Assert.True(Harness.RunUntil(() => GameObject.Find(Panel + "scrInputGM").GetComponent<UIInput>().selected));
        Harness.RunUntil(() => false, 0.5f);
        Assert.Equal(10000, p.Silver);
        Assert.Equal("10000", Harness.Label(Info + "Label_PlayerInfo_Money"));
    }
}
