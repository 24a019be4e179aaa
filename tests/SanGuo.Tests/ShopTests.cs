using System.Collections.Generic;
using Player;
using SanGuo.Common;
using Server;
using UnityEngine;
using Xunit;

public class ShopTests
{
    const string Views = "UIManager/m_gbAllUIParent/";
    const string Shop = Views + "商店(Clone)/";
    const string Ask = "UIPopupErrorManager/mDialogList1/";
    const string Gold = "UIManager/m_gbMainInfoUI/Label_PlayerInfo_Gold";

    /// <summary>The returning player enters the game and opens the shop from the main bar.</summary>
    static PlayerState EnterTheShop(string name, string nick, long gold)
    {
        PlayerState p = Harness.Returning(name, nick);
        p.Gold = gold;
        Harness.EnterGame(name);
        PlayerHost.Click("UIManager/m_gbMainBtnBar/Btn_Shop");
        return p;
    }

    static List<T> Shown<T>(string grid) where T : Component
    {
        List<T> rows = new List<T>();
        foreach (T row in GameObject.Find(grid).GetComponentsInChildren<T>()) rows.Add(row);
        return rows;
    }

    [Fact]
    public void ShopOpensOnTheGoldShopAndItsTabsSwitch()
    {
        EnterTheShop("shopopen181", "Benchu", 200);
        Assert.Equal(GameUIType.Shop, UIManager.GetIns().CurShowUI);
        Assert.NotNull(GameObject.Find(Shop + "Shop/mBtnList3"));

        PlayerHost.Click(Shop + "BtnShopProp");
        Assert.Equal(GameUIType.ShopProp, UIManager.GetIns().CurShowUI);
        Assert.Null(GameObject.Find(Shop + "Shop"));
        // Every row of YanbaoShop, five a day each at VIP 0.
        Assert.True(Harness.RunUntil(() => Shown<UIItemShopProp>(Shop + "ShopProp/scrDrag/scrGrid").Count == 13));
        Assert.Equal("Left today: 5", Shown<UIItemShopProp>(Shop + "ShopProp/scrDrag/scrGrid")[0].labCount.text);

        PlayerHost.Click(Shop + "BtnShopVip");
        // The gifts of VIP 0 to 2: three more than the player's level.
        Assert.True(Harness.RunUntil(() => Shown<UIItemShopVip>(Shop + "ShopVip/scrDrag/scrGrid").Count == 3));

        PlayerHost.Click(Shop + "BtnRecharge");
        Assert.Equal(GameUIType.Recharge, UIManager.GetIns().CurShowUI);
        Assert.True(Harness.RunUntil(() => GameObject.Find(Shop + "Recharge/m_DraggablePanel/mUpUIGrid/Recharge4") != null));
        Assert.Equal("VIP 0", Harness.Label(Shop + "Recharge/m_LabelCurVipLv"));
        Assert.Equal("Recharge 100 more gold for VIP 1", Harness.Label(Shop + "Recharge/m_LabelNeedMoneyToNextVip"));
    }

    [Fact]
    public void TenDrawsTakeTheGoldOfTheDrawTableAndShowTheTenHeroes()
    {
        PlayerState p = Harness.Returning("shopdraw182", "Zhongying");
        p.Gold = 3000;
        p.TaskProgress1 = 1010104;
        int heroes = GameRules.HeroCount(p);
        Harness.EnterGame("shopdraw182");
        PlayerHost.Click(Views + "HomePage(Clone)/Btn_Assistor");
        PlayerHost.Click(Views + "HomePage(Clone)/Assistor/mBtnNeedHero");
        Assert.Equal(GameUIType.AskCard, UIManager.GetIns().CurShowUI);
        Assert.True(Harness.RunUntil(() => Harness.Label(Views + "AskCard(Clone)/mLblGoldTen") == "2500"));

        PlayerHost.Click(Views + "AskCard(Clone)/mBtnGoldTen");
        Assert.True(Harness.RunUntil(() => UIManager.GetIns().CurShowUI == GameUIType.AskCardResult));
        Assert.Equal(heroes + 10, GameRules.HeroCount(p));
        Assert.Equal(500, p.Gold);
        Assert.True(Harness.RunUntil(() => Harness.Label(Gold) == "500"));
        List<OwnedCard> drawn = p.Cards.GetRange(p.Cards.Count - 10, 10);
        // The gold draw's pool: ItemOdds row 10001, one card of it a draw.
        ICollection<string> pool = Tables.Row("ItemOdds", "ID", 10001).Values;
        for (int i = 0; i < 10; i++)
        {
            Assert.Contains("1," + drawn[i].CardId + ",1", pool);
            Assert.Equal(Tables.Row("NewCardInfo", "cardid", drawn[i].CardId)["cardname"], Harness.Label(Views + "AskCardResult(Clone)/mName"));
            PlayerHost.Click(Views + "AskCardResult(Clone)");
        }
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
        UIManager.GetIns().ShowUI(GameUIType.AskCard);
        PlayerHost.Click(Views + "AskCard(Clone)/mBtnGoldTen");
        Assert.True(Harness.RunUntil(() => Harness.ErrorShown("Not enough gold")));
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
        PlayerHost.Click("UIManager/m_gbMainBtnBar/Btn_Poer");
        Assert.Equal(GameUIType.Shop, UIManager.GetIns().CurShowUI);
        PlayerHost.Click(Shop + "Shop/mBtnList0");
        Assert.True(Harness.RunUntil(() => GameObject.Find(Ask + "mBtnEnter") != null));
        Assert.Equal("Refill your stamina (now 10)?", Harness.Label(Ask + "mLblContent"));
        PlayerHost.Click(Ask + "mBtnEnter");
        // BuyConductPrice's first price of task 3.
        Assert.True(Harness.RunUntil(() => Harness.ErrorShown("Bought")));
        Assert.Equal(p.MaxAp, p.Ap);
        Assert.Equal(190, p.Gold);
        Assert.Equal("190", Harness.Label(Gold));
        Assert.Equal(1, CharacterManager.GetInst().GetCharacterInfo().mBuyAPCount);

        // VIP 0 buys stamina twice a day.
        p.Ap = 10;
        p.ApBought = 2;
        CharacterManager.GetInst().GetCharacterInfo().mAp = 10;
        PlayerHost.Click(Shop + "Shop/mBtnList0");
        Assert.True(Harness.RunUntil(() => GameObject.Find(Ask + "mBtnEnter") != null));
        PlayerHost.Click(Ask + "mBtnEnter");
        Assert.True(Harness.RunUntil(() => Harness.ErrorShown("No buys left today")));
        Assert.Equal(10, p.Ap);
        Assert.Equal(190, p.Gold);
    }
}
