/*
 * Drives the client through the home screen as a returning player. It checks the info bar and main
 * button bar after entering, and walks the screen history forward and back through Menu, System
 * and the home page. It also switches the background music in the System screen, and watches
 * stamina recovery and a level rise reach the info bar. Each test seeds its own account with
 * Harness.Returning before Harness.EnterGame, and reaches screens by scene paths built from Bar
 * and Views.
 */
using Player;
using SanGuo.Common;
using Server;
using UnityEngine;
using Xunit;

public class HomePageTests
{
    const string Bar = "UIManager/m_gbMainBtnBar/";
    const string Views = "UIManager/m_gbAllUIParent/";

    [Fact]
    public void ReturningPlayerEntersOntoTheHomePageAndTheMainBarOpensScreensAndGoesBack()
    {
        Harness.Returning("guanyu011", "Yunchang");
        Harness.EnterGame("guanyu011");
        UIManager ui = UIManager.GetIns();
        Assert.True(ui.m_gbMainInfoUI.activeInHierarchy && ui.m_gbMainBtnBar.activeInHierarchy);
        Assert.True(Harness.RunUntil(() => Harness.Label("UIManager/m_gbMainInfoUI/Label_PlayerInfo_Name") == "Yunchang"));

        PlayerHost.Click(Bar + "Btn_Menu");
        Assert.Equal(GameUIType.Menu, ui.CurShowUI);
        // GameObject.Find returns only active objects, so null here means the home page is no
        // longer shown once the Menu screen takes over.
        Assert.Null(GameObject.Find(Views + "HomePage(Clone)"));
        PlayerHost.Click(Views + "Menu(Clone)/m_Table/Btn_System");
        Assert.Equal(GameUIType.System, ui.CurShowUI);
        // Each BackToPreUI call steps one screen back through the history: System to Menu, then
        // Menu to the home page.
        ui.BackToPreUI();
        Assert.Equal(GameUIType.Menu, ui.CurShowUI);
        ui.BackToPreUI();
        Assert.Equal(GameUIType.HomePage, ui.CurShowUI);

        // A button whose screen is not built yet stays on the page; the End key goes home.
        PlayerHost.Click(Views + "HomePage(Clone)/Btn_Assistor");
        Assert.Equal(GameUIType.Assistor, ui.CurShowUI);
        Assert.NotNull(GameObject.Find(Views + "HomePage(Clone)"));
        PlayerHost.Click(Views + "HomePage(Clone)/Assistor/mExc");
        Assert.Null(GameObject.Find(Views + "HomePage(Clone)/Assistor"));
        PlayerHost.Click(Bar + "Btn_Menu");
        // Key down and key up each get their own frame step, so the End key is seen first as
        // pressed and then as released.
        Input.SimulateKeyDown(KeyCode.End);
        EngineHost.Step(PlayerHost.FrameTime);
        Input.SimulateKeyUp(KeyCode.End);
        EngineHost.Step(PlayerHost.FrameTime);
        Assert.Equal(GameUIType.HomePage, ui.CurShowUI);
    }

    [Fact]
    public void MenuAndSystemSwitchTheMusic()
    {
        Harness.Returning("zhangfei012", "Yide");
        Harness.EnterGame("zhangfei012");
        PlayerHost.Click(Bar + "Btn_Menu");
        Assert.Null(GameObject.Find(Views + "Menu(Clone)/m_objectBindUser"));
        PlayerHost.Click(Views + "Menu(Clone)/m_Table/Btn_System");
        Assert.True(Harness.RunUntil(() => Harness.Label(Views + "System(Clone)/BgMusic/Label") == "ON"));
        PlayerHost.Click(Views + "System(Clone)/BgMusic");
        Assert.Equal("OFF", Harness.Label(Views + "System(Clone)/BgMusic/Label"));
        // OFF is stored as 1 under the BgMusic preference.
        Assert.Equal(1, PlayerPrefs.GetInt("BgMusic"));
    }

    [Fact]
    public void TheInfoBarCountsStaminaBackAndPlaysTheLevelUp()
    {
        PlayerState p = Harness.Returning("machao013", "Mengqi");
        p.Ap = 50;
        // A two-second recovery lets one point come back within the waits below: the countdown
        // label drops under ten seconds, and the Ap label moves from 50 to 51 of 60 within the 6
        // limit.
        Harness.Server.Rules.RecoverSeconds = 2;
        try
        {
            Harness.EnterGame("machao013");
            Assert.True(Harness.RunUntil(() => Harness.Label("UIManager/m_gbMainInfoUI/MainPlayerInfoDetail/powerNext").StartsWith("00:00:0")));
            Assert.True(Harness.RunUntil(() => Harness.Label("UIManager/m_gbMainInfoUI/Label_PlayerInfo_Ap") == "51/60", 6f));
        }
        finally
        {
            // Harness.Server is reached through a static member, so the recovery time is put back
            // to 300 even when an assertion fails.
            Harness.Server.Rules.RecoverSeconds = 300;
        }
        p.Level = 2;
        // The server's state already holds level 2; this client request is what brings it to the
        // info bar and starts the level-up animation looked for below.
        CharacterManager.GetInst().RequestCharacterInfo(p.Nick);
        Assert.True(Harness.RunUntil(() => Harness.Label("UIManager/m_gbMainInfoUI/Label_PlayerInfo_Level") == "2"));
        Assert.NotNull(GameObject.Find("SanGuoClient/Parent/AnimtionPlayer(Clone)"));
    }
}
