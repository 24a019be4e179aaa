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
        return info == null ? 0 : info.getCount();
    }

    [Fact]
    public void ExploringWithAHeroFindsOneOfHisPieces()
    {
        PlayerState p = Harness.Returning("offexplore161", "Mengde");
        p.Items.Clear();
        Harness.Server.Rules.Players.AddCard(p, 1510080);
        Harness.EnterGame("offexplore161");
        PlayerHost.Click("UIManager/m_gbMainBtnBar/Btn_Find");
        Assert.Equal(GameUIType.Explore, UIManager.GetIns().CurShowUI);
        Assert.NotNull(GameObject.Find(Officers + "FindHero"));
        Assert.Null(GameObject.Find(Officers + "Piece"));

        PlayerHost.Click(Officers + "FindHero/mBtnSelectOfficers");
        Assert.Equal(GameUIType.StrengthBag, UIManager.GetIns().CurShowUI);
        // The chooser lists the heroes that may explore: the S heroes, CaoCao alone here.
        List<UIItem> shown = new List<UIItem>();
        Assert.True(Harness.RunUntil(() => (shown = Shown()).Count == 1));
        Assert.Equal("CaoCao", shown[0].mLblName.text);
        PlayerHost.Click(shown[0].gameObject);
        Assert.True(Harness.RunUntil(() => UIManager.GetIns().CurShowUI == GameUIType.Explore));
        Assert.Equal("CaoCao", Harness.Label(Officers + "FindHero/mLblHeroName"));

        PlayerHost.Click(Officers + "FindHero/mBtnStartExplore");
        Assert.True(Harness.RunUntil(() => GameObject.Find(Award + "mAwardRoot/DialogAwardList(Clone)/AwardItem(Clone)_0") != null));
        // One of CaoCao's finds in OfficersExplore: a piece of XuChu.
        KeyValuePair<int, int> found = new List<KeyValuePair<int, int>>(p.Items)[0];
        Assert.Single(p.Items);
        Assert.Equal(1410010, found.Key / 10);
        Assert.Equal(1, found.Value);
        Assert.Equal(1, Count(found.Key));
    }
}
