using System.Collections.Generic;
using Assets.Script.Item;
using CardGame.Enums;
using Player;
using SanGuo.Common;
using Server;
using UnityEngine;
using Xunit;

public class TaskFightTests
{
    const string Views = "UIManager/m_gbAllUIParent/";
    const string Task = Views + "TaskMain(Clone)/";
    const string Lev = Views + "Task_ChooseLev(Clone)/";
    const string Frame = Lev + "m_GObjPopupFrame/";
    const string Fight = Views + "FightScene(Clone)/";

    /// <summary>A returning player whose lineup's front formation is two strong cards of the table.</summary>
    internal static PlayerState Player(string name)
    {
        PlayerState p = Harness.Returning(name, name);
        p.Lineup[0] = Harness.Server.Rules.Players.AddCard(p, 1510089).Rid;
        p.Lineup[1] = Harness.Server.Rules.Players.AddCard(p, 1520089).Rid;
        return p;
    }

    /// <summary>The campaign from the main bar, the first chapter's map and its first level's panel.</summary>
    internal static void OpenFirstLevel()
    {
        PlayerHost.Click("UIManager/m_gbMainBtnBar/Btn_Task");
        Assert.True(Harness.RunUntil(() => GameObject.Find(Task + "objPanels0/Panel/m_itemParent/Charpter_001(Clone)") != null));
        PlayerHost.Click(Task + "objPanels0/Panel/m_itemParent/Charpter_001(Clone)");
        Assert.Equal(GameUIType.Task_ChooseLev, UIManager.GetIns().CurShowUI);
        string marker = Lev + "mMapLayerParent/Task_1010101(Clone)/m_monsterItemLayer/Task_CheckPoint(Clone)";
        Assert.True(Harness.RunUntil(() => GameObject.Find(marker) != null));
        PlayerHost.Click(marker);
        Assert.True(Harness.RunUntil(() => GameObject.Find(Frame + "m_LabelTitle") != null));
    }

    static void ClickObject(GameObject target)
    {
        if (target.GetComponent<Collider>() == null) target.AddComponent<BoxCollider>();
        EngineHost.PointerTarget = target;
        Input.SimulateKeyDown(KeyCode.Mouse0);
        EngineHost.Step(PlayerHost.FrameTime);
        Input.SimulateKeyUp(KeyCode.Mouse0);
        EngineHost.Step(PlayerHost.FrameTime);
        EngineHost.PointerTarget = null;
    }

    static bool Active(string path) { return GameObject.Find(path) != null; }

    /// <summary>Whether the level's start button takes clicks again (a click disables it for a second of game time).</summary>
    static bool StartFightLive() { return GameObject.Find(Frame + "m_btnStartFight").GetComponent<Collider>().enabled; }

    [Fact]
    public void ALevelIsFoughtFromTheTaskScreenToTheResultAndTheServerKeepsWhatWasWon()
    {
        PlayerState p = Player("taskfight01");
        long silver = p.Silver;
        int tokens = p.Items[4200004];
        p.Exp = 90;
        Harness.EnterGame("taskfight01");
        OpenFirstLevel();
        Assert.Equal("Village Gate", Harness.Label(Frame + "m_LabelTitle"));
        Assert.Equal("5", Harness.Label(Frame + "m_LabelUsePower"));

        PlayerHost.Click(Frame + "m_btnStartFight");
        Assert.True(Harness.RunUntil(() => UIManager.GetIns().CurShowUI == GameUIType.FightScene, 15f));
        // The fight plays back the server's log, blow by blow, to the settle panel.
        Assert.True(Harness.RunUntil(() => Active(Fight + "mSettleParent/TaskSettle"), 90f));
        Assert.True(Active(Fight + "mSettleParent/TaskSettle/mWin"));
        Assert.True(Active(Fight + "mSettleParent/TaskSettle/mStarList2"));
        Assert.Equal("300", Harness.Label(Fight + "mSettleParent/TaskSettle/mLblSilver"));
        Assert.Equal("50", Harness.Label(Fight + "mSettleParent/TaskSettle/mLblExp"));
        // What the monsters dropped as they fell: their silver and the second one's sweep token.
        Assert.Equal("100", Harness.Label(Fight + "mFightTop/mLabelDropMoney"));
        Assert.Equal("1", Harness.Label(Fight + "mFightTop/mLabelDropItem"));
        Assert.True(Active(Fight + "mSettleParent/TaskSettle/mRewardRoot/DialogAwardList(Clone)/AwardItem(Clone)_0"));
        // Each blow's hit flash and damage number played out, and the number went.
        Assert.DoesNotContain(GameObject.Find(Fight).GetComponentsInChildren<Transform>(true), t => t.name == "Normal_Number_Hp");
        Assert.Empty(EngineHost.Exceptions);

        Assert.Equal(55, p.Ap);
        Assert.Equal(silver + 300, p.Silver);
        Assert.Equal(tokens + 1, p.Items[4200004]);
        // The dropped token reached the client's bag with the answer.
        Assert.Equal(tokens + 1, ItemManager.getInstance().GetItemCount(4200004));
        // 90 + 50 exp pass level 1's 100: level 2 with 40 over.
        Assert.Equal(2, p.Level);
        Assert.Equal(40, p.Exp);
        Assert.Equal(1010102, p.TaskProgress1);
        Assert.Equal(3, p.TaskStars[1010101]);
        Assert.Equal(3, TaskManager.GetInst().GetTaskStarState(1010101));
        Assert.Equal(1010102, CharacterManager.GetInst().GetCharacterInfo().TaskProgressInfo[0]);

        PlayerHost.Click(Fight + "mSettleParent/TaskSettle/mBtnClose");
        Assert.Equal(GameUIType.Task_ChooseLev, UIManager.GetIns().CurShowUI);
        Assert.True(Harness.RunUntil(() => Harness.Label("UIManager/m_gbMainInfoUI/Label_PlayerInfo_Ap") == "55/60", 15f));
        Assert.Equal(2, CharacterManager.GetInst().GetCharacterInfo().mLevel);
        Assert.True(Harness.RunUntil(() => Harness.Label(Lev + "m_curStarNum") == "3"));
        Assert.True(Harness.RunUntil(() => Active(Lev + "mMapLayerParent/Task_1010101(Clone)/m_monsterItemLayer/Task_CheckPoint(Clone)/Star Panel/stars2")));
    }

    [Fact]
    public void WithTheLocksLiftedALevelsStartShowsTheLineupAndTheHelperAndTheLineupsStartSendsTheFight()
    {
        PlayerState p = Player("taskfight07");
        PlayerState friend = Harness.Returning("taskfight07f", "Yunchang07");
        p.Friends.Add(friend.Account.UserId);
        friend.Friends.Add(p.Account.UserId);
        Harness.EnterGame("taskfight07");
        OpenFirstLevel();
        // The lock key lifts the task locks (GlobalUI): the start asks for the helpers first.
        BagTests.PressPageUp();
        try
        {
            PlayerHost.Click(Frame + "m_btnStartFight");
            const string Start = Views + "Fight_StartOK(Clone)/";
            Assert.True(Harness.RunUntil(() => UIManager.GetIns().CurShowUI == GameUIType.Fight_StartOK, 15f));
            Assert.Equal("Yunchang07", FightManager.GetInst().CurFriendInfo.PlayerName);
            // The lineup's two cards; its empty places hide.
            Assert.True(Harness.RunUntil(() => Active(Start + "mHeadList0") && Active(Start + "mHeadList1")));
            Assert.False(Active(Start + "mHeadList2"));
            Assert.Equal(60, p.Ap);

            PlayerHost.Click(Start + "mBtnStart");
            Assert.True(Harness.RunUntil(() => UIManager.GetIns().CurShowUI == GameUIType.FightScene, 15f));
            Assert.True(Harness.RunUntil(() => Active(Fight + "mSettleParent/TaskSettle"), 90f));
            Assert.True(Active(Fight + "mSettleParent/TaskSettle/mWin"));
            Assert.Empty(EngineHost.Exceptions);
            Assert.Equal(55, p.Ap);
            Assert.Equal(1010102, p.TaskProgress1);
        }
        finally
        {
            BagTests.PressPageUp();
        }
    }

    [Fact]
    public void TooLittleStaminaIsRefusedByTheLevelScreenAndByTheServer()
    {
        PlayerState p = Player("taskfight02");
        p.Ap = 3;
        Harness.EnterGame("taskfight02");
        OpenFirstLevel();
        PlayerHost.Click(Frame + "m_btnStartFight");
        Assert.Equal(UIHelper.GetString(ErrCodeEnum.ItemNoPowerTi), Harness.Label("UIPopupErrorManager/mDialogList7/mLblTitle"));
        Assert.NotEqual(GameUIType.FightScene, UIManager.GetIns().CurShowUI);
        GameObject itemUse = GameObject.Find("UIPopupErrorManager/mDialogList7");
        PlayerHost.Click("UIPopupErrorManager/mDialogList7/mBtnCancel");
        Assert.True(Harness.RunUntil(() => !itemUse.activeSelf));

        // A client that counts more stamina than the server holds is refused by the server.
        CharacterManager.GetInst().GetCharacterInfo().mAp = 60;
        Assert.True(Harness.RunUntil(() => StartFightLive()));
        PlayerHost.Click(Frame + "m_btnStartFight");
        Assert.True(Harness.RunUntil(() => Harness.ErrorShown(UIHelper.GetString(ErrCodeEnum.PowerLessForDo)), 15f));
        Assert.Equal(3, p.Ap);
        Assert.Equal(1010101, p.TaskProgress1);
        Assert.NotEqual(GameUIType.FightScene, UIManager.GetIns().CurShowUI);
    }

    [Fact]
    public void AThreeStarLevelIsSweptWithoutPlaybackAndTheRewardsShow()
    {
        PlayerState p = Player("taskfight03");
        p.TaskStars[1010101] = 3;
        p.TaskProgress1 = 1010102;
        long silver = p.Silver;
        Harness.EnterGame("taskfight03");
        // The bag's items as the server holds them (the item list's push is the bags' job).
        ItemManager.getInstance().receiveMsg(new LikePropListResponseInfo { doType = 2, idlist = new[] { 4200004 }, numlist = new[] { p.Items[4200004] } });
        OpenFirstLevel();
        Assert.Equal("10", Harness.Label(Frame + "m_GObjsSaoDang/m_LabelSaoDangLinNum"));
        // The level's clears are unlimited, so the multi-sweep's count is the tokens held, up to 10.
        Assert.Equal("10", Harness.Label(Frame + "m_GObjsSaoDang/m_LabelSaoDangCounts"));

        PlayerHost.Click(Frame + "m_GObjsSaoDang/mGObjSaoDangBtn");
        Assert.True(Harness.RunUntil(() => Active(Lev + "m_SettleParent/TaskSettle"), 15f));
        Assert.Equal(GameUIType.Task_ChooseLev, UIManager.GetIns().CurShowUI);
        Assert.True(Active(Lev + "m_SettleParent/TaskSettle/mWin"));
        Assert.Equal("100", Harness.Label(Lev + "m_SettleParent/TaskSettle/mLblSilver"));
        // One token used, one dropped by the level's second monster.
        Assert.Equal(10, p.Items[4200004]);
        Assert.Equal(55, p.Ap);
        Assert.Equal(silver + 100, p.Silver);
        Assert.Equal(1010102, p.TaskProgress1);

        PlayerHost.Click(Lev + "m_SettleParent/TaskSettle/mBtnClose");
        Assert.False(Active(Lev + "m_SettleParent/TaskSettle"));
        Assert.Equal(GameUIType.Task_ChooseLev, UIManager.GetIns().CurShowUI);
    }

    [Fact]
    public void ALevelWhoseTriesAreUsedUpBuysMoreAtTheTablesPrice()
    {
        PlayerState p = Player("taskfight06");
        p.TaskProgress1 = 1010105;
        p.TaskStars[1010105] = 3;
        // VIP 1 sweeps a level's tries left at once.
        p.GoldAll = 100;
        Harness.EnterGame("taskfight06");
        PlayerHost.Click("UIManager/m_gbMainBtnBar/Btn_Task");
        Assert.True(Harness.RunUntil(() => Active(Task + "objPanels0/Panel/m_itemParent/Charpter_001(Clone)")));
        PlayerHost.Click(Task + "objPanels0/Panel/m_itemParent/Charpter_001(Clone)");
        Transform markers = null;
        Assert.True(Harness.RunUntil(() => (markers = GameObject.Find(Lev + "mMapLayerParent/Task_1010101(Clone)/m_monsterItemLayer")?.transform) != null && markers.childCount == 5));
        ClickObject(markers.GetChild(4).gameObject);
        Assert.True(Harness.RunUntil(() => Active(Frame + "m_LabelTitle") && Harness.Label(Frame + "m_LabelTitle") == "Hua Xiong"));
        Assert.Equal("3/3", Harness.Label(Frame + "m_LabelRemainTimes"));
        PlayerHost.Click(Frame + "m_GObjsSaoDang/mGObjMoreTimesSaoDangBtn");
        Assert.True(Harness.RunUntil(() => Active(Lev + "m_SettleParent/TaskSettle"), 15f));
        Assert.Equal(3, p.TaskClears[1010105]);
        PlayerHost.Click(Lev + "m_SettleParent/TaskSettle/mBtnClose");

        // The tries used up, the fight button offers one more at BuyConductPrice's first price.
        ClickObject(markers.GetChild(4).gameObject);
        Assert.True(Harness.RunUntil(() => Active(Frame + "m_btnStartFight")));
        Assert.Equal("0/3", Harness.Label(Frame + "m_LabelRemainTimes"));
        PlayerHost.Click(Frame + "m_btnStartFight");
        const string Ask = "UIPopupErrorManager/mDialogList1/";
        Assert.True(Harness.RunUntil(() => Active(Ask + "mBtnEnter")));
        Assert.Equal("Spend 10 gold for 1 more try? Bought today: 0", Harness.Label(Ask + "mLblContent"));
        PlayerHost.Click(Ask + "mBtnEnter");
        Assert.True(Harness.RunUntil(() => p.Gold == 190 && Harness.Label("UIManager/m_gbMainInfoUI/Label_PlayerInfo_Gold") == "190", 15f));
        Assert.Equal(2, p.TaskClears[1010105]);
        Assert.Equal(2, TaskManager.GetInst().GetMonsterInfo(1010105).nCurClearCount);

        // The try bought is swept; the next buy costs the table's second price.
        Harness.RunUntil(() => false, 3.2f);
        ClickObject(markers.GetChild(4).gameObject);
        Assert.True(Harness.RunUntil(() => Active(Frame + "m_GObjsSaoDang/mGObjSaoDangBtn") && Harness.Label(Frame + "m_LabelRemainTimes") == "1/3"));
        PlayerHost.Click(Frame + "m_GObjsSaoDang/mGObjSaoDangBtn");
        Assert.True(Harness.RunUntil(() => Active(Lev + "m_SettleParent/TaskSettle"), 15f));
        Assert.Equal(3, p.TaskClears[1010105]);
        PlayerHost.Click(Lev + "m_SettleParent/TaskSettle/mBtnClose");
        ClickObject(markers.GetChild(4).gameObject);
        Assert.True(Harness.RunUntil(() => StartFightLive()));
        PlayerHost.Click(Frame + "m_btnStartFight");
        Assert.True(Harness.RunUntil(() => Active(Ask + "mBtnEnter")));
        Assert.Equal("Spend 20 gold for 1 more try? Bought today: 1", Harness.Label(Ask + "mLblContent"));
    }

    [Fact]
    public void AnEliteLevelWonWithThreeStarsGivesItsStarBoxAndItsStars()
    {
        PlayerState p = Player("taskfight04");
        p.TaskProgress1 = 1020101;
        int tokens = p.Items[4200004];
        Harness.EnterGame("taskfight04");
        PlayerHost.Click("UIManager/m_gbMainBtnBar/Btn_Task");
        PlayerHost.Click(Task + "objBtns1");
        Assert.True(Harness.RunUntil(() => UIManager.GetIns().CurShowUI == GameUIType.TaskAmla));
        // The newest chapter is listed first: chapter 2's elite level, shut until the story reaches chapter 3.
        Assert.True(Harness.RunUntil(() => Active(Task + "objPanels1/m_ObjectElitTask/TaskAmla_001(Clone)/mLock")));
        string row = Task + "objPanels1/m_ObjectElitTask/TaskAmla_002(Clone)";
        Assert.Null(GameObject.Find(row + "/mLock"));
        Assert.Equal("3", Harness.Label(row + "/mLblLeaveTimes"));
        PlayerHost.Click(row);
        string detail = Task + "objPanels1/m_objectDetailUI/";
        Assert.True(Active(detail + "mBtnFight"));
        Assert.Equal("Elite Gate", Harness.Label(detail + "mLblName"));

        PlayerHost.Click(detail + "mBtnFight");
        Assert.True(Harness.RunUntil(() => UIManager.GetIns().CurShowUI == GameUIType.FightScene, 15f));
        // F12 skips the playback to the formations' ends and the result.
        Harness.RunUntil(() => FightSimulator.GetInstance().mArrayComponents.Count > 0);
        Input.SimulateKeyDown(KeyCode.F12);
        EngineHost.Step(PlayerHost.FrameTime);
        Input.SimulateKeyUp(KeyCode.F12);
        EngineHost.Step(PlayerHost.FrameTime);
        Assert.True(FightSimulator.GetInstance().bSkipedFight);
        Assert.True(Harness.RunUntil(() => Active(Fight + "mSettleParent/TaskSettle"), 30f));
        Assert.True(Active(Fight + "mSettleParent/TaskSettle/mStarList2"));
        // The boxes but the last with every win, the last (the first-pass box) with the first three stars.
        Assert.Equal(tokens + 2, p.Items[4200004]);
        // The first-pass box's Short Sword, a second one, reached the client's bag with the answer.
        List<OwnedCard> swords = p.Cards.FindAll(c => c.CardId == 2010003);
        Assert.Equal(2, swords.Count);
        Assert.NotNull(Assets.Script.Bag.NewBagManager.getInstance().getCard(swords[1].Rid));
        Assert.Equal(2020101, p.TaskProgress2);
        Assert.Equal(3, TaskManager.GetInst().GetTaskStarState(2010101));
        // The settle lists the boxes' tokens and the first-pass box.
        Assert.True(Active(Fight + "mSettleParent/TaskSettle/mRewardRoot/DialogAwardList(Clone)/AwardItem(Clone)_1"));
        Assert.Null(GameObject.Find(Fight + "mSettleParent/TaskSettle/mRewardRoot/DialogAwardList(Clone)/AwardItem(Clone)_2"));

        PlayerHost.Click(Fight + "mSettleParent/TaskSettle/mBtnClose");
        Assert.Equal(GameUIType.TaskAmla, UIManager.GetIns().CurShowUI);
        // The list shows the level's stars and times left; the detail of the level fought opens again.
        Assert.True(Harness.RunUntil(() => Active(row + "/mLblStar") && Harness.Label(row + "/mLblStar") == "3"));
        Assert.Equal("2", Harness.Label(row + "/mLblLeaveTimes"));
        Assert.True(Active(detail + "mBtnFight"));
    }

    [Fact]
    public void ASideStoryLevelIsFoughtThroughTheSameFightAndTheServerCountsItsTimes()
    {
        PlayerState p = Player("taskfight05");
        p.Level = 3;
        // The second level's five times a day were used before this login, which the client does not count.
        p.TaskClears[3010102] = 5;
        Harness.EnterGame("taskfight05");
        PlayerHost.Click("UIManager/m_gbMainBtnBar/Btn_Task");
        PlayerHost.Click(Task + "objBtns2");
        Assert.True(Harness.RunUntil(() => UIManager.GetIns().CurShowUI == GameUIType.Wlvr));
        UIWlvrChapter wlvr = GameObject.Find(Task + "objPanels2").GetComponent<UIWlvrChapter>();
        GameObject chapters = wlvr.mChapterGrid.gameObject;
        Assert.True(Harness.RunUntil(() => chapters.GetComponentsInChildren<UIUserData>().Length == 2 && wlvr.mLevelGrid.transform.childCount == 6));
        // The chapter buttons carry their view's path as their name, so they are clicked as objects.
        ClickObject(chapters.transform.GetChild(0).gameObject);
        string levels = Task + "objPanels2/mLevelUIPanel/mLevelGrid/";
        Assert.True(Harness.RunUntil(() => Active(levels + "Level_3010101") && Active(levels + "Level_3010102")));
        Assert.Equal("5", Harness.Label(levels + "Level_3010101/Labels/LabelAttackTime"));
        Assert.Equal("8", Harness.Label(levels + "Level_3010101/Labels/LabelHpNum"));

        PlayerHost.Click(levels + "Level_3010102/Button");
        Assert.True(Harness.RunUntil(() => Harness.ErrorShown(UIHelper.GetString(ErrCodeEnum.TaskDayTimesFull)), 15f));
        Assert.Equal(60, p.Ap);

        // A fight request is not sent again within three seconds of the last.
        Harness.RunUntil(() => false, 3.2f);
        PlayerHost.Click(levels + "Level_3010101/Button");
        Assert.True(Harness.RunUntil(() => Active(Fight + "mSettleParent/TaskSettle"), 90f));
        Assert.Equal(1, p.TaskClears[3010101]);
        Assert.Equal(52, p.Ap);
        PlayerHost.Click(Fight + "mSettleParent/TaskSettle/mBtnClose");
        Assert.Equal(GameUIType.Wlvr, UIManager.GetIns().CurShowUI);
        Assert.Equal(1, TaskManager.GetInst().GetMonsterInfo(3010101).nCurClearCount);
    }
}
