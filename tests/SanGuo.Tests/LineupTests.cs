/*
 * Tests the lineup screen opened from the main bar: its six places, leader mark, leadership and
 * fighting-power labels, and putting in, replacing, taking out and swapping cards. It also covers
 * choosing the leader, second heroes with their relation bonus, stand-position level-ups, partner
 * bonuses and the server's refusals. Each test seeds server-side PlayerState before
 * EnterTheLineup, drives the screen with clicks and drags, then checks the server's Lineup against
 * the client's TeamConfigManager grids with Agrees. Cards are picked in the shared StrengthBag
 * chooser, found by name through Chooser, and server state changed mid-test is written under the
 * player's lock.
 */
using System.Collections.Generic;
using Assets.Script.Bag;
using Assets.Script.CombatSystem;
using Assets.Script.Controls.NewUICode.Bag;
using Player;
using SanGuo.Common;
using Server;
using UnityEngine;
using Xunit;

public class LineupTests
{
    const string Views = "UIManager/m_gbAllUIParent/";
    /// <summary>
    /// The lineup prefab's clone name as it stands; Tab is its TeamFirst part holding the
    /// leadership, fight and role-info labels.
    /// </summary>
    const string Lineup = Views + "阵容(Clone)/";
    const string Tab = Lineup + "TeamFirst/";
    const string Second = Views + "SecondHero(Clone)/";

    /// <summary>The returning player enters the game and opens the lineup from the main bar.</summary>
    static void EnterTheLineup(string name)
    {
        Harness.EnterGame(name);
        PlayerHost.Click("UIManager/m_gbMainBtnBar/Btn_ZhenRong");
        Assert.Equal(GameUIType.TeamFirst, UIManager.GetIns().CurShowUI);
        // Waiting for the selected hero's name label means the lineup has its data before any test
        // reads it.
        Assert.True(Harness.RunUntil(() => GameObject.Find(Tab + "mRoleInfo/mName") != null));
    }

    static OwnedCard Owned(PlayerState p, int cardId)
    {
        // Takes the first card of that template id the player owns on the server side; its Rid is
        // the key that Lineup, Seconds and the client bag use.
        return p.Cards.Find(c => c.CardId == cardId);
    }

    /// <summary>The card of that name in the card chooser's page, once the page shows it.</summary>
    static UIItem Chooser(string name)
    {
        UIItem found = null;
        // Scans the chooser grid on each pass and keeps the last item whose name label matches. If
        // the name never shows, RunUntil's result is dropped and null is returned.
        Harness.RunUntil(() =>
        {
            GameObject grid = GameObject.Find(Views + "StrengthBag(Clone)/itemList/uiGrid");
            if (grid != null)
                foreach (UIItem item in grid.GetComponentsInChildren<UIItem>())
                    if (item.mLblName.text == name) found = item;
            return found != null;
        });
        return found;
    }

    /// <summary>The cards of the client's lineup by place, 0 for an empty place.</summary>
    static long[] ClientLineup()
    {
        TeamConfigManager.GridInfo[] grids = TeamConfigManager.GetIns().TeamGrids;
        // Gives one MajorCardID per grid, in grid order, so an empty place reads 0 just as the
        // server's Lineup holds 0.
        return System.Array.ConvertAll(grids, g => g.MajorCardID);
    }

    static bool Agrees(PlayerState p)
    {
        // Compares both lineups as comma-joined strings. p is read under its own lock, as the
        // tests do for every read or write of server state made while the game runs.
        lock (p) return string.Join(",", ClientLineup()) == string.Join(",", p.Lineup);
    }

    [Fact]
    public void TheLineupShowsItsPlacesTheLeaderLeadershipAndFightingPower()
    {
        PlayerState p = Harness.Returning("lineupshow141", "Xuande");
        OwnedCard chief = Harness.Server.Rules.Players.AddCard(p, 1530070);
        // Place 2 takes the added card; the asserts below show XuChu first and SunQuan in place 2.
        p.Lineup[2] = chief.Rid;
        EnterTheLineup("lineupshow141");
        Assert.True(Agrees(p));
        for (int i = 0; i < 6; i++)
            Assert.Equal(p.Lineup[i] != 0, GameObject.Find(Lineup + "mHeadList" + i) != null);
        Assert.NotNull(GameObject.Find(Lineup + "mHeadList2/mLeaderMarkList2"));
        // The leader mark sits only on place 2's head, where the added card is.
        Assert.Null(GameObject.Find(Lineup + "mHeadList0/mLeaderMarkList0"));
        // XuChu 4, ZhaoYun 3, SunQuan 5 of NewCardInfo's leadership; fighting power as the cards count it.
        Assert.Equal("12/30", Harness.Label(Tab + "mLbLeadership"));
        // The fight label must equal the client's own team fight sum at this moment.
        Assert.Equal(TeamConfigManager.GetIns().GetTeamFight().ToString(), Harness.Label(Tab + "mLbFight"));
        Assert.Equal("XuChu", Harness.Label(Tab + "mRoleInfo/mName"));
        PlayerHost.Click(Lineup + "mHeadList2");
        // Clicking a head selects that place, and the role info switches to its card.
        Assert.Equal("SunQuan", Harness.Label(Tab + "mRoleInfo/mName"));
        Assert.Equal("5", Harness.Label(Tab + "mRoleInfo/mLeaderShip"));
    }

    [Fact]
    public void ACardIsPutInReplacedTakenOutAndTwoPlacesSwap()
    {
        PlayerState p = Harness.Returning("lineupput142", "Zhongmou");
        // Rids of four cards the returning player already owns, looked up by template id.
        long xuchu = Owned(p, 1410010).Rid, zhaoyun = Owned(p, 1320010).Rid, archer = Owned(p, 1210010).Rid, rider = Owned(p, 1260010).Rid;
        EnterTheLineup("lineupput142");

        // Into the first empty place, from the chooser of the cards that may join.
        PlayerHost.Click(Tab + "mBtnAdd");
        Assert.Equal(GameUIType.StrengthBag, UIManager.GetIns().CurShowUI);
        // Each card with its leadership; the lineup's cannot be ticked.
        Assert.True(Harness.RunUntil(() => Chooser("WeiArcher").mLblTypeContent.text == "[ffffff]Leadership:2[-]"));
        // XuChu is already in the lineup, so its tick box is hidden.
        Assert.False(Chooser("XuChu").mSelectBox.gameObject.activeSelf);
        PlayerHost.Click(Chooser("WeiArcher").gameObject);
        Assert.Equal(GameUIType.TeamFirst, UIManager.GetIns().CurShowUI);
        // Waits for the server's place, the client's agreement and the new head together, since
        // they arrive only after the server answers.
        Assert.True(Harness.RunUntil(() => p.Lineup[2] == archer && Agrees(p) && GameObject.Find(Lineup + "mHeadList2") != null));
        // XuChu's 4, ZhaoYun's 3 and the archer's 2 give 9 of the 30 limit.
        Assert.Equal("9/30", Harness.Label(Tab + "mLbLeadership"));

        // The selected hero's place takes another card.
        PlayerHost.Click(Lineup + "mHeadList2");
        PlayerHost.Click(Tab + "mBtnChange");
        PlayerHost.Click(Chooser("QunRider").gameObject);
        Assert.True(Harness.RunUntil(() => p.Lineup[2] == rider && Agrees(p)));
        // The replaced archer reads bag index 0, the value of a card out of the lineup.
        Assert.Equal(0, NewBagManager.getInstance().getCard(archer).index);
        Assert.Equal("QunRider", Harness.Label(Tab + "mRoleInfo/mName"));

        // Taken out, the place is empty and the first hero is selected.
        PlayerHost.Click(Tab + "mBtnDown");
        Assert.True(Harness.RunUntil(() => p.Lineup[2] == 0 && Agrees(p) && GameObject.Find(Lineup + "mHeadList2") == null));
        Assert.Equal("XuChu", Harness.Label(Tab + "mRoleInfo/mName"));

        // A head dragged onto another swaps their places.
        PlayerHost.Drag(GameObject.Find(Lineup + "mHeadList0"), GameObject.Find(Lineup + "mHeadList1"));
        Assert.True(Harness.RunUntil(() => p.Lineup[0] == zhaoyun && p.Lineup[1] == xuchu && Agrees(p)));
        // XuChu, now in place 1, reads bag index 2, while the card out of the lineup read 0 above.
        Assert.Equal(2, NewBagManager.getInstance().getCard(xuchu).index);
    }

    [Fact]
    public void TheLeaderIsChosenAmongTheLineupsCardsAndGoesWithItsCard()
    {
        PlayerState p = Harness.Returning("lineuplead143", "Gongjin");
        long xuchu = Owned(p, 1410010).Rid;
        p.Lineup[2] = Harness.Server.Rules.Players.AddCard(p, 1530070).Rid;
        EnterTheLineup("lineuplead143");

        // The chooser lists the lineup's three cards, the leader ticked.
        PlayerHost.Click(Tab + "mBtnLeader");
        // SunQuan, added into place 2, is ticked as the current leader.
        Assert.True(Chooser("SunQuan").mSelectBox.isChecked);
        // Only the three filled places are offered, not the rest of the bag.
        Assert.Equal(3, NewBagManager.getInstance().SortedCardList.Count);
        PlayerHost.Click(Chooser("XuChu").gameObject);
        Assert.Equal(GameUIType.TeamFirst, UIManager.GetIns().CurShowUI);
        // Choosing XuChu moves the leader to place 0, and the client's leader grid returns XuChu's
        // Rid.
        Assert.True(Harness.RunUntil(() => p.LeaderPlace == 0 && TeamConfigManager.GetIns().GetLeaderGrid() == xuchu));
        Assert.True(Harness.RunUntil(() => GameObject.Find(Lineup + "mHeadList0/mLeaderMarkList0") != null));
        Assert.Null(GameObject.Find(Lineup + "mHeadList2/mLeaderMarkList2"));
        // XuChu's bag card is marked with the leader state.
        Assert.Equal(ArymPosState.APS_BUSY_LEADER, NewCardManager.GetInst().GetArmyState(NewBagManager.getInstance().getCard(xuchu)));

        // Dragging the leader's head from place 0 onto place 2 swaps the cards, and the leader
        // place follows XuChu to 2.
        PlayerHost.Drag(GameObject.Find(Lineup + "mHeadList0"), GameObject.Find(Lineup + "mHeadList2"));
        Assert.True(Harness.RunUntil(() => p.Lineup[2] == xuchu && Agrees(p) && GameObject.Find(Lineup + "mHeadList2/mLeaderMarkList2") != null));
        Assert.Equal(2, p.LeaderPlace);
    }

    [Fact]
    public void ASecondHeroGoesUnderTheSelectedHeroWithItsRelationsBonusAndIsCleared()
    {
        PlayerState p = Harness.Returning("lineupsecond144", "Mengde");
        long xuchu = Owned(p, 1410010).Rid;
        long caocao = Harness.Server.Rules.Players.AddCard(p, 1510080).Rid;
        // CaoCao overwrites place 0, so he is the hero selected when the lineup opens.
        p.Lineup[0] = caocao;
        EnterTheLineup("lineupsecond144");
        Assert.Equal("CaoCao", Harness.Label(Tab + "mRoleInfo/mName"));
        PlayerHost.Click(Tab + "mBtnSecondHero");
        Assert.Equal(GameUIType.SecondHero, UIManager.GetIns().CurShowUI);
        Assert.True(Harness.RunUntil(() => Harness.Label(Second + "mLabelMainHeroName") == "CaoCao"));
        // CaoCao's relations (Data/RelationInfo) name XuChu for the attack place, with 10 percent.
        Assert.Equal("XuChu", Harness.Label(Second + "m_LabelBestSecondHeroName0"));
        Assert.Equal("+10%", Harness.Label(Second + "m_LabelBestSecondHeroPercent0"));
        NewCardInstanceInfo main = NewBagManager.getInstance().getCard(caocao);
        // CaoCao's attack before any second hero, kept to check the added bonus and its removal.
        int attack = main.Attack;

        PlayerHost.Click(Second + "m_OnChanageSecondHero");
        Assert.Equal(GameUIType.StrengthBag, UIManager.GetIns().CurShowUI);
        PlayerHost.Click(Chooser("XuChu").gameObject);
        Assert.Equal(GameUIType.SecondHero, UIManager.GetIns().CurShowUI);
        Assert.True(Harness.RunUntil(() => Harness.Label(Second + "m_SecondHead/mName") == "XuChu"));
        // The server keys seconds by the main card's Rid, and XuChu fills index 0 of that card's
        // array.
        lock (p) Assert.Equal(xuchu, p.Seconds[caocao][0]);
        Assert.Equal(xuchu, TeamConfigManager.GetIns().TeamGrids[0].RelativeCardsID[0]);
        Assert.Equal(ArymPosState.APS_BUSY_RELATIVE, NewCardManager.GetInst().GetArmyState(NewBagManager.getInstance().getCard(xuchu)));
        // The relation's 10 percent and the stand position's first level (2 percent) of XuChu's attack.
        int bonus = (int)(NewBagManager.getInstance().getCard(xuchu).Attack * 12 * 0.01f);
        Assert.Equal("+10%", Harness.Label(Second + "m_SecondHead/mAddPercent"));
        Assert.Equal("+10%", Harness.Label(Second + "m_StandPosition/m_LabelBestPercent"));
        // The total is green-tagged while the bonus applies, and plain white after it is cleared
        // below.
        Assert.Equal("[00ff00]" + (attack + bonus) + "[-]", Harness.Label(Second + "m_LabelMainHeroAttack"));
        // The client's grid keeps the same bonus value beside the second card's id.
        Assert.Equal(bonus, TeamConfigManager.GetIns().TeamGrids[0].RelativeCardsValues[0]);

        // No card ticked in the chooser clears the place.
        PlayerHost.Click(Second + "m_OnChanageSecondHero");
        // Clicking the ticked XuChu again unticks him, so OK leaves no card chosen.
        PlayerHost.Click(Chooser("XuChu").gameObject);
        PlayerHost.Click(Views + "StrengthBag(Clone)/okBtn");
        Assert.True(Harness.RunUntil(() => Harness.Label(Second + "m_SecondHead/mName") == string.Empty));
        lock (p) Assert.Equal(0, p.Seconds[caocao][0]);
        Assert.Equal("[ffffff]" + attack + "[-]", Harness.Label(Second + "m_LabelMainHeroAttack"));
        // XuChu is free again for any place.
        Assert.Equal(ArymPosState.APS_AVAILABLE, NewCardManager.GetInst().GetArmyState(NewBagManager.getInstance().getCard(xuchu)));
        PlayerHost.Click(Second + "m_OnBack");
        Assert.Equal(GameUIType.TeamFirst, UIManager.GetIns().CurShowUI);
    }

    [Fact]
    public void AStandPositionLevelsUpForTheItemsOfItsRowAndIsRefusedWithoutThem()
    {
        PlayerState p = Harness.Returning("lineupstand145", "Fengxian");
        OwnedCard lvbu = Harness.Server.Rules.Players.AddCard(p, 1560010);
        lvbu.Level = 5;
        p.Lineup[0] = lvbu.Rid;
        // Five of the item the level-up spends.
        p.Items[4200002] = 5;
        EnterTheLineup("lineupstand145");
        PlayerHost.Click(Tab + "mBtnSecondHero");
        // The attack place's first level: 2 percent; its level-up costs two charms (Data/AideLevelUpInfo).
        Assert.True(Harness.RunUntil(() => Harness.Label(Second + "m_StandPosition/m_LabelCurrentLevel") == "1"));
        Assert.Equal("2%", Harness.Label(Second + "m_StandPosition/m_LabelCurrentPercent"));
        // Held over needed: five held, two needed for the next level.
        Assert.Equal("5/2", Harness.Label(Second + "m_StandPosition/m_LabelNum"));

        PlayerHost.Click(Second + "m_OnLevelUp");
        Assert.True(Harness.RunUntil(() => Harness.Label(Second + "m_StandPosition/m_LabelCurrentLevel") == "2"));
        Assert.Equal("4%", Harness.Label(Second + "m_StandPosition/m_LabelCurrentPercent"));
        // Two were spent, leaving 3, and the next level asks for 3, while the percent steps from 2
        // to 4.
        Assert.Equal("3/3", Harness.Label(Second + "m_StandPosition/m_LabelNum"));
        Assert.Equal(3, p.Items[4200002]);
        // The client bag records level 2 for the first stand position.
        Assert.Equal(2, NewBagManager.getInstance().getCard(lvbu.Rid).secondStandPos[0]);

        // The charms went meanwhile: the server refuses.
        lock (p) p.Items[4200002] = 0;
        PlayerHost.Click(Second + "m_OnLevelUp");
        Assert.True(Harness.RunUntil(() => Harness.ErrorShown(UIHelper.GetString(ErrCodeEnum.RelativeLocUpNoProp))));
        // The refused level-up leaves the server's level at 2.
        lock (p) Assert.Equal(2, p.StandLevels[lvbu.Rid][0]);
    }

    [Fact]
    public void PartnersInOneRowRaiseTheFightingPowerAndPartedLoseIt()
    {
        PlayerState p = Harness.Returning("lineuppair146", "Zhongde");
        long caocao = Harness.Server.Rules.Players.AddCard(p, 1510080).Rid;
        // Shifts old places 0 and 1 up by one and puts CaoCao in front, so the former first card
        // sits in place 1 beside him.
        p.Lineup[2] = p.Lineup[1];
        p.Lineup[1] = p.Lineup[0];
        p.Lineup[0] = caocao;
        EnterTheLineup("lineuppair146");
        // CaoCao and XuChu in the front row: their PartnerInfo row's first bonus, 10 percent attack
        // and speed, goes to each of them as the main card of his place.
        float share = (float)Tables.Num(Tables.Row("PartnerInfo", "ID", 1), "Hero1Num1") * 0.01f;
        int bonus = 0;
        foreach (long rid in new[] { caocao, p.Lineup[1] })
        {
            NewCardInstanceInfo card = NewBagManager.getInstance().getCard(rid);
            // Each stat is truncated on its own before adding: attack 505 and speed 99 at 0.1 give
            // 50 + 9 = 59.
            bonus += (int)(card.Attack * share) + (int)(card.Speed * share);
        }
        Assert.True(bonus > 0);
        // GetTeamFight leaves the partner bonus out, so the label must show it plus this sum.
        Assert.Equal((TeamConfigManager.GetIns().GetTeamFight() + bonus).ToString(), Harness.Label(Tab + "mLbFight"));

        // Dragging place 1 onto place 2 swaps them and parts the pair, so the label falls back to
        // the plain team fight.
        PlayerHost.Drag(GameObject.Find(Lineup + "mHeadList1"), GameObject.Find(Lineup + "mHeadList2"));
        Assert.True(Harness.RunUntil(() => p.Lineup[1] != caocao && Agrees(p) && Harness.Label(Tab + "mLbFight") == TeamConfigManager.GetIns().GetTeamFight().ToString()));
    }

    [Fact]
    public void ACardOverTheLeadershipLimitOrNoLongerOwnedIsRefused()
    {
        PlayerState p = Harness.Returning("lineupno147", "Wenhe");
        // A copy of the starting lineup, to show that neither refused request changes it.
        long[] before = (long[])p.Lineup.Clone();
        EnterTheLineup("lineupno147");
        // The limit went down meanwhile: XuChu 4, ZhaoYun 3 and WeiArcher 2 pass 8.
        lock (p) p.MaxLeader = 8;
        PlayerHost.Click(Tab + "mBtnAdd");
        PlayerHost.Click(Chooser("WeiArcher").gameObject);
        Assert.True(Harness.RunUntil(() => Harness.ErrorShown(UIHelper.GetString(ErrCodeEnum.LeaderShipOut))));
        Assert.Equal(before, p.Lineup);

        // The card left the player meanwhile.
        lock (p) p.Cards.Remove(Owned(p, 1260010));
        PlayerHost.Click(Tab + "mBtnAdd");
        PlayerHost.Click(Chooser("QunRider").gameObject);
        Assert.True(Harness.RunUntil(() => Harness.ErrorShown(UIHelper.GetString(ErrCodeEnum.CardNoFind))));
        Assert.Equal(before, p.Lineup);
        // After both refusals the client's lineup still matches the unchanged server lineup.
        Assert.True(Agrees(p));
    }
}
