/*
 * Checks the reward screens (the seven- and thirty-day signs, level-up gifts, a timed rescue, VIP
 * welfare, daily tasks and achievements, and the training school) by driving the client against an
 * in-process server. Each test seeds a returning player's PlayerState, enters the game and claims
 * something through the UI, then checks the award dialog through TakeAward and the server-side
 * state. Most tests then send a second request straight through the client's manager, skipping any
 * check the screen makes, to show that the server itself refuses it and leaves the state
 * unchanged. Tests that shift the server clock restore it in finally, because the rules object is
 * shared.
 */
using System;
using System.Collections.Generic;
using Player;
using SanGuo.Common;
using Server;
using UnityEngine;
using Xunit;

public class RewardTests
{
    const string Views = "UIManager/m_gbAllUIParent/";
    const string Activities = Views + "Activities_Main(Clone)/";
    const string Tabs = Activities + "scriptDrag/scriptGrid/";
    /// <summary>
    /// The award popup that every claim opens; TakeAward waits for it and closes it.
    /// </summary>
    const string Award = "UIPopupErrorManager/mDialogList3/";
    const string Sign = "UIManager/7DaySign(Clone)/";

    /// <summary>
    /// GameObject.Find returns only active objects, so this is true only while the object is shown.
    /// </summary>
    static bool Active(string path) { return GameObject.Find(path) != null; }

    /// <summary>The activities from the main bar's rewards button, on that tab.</summary>
    static void OpenActivities(string tab)
    {
        PlayerHost.Click("UIManager/m_gbMainBtnBar/Btn_Reward");
        Assert.Equal(GameUIType.Activities, UIManager.GetIns().CurShowUI);
        PlayerHost.Click(Tabs + "Btn_" + tab);
        // The tab name is also the name of the view it opens, turned into a GameUIType by
        // GetGameTypeByName.
        Assert.Equal(UIHelper.GetGameTypeByName(tab), UIManager.GetIns().CurShowUI);
    }

    /// <summary>Waits for the award dialog, checks its first award's id, and closes it.</summary>
    static void TakeAward(long id)
    {
        // The dialog is built after the server answers, so this waits for its enter button.
        Assert.True(Harness.RunUntil(() => Active(Award + "mBtnEnter")));
        // Only the first award item is checked, against the id the caller passes.
        UIDialogAwardItem first = GameObject.Find("UIPopupErrorManager/mDialogList3").GetComponentInChildren<UIDialogAwardItem>();
        Assert.Equal(id, first.mDialogAwardInfo.mID);
        PlayerHost.Click(Award + "mBtnEnter");
    }

    /// <summary>The shown rows of the daily tasks and achievements, by their conditions.</summary>
    static Dictionary<string, UIRewardItem> Tasks()
    {
        Dictionary<string, UIRewardItem> rows = new Dictionary<string, UIRewardItem>();
        // Rows are keyed by their description text, so a later row with the same text replaces an
        // earlier one; the reward view must be open, or Find returns null and this throws.
        foreach (UIRewardItem row in GameObject.Find(Views + "Reward(Clone)/mUIDragPanel/mGrid").GetComponentsInChildren<UIRewardItem>())
            rows[row.mLbDesc.text] = row;
        return rows;
    }

    [Fact]
    public void TheSevenDaySignShowsOnEnteringAndSignsTheNextDay()
    {
        PlayerState p = Harness.Returning("rewsign221", "Gongjin");
        // Two days already signed, the last one yesterday, so today's sign is due on the third
        // button.
        p.SignedDays[0] = 2;
        p.SignedOn[0] = DateTime.Today.AddDays(-1);
        long gold = p.Gold;
        // The login scene is loaded first so the lock flag can be set before logging in.
        Harness.LoginSceneWithServer();
        // As the lock switch (PageUp, or the super GM panel's) leaves it: the sign shows once the locks are lifted.
        NewhandLeadManager.GetInstance().isInstallLock = false;
        Harness.LogIn("rewsign221", "secret1");
        Assert.True(Harness.RunUntil(() => Active(Sign + "mBtnGets2"), 20f));
        // Buttons are 0-based: the first two show as taken, the third (mBtnGets2) is open.
        Assert.True(Active(Sign + "mBtnGets1/1 Geted"));
        Assert.True(Active(Sign + "mBtnGets2/2 Fx No"));
        // The next day's button has its collider disabled, so it cannot be clicked.
        Assert.False(GameObject.Find(Sign + "mBtnGets3").collider.enabled);

        PlayerHost.Click(Sign + "mBtnGets2");
        TakeAward(0);
        // Signing pays 50 gold and raises the count from 2 to 3.
        Assert.Equal(gold + 50, p.Gold);
        Assert.Equal(3, p.SignedDays[0]);
        // The top bar's gold label updates to the new total.
        Assert.True(Harness.RunUntil(() => Harness.Label("UIManager/m_gbMainInfoUI/Label_PlayerInfo_Gold") == (gold + 50).ToString()));
        // The signed button now carries the taken mark.
        Assert.True(Active(Sign + "mBtnGets2/1 Geted"));
        PlayerHost.Click(Sign + "mbtnClose");
        Assert.True(Harness.RunUntil(() => !Active("UIManager/7DaySign(Clone)")));
    }

    [Fact]
    public void ASecondSignTheSameDayIsRefused()
    {
        PlayerState p = Harness.Returning("rewsign222", "Zijing");
        Harness.EnterGame("rewsign222");
        OpenActivities("RewardLogin");
        long silver = p.Silver;
        PlayerHost.Click(Activities + "RewardLogin/reward7Panel/mBtnGets0");
        TakeAward(0);
        // A fresh player's first sign pays 1000 silver and sets the count to 1.
        Assert.Equal(silver + 1000, p.Silver);
        Assert.True(Active(Activities + "RewardLogin/reward7Panel/mBtnGets0/1 Geted"));

        // The day's sign sent again, as the sign's button sends it.
        RewardByDayManager.GetInst().SendClickDay(2);
        // The server refuses the second sign of the day with this message.
        Assert.True(Harness.RunUntil(() => Harness.ErrorShown("Today's award is claimed")));
        Assert.Equal(1, p.SignedDays[0]);
        Assert.Equal(silver + 1000, p.Silver);
        // The next button never gets the taken mark.
        Assert.False(Active(Activities + "RewardLogin/reward7Panel/mBtnGets1/1 Geted"));
    }

    [Fact]
    public void TheThirtyDaySignAndTheLevelUpGiftsGiveTheirAwards()
    {
        PlayerState p = Harness.Returning("rewmonth223", "Boyan");
        p.Level = 5;
        Harness.EnterGame("rewmonth223");
        OpenActivities("RewardMonth");
        string month = Activities + "RewardMonth/m_UIDraggablePanel/uiGrid/";
        // All thirty day rows must be built before they are checked.
        Assert.True(Harness.RunUntil(() => Active(month + "Reward30_030")));
        Assert.Equal("Day 1", Harness.Label(month + "Reward30_001/labDay"));
        // Day 2 cannot be clicked before day 1 is signed.
        Assert.False(GameObject.Find(month + "Reward30_002/BtnGet2").collider.enabled);
        long silver = p.Silver;
        PlayerHost.Click(month + "Reward30_001/BtnGet1");
        TakeAward(0);
        Assert.Equal(silver + 500, p.Silver);
        // Index 1 of SignedDays holds the thirty-day count, index 0 the seven-day one.
        Assert.Equal(1, p.SignedDays[1]);

        PlayerHost.Click(Tabs + "Btn_PlayerGradeUp");
        string levels = Activities + "PlayerGradeUp/m_DraggablePanel/m_Grid/";
        Assert.True(Harness.RunUntil(() => Active(levels + "LevelUp_010")));
        Assert.Equal("Level 5 reward", Harness.Label(levels + "LevelUp_005/labDay"));
        // Gold is read before the level-up gifts so the refused one can be shown to change
        // nothing.
        long gold = p.Gold;
        PlayerHost.Click(levels + "LevelUp_005/BtnGetLev1");
        TakeAward(0);
        // The day-1 sign gave 500 silver and the level-5 gift 2000 more, 2500 in all.
        Assert.Equal(silver + 2500, p.Silver);
        // A taken gift's row leaves the list.
        Assert.True(Harness.RunUntil(() => !Active(levels + "LevelUp_005")));
        // Level 10's gift is refused by the server as by the row (level 5 of 10).
        RewardManager.getInstance().RequestReward(502);
        Assert.True(Harness.RunUntil(() => Harness.ErrorShown("The award could not be taken")));
        // The refused gift pays no gold.
        Assert.Equal(gold, p.Gold);
    }

    [Fact]
    public void DiaoChanIsRescuedOnceInTheSlotOpenNow()
    {
        // The rules object is shared across tests, so the clock shift below is undone in finally.
        GameRules rules = Harness.Server.Rules;
        try
        {
            // The offset makes the server read 12:30 today, inside the noon slot.
            rules.ClockShift = DateTime.Today.AddHours(12.5) - DateTime.Now;
            Harness.Returning("rewgirl224", "Fengxian");
            Harness.EnterGame("rewgirl224");
            PlayerHost.Click("UIManager/m_gbMainBtnBar/Btn_Reward");
            PlayerHost.Click(Tabs + "Btn_DiaoChan");
            string girl = Activities + "DiaoChan/";
            Assert.True(Harness.RunUntil(() => Active(girl + "mLblNoonOpen")));
            // The night slot still shows as waiting.
            Assert.True(Active(girl + "mLblNightWait"));

            PlayerHost.Click(girl + "mBtnOpen");
            Assert.True(Harness.RunUntil(() => Active(girl + "mLblNoonWait")));
            Assert.Equal("Rescued", Harness.Label(girl + "mLblNoonWait"));
            // The client counts one rescue taken.
            Assert.Equal(1, ActivitiesManager.GetInstance().MJoinCount);

            // Later that day, out of the slots, the server refuses.
            rules.ClockShift = DateTime.Today.AddHours(15) - DateTime.Now;
            // Sent directly, skipping the button, so the refusal comes from the server's clock
            // check.
            ActivitiesManager.GetInstance().RequestSaveGirl();
            Assert.True(Harness.RunUntil(() => Harness.ErrorShown("Not now")));
        }
        finally
        {
            // Resets the shift so later tests using the same server see real time.
            rules.ClockShift = TimeSpan.Zero;
        }
    }

    [Fact]
    public void TheVipWelfareIsTakenOnceADayFromVip1()
    {
        PlayerState p = Harness.Returning("rewvip225", "Wenhui");
        // GoldAll is set before entry; the welfare claim below relies on it.
        p.GoldAll = 100;
        int gifts;
        // TryGetValue leaves gifts at 0 when the player has none yet.
        p.Items.TryGetValue(5400021, out gifts);
        Harness.EnterGame("rewvip225");
        PlayerHost.Click("UIManager/m_gbMainBtnBar/Btn_Shop");
        PlayerHost.Click(Views + "商店(Clone)/BtnRecharge");
        PlayerHost.Click(Views + "商店(Clone)/Recharge/mBtnVip");
        PlayerHost.Click("DialogTopObject/VipPrivilege(Clone)/m_GObjWelfareBtn");
        Assert.Equal(GameUIType.VipWeal, UIManager.GetIns().CurShowUI);

        PlayerHost.Click(Activities + "VipWeal/btnGetWeal");
        // The welfare's first award is this item.
        TakeAward(5400021);
        Assert.Equal(gifts + 1, p.Items[5400021]);
        Assert.True(CharacterManager.GetInst().GetCharacterInfo().mVIPRecord[13]);
        // Once a day: the server refuses a second welfare.
        VipWearManager.GetInst().RequestGetWeal(1);
        // The second claim is refused and the item count stays at one more than before.
        Assert.True(Harness.RunUntil(() => Harness.ErrorShown("Already claimed")));
        Assert.Equal(gifts + 1, p.Items[5400021]);
    }

    [Fact]
    public void DailyTasksCountWhatWasDoneTodayAndAnUndoneOneIsRefused()
    {
        PlayerState p = TaskFightTests.Player("rewtask227");
        p.TaskStars[1010101] = 3;
        p.TaskProgress1 = 1010102;
        p.Level = 5;
        // Two fights won earlier today.
        p.RewardDay = DateTime.Today;
        p.DoneToday[(int)RewardTypeByProperties.EAwd_FightWin] = 2;
        Harness.EnterGame("rewtask227");
        TaskFightTests.OpenFirstLevel();
        // Sweeping the first level wins one more fight, making 2 + 1 = 3.
        PlayerHost.Click("UIManager/m_gbAllUIParent/Task_ChooseLev(Clone)/m_GObjPopupFrame/m_GObjsSaoDang/mGObjSaoDangBtn");
        Assert.True(Harness.RunUntil(() => Active(Views + "Task_ChooseLev(Clone)/m_SettleParent/TaskSettle"), 15f));
        PlayerHost.Click(Views + "Task_ChooseLev(Clone)/m_SettleParent/TaskSettle/mBtnClose");

        PlayerHost.Click("UIManager/m_gbMainBtnBar/Btn_Menu");
        PlayerHost.Click(Views + "Menu(Clone)/m_Table/Btn_Reward");
        Assert.Equal(GameUIType.Reward, UIManager.GetIns().CurShowUI);
        // The task list arrives from the server, so this polls until the fight task shows as
        // finished.
        Assert.True(Harness.RunUntil(() => Tasks().ContainsKey("Win 3 fights") && Tasks()["Win 3 fights"].mGoFinishFlag.activeSelf));
        Assert.Equal("3/3", Tasks()["Win 3 fights"].mLbProgress.text);
        // The sweep spent 5 of the stamina task's 20, so that task is not finished.
        Assert.Equal("5/20", Tasks()["Spend 20 stamina"].mLbProgress.text);
        Assert.False(Tasks()["Spend 20 stamina"].mGoFinishFlag.activeSelf);

        long silver = p.Silver;
        PlayerHost.Click(Tasks()["Win 3 fights"].mGoFinishFlag);
        TakeAward(0);
        // The fight task pays 1000 silver, then leaves the list.
        Assert.Equal(silver + 1000, p.Silver);
        Assert.True(Harness.RunUntil(() => !Tasks().ContainsKey("Win 3 fights")));
        // The day's first box: one daily task taken.
        string box = Views + "Reward(Clone)/objDayPanel/scrBoxs0";
        // The first day box becomes claimable once one daily task is taken.
        Assert.True(Harness.RunUntil(() => GameObject.Find(box).GetComponent<UIRewardDayBox>().currState == RewardState.Finish));
        PlayerHost.Click(box);
        TakeAward(0);
        // The box pays 500 silver more: 1000 + 500 = 1500.
        Assert.Equal(silver + 1500, p.Silver);

        // Closed on the day tab and opened again, the list is clipped under the day's boxes again.
        UIManager.GetIns().BackToPreUI();
        PlayerHost.Click(Views + "Menu(Clone)/m_Table/Btn_Reward");
        Assert.True(Harness.RunUntil(() => GameObject.Find(Views + "Reward(Clone)/mUIDragPanel").GetComponent<UIPanel>().clipRange.w == 495f));

        // The stamina task is not done: the server refuses it.
        RewardManager.getInstance().RequestReward(102);
        Assert.True(Harness.RunUntil(() => Harness.ErrorShown("The award could not be taken")));
        // The refused task is not recorded as taken.
        Assert.DoesNotContain(102, p.RewardsTaken);

        // The achievements: level 5 reached.
        PlayerHost.Click(Views + "Reward(Clone)/mBtnAchiReward");
        Assert.True(Harness.RunUntil(() => Tasks().ContainsKey("Reach level 5")));
        long gold = p.Gold;
        PlayerHost.Click(Tasks()["Reach level 5"].mGoFinishFlag);
        TakeAward(0);
        Assert.Equal(gold + 50, p.Gold);
        // Taking an achievement replaces it with the next one.
        Assert.True(Harness.RunUntil(() => Tasks().ContainsKey("Reach level 10") && !Tasks().ContainsKey("Reach level 5")));
    }

    [Fact]
    public void TrainingTheSchoolSpendsMeritRaisesTheBonusAndOpensTheNextPage()
    {
        PlayerState p = Harness.Returning("rewschool228", "Yuanzhi");
        // 150 merit: enough for two 50-point upgrades, not for a 100-point one.
        p.SchoolPoint = 150;
        Harness.EnterGame("rewschool228");
        PlayerHost.Click("UIManager/m_gbMainBtnBar/Btn_Activity");
        Assert.Equal(GameUIType.SchoolField, UIManager.GetIns().CurShowUI);
        const string School = Views + "SchoolField(Clone)/";
        Assert.True(Harness.RunUntil(() => Harness.Label(School + "playerPointHave") == "150"));
        Assert.Equal("1", Harness.Label(School + "schoolLv"));

        PlayerHost.Click(School + "objBtns0");
        Assert.Equal(GameUIType.SchoolArm, UIManager.GetIns().CurShowUI);
        string cavalry = School + "SchoolArm/mGridObj/SchoolArm(Clone)_0/";
        // The first row costs 50 and raises the bonus from 0 to 10.
        Assert.True(Harness.RunUntil(() => Active(cavalry + "Item1") && Harness.Label(cavalry + "Item1/m_Up_Need") == "50", 10f));
        Assert.Equal("0", Harness.Label(cavalry + "Item1/m_Now_Add_Value"));
        Assert.Equal("10", Harness.Label(cavalry + "Item1/m_Next_Add_Value"));

        PlayerHost.Click(cavalry + "Item1/m_BtnUp");
        Assert.True(Harness.RunUntil(() => Harness.Label(cavalry + "Item1/m_Now_Add_Value") == "10"));
        Assert.Equal("20", Harness.Label(cavalry + "Item1/m_Next_Add_Value"));
        Assert.Equal("100", Harness.Label(cavalry + "Item1/m_Up_Need"));
        // Merit falls from 150 to 100, and row 101 reaches level 1 on the server.
        Assert.Equal("100", Harness.Label(School + "playerPointHave"));
        Assert.Equal(1, p.SchoolLevels[101]);

        // The country page is shut at school level 1, the server refuses its rows too.
        PlayerHost.Click(School + "objBtns1");
        Assert.True(Harness.RunUntil(() => Harness.ErrorShown("Opens at school level 2")));
        SchoolFieldManger.GetInstance().RequestUpSchool(201);
        Assert.True(Harness.RunUntil(() => Harness.ErrorShown("This is not open yet")));

        // 100 merit spent in all: school level 2 opens the country page.
        PlayerHost.Click(cavalry + "Item2/m_BtnUp");
        Assert.True(Harness.RunUntil(() => Harness.Label(School + "schoolLv") == "2"));
        Assert.Equal("50", Harness.Label(School + "playerPointHave"));
        // The country page's lock disappears at school level 2.
        Assert.False(Active(School + "btnLockObjs1"));
        // Too little merit for the row's next level: refused before it is sent.
        PlayerHost.Click(cavalry + "Item1/m_BtnUp");
        Assert.True(Harness.RunUntil(() => Harness.ErrorShown("Not enough military merit")));
        // The row's server level stays at 1, since nothing was sent.
        Assert.Equal(1, p.SchoolLevels[101]);
    }
}
