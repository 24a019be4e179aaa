using Assets.Script.Common;
using Player;
using SanGuo.Common;
using Server;
using UnityEngine;
using Xunit;

public class NewhandLeadTests
{
    const string Story = "UI Root/UIPanel/CgPanel(Clone)/";
    const string Lead = "UI Root/UIPanel/NewhandLead/";
    const string Bar = "UIManager/m_gbMainBtnBar/";

    /// <summary>A new player registers and makes his role (in a new run, or in the login scene left for); the game scene
    /// opens on the story. The nickname, like the account name, is one no other test gives (the server stand-in refuses a taken one).</summary>
    static PlayerState NewPlayer(string name, string nick, bool newRun = true)
    {
        if (newRun) Harness.LoginSceneWithServer();
        Harness.Register(name, "secret1");
        Assert.True(Harness.RunUntil(() => GameObject.Find("SelectCountryAndHero") != null));
        PlayerHost.Click("SelectCountryAndHero/m_countrys1");
        PlayerHost.Click("SelectCountryAndHero/Hero2");
        PlayerHost.Type("SelectCountryAndHero/mNickInputCtrl", nick);
        PlayerHost.Click("SelectCountryAndHero/Confirm");
        Assert.True(Harness.RunUntil(() => GameObject.Find(Story + "m_objectStory/m_OnClickNextStep") != null, 20f));
        return Harness.Server.Rules.Players.Get(Harness.Server.Accounts.Find(name));
    }

    /// <summary>Whether the label at path comes to show the text.</summary>
    static bool Shows(string path, string text)
    {
        return Harness.RunUntil(() => GameObject.Find(path) != null && Harness.Label(path) == text);
    }

    [Fact]
    public void ANewPlayerSeesTheStoryThenTheLeadStepsAndANewLoginResumesTheSavedStep()
    {
        PlayerState p = NewPlayer("zhugeliang021", "Kongming");
        Assert.True(Shows(Story + "m_objectStory/Picture0/m_LabelContent0", "Welcome, Kongming. The land is at war."));
        for (int i = 0; i < 12 && GameObject.Find(Story + "m_UILeadStory") == null; i++)
            PlayerHost.Click(Story + "m_objectStory/m_OnClickNextStep");
        Assert.True(Shows(Story + "m_UILeadStory/m_GObjLabelSay/labSay", "Story 1: the enemy is near."));
        PlayerHost.Click(Story + "m_UILeadStory");
        PlayerHost.Click(Story + "m_UILeadStory");
        Assert.Equal(BattleReason.Battle_ForNewIntro1, BattleManager.GetInst().GetBattleReason());

        // The story fight plays on the fight screen; its formations stop for the story dialog's
        // lines (stories 2 to 5), each clicked once it is typed out, and its end shows the last line.
        Assert.True(Harness.RunUntil(() => UIManager.GetIns().CurShowUI == GameUIType.FightScene));
        Assert.True(Shows(Story + "m_UILeadStory/m_GObjLabelSay/labSay", "Story 2: the enemy is near."));
        Assert.True(Harness.RunUntil(() =>
        {
            GameObject say = GameObject.Find(Story + "m_UILeadStory/m_GObjLabelSay/labSay");
            if (say != null && say.GetComponent<TypewriterEffect>().m_isEnd && say.GetComponent<UILabel>().text != "")
                PlayerHost.Click(Story + "m_UILeadStory");
            return GameObject.Find(Story + "m_objectTextContent/m_LabelContent4") != null;
        }, 90f));
        Assert.True(Shows(Story + "m_objectTextContent/m_LabelContent4", "The rebels are beaten. Your city waits for you."));
        Assert.Empty(EngineHost.Exceptions);
        // A click while the line still types finishes it; the next one closes the story.
        for (int i = 0; i < 3 && GameObject.Find(Story + "m_objectTextContent") != null; i++)
            PlayerHost.Click(Story + "m_objectTextContent");
        Assert.True(Harness.RunUntil(() => GameObject.Find("UI Root/UIPanel/CgPanel(Clone)") == null));
        Assert.Equal(GameUIType.HomePage, UIManager.GetIns().CurShowUI);

        Assert.True(Shows(Lead + "labelContent", "This is your city. Tap to go on."));
        PlayerHost.Click(Lead + "screenTransparentTrigger");
        Assert.True(Shows(Lead + "labelContent", "Open the menu here."));
        PlayerHost.Click(Bar + "Btn_Menu");
        Assert.Equal(GameUIType.Menu, UIManager.GetIns().CurShowUI);
        Assert.True(Shows(Lead + "labelContent", "Every screen is in the menu. Close it to go home."));
        Assert.True(Harness.RunUntil(() => p.LeadStep == 103));

        // A new start of the game: the home page and the notice, whose closing (NoticeUI's enter
        // button) continues the lead from the saved step.
        Harness.LoginSceneWithServer();
        NoticeManager.GetInstance().IsFirstShowNoticePanel = true;
        Harness.LogIn("zhugeliang021", "secret1");
        Assert.True(Harness.RunUntil(() => UIManager.GetIns() != null && UIManager.GetIns().CurShowUI == GameUIType.Notice, 20f));
        PlayerHost.Click("UIManager/m_gbAllUIParent/Notice(Clone)/m_BtnEnterGame");
        Assert.Equal(GameUIType.HomePage, UIManager.GetIns().CurShowUI);
        Assert.Equal(103, NewhandLeadManager.GetInstance().GetCurrStep);
        PlayerHost.Click(Lead + "returnBtn");
        Assert.True(Harness.RunUntil(() => Harness.ErrorShown("This step goes back to the screen you are on")));
        PlayerHost.Click(Bar + "Btn_Menu");
        Assert.True(Shows(Lead + "labelContent", "Every screen is in the menu. Close it to go home."));
        PlayerHost.Click("UIManager/m_gbAllUIParent/Menu(Clone)/Btn_Close");
        Assert.True(Shows(Lead + "labelContent", "Set your lineup here."));
        Assert.True(Harness.RunUntil(() => p.LeadStep == 104));
        // The lead's end is saved: the next start of the game has no step to resume.
        PlayerHost.Click(Bar + "Btn_ZhenRong");
        Assert.True(Harness.RunUntil(() => p.LeadStep == 105));
    }

    [Fact]
    public void SkippingTheStorySavesTheStopStepAndGoesHomeForGood()
    {
        PlayerState p = NewPlayer("pangtong022", "Fengchu");
        PlayerHost.Click(Lead + "skipBtn");
        Assert.True(Harness.RunUntil(() => GameObject.Find("UI Root/UIPanel/CgPanel(Clone)") == null && p.LeadStep == 100000));
        Assert.Equal(GameUIType.HomePage, UIManager.GetIns().CurShowUI);
        Assert.Null(GameObject.Find(Lead + "skipBtn"));
        // Another new player, after leaving the game for the login scene, gets the story as the first of a run.
        NoticeTests.Leave();
        NewPlayer("xushu023", "Shanfu", false);

        Harness.EnterGame("pangtong022");
        Harness.RunUntil(() => false, 0.5f);
        Assert.Null(GameObject.Find("UI Root/UIPanel/CgPanel(Clone)"));
        Assert.Null(GameObject.Find(Lead + "labelContent"));
    }
}
