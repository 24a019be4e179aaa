/*
 * Drives the shop screens through the client's views against the in-process server and checks both
 * the server's PlayerState and the labels the client shows. Each test makes a returning player,
 * sets his gold, gold recharged, stamina or progress on the server's state before
 * Harness.EnterGame, then clicks view paths and waits with Harness.RunUntil for the server's
 * answers to reach the views. Tabs, ten draws, stamina refills, the prop shop's day counts and
 * round prices, VIP gifts, recharges and the VIP privilege panel are covered in turn.
 */
using System.Collections.Generic;
using Player;
using SanGuo.Common;
using Server;
using UnityEngine;
using Xunit;

public class ShopTests
{
    const string Views = "UIManager/m_gbAllUIParent/";
    /// <summary>
    /// The shop view's clone; its tabs (Shop, ShopProp, ShopVip, Recharge) are found as children of
    /// it.
    /// </summary>
    const string Shop = Views + "商店(Clone)/";
    /// <summary>
    /// The confirm dialog used for the stamina and recharge questions; mBtnEnter answers yes.
    /// </summary>
    const string Ask = "UIPopupErrorManager/mDialogList1/";
    /// <summary>
    /// The main bar's gold label, read to check that the client took the gold the server holds
    /// after an answer.
    /// </summary>
    const string Gold = "UIManager/m_gbMainInfoUI/Label_PlayerInfo_Gold";

    /// <summary>The returning player, with that gold and gold recharged before, enters the game and opens the shop from the main bar.</summary>
    static PlayerState EnterTheShop(string name, string nick, long gold, long goldAll = 0)
    {
        // The state is changed before EnterGame, so the login hands these values to the client.
        PlayerState p = Harness.Returning(name, nick);
        p.Gold = gold;
        p.GoldAll = goldAll;
        Harness.EnterGame(name);
        PlayerHost.Click("UIManager/m_gbMainBtnBar/Btn_Shop");
        return p;
    }

    /// <summary>
    /// GameObject.Find returns only active objects and GetComponentsInChildren skips inactive
    /// children, so only rows that show are counted; the grid must exist when this is called.
    /// </summary>
    static List<T> Shown<T>(string grid) where T : Component
    {
        List<T> rows = new List<T>();
        foreach (T row in GameObject.Find(grid).GetComponentsInChildren<T>()) rows.Add(row);
        return rows;
    }

    [Fact]
    public void ShopOpensOnTheGoldShopAndItsTabsSwitch()
    {
        // 200 gold and nothing recharged: VIP 0.
        EnterTheShop("shopopen181", "Benchu", 200);
        Assert.Equal(GameUIType.Shop, UIManager.GetIns().CurShowUI);
        Assert.NotNull(GameObject.Find(Shop + "Shop/mBtnList3"));

        PlayerHost.Click(Shop + "BtnShopProp");
        Assert.Equal(GameUIType.ShopProp, UIManager.GetIns().CurShowUI);
        // Switching tabs takes the gold shop's subview away.
        Assert.Null(GameObject.Find(Shop + "Shop"));
        // Every row of YanbaoShop, five a day each at VIP 0.
        Assert.True(Harness.RunUntil(() => Shown<UIItemShopProp>(Shop + "ShopProp/scrDrag/scrGrid").Count == 13));
        Assert.Equal("Left today: 5", Shown<UIItemShopProp>(Shop + "ShopProp/scrDrag/scrGrid")[0].labCount.text);

        PlayerHost.Click(Shop + "BtnShopVip");
        // The gifts of VIP 0 to 2: three more than the player's level.
        Assert.True(Harness.RunUntil(() => Shown<UIItemShopVip>(Shop + "ShopVip/scrDrag/scrGrid").Count == 3));

        PlayerHost.Click(Shop + "BtnRecharge");
        Assert.Equal(GameUIType.Recharge, UIManager.GetIns().CurShowUI);
        // Recharge4 appearing is the sign that the offers' grid has been filled.
        Assert.True(Harness.RunUntil(() => GameObject.Find(Shop + "Recharge/m_DraggablePanel/mUpUIGrid/Recharge4") != null));
        Assert.Equal("VIP 0", Harness.Label(Shop + "Recharge/m_LabelCurVipLv"));
        // With nothing recharged, VIP 1 is 100 gold away.
        Assert.Equal("Recharge 100 more gold for VIP 1", Harness.Label(Shop + "Recharge/m_LabelNeedMoneyToNextVip"));
    }

    [Fact]
    public void TenDrawsTakeTheGoldOfTheDrawTableAndShowTheTenHeroes()
    {
        PlayerState p = Harness.Returning("shopdraw182", "Zhongying");
        p.Gold = 3000;
        p.TaskProgress1 = 1010104;
        // Counted before entering, so the draw's ten can be checked against it.
        int heroes = GameRules.HeroCount(p);
        Harness.EnterGame("shopdraw182");
        PlayerHost.Click(Views + "HomePage(Clone)/Btn_Assistor");
        PlayerHost.Click(Views + "HomePage(Clone)/Assistor/mBtnNeedHero");
        Assert.Equal(GameUIType.AskCard, UIManager.GetIns().CurShowUI);
        // The ten draw's price, 2500: from 3000 this leaves the 500 checked below.
        Assert.True(Harness.RunUntil(() => Harness.Label(Views + "AskCard(Clone)/mLblGoldTen") == "2500"));

        PlayerHost.Click(Views + "AskCard(Clone)/mBtnGoldTen");
        Assert.True(Harness.RunUntil(() => UIManager.GetIns().CurShowUI == GameUIType.AskCardResult));
        Assert.Equal(heroes + 10, GameRules.HeroCount(p));
        Assert.Equal(500, p.Gold);
        Assert.True(Harness.RunUntil(() => Harness.Label(Gold) == "500"));
        // The draws are the last ten cards the server added.
        List<OwnedCard> drawn = p.Cards.GetRange(p.Cards.Count - 10, 10);
        // The gold draw's pool: ItemOdds row 10001, one card of it a draw.
        ICollection<string> pool = Tables.Row("ItemOdds", "ID", 10001).Values;
        for (int i = 0; i < 10; i++)
        {
            Assert.Contains("1," + drawn[i].CardId + ",1", pool);
            // Each click on the result moves to the next hero, so the shown name follows the order
            // the cards were added in.
            Assert.Equal(Tables.Row("NewCardInfo", "cardid", drawn[i].CardId)["cardname"], Harness.Label(Views + "AskCardResult(Clone)/mName"));
            // No chief is in the pool: the skills and talents show, the chief's panel does not.
            Assert.NotNull(GameObject.Find(Views + "AskCardResult(Clone)/mNormalPanel"));
            Assert.Null(GameObject.Find(Views + "AskCardResult(Clone)/mJunShiPanel"));
            PlayerHost.Click(Views + "AskCardResult(Clone)");
        }
        // After the tenth click the result closes back onto the draw screen.
        Assert.Equal(GameUIType.AskCard, UIManager.GetIns().CurShowUI);
    }

    [Fact]
    public void TenDrawsWithTooLittleGoldAreRefused()
    {
        PlayerState p = Harness.Returning("shoppoor183", "Gongjing");
        p.Gold = 2000;
        p.TaskProgress1 = 1010104;
        int cards = p.Cards.Count;
        Harness.EnterGame("shoppoor183");
        // The draw screen is opened directly; 2000 gold is short of the ten draw's 2500.
        UIManager.GetIns().ShowUI(GameUIType.AskCard);
        PlayerHost.Click(Views + "AskCard(Clone)/mBtnGoldTen");
        Assert.True(Harness.RunUntil(() => Harness.ErrorShown("Not enough gold")));
        // A wait whose condition is never true, so a late answer could still change the state
        // before the checks.
        Harness.RunUntil(() => false, 0.5f);
        Assert.Equal(GameUIType.AskCard, UIManager.GetIns().CurShowUI);
        Assert.Equal(cards, p.Cards.Count);
        Assert.Equal(2000, p.Gold);
    }

    [Fact]
    public void GoldShopRefillsStaminaAtTheDaysPrice()
    {
        PlayerState p = Harness.Returning("shopap184", "Wenhe");
        p.Gold = 200;
        p.Ap = 10;
        Harness.EnterGame("shopap184");
        // The stamina button on the main bar opens the same shop screen.
        PlayerHost.Click("UIManager/m_gbMainBtnBar/Btn_Poer");
        Assert.Equal(GameUIType.Shop, UIManager.GetIns().CurShowUI);
        // mBtnList0 is the stamina refill row.
        PlayerHost.Click(Shop + "Shop/mBtnList0");
        Assert.True(Harness.RunUntil(() => GameObject.Find(Ask + "mBtnEnter") != null));
        Assert.Equal("Refill your stamina (now 10)?", Harness.Label(Ask + "mLblContent"));
        PlayerHost.Click(Ask + "mBtnEnter");
        // BuyConductPrice's first price of task 3.
        Assert.True(Harness.RunUntil(() => Harness.ErrorShown("Bought")));
        Assert.Equal(p.MaxAp, p.Ap);
        // 200 less the price of 10 is 190.
        Assert.Equal(190, p.Gold);
        Assert.Equal("190", Harness.Label(Gold));
        // The client counts the buy too.
        Assert.Equal(1, CharacterManager.GetInst().GetCharacterInfo().mBuyAPCount);

        // VIP 0 buys stamina twice a day.
        p.Ap = 10;
        // The server's count is at the day's limit of two.
        p.ApBought = 2;
        // The client is told stamina is low again, so it asks, and the refusal comes from the
        // server.
        CharacterManager.GetInst().GetCharacterInfo().mAp = 10;
        PlayerHost.Click(Shop + "Shop/mBtnList0");
        Assert.True(Harness.RunUntil(() => GameObject.Find(Ask + "mBtnEnter") != null));
        PlayerHost.Click(Ask + "mBtnEnter");
        Assert.True(Harness.RunUntil(() => Harness.ErrorShown("No buys left today")));
        // Neither stamina nor gold changes on the refusal.
        Assert.Equal(10, p.Ap);
        Assert.Equal(190, p.Gold);
    }

    [Fact]
    public void PropShopSellsTheCountChosenAtTheRoundPayPricesAndCountsTheDay()
    {
        PlayerState p = EnterTheShop("shopprop185", "Yuanlong", 200);
        PlayerHost.Click(Shop + "BtnShopProp");
        UIItemShopProp potion = null;
        Assert.True(Harness.RunUntil(() => (potion = Shown<UIItemShopProp>(Shop + "ShopProp/scrDrag/scrGrid").Find(r => r.labName.text == "Stamina Potion")) != null));
        // The first buy of the day costs 20.
        Assert.Equal("20", potion.labPrice.text);
        PlayerHost.Click(potion.objBtnBuy);
        const string Buy = "DialogTopObject/BuyPanel(Clone)/";
        Assert.True(Harness.RunUntil(() => GameObject.Find(Buy + "btnBuy") != null));
        // This button makes the count 2; the cost is 20 + 30 = 50, each unit priced at its place
        // in the day's buys.
        PlayerHost.Click(Buy + "btnChangeCount2");
        Assert.Equal("2", Harness.Label(Buy + "labCount"));
        Assert.Equal("50", Harness.Label(Buy + "labGoldCost"));
        PlayerHost.Click(Buy + "btnBuy");

        // RoundPay row 11: the first two buys of the day cost 20 and 30.
        Assert.True(Harness.RunUntil(() => GameObject.Find("UIPopupErrorManager/mDialogList3/mBtnEnter") != null));
        // 200 - 50 = 150 gold.
        Assert.Equal(150, p.Gold);
        Assert.Equal(4, p.Items[5400032]);
        // Five a day less two bought leaves three; the third buy of the day costs 40.
        Assert.True(Harness.RunUntil(() => potion.labCount.text == "Left today: 3"));
        Assert.Equal("40", potion.labPrice.text);
        Assert.Equal("150", Harness.Label(Gold));
        // Closes the success dialog before the next request.
        PlayerHost.Click("UIPopupErrorManager/mDialogList3/mBtnEnter");

        // A count past the day's limit (five at VIP 0) is refused.
        ShopPropManager.GetInst().RequestBuy(11, 4);
        Assert.True(Harness.RunUntil(() => Harness.ErrorShown("None left to buy today")));
        Assert.Equal(150, p.Gold);
        Assert.Equal(4, p.Items[5400032]);
    }

    [Fact]
    public void VipGiftNeedsItsLevelAndIsBoughtOnce()
    {
        // 300 gold and 100 recharged, which makes VIP 1.
        PlayerState p = EnterTheShop("shopvip186", "Gongren", 300, 100);
        PlayerHost.Click(Shop + "BtnShopVip");
        UIItemShopVip gift = null;
        // The row is picked by its VIP level, not its place in the grid.
        Assert.True(Harness.RunUntil(() => (gift = Shown<UIItemShopVip>(Shop + "ShopVip/scrDrag/scrGrid").Find(r => r.vipId == 1)) != null));
        Assert.Equal("100", gift.labPriceNew.text);
        PlayerHost.Click(gift.objBtnBuy);

        // VIP 1's box (VIP) for its price now.
        Assert.True(Harness.RunUntil(() => Harness.ErrorShown("Bought")));
        // 300 - 100 = 200 gold.
        Assert.Equal(200, p.Gold);
        Assert.Equal(1, p.Items[5400011]);
        // The client marks VIP 1's gift as bought.
        Assert.True(CharacterManager.GetInst().GetCharacterInfo().mVIPRecord[1]);
        Assert.True(Harness.RunUntil(() => gift.scrSpriteBtn.spriteName == "已购买"));

        // VIP 2's gift needs VIP 2; a second VIP 1 gift is refused.
        ShopVipManager.GetInst().RequestBuy(2);
        Assert.True(Harness.RunUntil(() => Harness.ErrorShown("Your VIP level is too low")));
        ShopVipManager.GetInst().RequestBuy(1);
        Assert.True(Harness.RunUntil(() => Harness.ErrorShown("Already bought")));
        // Gold and items stay as they were after both refusals.
        Assert.Equal(200, p.Gold);
        Assert.Equal(1, p.Items[5400011]);
    }

    [Fact]
    public void RechargeIsRefusedUnpaidAndCreditsGoldAndVipOnceThePaymentIsMade()
    {
        PlayerState p = EnterTheShop("shoppay187", "Zijing", 200);
        PlayerHost.Click(Shop + "BtnRecharge");
        const string Offers = Shop + "Recharge/m_DraggablePanel/mUpUIGrid/";
        Assert.True(Harness.RunUntil(() => GameObject.Find(Offers + "Recharge2") != null));
        // Offer 2, priced at 30 yuan in the question below.
        PlayerHost.Click(Offers + "Recharge2/mRechargeBtn");
        Assert.True(Harness.RunUntil(() => GameObject.Find(Ask + "mBtnEnter") != null));
        Assert.Equal("Pay 30 yuan?", Harness.Label(Ask + "mLblContent"));
        PlayerHost.Click(Ask + "mBtnEnter");
        // With no payment marked, gold and gold recharged stay the same.
        Assert.True(Harness.RunUntil(() => Harness.ErrorShown("The payment was not made")));
        Assert.Equal(200, p.Gold);
        Assert.Equal(0, p.GoldAll);

        // The test's own mark: one payment of offer 2 made (RechargeInfo: 300 gold and 30 more).
        Harness.Server.Rules.Billing.MarkPaid(p.Account, 2);
        PlayerHost.Click(Offers + "Recharge2/mRechargeBtn");
        Assert.True(Harness.RunUntil(() => GameObject.Find(Ask + "mBtnEnter") != null));
        PlayerHost.Click(Ask + "mBtnEnter");
        Assert.True(Harness.RunUntil(() => Harness.ErrorShown("Recharged")));
        // 200 + 300 + 30 = 530; only the 300 counts toward gold recharged.
        Assert.Equal(530, p.Gold);
        Assert.Equal(300, p.GoldAll);
        Assert.Equal("530", Harness.Label(Gold));
        Assert.Equal("VIP 1", Harness.Label(Shop + "Recharge/m_LabelCurVipLv"));
        // Progress past VIP 1's 100 out of the 400 to VIP 2: 300 - 100 = 200.
        Assert.Equal("200/400", Harness.Label(Shop + "Recharge/m_LabelCurVipTopUpInfo"));
    }

    [Fact]
    public void VipPrivilegesShowThePlayersLevelAndWhatEachLevelGives()
    {
        // 150 recharged: VIP 1, 50 past its 100.
        EnterTheShop("shopvipinfo188", "Zhongda", 200, 150);
        PlayerHost.Click(Shop + "BtnRecharge");
        PlayerHost.Click(Shop + "Recharge/mBtnVip");
        const string Panel = "DialogTopObject/VipPrivilege(Clone)/";
        Assert.True(Harness.RunUntil(() => GameObject.Find(Panel + "m_LabelCurVipLv") != null));
        Assert.Equal("VIP 1", Harness.Label(Panel + "m_LabelCurVipLv"));
        Assert.Equal("50/400", Harness.Label(Panel + "m_LabelCurVipTopUpInfo"));
        // The shown privileges are the VIP table's PSword column for the player's level.
        Assert.Equal(Tables.Row("VIP", "VIPLV", 1)["PSword"], Harness.Label(Panel + "m_DraggablePanelPrivilegeDes/m_LabelVipPrivilegeDes"));

        // Choosing level 2 shows that level's privileges and what it needs, not the player's own.
        PlayerHost.Click(Panel + "m_VipLvButtonInfoList2");
        Assert.Equal(Tables.Row("VIP", "VIPLV", 2)["PSword"], Harness.Label(Panel + "m_DraggablePanelPrivilegeDes/m_LabelVipPrivilegeDes"));
        Assert.Equal("Recharge 500 gold in all for VIP 2", Harness.Label(Panel + "m_LabelVipDescription"));
        Assert.Equal("150", Harness.Label(Panel + "m_LabelPreferentialPrice"));
    }
}
