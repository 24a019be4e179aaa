/*
 * End-to-end tests of the hero card bag and the item bag, driven through the running client. Each
 * test seeds the server-side PlayerState with Harness.Returning, enters the game, and clicks scene
 * objects found by their '/'-joined paths. It then checks two things: the labels the client shows,
 * and the state the server kept. Harness.RunUntil steps frames until a predicate holds, so every
 * check on a server reply is a polled wait rather than a single read. Edits to p made while the
 * client is running are wrapped in lock (p). PressPageUp and OpenFromMenu are internal because
 * BossTests reuses them.
 */
using System.Collections.Generic;
using Assets.Script.Controls.NewUICode.Bag;
using Player;
using SanGuo.Common;
using Server;
using UnityEngine;
using Xunit;

public class BagTests
{
    /// <summary>
    /// Views and Bag are absolute path prefixes. BagList is relative to Views, because Names and
    /// Card put Views in front of the view they are given.
    /// </summary>
    const string Views = "UIManager/m_gbAllUIParent/";
    const string Bag = Views + "NormalBag(Clone)/";
    const string Detail = "DialogTopObject/武将详情界面(Clone)/";
    const string Dialogs = "UIPopupErrorManager/";
    const string BagList = "NormalBag(Clone)/mBagObject/itemList";

    /// <summary>The returning player enters the game and opens the card bag from the menu, which shows his four heroes.</summary>
    static void EnterTheCardBag(string name)
    {
        // Entering the game needs the PlayerState already seeded by Harness.Returning, so callers
        // must make that call first.
        Harness.EnterGame(name);
        OpenFromMenu("Btn_NormalBag");
        Assert.Equal(GameUIType.NormalBag, UIManager.GetIns().CurShowUI);
        // The count of four comes from the cards Harness.Returning seeds, so every test built on
        // this helper depends on that seed.
        Assert.True(Harness.RunUntil(() => Names(BagList).Count == 4));
    }

    /// <summary>A returning player in the card bag's sell state.</summary>
    static PlayerState EnterTheSellState(string name, string nick)
    {
        // The player is created before EnterTheCardBag because that helper enters the game under
        // this name.
        PlayerState p = Harness.Returning(name, nick);
        EnterTheCardBag(name);
        PlayerHost.Click(Bag + "mBottomObject/mBtnSell");
        return p;
    }

    internal static void OpenFromMenu(string button)
    {
        // Two clicks are needed: the first opens Menu(Clone), and the second picks the button by
        // name under its m_Table.
        PlayerHost.Click("UIManager/m_gbMainBtnBar/Btn_Menu");
        PlayerHost.Click(Views + "Menu(Clone)/m_Table/" + button);
    }

    /// <summary>The names on the shown cards of a bag's list, in the list's order.</summary>
    static List<string> Names(string view)
    {
        // An absent grid gives an empty list rather than an exception, so RunUntil predicates can
        // poll before the bag view has been built.
        List<string> names = new List<string>();
        GameObject grid = GameObject.Find(Views + view + "/uiGrid");
        if (grid == null) return names;
        // Only active children are counted, so inactive items left in the grid are ignored. The
        // order is the grid's child order, which is the list's display order.
        foreach (Transform item in grid.transform)
            if (item.gameObject.activeSelf) names.Add(item.GetComponent<UIItem>().mLblName.text);
        return names;
    }

    static UIItem Card(string view, string name)
    {
        // The grid is not null-checked here, so call this only once the list is showing. It
        // returns the first card whose name label matches, or null.
        foreach (UIItem item in GameObject.Find(Views + view + "/uiGrid").GetComponentsInChildren<UIItem>())
            if (item.mLblName.text == name) return item;
        return null;
    }

    static UIBagItem Item(string name)
    {
        // Unlike Card, this is null-safe, so it can be polled both for an item to appear and for
        // it to leave the list.
        GameObject grid = GameObject.Find(Views + "ItemBag(Clone)/mUIPanel/mUIGrid");
        if (grid != null)
            foreach (UIBagItem item in grid.GetComponentsInChildren<UIBagItem>())
                if (item.mLblName.text == name) return item;
        return null;
    }

    internal static void PressPageUp()
    {
        // Key down and key up each get their own frame step, so the game sees a press and a
        // release in separate frames.
        Input.SimulateKeyDown(KeyCode.PageUp);
        EngineHost.Step(PlayerHost.FrameTime);
        Input.SimulateKeyUp(KeyCode.PageUp);
        EngineHost.Step(PlayerHost.FrameTime);
    }

    static OwnedCard Owned(PlayerState p, int cardId)
    {
        // This gives null when the player no longer owns the card, which is how the tests check
        // that a sold card left the server state.
        return p.Cards.Find(c => c.CardId == cardId);
    }

    [Fact]
    public void CardBagShowsTheServersCardsAndItsSortButtonsReorderThem()
    {
        PlayerState p = Harness.Returning("bagshow131", "Zilong");
        // The level is changed before login, so the server sends the raised level to the client.
        // The SortLevel check further down expects ZhaoYun at the top.
        Owned(p, 1320010).Level = 3;
        EnterTheCardBag("bagshow131");
        foreach (OwnedCard c in p.Cards)
        {
            // Equipment is skipped because this list shows only heroes; Card would return null for
            // it.
            if (GameRules.IsEquipment(c.CardId)) continue;
            Dictionary<string, string> row = Tables.Row("NewCardInfo", "cardid", c.CardId);
            UIItem item = Card(BagList, row["cardname"]);
            Assert.Equal(c.Level.ToString(), item.mLblLevel.text);
            // The star count is the card id's last digit plus one, so an id ending in 0 shows "1".
            Assert.Equal((c.CardId % 10 + 1).ToString(), item.mObjectStar.GetComponentInChildren<UILabel>().text);
            // The head icon comes from the card's NewCardInfo row: headID is read as a number and
            // cast to int.
            Assert.Equal((int)Tables.Num(row, "headID"), item.mUIHead.mHeadInfo.IconId);
        }

        PlayerHost.Click(Bag + "mBottomObject/SortLevel");
        Assert.True(Harness.RunUntil(() => Names(BagList)[0] == "ZhaoYun"));
        PlayerHost.Click(Bag + "mBottomObject/SortHp");
        Assert.True(Harness.RunUntil(() => Names(BagList)[0] == "XuChu"));
    }

    [Fact]
    public void CardDetailShowsTheCardsStatsSkillAndTalents()
    {
        PlayerState p = Harness.Returning("bagdetail132", "Zhongkang");
        OwnedCard xuchu = Owned(p, 1410010);
        EnterTheCardBag("bagdetail132");
        PlayerHost.Click(Card(BagList, "XuChu").mUIHead.mHead);
        // The wait also checks that the name label exists, so polling can start before the detail
        // dialog has been built.
        Assert.True(Harness.RunUntil(() => GameObject.Find(Detail + "m_LabelName") != null && Harness.Label(Detail + "m_LabelName") == "XuChu"));
        Assert.Equal("100", Harness.Label(Detail + "m_LabelAttack"));
        Assert.Equal("750", Harness.Label(Detail + "m_LabelHp"));
        Assert.Equal("XuChu Strike 1", Harness.Label(Detail + "m_CardBaseInfo/m_ListTransform0/m_GObjSkillComponent/m_LabelSkillName0"));
        // Each of the card's first three talent ids is looked up in TalentInfo, and its TalentName
        // must appear in label 0, 1 or 2.
        for (int i = 0; i < 3; i++)
            Assert.Equal(Tables.Row("TalentInfo", "TalentID", xuchu.Talents[i])["TalentName"], Harness.Label(Detail + "m_CardBaseInfo/m_GObjTalent/m_LabelTalent" + i));

        PlayerHost.Click(Detail + "mBtnCancel");
        // Once cancelled, the dialog can no longer be found by its path.
        Assert.Null(GameObject.Find(Detail + "m_LabelName"));
    }

    [Fact]
    public void SellingCardsRemovesThemAndCreditsTheSilverOfTheSaleTable()
    {
        PlayerState p = EnterTheSellState("bagsell133", "Mengde");
        long silver = p.Silver;
        Assert.NotNull(GameObject.Find(Bag + "mSellInfoObject"));
        // The sell state hides the main button bar.
        Assert.False(UIManager.GetIns().m_gbMainBtnBar.activeSelf);
        PlayerHost.Click(Card(BagList, "WeiArcher").gameObject);
        PlayerHost.Click(Card(BagList, "QunRider").gameObject);
        // Level 1, first star: OneStarSell of CardSellInfo's first row, 100 each.
        Assert.True(Harness.RunUntil(() => Harness.Label(Bag + "mSellInfoObject/mLblSellSliver") == "200"));
        // The count label counts cards, while the silver label sums their prices: 2 cards, 2 × 100
        // = 200.
        Assert.Equal("2", Harness.Label(Bag + "mSellInfoObject/mLblSellNum"));
        PlayerHost.Click(Bag + "mSellInfoObject/mBtnSellList");
        PlayerHost.Click(Bag + "mSellListObject/mBtnEnter");

        Assert.True(Harness.RunUntil(() => Names(BagList).Count == 2));
        // The server credits exactly the summed price; the money label checked below must then
        // follow the server's new total.
        Assert.Equal(silver + 200, p.Silver);
        Assert.Null(Owned(p, 1210010));
        Assert.True(Harness.RunUntil(() => Harness.Label("UIManager/m_gbMainInfoUI/Label_PlayerInfo_Money") == (silver + 200).ToString()));
    }

    [Fact]
    public void SellingACardOfTheLineupIsRefused()
    {
        PlayerState p = EnterTheSellState("bagsellno134", "Wenyuan");
        long silver = p.Silver;
        // The bag does not let a card of the lineup be chosen.
        PlayerHost.Click(Card(BagList, "XuChu").gameObject);
        // This is a predicate that never holds, so it just runs frames for 0.3 s, giving a wrongly
        // accepted click time to show in the label before it is checked.
        Harness.RunUntil(() => false, 0.3f);
        Assert.Equal("0", Harness.Label(Bag + "mSellInfoObject/mLblSellNum"));

        // The server refuses a card that went into the lineup after it was chosen.
        PlayerHost.Click(Card(BagList, "WeiArcher").gameObject);
        Assert.True(Harness.RunUntil(() => Harness.Label(Bag + "mSellInfoObject/mLblSellNum") == "1"));
        // The card goes into the server's lineup slot 3 only after the client has picked it. The
        // client still lists it as sellable, so the refusal has to come from the server.
        lock (p) p.Lineup[3] = Owned(p, 1210010).Rid;
        PlayerHost.Click(Bag + "mSellInfoObject/mBtnSellList");
        PlayerHost.Click(Bag + "mSellListObject/mBtnEnter");
        Assert.True(Harness.RunUntil(() => Harness.ErrorShown(UIHelper.GetString(ErrCodeEnum.CardTroopNoSale))));
        // Nothing changes on refusal: the card stays owned and the silver stays the same.
        Assert.NotNull(Owned(p, 1210010));
        Assert.Equal(silver, p.Silver);
    }

    [Fact]
    public void UsingItemsAppliesTheirTableAwardsAndTheCountsDrop()
    {
        PlayerState p = Harness.Returning("bagitem135", "Gongjin");
        // The items are cleared so the bag holds only the gift.
        p.Items.Clear();
        p.Items[5400005] = 1;
        // Ap starts at 30 so the potion's 20 gives 30 + 20 = 50 in the label later.
        p.Ap = 30;
        Harness.EnterGame("bagitem135");
        OpenFromMenu("Btn_ItemBag");
        Assert.Equal(GameUIType.ItemBag, UIManager.GetIns().CurShowUI);
        Assert.True(Harness.RunUntil(() => Item("Newbie Gift") != null));
        PlayerHost.Click(Item("Newbie Gift").mHead.mHead);
        Assert.True(Harness.RunUntil(() => GameObject.Find("DialogTopObject/道具详情界面(Clone)/mItemObject/mLblItemName") != null));
        Assert.Equal("Newbie Gift", Harness.Label("DialogTopObject/道具详情界面(Clone)/mItemObject/mLblItemName"));
        // The detail dialog is closed so the gift's use button can be clicked.
        PlayerHost.Click("DialogTopObject/道具详情界面(Clone)/mItemObject/mBtnItemClose");

        // The gift's ItemOdds row: three sweep tokens and a stamina potion, shown in the award dialog.
        PlayerHost.Click(Item("Newbie Gift").mBtnUse);
        Assert.True(Harness.RunUntil(() => GameObject.Find(Dialogs + "mDialogList3/mAwardRoot/DialogAwardList(Clone)/AwardItem(Clone)_1") != null));
        // The gift's entry is kept with a count of 0, and the awards are added: three of one item,
        // one of another.
        Assert.Equal(0, p.Items[5400005]);
        Assert.Equal(3, p.Items[4200004]);
        Assert.Equal(1, p.Items[5400032]);
        // The client drops the used-up gift from its list and adds the awarded items.
        Assert.True(Harness.RunUntil(() => Item("Newbie Gift") == null && Item("Sweep Token") != null));
        Assert.Equal("3", Item("Sweep Token").mLblCount.text);
        PlayerHost.Click(Dialogs + "mDialogList3/mBtnEnter");

        // The stamina potion's row gives 20 stamina.
        PlayerHost.Click(Item("Stamina Potion").mBtnUse);
        Assert.True(Harness.RunUntil(() => Harness.Label("UIManager/m_gbMainInfoUI/Label_PlayerInfo_Ap") == "50/60"));
        Assert.True(Harness.RunUntil(() => Item("Stamina Potion") == null));
    }

    [Fact]
    public void AnItemWithItsCostUnmetOrNoneLeftIsRefused()
    {
        PlayerState p = Harness.Returning("bagitemno136", "Boyan");
        p.Items.Clear();
        p.Items[5400002] = 1;
        p.Items[5400032] = 1;
        Harness.EnterGame("bagitemno136");
        OpenFromMenu("Btn_ItemBag");
        Assert.True(Harness.RunUntil(() => Item("Copper Box") != null && Item("Stamina Potion") != null));
        // The copper box needs a copper key: ItemManager refuses before asking the server.
        PlayerHost.Click(Item("Copper Box").mBtnUse);
        // This refusal comes from the client, so nothing reaches the server and the box count
        // stays at 1.
        Assert.True(Harness.RunUntil(() => Harness.ErrorShown(UIHelper.GetString(ErrCodeEnum.NeedSomething, "1", "Copper Key"))));
        Assert.Equal(1, p.Items[5400002]);

        // The last potion went meanwhile: the server refuses.
        lock (p) p.Items[5400032] = 0;
        // The potion count was set to 0 on the server while the client still shows one. The
        // request is therefore sent and only the server can refuse it, and Ap must not move.
        int ap = p.Ap;
        PlayerHost.Click(Item("Stamina Potion").mBtnUse);
        Assert.True(Harness.RunUntil(() => Harness.ErrorShown(UIHelper.GetString(ErrCodeEnum.ItemNoFull))));
        Assert.Equal(ap, p.Ap);
    }

    [Fact]
    public void AFullBagOffersTheSellStateAndTheServerGivesNoMoreCards()
    {
        // After this line, the loop adds the same card through the server's rules until HeroCount
        // reaches HeroBagMax, so the bag is full. If it is already full, the loop adds nothing.
        PlayerState p = Harness.Returning("bagfull138", "Zijing");
        while (GameRules.HeroCount(p) < GameRules.HeroBagMax(p)) Harness.Server.Rules.Players.AddCard(p, 1210010);
        p.Items[5400009] = 1;
        // The card count is noted before login, so the refused token can be shown to add nothing.
        int cards = p.Cards.Count;
        Harness.EnterGame("bagfull138");

        // The general token gives a card: refused while the bag is full.
        OpenFromMenu("Btn_ItemBag");
        Assert.True(Harness.RunUntil(() => Item("General Token") != null));
        PlayerHost.Click(Item("General Token").mBtnUse);
        Assert.True(Harness.RunUntil(() => Harness.ErrorShown(UIHelper.GetString(ErrCodeEnum.BagMaxFull))));
        Assert.Equal(cards, p.Cards.Count);
        // The token is not used up by the refusal.
        Assert.Equal(1, p.Items[5400009]);

        // As the task screen checks before a fight.
        Assert.True(BattleManager.GetInst().BagIsFull());
        // BagIsFull answers true and brings up dialog mDialogList5, whose mBtnEnter3 leads to the
        // sell state.
        Assert.True(Harness.RunUntil(() => GameObject.Find(Dialogs + "mDialogList5/mBtnEnter3") != null));
        // Selling heroes is locked (the lead's task lock) until the locks are lifted (PageUp).
        PlayerHost.Click(Dialogs + "mDialogList5/mBtnEnter3");
        Assert.True(Harness.RunUntil(() => Harness.ErrorShown(UIHelper.GetString(ErrCodeEnum.LockNameSellWuJiang))));
        Assert.True(BattleManager.GetInst().BagIsFull());
        // A second BagIsFull brings the dialog back for the try after the locks are lifted.
        Assert.True(Harness.RunUntil(() => GameObject.Find(Dialogs + "mDialogList5/mBtnEnter3") != null));
        PressPageUp();
        // The second PageUp sits in finally, so the locks are put back even when an assertion
        // fails.
        try
        {
            PlayerHost.Click(Dialogs + "mDialogList5/mBtnEnter3");
            Assert.Equal(GameUIType.NormalBag, UIManager.GetIns().CurShowUI);
            Assert.True(Harness.RunUntil(() => GameObject.Find(Bag + "mSellInfoObject") != null));
        }
        finally
        {
            PressPageUp();
        }
    }
}
