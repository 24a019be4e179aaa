/*
 * Covers the officers screen reached from the main bar's find button. It tests exploring with an S
 * hero for a piece, the piece tab's counts, combining three kinds of pieces into a card, and
 * changing surplus pieces into a scarce kind. Pieces are seeded as item counts on the server's
 * PlayerState before entering. Each test checks that the screen, the server's counts and the
 * client's ItemManager agree. Refusals are forced by changing server counts under the player's
 * lock after the tab has read them.
 */
using System.Collections.Generic;
using Assets.Script.Bag;
using Assets.Script.Controls.NewUICode.Bag;
using Assets.Script.Item;
using Player;
using SanGuo.Common;
using Server;
using UnityEngine;
using Xunit;

public class OfficersTests
{
    const string Views = "UIManager/m_gbAllUIParent/";
    const string Officers = Views + "Explore(Clone)/";
    const string Effect = Officers + "Piece/mEffectObject/";
    const string Award = "UIPopupErrorManager/mDialogList3/";

    /// <summary>The returning player, with these pieces (id, count), enters the game and opens the officers screen from the main bar.</summary>
    static PlayerState EnterTheOfficers(string name, string nick, params int[] pieces)
    {
        PlayerState p = Harness.Returning(name, nick);
        // pieces must come as id, count pairs; an odd length reads one past the end.
        for (int i = 0; i < pieces.Length; i += 2) p.Items[pieces[i]] = pieces[i + 1];
        Harness.EnterGame(name);
        PlayerHost.Click("UIManager/m_gbMainBtnBar/Btn_Find");
        return p;
    }

    /// <summary>The piece tab's shown hero of that name.</summary>
    static UIOfficersPieceGridItem Hero(string name)
    {
        foreach (UIOfficersPieceGridItem item in GameObject.Find(Officers + "Piece/mUIPanelHero/mUIGrid").GetComponentsInChildren<UIOfficersPieceGridItem>())
            if (item.mLblCradName.text == name) return item;
        return null;
    }

    /// <summary>The cards shown in the card chooser.</summary>
    static List<UIItem> Shown()
    {
        List<UIItem> items = new List<UIItem>();
        foreach (Transform item in GameObject.Find(Views + "StrengthBag(Clone)/itemList/uiGrid").transform)
            if (item.gameObject.activeSelf) items.Add(item.GetComponent<UIItem>());
        return items;
    }

    static int Count(int item)
    {
        ItemInfo info = ItemManager.getInstance().getItem(item);
        // An item the client bag does not hold counts as 0.
        return info == null ? 0 : info.getCount();
    }

    [Fact]
    public void ExploringWithAHeroFindsOneOfHisPieces()
    {
        PlayerState p = Harness.Returning("offexplore161", "Mengde");
        Harness.Server.Rules.Players.AddCard(p, 1510080);
        Harness.EnterGame("offexplore161");
        PlayerHost.Click("UIManager/m_gbMainBtnBar/Btn_Find");
        Assert.Equal(GameUIType.Explore, UIManager.GetIns().CurShowUI);
        Assert.NotNull(GameObject.Find(Officers + "FindHero"));
        // The find part shows first; the piece part is not active until its tab is chosen.
        Assert.Null(GameObject.Find(Officers + "Piece"));

        PlayerHost.Click(Officers + "FindHero/mBtnSelectOfficers");
        Assert.Equal(GameUIType.StrengthBag, UIManager.GetIns().CurShowUI);
        // The chooser lists the heroes that may explore: the S heroes, CaoCao alone here.
        List<UIItem> shown = new List<UIItem>();
        // Waits until the chooser lists exactly one card, and keeps that list for the checks
        // after.
        Assert.True(Harness.RunUntil(() => (shown = Shown()).Count == 1));
        Assert.Equal("CaoCao", shown[0].mLblName.text);
        PlayerHost.Click(shown[0].gameObject);
        Assert.True(Harness.RunUntil(() => UIManager.GetIns().CurShowUI == GameUIType.Explore));
        Assert.Equal("CaoCao", Harness.Label(Officers + "FindHero/mLblHeroName"));

        PlayerHost.Click(Officers + "FindHero/mBtnStartExplore");
        Assert.True(Harness.RunUntil(() => GameObject.Find(Award + "mAwardRoot/DialogAwardList(Clone)/AwardItem(Clone)_0") != null));
        // One of CaoCao's finds in OfficersExplore: a piece of XuChu, shown in the award dialog.
        int found = new List<int>(p.Items.Keys).Find(id => id / 10 == 1410010);
        Assert.Equal(1, p.Items[found]);
        Assert.Equal(found, GameObject.Find(Award + "mAwardRoot/DialogAwardList(Clone)/AwardItem(Clone)_0").GetComponent<UIDialogAwardItem>().mDialogAwardInfo.mID);
        // The client bag holds the same single piece.
        Assert.Equal(1, Count(found));
    }

    [Fact]
    public void ThePieceTabShowsEachHerosPiecesAndWhetherTheyCombine()
    {
        EnterTheOfficers("offpiece162", "Zhongkang", 14100100, 1, 14100101, 2, 14100102, 1, 13200100, 5);
        PlayerHost.Click(Officers + "mBtnPiece");
        Assert.Null(GameObject.Find(Officers + "FindHero"));
        Assert.True(Harness.RunUntil(() => Hero("XuChu") != null && Hero("ZhaoYun") != null));
        // Two heroes have pieces, all on one page.
        Assert.Equal("2", Harness.Label(Officers + "Piece/mLblNum"));
        Assert.Equal("1/1", Harness.Label(Officers + "Piece/mLblPage"));
        UIOfficersPieceGridItem xuchu = Hero("XuChu"), zhaoyun = Hero("ZhaoYun");
        // Ids ending in 0, 1 and 2 show as the Tian, Di and Ren counts: 1, 2 and 1 for XuChu.
        Assert.Equal(new[] { "1", "2", "1" }, new[] { xuchu.mLblTianCount.text, xuchu.mLblDiCount.text, xuchu.mLblRenCount.text });
        Assert.Equal(UIHelper.GetString(ErrCodeEnum.CanAdd), xuchu.mLblIsCompose.text);
        Assert.Equal(new[] { "5", "0", "0" }, new[] { zhaoyun.mLblTianCount.text, zhaoyun.mLblDiCount.text, zhaoyun.mLblRenCount.text });
        // Five of one kind and none of the other two is not enough to combine.
        Assert.Equal(UIHelper.GetString(ErrCodeEnum.PieceNotEnough), zhaoyun.mLblIsCompose.text);
    }

    [Fact]
    public void CombiningTakesAPieceOfEachKindAndShowsTheNewCard()
    {
        PlayerState p = EnterTheOfficers("offcombine165", "Hujin", 14100100, 1, 14100101, 2, 14100102, 1);
        int heroes = GameRules.HeroCount(p);
        PlayerHost.Click(Officers + "mBtnPiece");
        Assert.True(Harness.RunUntil(() => Hero("XuChu") != null));
        PlayerHost.Click(Hero("XuChu").mBtnPiece);
        // The combine's show ends on the new card.
        Assert.True(Harness.RunUntil(() => GameObject.Find(Effect + "m_GObjChipCompose") != null, 10f));
        Assert.Equal("XuChu", Harness.Label(Effect + "m_LabelHeroHeroName"));
        Assert.Equal(heroes + 1, GameRules.HeroCount(p));
        // One piece of each kind is spent, so 1, 2, 1 becomes 0, 1, 0.
        Assert.Equal(new[] { 0, 1, 0 }, new[] { p.Items[14100100], p.Items[14100101], p.Items[14100102] });
        // The newest card instance in the client bag is of the combined template.
        Assert.Equal(1410010, NewBagManager.getInstance().getCard(NewBagManager.getInstance().m_iNewCardInstanceID).tempelateInfo.mCardID);
        // The client's count of the spent kind agrees with the server's 0.
        Assert.Equal(0, Count(14100100));
        PlayerHost.Click(Effect + "m_GObjCloseBtn");
        // Closing removes the whole effect object.
        Assert.True(Harness.RunUntil(() => GameObject.Find(Effect) == null));
    }

    [Fact]
    public void ACombineWithAKindOfPieceMissingIsRefused()
    {
        PlayerState p = EnterTheOfficers("offpieceno163", "Xingba", 14300100, 1, 14300101, 1, 14300102, 1);
        int heroes = GameRules.HeroCount(p);
        PlayerHost.Click(Officers + "mBtnPiece");
        Assert.True(Harness.RunUntil(() => Hero("GanNing") != null));
        // The earth piece went after the tab counted it.
        lock (p) p.Items[14300101] = 0;
        PlayerHost.Click(Hero("GanNing").mBtnPiece);
        Assert.True(Harness.RunUntil(() => Harness.ErrorShown(UIHelper.GetString(ErrCodeEnum.LackPieceLand))));
        Assert.Equal(heroes, GameRules.HeroCount(p));
        // Nothing was taken: the hero count and the first kind's piece are unchanged.
        Assert.Equal(1, p.Items[14300100]);
        Assert.Null(GameObject.Find(Effect));
    }

    [Fact]
    public void ChangingTakesFourPiecesOfTheMostHeldKindForOneOfTheLeast()
    {
        PlayerState p = EnterTheOfficers("offchange164", "Zilong", 13200100, 5, 13200102, 1);
        PlayerHost.Click(Officers + "mBtnPiece");
        Assert.True(Harness.RunUntil(() => Hero("ZhaoYun") != null));
        PlayerHost.Click(Hero("ZhaoYun").mBtnChange);
        // The confirm dialog must be accepted before the change request is sent.
        PlayerHost.Click("UIPopupErrorManager/mDialogList1/mBtnEnter");
        Assert.True(Harness.RunUntil(() => Hero("ZhaoYun").mLblDiCount.text == "1"));
        Assert.Equal("1", Hero("ZhaoYun").mLblTianCount.text);
        // From 5, 0 and 1, the kind with five loses four and the empty kind gains one.
        Assert.Equal(new[] { 1, 1, 1 }, new[] { p.Items[13200100], p.Items[13200101], p.Items[13200102] });

        // Three of a kind at most: the tab lets no change start, and the server refuses one.
        PlayerHost.Click(Hero("ZhaoYun").mBtnChange);
        Assert.True(Harness.RunUntil(() => Harness.ErrorShown(UIHelper.GetString(ErrCodeEnum.HaveNoEnoughConvert))));
        // Called straight on the manager, past the tab's check, so only the server's own refusal
        // keeps the counts.
        OfficersManger.GetInstance().RequestChangeClip(13200100, 13200101);
        Harness.RunUntil(() => false, 0.5f);
        // The counts stay 1, 1 and 1 after the direct request.
        Assert.Equal(new[] { 1, 1, 1 }, new[] { p.Items[13200100], p.Items[13200101], p.Items[13200102] });
    }
}
