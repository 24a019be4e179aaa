/*
 * End-to-end tests of the boss invasion, run through the client against the test server. A boss is
 * called either by using the boss order item or directly with Harness.Server.Rules.CallBoss. The
 * player then finds it through the menu, the boss list, the ready screen and the fight start
 * screen. The fight is skipped with F12 and checked on the result screen. Results are checked on
 * the labels and on the server-side Boss and PlayerState. A second client, RawPlayer, sends
 * GhostRequest messages directly to play a friend. Other tests cover point awards, the token shop,
 * and the war arts placed on the fight start screen and bought or made in the item bag.
 */
using System.Collections.Generic;
using Assets.Script.CombatSystem;
using Assets.Script.Item;
using CardGame.Enums;
using Player;
using SanGuo.Common;
using Server;
using UnityEngine;
using Xunit;

public class BossTests
{
    /// <summary>
    /// These are scene paths joined by '/'. BossOrder is the item id the tests hand out and then
    /// check for the boss order.
    /// </summary>
    const string Views = "UIManager/m_gbAllUIParent/";
    const string Dialogs = "UIPopupErrorManager/";
    const string List = Views + "BossInvadeList(Clone)/";
    const string Ready = Views + "BossInvade(Clone)/";
    const string Start = Views + "Fight_StartBoss(Clone)/";
    const string End = Views + "BossInvadeEnd(Clone)/";
    const string Wars = Views + "Warcraft(Clone)/";
    const int BossOrder = 5400006;

    /// <summary>
    /// True when GameObject.Find resolves the path.
    /// </summary>
    static bool Active(string path) { return GameObject.Find(path) != null; }

    /// <summary>
    /// This finds the first component T under the grid of a boss list panel that the predicate
    /// accepts. It gives null when the grid has not been built or nothing matches, so it can be
    /// polled.
    /// </summary>
    static T Row<T>(string panel, System.Func<T, bool> which) where T : Component
    {
        GameObject grid = GameObject.Find(List + panel + "/UIGrid");
        if (grid != null)
            foreach (T row in grid.GetComponentsInChildren<T>())
                if (which(row)) return row;
        return null;
    }

    [Fact]
    public void ABossOrderUsedFromTheItemBagCallsABossWhoseScreenShowsItsHp()
    {
        PlayerState p = Harness.Returning("boss01", "boss01");
        p.Items[BossOrder] = 1;
        Harness.EnterGame("boss01");
        // The order waits for the task lock, lifted by the lock key (GlobalUI).
        BagTests.PressPageUp();
        BagTests.OpenFromMenu("Btn_ItemBag");
        UIBagItem order = null;
        // The predicate stores its match in order, so the object found by the wait is the one
        // clicked next.
        Assert.True(Harness.RunUntil(() => (order = System.Array.Find(GameObject.Find(Views + "ItemBag(Clone)/mUIPanel/mUIGrid").GetComponentsInChildren<UIBagItem>(), i => i.mLblName.text == "Boss Order")) != null));
        PlayerHost.Click(order.mBtnUse);
        Assert.True(Harness.RunUntil(() => Active(Dialogs + "mDialogList1/mBtnEnter")));
        Assert.Equal(UIHelper.GetString(ErrCodeEnum.GetNewGuiCard), Harness.Label(Dialogs + "mDialogList1/mLblContent"));
        // Using the order spends it on the server.
        Assert.Equal(0, p.Items[BossOrder]);
        PlayerHost.Click(Dialogs + "mDialogList1/mBtnEnter");
        Assert.True(Harness.RunUntil(() => UIManager.GetIns().CurShowUI == GameUIType.BossInvade));

        // The client's first boss is taken as the one just called; the player has no other.
        BIBossInfo boss = BossInvadeManager.GetInstance().BossInfoList[0];
        Dictionary<string, string> row = Tables.Row("103BossInfo", "ID", boss.m_InitId);
        // The 103BossInfo row is keyed by the boss's m_InitId. Its CardID must be the card the
        // client shows for the boss.
        Assert.Equal(Tables.Text(row, "CardID"), boss.m_ExcelId.ToString());
        Assert.Equal(NewCardManager.GetInst().GetCard(boss.m_ExcelId).mCardName, Harness.Label(Ready + "mLblBossName"));
        // The hp label reads current/max: the current value comes from the 103BossInfo row and the
        // max from the BossInvadeInitInfo row with the same id.
        Assert.Equal(Tables.Text(row, "Hp") + "/" + Tables.Text(Tables.Row("BossInvadeInitInfo", "id", boss.m_InitId), "maxHp"), Harness.Label(Ready + "mLblHp"));
        Assert.Equal(Tables.Text(row, "Level"), Harness.Label(Ready + "mLblLevel"));
        Assert.InRange(boss.SurplusTime, 7000, 7200);

        PlayerHost.Click(Ready + "mBtnCancel");
        // Cancelling returns to the item bag, where the order was used.
        Assert.Equal(GameUIType.ItemBag, UIManager.GetIns().CurShowUI);
    }

    /// <summary>A returning player with a boss of the first 103BossInfo row (HuaXiong, 10000 hp).</summary>
    static Boss PlayerWithBoss(string name, out PlayerState p)
    {
        p = Harness.Returning(name, name);
        // CallBoss creates the boss on the server before login, so the client's boss list receives
        // it. The out parameter gives callers the player too.
        return Harness.Server.Rules.CallBoss(p, 1);
    }

    /// <summary>The boss list from the home page of the invasion; the boss's row once it shows.</summary>
    static UIBossInvadeListItemBoss OpenBossList(string bossId)
    {
        BagTests.OpenFromMenu("Btn_BossInvade");
        PlayerHost.Click(Views + "BossInvadeMain(Clone)/mBtnBoss");
        UIBossInvadeListItemBoss row = null;
        // Rows whose mBossInfo is still null are skipped, so polling can start while the list is
        // still being filled.
        Assert.True(Harness.RunUntil(() => (row = Row<UIBossInvadeListItemBoss>("m_UIDraggablePanelBoss", r => r.mBossInfo != null && r.mBossInfo.m_BossId == bossId)) != null));
        return row;
    }

    /// <summary>From the boss's row to its fight, skipped (F12) to the result screen.</summary>
    static void Attack(UIBossInvadeListItemBoss row)
    {
        // The screens must go in this order: row attack, ready screen, Fight_StartBoss, start, and
        // then the fight scene, which may take up to 15 s.
        PlayerHost.Click(row.mBtnAttack);
        PlayerHost.Click(Ready + "mBtnNormalAttack");
        Assert.Equal(GameUIType.Fight_StartBoss, UIManager.GetIns().CurShowUI);
        PlayerHost.Click(Start + "mStartFightBtn");
        Assert.True(Harness.RunUntil(() => UIManager.GetIns().CurShowUI == GameUIType.FightScene, 15f));
        // The result is not asserted: this only waits until the fight has combatants, so that F12
        // reaches a running fight.
        Harness.RunUntil(() => FightSimulator.GetInstance().mArrayComponents.Count > 0);
        // F12 is pressed and released in separate frames, like PressPageUp. The fight then has up
        // to 30 s to reach the result screen.
        Input.SimulateKeyDown(KeyCode.F12);
        EngineHost.Step(PlayerHost.FrameTime);
        Input.SimulateKeyUp(KeyCode.F12);
        EngineHost.Step(PlayerHost.FrameTime);
        Assert.True(Harness.RunUntil(() => UIManager.GetIns().CurShowUI == GameUIType.BossInvadeEnd, 30f));
    }

    [Fact]
    public void ABossOfTheListIsAttackedWithTheLineupAndTheServerKeepsItsHpAndThePoints()
    {
        PlayerState p;
        Boss b = PlayerWithBoss("boss02", out p);
        Harness.EnterGame("boss02");
        UIBossInvadeListItemBoss row = OpenBossList(b.Id);
        Assert.Equal("HuaXiong", row.mLblBossName.text);
        Assert.Equal("10000/10000", row.mLblHp.text);
        Attack(row);

        // Damage is worked out from the server's hp: if b.Hp were 7500, damage would be 2500, and
        // that must be the attack label. A range of 1 to 9999 means the boss was hit but not
        // killed.
        int damage = 10000 - b.Hp;
        Assert.InRange(damage, 1, 9999);
        Assert.Equal(damage.ToString(), Harness.Label(End + "mLblAttackHp"));
        Assert.Equal(b.Hp.ToString(), Harness.Label(End + "mLblSurHp"));
        Assert.Equal("10", Harness.Label(End + "mLblAttackPoint"));
        Assert.Equal("5", Harness.Label(End + "mLblAttackSoul"));
        // One point of force a normal attack of the first kind, its points in boss points and tokens.
        Assert.Equal(19, p.Hp);
        // Points and tokens both rise by the 10 shown on the result screen.
        Assert.Equal(10, p.BossPoint);
        Assert.Equal(10, p.BossPai);
        // Attacks counts each attacker's attacks, keyed by user id.
        Assert.Equal(1, b.Attacks[p.Account.UserId]);
        // The first attack shares the boss with the friends.
        Assert.True(Harness.RunUntil(() => b.Shared));

        PlayerHost.Click(End + "mBtnConfirm");
        Assert.Equal(GameUIType.BossInvadeList, UIManager.GetIns().CurShowUI);
        // Back on the list, the row's hp label refreshes to the server's remaining hp.
        Assert.True(Harness.RunUntil(() => row.mLblHp.text == b.Hp + "/10000"));

        // The rank lists the player with his points.
        PlayerHost.Click(List + "mBtnClose");
        // The list is closed first because the rank button is on the invasion home page.
        PlayerHost.Click(Views + "BossInvadeMain(Clone)/mBtnRank");
        UIBossInvadeListItemRank rank = null;
        Assert.True(Harness.RunUntil(() => (rank = Row<UIBossInvadeListItemRank>("m_UIDraggablePanelRank", r => r.mLblPlayerName.text == "boss02")) != null));
        Assert.Equal("10", rank.mLblPlayerBossPoint.text);
    }

    /// <summary>The friend's client attacks the boss as the fight start screen does; the answer's fields.</summary>
    static Dictionary<byte, object> FriendAttacks(RawPlayer friend, Boss b)
    {
        // The request carries the friend's nick, the CommonAR sweep type, the boss id, the attack
        // request type and the friend's account key. It is written into d and sent. The reply is
        // then awaited, and its field 0 holds the result code.
        Dictionary<byte, object> d = new Dictionary<byte, object>();
        new GhostRequest(friend.State.Nick, (int)SweepType.CommonAR, b.Id, GhostRequest.RequestType.RequestType_AttackBoss, friend.State.Account.Key).ToDictionary(ref d);
        friend.Send(OperationCode.GhostRequest, d);
        return friend.Next(OperationCode.GhostRequest);
    }

    [Fact]
    public void AFriendsAttacksOnASharedBossShowUnderItsRowAndItsFallTakesItFromTheList()
    {
        PlayerState p;
        Boss b = PlayerWithBoss("boss03", out p);
        // Shared is set directly, and the friendship is added on both sides, so the friend may
        // attack before the owner has.
        b.Shared = true;
        RawPlayer friend = new RawPlayer("boss03f", "Fengxian03");
        p.Friends.Add(friend.Id);
        friend.State.Friends.Add(p.Account.UserId);
        Harness.EnterGame("boss03");
        UIBossInvadeListItemBoss row = OpenBossList(b.Id);

        // Field 0 is 0 when the server accepts the attack.
        Assert.Equal(0, (int)FriendAttacks(friend, b)[0]);
        Assert.True(b.Hp < 10000);
        // The owner hears of it; his boss's row opens the friends' attacks on it.
        Assert.True(Harness.RunUntil(() => row.mLblHp.text == b.Hp + "/10000"));
        // Clicking the boss row fills the same panel with the friends who attacked it.
        PlayerHost.Click(row.gameObject);
        UIBossInvadeItemFriend attacker = null;
        Assert.True(Harness.RunUntil(() => (attacker = Row<UIBossInvadeItemFriend>("m_UIDraggablePanelBoss", f => f.mLblFriendName.text == "Fengxian03")) != null));
        // The friend's damage label is 10000 minus the hp left.
        Assert.Equal((10000 - b.Hp).ToString(), attacker.mLblFriendAttackHp.text);
        Assert.Equal("1", attacker.mLblFriendAttackCount.text);
        // His row shows his lineup.
        PlayerHost.Click(attacker.gameObject);
        Assert.Equal(GameUIType.BattleLineup, UIManager.GetIns().CurShowUI);
        Assert.True(Harness.RunUntil(() => Harness.Label(Views + "BattleLineup(Clone)/mLblPalyerName") == "Fengxian03"));
        Assert.Equal("XuChu", Harness.Label(Views + "BattleLineup(Clone)/heroList0/LblName"));
        PlayerHost.Click(Views + "BattleLineup(Clone)/mBtnEnter");
        Assert.Equal(GameUIType.BossInvadeList, UIManager.GetIns().CurShowUI);

        // The friend brings it down: it goes from the owner's list and cannot be attacked again.
        b.Hp = 1;
        // With Hp set to 1 just before, this attack must bring the boss to 0.
        Assert.Equal(0, (int)FriendAttacks(friend, b)[0]);
        Assert.Equal(0, b.Hp);
        // The client drops the fallen boss from its manager and then from the list.
        Assert.True(Harness.RunUntil(() => BossInvadeManager.GetInstance().GetBossInfo(b.Id) == null));
        Assert.True(Harness.RunUntil(() => Row<UIBossInvadeListItemBoss>("m_UIDraggablePanelBoss", r => r.mBossInfo != null && r.mBossInfo.m_BossId == b.Id) == null));
        // Once the boss has fallen, a further attack is answered with CantFindAttackObj.
        Assert.Equal((int)ErrCodeEnum.CantFindAttackObj, (int)FriendAttacks(friend, b)[0]);
        // The friend's client leaves.
        friend.Leave();
    }

    [Fact]
    public void BossPointsTakeAPointAwardOnceAndBossTokensBuyAHeroOfTheShop()
    {
        PlayerState p = Harness.Returning("boss04", "boss04");
        // 150 points reach award 1, which needs 100, so the home page shows its tip. 60 tokens buy
        // the 50-token hero with 60 − 50 = 10 left.
        p.BossPoint = 150;
        p.BossPai = 60;
        Harness.EnterGame("boss04");
        BagTests.OpenFromMenu("Btn_BossInvade");
        // The home page marks an award the points reach.
        Assert.True(Harness.RunUntil(() => Active(Views + "BossInvadeMain(Clone)/mBtnAwardTips")));
        Assert.Equal("150", Harness.Label(Views + "BossInvadeMain(Clone)/mLblValue"));
        PlayerHost.Click(Views + "BossInvadeMain(Clone)/mBtnAward");
        UIBossInvadeListItemAward award = null;
        Assert.True(Harness.RunUntil(() => (award = Row<UIBossInvadeListItemAward>("m_UIDraggablePanelAward", a => a.mAwardInfo.m_Id == 1)) != null));
        Assert.Equal("100", award.mLblNeedPoint.text);
        PlayerHost.Click(award.mBtnReceive);
        Assert.True(Harness.RunUntil(() => Active(Dialogs + "mDialogList3/mBtnEnter")));
        Assert.Equal(1, p.Items[BossOrder]);
        PlayerHost.Click(Dialogs + "mDialogList3/mBtnEnter");
        // Taken, it leaves the list; the server does not give it twice.
        Assert.True(Harness.RunUntil(() => Row<UIBossInvadeListItemAward>("m_UIDraggablePanelAward", a => a.mAwardInfo.m_Id == 1) == null));
        // The receive request is sent again directly, because the award's row is gone. The server
        // refuses it, and the count below proves nothing was given twice.
        BossInvadeManager.GetInstance().RequestList(GhostRequest.RequestType.RequestType_ReceiveReward, 1);
        Assert.True(Harness.RunUntil(() => Harness.ErrorShown(UIHelper.GetString(ErrCodeEnum.DBErrorAwardUp))));
        Assert.Equal(1, p.Items[BossOrder]);

        PlayerHost.Click(List + "mBtnClose");
        PlayerHost.Click(Views + "BossInvadeMain(Clone)/mBtnChange");
        UIBossInvadeListItemShop hero = null;
        // The shop row is found by its mChangeID, the card it gives.
        Assert.True(Harness.RunUntil(() => (hero = Row<UIBossInvadeListItemShop>("m_UIDraggablePanelShop", r => r.mShopInfo.mChangeID == 1360010)) != null));
        Assert.Equal("HuaXiong", hero.mLblCardName.text);
        Assert.Equal("50", hero.mLblNeedBossPai.text);
        Assert.Equal("60", Harness.Label(List + "mlblValue"));
        PlayerHost.Click(hero.mBtnChange);
        Assert.True(Harness.RunUntil(() => Active(Dialogs + "mDialogList3/mBtnEnter")));
        Assert.Equal(10, p.BossPai);
        OwnedCard bought = p.Cards.Find(c => c.CardId == 1360010);
        Assert.True(Harness.RunUntil(() => Harness.Label(List + "mlblValue") == "10"));
        // The client's bag manager knows the card by the rid the server gave it, so the new card
        // reached the client.
        Assert.NotNull(Assets.Script.Bag.NewBagManager.getInstance().getCard(bought.Rid));
    }

    /// <summary>The war-art screen from the boss fight start's first war-art place.</summary>
    static void OpenWarArts(Boss b)
    {
        // OpenBossList opens the invasion menu itself, so this helper only needs the game entered.
        // The war-art screen is opened from fight start place 0.
        PlayerHost.Click(OpenBossList(b.Id).mBtnAttack);
        PlayerHost.Click(Ready + "mBtnNormalAttack");
        PlayerHost.Click(Start + "mWarcraftList0");
        Assert.Equal(GameUIType.Warcraft, UIManager.GetIns().CurShowUI);
    }

    static UIBagItem WarArt(string name)
    {
        GameObject grid = GameObject.Find(Wars + "mGrid");
        // This is null-safe before the grid exists, so it can be polled.
        return grid == null ? null : System.Array.Find(grid.GetComponentsInChildren<UIBagItem>(), i => i.mLblName.text == name);
    }

    [Fact]
    public void AWarArtDraggedOntoAPlaceGoesIntoTheLineupAndShowsOnTheFightStart()
    {
        PlayerState p;
        Boss b = PlayerWithBoss("boss05", out p);
        // The player gets two of the war art that later fills place 0; the other art shown is held
        // zero times.
        p.Items[4300002] = 2;
        Harness.EnterGame("boss05");
        OpenWarArts(b);
        Assert.True(Harness.RunUntil(() => WarArt("Burn World") != null));
        Assert.Equal("2", WarArt("Burn World").mLblCount.text);
        Assert.Equal("0", WarArt("Holy Bolt").mLblCount.text);

        // One the player does not hold stays where it is.
        PlayerHost.Drag(WarArt("Holy Bolt").gameObject, GameObject.Find(Wars + "mPlaceList0"));
        PlayerHost.Drag(WarArt("Burn World").gameObject, GameObject.Find(Wars + "mPlaceList0"));
        Assert.True(Harness.RunUntil(() => Harness.Label(Wars + "mPlaceAmountList0") == "x2"));
        // The server keeps three places, with 0 for an empty one, and the client's
        // TeamConfigManager holds the same id in place 0.
        Assert.Equal(new[] { 4300002, 0, 0 }, p.WarArts);
        Assert.Equal(4300002, TeamConfigManager.GetIns().WarcraftGrid[0].nWarcraftId);

        PlayerHost.Click(Wars + "mBtnBack");
        Assert.Equal(GameUIType.Fight_StartBoss, UIManager.GetIns().CurShowUI);
        Assert.Equal("x2", Harness.Label(Start + "mWarcraftAmountList0"));
        // The fight start moves it from place to place.
        PlayerHost.Drag(GameObject.Find(Start + "mWarcraftList0"), GameObject.Find(Start + "mWarcraftList2"));
        Assert.True(Harness.RunUntil(() => Harness.Label(Start + "mWarcraftAmountList2") == "x2"));
        // Moving the art to place 2 empties place 0 on the server.
        Assert.Equal(new[] { 0, 0, 4300002 }, p.WarArts);
    }

    [Fact]
    public void PiecesMakeTheirWarArtInTheItemBagAndWarArtsAreBoughtForGold()
    {
        PlayerState p;
        Boss b = PlayerWithBoss("boss06", out p);
        // Five pieces are given, which the count label shows as enough to make one art.
        p.Items[4400001] = 5;
        Harness.EnterGame("boss06");
        BagTests.OpenFromMenu("Btn_ItemBag");
        PlayerHost.Click(Views + "ItemBag(Clone)/mBtnWar");
        CUIWarcraftPiece piece = null;
        Assert.True(Harness.RunUntil(() => (piece = System.Array.Find(GameObject.Find(Views + "ItemBag(Clone)/mUIPanel/mUIGrid").GetComponentsInChildren<CUIWarcraftPiece>(), x => x.itemName.text == "Holy Bolt Piece")) != null));
        Assert.Equal("[00ff00]5/5", piece.itemCount.text);
        PlayerHost.Click(piece.btnProduce);
        // Making the art uses all five pieces and gives one war art.
        Assert.True(Harness.RunUntil(() => p.Items[4400001] == 0 && p.Items[4300001] == 1));
        // The war art shows in the tab, and the next pieces may be combined.
        Assert.True(Harness.RunUntil(() => System.Array.Exists(GameObject.Find(Views + "ItemBag(Clone)/mUIPanel/mUIGrid").GetComponentsInChildren<UIBagItem>(), x => x.mLblName.text == "Holy Bolt" && x.mLblCount.text == "1")));
        Assert.True(Harness.RunUntil(() => ItemManager.getInstance().GetWarcraftPieceProduceState()));

        BagTests.OpenFromMenu("Btn_BossInvade");
        OpenWarArts(b);
        Assert.True(Harness.RunUntil(() => WarArt("Burn World") != null));
        PlayerHost.Click(WarArt("Burn World").gameObject);
        Assert.True(Active(Wars + "mBuyWarcraft"));
        // After one press of add one, the cost label reads 20 gold.
        PlayerHost.Click(Wars + "mBuyWarcraft/btnAddOne");
        Assert.Equal("20", Harness.Label(Wars + "mBuyWarcraft/lbUsedMoney"));
        PlayerHost.Click(Wars + "mBuyWarcraft/btnBuy");
        Assert.True(Harness.RunUntil(() => WarArt("Burn World").mLblCount.text == "2"));
        // The server's gold and count both change, and the client's gold label follows.
        Assert.Equal(180, p.Gold);
        Assert.Equal(2, p.Items[4300002]);
        Assert.True(Harness.RunUntil(() => Harness.Label("UIManager/m_gbMainInfoUI/Label_PlayerInfo_Gold") == "180"));
    }

    [Fact]
    public void TheFormationButtonOfTheBossFightStartShowsTheLineupAsTheFormationScreen()
    {
        PlayerState p;
        Boss b = PlayerWithBoss("boss07", out p);
        Harness.EnterGame("boss07");
        PlayerHost.Click(OpenBossList(b.Id).mBtnAttack);
        PlayerHost.Click(Ready + "mBtnNormalAttack");
        PlayerHost.Click(Start + "mLineupBtn");
        Assert.Equal(GameUIType.Embattle, UIManager.GetIns().CurShowUI);
        // The formation screen shows the lineup's first two heads.
        Assert.True(Harness.RunUntil(() => Active(Views + "阵容(Clone)/mHeadList0") && Active(Views + "阵容(Clone)/mHeadList1")));
    }

    [Fact]
    public void AnAttackWithoutTheForceItNeedsIsRefusedByTheBossScreenAndByTheServer()
    {
        PlayerState p;
        Boss b = PlayerWithBoss("boss08", out p);
        p.Hp = 0;
        p.RecoverSince = System.DateTime.UtcNow;
        Harness.EnterGame("boss08");
        PlayerHost.Click(OpenBossList(b.Id).mBtnAttack);
        PlayerHost.Click(Ready + "mBtnNormalAttack");
        // The client refuses on its own: dialog 7 appears and the screen stays on BossInvade.
        Assert.True(Active(Dialogs + "mDialogList7"));
        Assert.Equal(GameUIType.BossInvade, UIManager.GetIns().CurShowUI);
        PlayerHost.Click(Dialogs + "mDialogList7/mBtnCancel");

        // A client that counts more force than the server holds is refused by the server.
        CharacterManager.GetInst().GetCharacterInfo().mHp = 20;
        // The client's force is set to 20 just before, so it lets the attack through. The server
        // still holds 0, so it refuses with HPLow, and neither the player's force nor the boss's
        // hp changes.
        PlayerHost.Click(Ready + "mBtnNormalAttack");
        PlayerHost.Click(Start + "mStartFightBtn");
        Assert.True(Harness.RunUntil(() => Harness.ErrorShown(UIHelper.GetString(ErrCodeEnum.HPLow))));
        Assert.Equal(GameUIType.Fight_StartBoss, UIManager.GetIns().CurShowUI);
        Assert.Equal(0, p.Hp);
        Assert.Equal(10000, b.Hp);
    }
}
