/*
 * Runs the client end to end against an in-process server to check the PVP list, the ladder
 * ranking, the two point shops and the grabbing of a treasure piece from another player. Each test
 * seeds server-side players through Player, Strong and Weak, enters the game as one of them, then
 * clicks UI paths built from the shared path constants. Because screens and rows are built
 * asynchronously, every lookup that may not exist yet is polled with Harness.RunUntil. Assertions
 * check both the labels the client shows and the server's PlayerState and ladder, so a test fails
 * if either side is off. The ladder assertions assume players join it in creation order, so the
 * player created last starts at its bottom.
 */
using System.Collections.Generic;
using System.Linq;
using CardGame.Enums;
using Player;
using SanGuo.Common;
using Server;
using UnityEngine;
using Xunit;

public class PvpTests
{
    /// <summary>
    /// Root under which full-screen views are parented; every other path constant extends it, and
    /// "(Clone)" is the name Unity gives an instantiated prefab.
    /// </summary>
    const string Views = "UIManager/m_gbAllUIParent/";
    const string Pvp = Views + "PVP(Clone)/";
    const string Start = Views + "Fight_StartPK(Clone)/";
    const string Rank = Views + "Rank(Clone)/";
    /// <summary>
    /// The settle panels live under the fight scene, so they can be found only while that scene is
    /// up.
    /// </summary>
    const string Settle = Views + "FightScene(Clone)/mSettleParent/";
    const string Menu = Views + "Menu(Clone)/m_Table/";

    /// <summary>A returning player whose lineup is these cards, at that level, by slot.</summary>
    static PlayerState Player(string name, int level, params int[] cards)
    {
        // The same string is passed as both arguments, so a seeded player is later found on screen
        // by that one name.
        PlayerState p = Harness.Returning(name, name);
        // Clears every slot first so that only the given cards fill the lineup; slots past
        // cards.Length stay 0.
        for (int i = 0; i < p.Lineup.Length; i++) p.Lineup[i] = 0;
        // cards must be no longer than Lineup.Length, or indexing Lineup throws.
        for (int i = 0; i < cards.Length; i++)
        {
            // Strong repeats two ids, so AddCard is called once per entry and each slot gets the
            // Rid of the card that call returns.
            OwnedCard c = Harness.Server.Rules.Players.AddCard(p, cards[i]);
            c.Level = level;
            // A slot holds the owned card's Rid, not its table id.
            p.Lineup[i] = c.Rid;
        }
        return p;
    }

    /// <summary>A strong player: six grade S cards at their top level.</summary>
    static PlayerState Strong(string name)
    {
        // Six entries fill six slots, all at level 10; the power check in the PVP list test
        // repeats this same list and level.
        return Player(name, 10, 1510089, 1520089, 1530079, 1560019, 1510089, 1520089);
    }

    /// <summary>A weak player: two grade C cards at level 1.</summary>
    static PlayerState Weak(string name)
    {
        // Only two slots are filled; the rest keep the 0 written by Player.
        return Player(name, 1, 1210010, 1260010);
    }

    /// <summary>
    /// The menu's table is built after the bar button is clicked, so the wait must come before the
    /// click on the entry.
    /// </summary>
    static void OpenMenu(string button)
    {
        PlayerHost.Click("UIManager/m_gbMainBtnBar/Btn_Menu");
        Assert.True(Harness.RunUntil(() => GameObject.Find(Menu + button) != null));
        PlayerHost.Click(Menu + button);
    }

    /// <summary>The rows of a grid whose script is T, as the screen built them.</summary>
    static List<T> Rows<T>(string grid) where T : Component
    {
        // A missing grid gives an empty list rather than null, so Find in the row helpers returns
        // null and RunUntil can keep polling before the screen exists.
        GameObject g = GameObject.Find(grid);
        // GetComponentsInChildren skips inactive children by default, so hidden rows are not
        // counted.
        return g == null ? new List<T>() : g.GetComponentsInChildren<T>().ToList();
    }

    static UIPVPRoleInfo PvpRow(string nick)
    {
        // Returns null when no row shows that nick yet.
        return Rows<UIPVPRoleInfo>(Pvp + "storyPanel/storyList/m_goStoryGrid").Find(r => r.lbName.text == nick);
    }

    static int LadderRank(PlayerState p)
    {
        // IndexOf is 0-based while ranks start at 1; a player not on the ladder gives 0.
        return Harness.Server.Rules.Ladder().IndexOf(p) + 1;
    }

    [Fact]
    public void ThePvpListFromTheMenuShowsThePlayersNearTheRank()
    {
        // Created in this order, the three opponents sit just above pvplist01, which is created
        // last.
        Weak("pvplist01a");
        Strong("pvplist01b");
        Weak("pvplist01c");
        Strong("pvplist01");
        Harness.EnterGame("pvplist01");
        OpenMenu("Btn_PVP");
        Assert.Equal(GameUIType.PVP, UIManager.GetIns().CurShowUI);
        // Rows arrive from the server, so this waits with a longer limit until all three opponents
        // are listed.
        Assert.True(Harness.RunUntil(() => PvpRow("pvplist01a") != null && PvpRow("pvplist01b") != null && PvpRow("pvplist01c") != null, 15f));
        // The four players nearest his rank, at the ladder's bottom: the three before him and the one before them, if any.
        Assert.Equal(System.Math.Min(4, Harness.Server.Rules.Ladder().Count - 1), Rows<UIPVPRoleInfo>(Pvp + "storyPanel/storyList/m_goStoryGrid").Count);
        UIPVPRoleInfo row = PvpRow("pvplist01b");
        int power = 0;
        // The expected fight value is summed from the client's card table for the six lineup cards
        // at level 10, the same cards Strong gives, so the row must show that total.
        foreach (int card in new[] { 1510089, 1520089, 1530079, 1560019, 1510089, 1520089 }) power += NewCardManager.GetInst().GetNewCardFight(card, 10);
        Assert.Contains(power.ToString(), row.lbFightValue.text);
        Assert.Equal("pvplist01", Harness.Label(Pvp + "m_LbName"));
        // A fresh player starts with ten PVP fights left for the day.
        Assert.Equal(UIHelper.GetString(ErrCodeEnum.Surplus, "10"), Harness.Label(Pvp + "m_LbDayTimes"));
    }

    /// <summary>Skips the fight's playback to its result (F12), as the fight screen lets a player do.</summary>
    static void SkipFight()
    {
        // Fails the test if the fight scene does not open within the limit.
        Assert.True(Harness.RunUntil(() => UIManager.GetIns().CurShowUI == GameUIType.FightScene, 15f));
        // Waits until the simulator holds its fighters, so the key press reaches a loaded fight;
        // this wait's result is not asserted.
        Harness.RunUntil(() => FightSimulator.GetInstance().mArrayComponents.Count > 0);
        // Key-down and key-up are sent in separate frames so the fight screen sees a full press.
        Input.SimulateKeyDown(KeyCode.F12);
        EngineHost.Step(PlayerHost.FrameTime);
        Input.SimulateKeyUp(KeyCode.F12);
        EngineHost.Step(PlayerHost.FrameTime);
    }

    [Fact]
    public void AChallengeOfThePvpListIsFoughtFromBothLineupsAndAWinTakesTheRankAndThePoints()
    {
        PlayerState a = Weak("pvpfight01a");
        Weak("pvpfight01b");
        PlayerState me = Strong("pvpfight01");
        Harness.EnterGame("pvpfight01");
        // Rank is read before the fight so the swap can be checked afterwards.
        int rankOfA = LadderRank(a);
        OpenMenu("Btn_PVP");
        Assert.True(Harness.RunUntil(() => PvpRow("pvpfight01a") != null, 15f));
        // Before any fight the opponent's row shows no spHitten mark.
        Assert.False(PvpRow("pvpfight01a").spHitten.activeSelf);
        PlayerHost.Click(PvpRow("pvpfight01a").btnBattle);
        Assert.Equal(GameUIType.Fight_StartPK, UIManager.GetIns().CurShowUI);
        Assert.Equal("pvpfight01a", Harness.Label(Start + "m_LabelEnmeyPName"));
        // Each side's first name label comes from the first lineup slot of its player.
        Assert.Equal("WeiArcher", Harness.Label(Start + "m_LabelEnemyNameList0"));
        Assert.Equal("CaoCao", Harness.Label(Start + "mNameList0"));

        PlayerHost.Click(Start + "mStartFightBtn");
        SkipFight();
        Assert.True(Harness.RunUntil(() => GameObject.Find(Settle + "PVPSettle") != null, 30f));
        Assert.NotNull(GameObject.Find(Settle + "PVPSettle/mWin"));
        Assert.Equal("pvpfight01a", Harness.Label(Settle + "PVPSettle/mBlueName"));
        // A weak opponent's ten points; the day's fight counted; the rank of the one beaten taken.
        Assert.Equal(UIHelper.GetString(ErrCodeEnum.PVPPoint) + "10", Harness.Label(Settle + "PVPSettle/mPVPPointTittle"));
        // Ten points, with the day's PVP fights counting from 0 to 1.
        Assert.Equal(10, me.PvpPoint);
        Assert.Equal(1, me.PvpFights);
        // Winner and loser swap places: with a, b, me at r, r+1, r+2, the win gives me r and sends
        // a to r+2, with b still between.
        Assert.Equal(rankOfA, LadderRank(me));
        Assert.Equal(rankOfA + 2, LadderRank(a));

        PlayerHost.Click(Settle + "PVPSettle/mCloseBtn");
        Assert.Equal(GameUIType.PVP, UIManager.GetIns().CurShowUI);
        // Back on the list, the beaten opponent is still shown, now marked and with its battle
        // button hidden.
        Assert.True(Harness.RunUntil(() => PvpRow("pvpfight01a") != null && PvpRow("pvpfight01a").spHitten.activeSelf));
        Assert.False(PvpRow("pvpfight01a").btnBattle.activeSelf);
        // The day's count shown drops from 10 to 9.
        Assert.Equal(UIHelper.GetString(ErrCodeEnum.Surplus, "9"), Harness.Label(Pvp + "m_LbDayTimes"));
        Assert.Equal("10", Harness.Label(Pvp + "m_LblPVPPoint"));
    }

    static UIRankroleInfo RankRow(string nick)
    {
        // Returns null until a row with that nick has been built in the rank grid.
        return Rows<UIRankroleInfo>(Rank + "m_ranking/RscrDrag/rankGrid").Find(r => r.sName.text == nick);
    }

    [Fact]
    public void TheRankingShowsTheLadderAPlayersLineupAndTheLuckyRanks()
    {
        PlayerState a = Weak("pvprank01a");
        PlayerState me = Strong("pvprank01");
        // Created after me, this player sits below on the ladder; three cards at level 3 fill the
        // first three slots.
        PlayerState below = Player("pvprank01c", 3, 1210010, 1260010, 1320010);
        // The player's level is what the rank row shows, not the card level.
        below.Level = 7;
        Harness.EnterGame("pvprank01");
        OpenMenu("Btn_Rank");
        Assert.True(Harness.RunUntil(() => UIManager.GetIns().CurShowUI == GameUIType.Rank && RankRow("pvprank01c") != null, 15f));
        // The one above may be challenged, the one below's lineup seen; the player's own row is marked.
        UIRankroleInfo above = RankRow("pvprank01a"), own = RankRow("pvprank01"), lower = RankRow("pvprank01c");
        // Shown ranks must match the server ladder's 1-based positions.
        Assert.Equal(LadderRank(a).ToString(), above.rankNum.text);
        Assert.Equal(LadderRank(me).ToString(), own.rankNum.text);
        Assert.True(above.fightBtn.activeSelf);
        Assert.True(own.myRank.activeSelf);
        Assert.False(own.fightBtn.activeSelf);
        Assert.True(lower.SeeBtn.activeSelf);
        Assert.Equal("7", lower.nLevel.text);

        PlayerHost.Click(lower.SeeBtn);
        string lineup = "DialogTopObject/listEndMeg(Clone)/";
        // Waits for the third name, since this lineup has three cards.
        Assert.True(Harness.RunUntil(() => GameObject.Find(lineup + "mNameList2") != null, 15f));
        Assert.Equal("WeiArcher", Harness.Label(lineup + "mNameList0"));
        Assert.Equal("ZhaoYun", Harness.Label(lineup + "mNameList2"));
        Assert.Equal("3", Harness.Label(lineup + "mLevelList1"));
        // The first card's detail: its name and the values of its table row at its level.
        Assert.Equal("WeiArcher", Harness.Label(lineup + "m_LabelName"));
        // The shown HP is checked against Fighter.Of for the same card at level 3, so the dialog
        // must use the card's level.
        Assert.Equal(Fighter.Of(1210010, 3).MaxHp.ToString(), Harness.Label(lineup + "mHp"));
        PlayerHost.Click(lineup + "backBtn");
        // The back button removes the lineup dialog.
        Assert.Null(GameObject.Find(lineup + "mNameList0"));

        PlayerHost.Click(Rank + "m_btnLuckRank");
        Assert.True(Harness.RunUntil(() => UIManager.GetIns().CurShowUI == GameUIType.LuckRank, 15f));
        List<LuckItem> today = Rows<LuckItem>(Views + "LuckRank(Clone)/dayGrid");
        // The day's list has ten rows, each paying 100 gold.
        Assert.Equal(10, today.Count);
        Assert.All(today, row => Assert.Equal("100", row.m_Gold.text));
        List<int> ranks = today.ConvertAll(row => int.Parse(row.m_Ranknum.text));
        // Comparing with the distinct, sorted ranks proves the rows are in ascending order with no
        // rank repeated.
        Assert.Equal(ranks.Distinct().OrderBy(r => r), ranks);
        PlayerHost.Click(Views + "LuckRank(Clone)/btnBack");
        Assert.Equal(GameUIType.Rank, UIManager.GetIns().CurShowUI);
        // Coming back from the lucky ranks keeps the ranking's rows.
        Assert.NotNull(RankRow("pvprank01a"));
    }

    [Fact]
    public void ALadderChallengeWithNoneLeftIsRefusedUntilMoreAreBoughtAndAWinTakesTheRank()
    {
        PlayerState a = Weak("pvpladder01a");
        PlayerState me = Strong("pvpladder01");
        // LadderFights counts fights used; at 10 the rank screen shows 0 left.
        me.LadderFights = 10;
        Harness.EnterGame("pvpladder01");
        OpenMenu("Btn_Rank");
        Assert.True(Harness.RunUntil(() => RankRow("pvpladder01a") != null, 15f));
        Assert.Equal("0", Harness.Label(Rank + "m_fightTimes"));

        // None left: the buy dialog, whose OK buys five more for fifty gold.
        PlayerHost.Click(RankRow("pvpladder01a").fightBtn);
        // The buy dialog appears instead of the start screen.
        Assert.True(Harness.RunUntil(() => GameObject.Find("UIPopupErrorManager/mDialogList9") != null));
        Assert.NotEqual(GameUIType.Fight_StartPK, UIManager.GetIns().CurShowUI);
        PlayerHost.Click("UIPopupErrorManager/mDialogList9/OkBtn");
        Assert.True(Harness.RunUntil(() => Harness.Label(Rank + "m_fightTimes") == "5", 15f));
        // Used fights fall from 10 to 5, and 50 gold is spent, leaving 150 from the 200 this
        // player starts with.
        Assert.Equal(5, me.LadderFights);
        Assert.Equal(150, me.Gold);

        // A client that counts more fights than the server holds is refused by the server.
        me.LadderFights = 10;
        int rankOfA = LadderRank(a);
        PlayerHost.Click(RankRow("pvpladder01a").fightBtn);
        Assert.Equal(GameUIType.Fight_StartPK, UIManager.GetIns().CurShowUI);
        PlayerHost.Click(Start + "mStartFightBtn");
        Assert.True(Harness.RunUntil(() => Harness.ErrorShown(UIHelper.GetString(ErrCodeEnum.LadderChallengeTimesLow)), 15f));
        Assert.NotEqual(GameUIType.FightScene, UIManager.GetIns().CurShowUI);
        // A refused challenge leaves the ladder unchanged.
        Assert.Equal(rankOfA, LadderRank(a));

        // With 9 used, the server allows exactly one more.
        me.LadderFights = 9;
        PlayerHost.Click(Start + "mStartFightBtn");
        SkipFight();
        Assert.True(Harness.RunUntil(() => GameObject.Find(Settle + "RankStory") != null, 30f));
        Assert.NotNull(GameObject.Find(Settle + "RankStory/mWin"));
        // Integer division with a floor of 10: from rank 3 the win gives 33 points, from rank 20
        // it gives 100 / 20 = 5, raised to 10.
        int points = System.Math.Max(10, 100 / rankOfA);
        Assert.Equal(points.ToString(), Harness.Label(Settle + "RankStory/mPVPPoint"));
        Assert.Equal(points, me.CreditPoint);
        // The allowed fight is counted, from 9 to 10.
        Assert.Equal(10, me.LadderFights);
        // The winner takes the beaten player's rank.
        Assert.Equal(rankOfA, LadderRank(me));

        // Closing asks for the ranking again, which opens on the new ranks.
        PlayerHost.Click(Settle + "RankStory/mCloseBtn");
        // Closing the settle panel reopens the ranking, whose rows are requested again.
        Assert.True(Harness.RunUntil(() => UIManager.GetIns().CurShowUI == GameUIType.Rank, 15f));
        Assert.True(Harness.RunUntil(() => RankRow("pvpladder01") != null && RankRow("pvpladder01").rankNum.text == rankOfA.ToString()));
        // With only two players on the ladder, the swap puts the beaten one exactly one place
        // below.
        Assert.Equal((rankOfA + 1).ToString(), RankRow("pvpladder01a").rankNum.text);
        // The shop point label shows the credit points the win gave.
        Assert.Equal(points.ToString(), Harness.Label(Rank + "m_SWPoint"));
    }

    [Fact]
    public void TheShopsOfThePvpListAndTheRankingSellForThePointsHeld()
    {
        PlayerState me = Strong("pvpshop01");
        me.PvpPoint = 100;
        me.CreditPoint = 300;
        // The piece count falls back to 0 when the item is absent; the token count is read
        // directly, so a returning player must already hold that item.
        int pieces = me.Items.ContainsKey(20100010) ? me.Items[20100010] : 0, tokens = me.Items[4200004];
        Harness.EnterGame("pvpshop01");
        OpenMenu("Btn_PVP");
        Assert.True(Harness.RunUntil(() => UIManager.GetIns().CurShowUI == GameUIType.PVP));
        PlayerHost.Click(Pvp + "m_btnShop");
        // The row is matched by a substring of its lbJunGong label.
        UIBattleStoryShopItem blade = Rows<UIBattleStoryShopItem>(Pvp + "shopPanel/shopDragPanel/m_goShopGrid").Find(r => r.lbJunGong.text.Contains("Dragon Blade Piece"));
        Assert.Equal("60", blade.lbNeedPoint.text);
        PlayerHost.Click(blade.gameObject);
        string buy = "DialogTopObject/BuyPnel_WD(Clone)/";
        Assert.True(Harness.RunUntil(() => GameObject.Find(buy + "btnBuy") != null));
        Assert.Equal("Dragon Blade Piece", Harness.Label(buy + "mLblTitle"));
        // labGoldMy shows the PVP points held, 100, not gold.
        Assert.Equal("100", Harness.Label(buy + "labGoldMy"));
        PlayerHost.Click(buy + "btnBuy");
        // 100 points minus the 60 price leaves 40.
        Assert.True(Harness.RunUntil(() => Harness.Label(Pvp + "m_LblPVPPoint2") == "40", 15f));
        Assert.Equal(40, me.PvpPoint);
        Assert.Equal(pieces + 1, me.Items[20100010]);

        OpenMenu("Btn_Rank");
        Assert.True(Harness.RunUntil(() => UIManager.GetIns().CurShowUI == GameUIType.Rank, 15f));
        PlayerHost.Click(Rank + "m_btnShop");
        // The rank shop row is matched by a substring of its name.
        ShopItem sweep = Rows<ShopItem>(Rank + "m_shop/SscrDrag/shopGrid").Find(r => r.lbName.text.Contains("Sweep Token"));
        // Five buys of this row are left today, each costing 100 credit points.
        Assert.Equal("5", sweep.buyTimes.text);
        Assert.Equal("100", sweep.lbNeedPoint.text);
        PlayerHost.Click(sweep.gameObject);
        buy = "DialogTopObject/BuyPnel_Rank(Clone)/";
        Assert.True(Harness.RunUntil(() => GameObject.Find(buy + "btnBuy") != null));
        // The dialog shows the 300 credit points held.
        Assert.Equal("300", Harness.Label(buy + "labGoldMy"));
        PlayerHost.Click(buy + "btnBuy");
        // Five tokens a buy; the day's buys of the row count down with the day's role data, the points
        // with the profile that the server sends after it.
        Assert.True(Harness.RunUntil(() => sweep.buyTimes.text == "4" && Harness.Label(Rank + "m_SWPoint") == "200", 15f));
        // 300 minus 100 leaves 200, and one buy gives five tokens.
        Assert.Equal(200, me.CreditPoint);
        Assert.Equal(tokens + 5, me.Items[4200004]);
    }

    [Fact]
    public void APieceGrabbedFromItsHolderComposesTheTreasure()
    {
        PlayerState holder = Weak("pvpgrab01a");
        // Only the holder owns piece 2, so the grab list must offer this player.
        holder.Items[20400012] = 1;
        PlayerState me = Strong("pvpgrab01");
        // Holding piece 1 alone shows 1/1 and 0/1, which is not enough to compose.
        me.Items[20400011] = 1;
        Harness.EnterGame("pvpgrab01");
        OpenMenu("Btn_TreasureCompose");
        string compose = Views + "TreasureCompose(Clone)/";
        Assert.True(Harness.RunUntil(() => GameObject.Find(compose + "m_LabelPieceCounts1") != null));
        Assert.Equal("Jade Seal", Harness.Label(compose + "m_LabelName"));
        Assert.Equal("Jade Seal Piece 2", Harness.Label(compose + "m_LabelPieceNames1"));
        Assert.Equal("1/1", Harness.Label(compose + "m_LabelPieceCounts0"));
        Assert.Equal("0/1", Harness.Label(compose + "m_LabelPieceCounts1"));
        PlayerHost.Click(compose + "m_BtnCompose");
        Assert.True(Harness.RunUntil(() => Harness.ErrorShown(UIHelper.GetString(ErrCodeEnum.PieceNotEnough)), 15f));

        // Grabs are open from eight to one, by the server's clock.
        MsgEventCenter.GetIns().BroadCastEvent(MsgEvent.Msg_ServerTimeChange, new MsgEventParam(System.DateTime.Today.AddHours(12).Ticks, null));
        // Clicking the missing piece's name opens its detail dialog, which leads to the grab
        // screen.
        PlayerHost.Click(compose + "m_LabelPieceNames1");
        string detail = "DialogTopObject/道具详情界面(Clone)/";
        Assert.True(Harness.RunUntil(() => GameObject.Find(detail + "mBtnTreasurePiece2") != null));
        PlayerHost.Click(detail + "mBtnTreasurePiece2");
        string grab = Views + "GrabTreasure(Clone)/";
        Assert.True(Harness.RunUntil(() => UIManager.GetIns().CurShowUI == GameUIType.GrabTreasure, 15f));
        Assert.Equal("Jade Seal Piece 2", Harness.Label(grab + "m_LabelTreasurePrieceName"));
        // A fresh player starts with 15 grabs left.
        Assert.Equal(UIHelper.GetNewString(ErrCodeEnum.TreasureLeaveGrabTimes, "15"), Harness.Label(grab + "m_LabelLeaveTimes"));
        TreasureGrabItem row = null;
        // The lambda stores the found row in row, so it can be used once the wait ends.
        Assert.True(Harness.RunUntil(() => (row = Rows<TreasureGrabItem>(grab + "m_ObjectGrabPlayer").Find(r => r.m_LabelName.text == "pvpgrab01a")) != null));
        Assert.Contains(UIHelper.GetString(ErrCodeEnum.TreasureHighProbability), row.m_LabelProbability.text);

        PlayerHost.Click(row.m_GObjGrabBtn);
        Assert.Equal(GameUIType.Fight_StartPK, UIManager.GetIns().CurShowUI);
        PlayerHost.Click(Start + "mStartFightBtn");
        SkipFight();
        // Waits for the grab's success panel on the PVP settle screen.
        Assert.True(Harness.RunUntil(() => GameObject.Find(Settle + "PVPSettle/mobjectSuccess") != null, 30f));
        Assert.Equal("Jade Seal Piece 2", Harness.Label(Settle + "PVPSettle/mLabelGrabName"));
        // The piece moves from the holder to the grabber.
        Assert.Equal(1, me.Items[20400012]);
        Assert.Equal(0, holder.Items[20400012]);
        // One grab is counted: 15 to 14.
        Assert.Equal(14, me.GrabTimes);

        // Closing opens the treasure's compose screen, where the pieces now make the treasure.
        PlayerHost.Click(Settle + "PVPSettle/mCloseBtn");
        // Closing the settle panel goes straight to the compose screen.
        Assert.Equal(GameUIType.TreasureCompose, UIManager.GetIns().CurShowUI);
        Assert.True(Harness.RunUntil(() => Harness.Label(compose + "m_LabelPieceCounts1") == "1/1", 15f));
        PlayerHost.Click(compose + "m_BtnCompose");
        Assert.True(Harness.RunUntil(() => Harness.ErrorShown(UIHelper.GetString(ErrCodeEnum.ComposeSuccess)), 15f));
        // Composing takes both pieces and adds a card with that id.
        Assert.Contains(me.Cards, card => card.CardId == 2040001);
        Assert.Equal(0, me.Items[20400011]);
        // Piece 1 is used up, so its count returns to 0/1.
        Assert.Equal("0/1", Harness.Label(compose + "m_LabelPieceCounts0"));
    }
}
