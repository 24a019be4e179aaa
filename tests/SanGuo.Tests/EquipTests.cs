using System.Collections.Generic;
using Assets.Script.Bag;
using Assets.Script.CombatSystem;
using Player;
using SanGuo.Common;
using Server;
using UnityEngine;
using Xunit;

public class EquipTests
{
    const string Views = "UIManager/m_gbAllUIParent/";
    const string Bag = Views + "EquipBag(Clone)/";
    const string Strength = Views + "EquipStrength(Clone)/";
    const string Refine = Views + "EquipRefiningPanel(Clone)/";
    const string TreasureUp = Views + "TreasureStrength(Clone)/";
    const string Light = Views + "OpeningTheLightPanel(Clone)/";
    const string Stove = Views + "StoveEquip(Clone)/";
    const string Detail = "DialogTopObject/装备详情界面(Clone)/";

    /// <summary>The returning player enters the game and opens the equipment bag from the menu.</summary>
    static void EnterTheEquipBag(string name)
    {
        Harness.EnterGame(name);
        PlayerHost.Click("UIManager/m_gbMainBtnBar/Btn_Menu");
        PlayerHost.Click(Views + "Menu(Clone)/m_Table/Btn_EquipBag");
        Assert.Equal(GameUIType.EquipBag, UIManager.GetIns().CurShowUI);
    }

    /// <summary>The shown row of a tab's page whose name starts with that text.</summary>
    static T Row<T>(string list, System.Func<T, string> name, string text) where T : Component
    {
        GameObject grid = GameObject.Find(Bag + list);
        if (grid != null)
            foreach (T row in grid.GetComponentsInChildren<T>())
                if (row.gameObject.activeSelf && name(row).StartsWith(text)) return row;
        return null;
    }

    static EquipItem Equip(string name)
    {
        return Row<EquipItem>("objPanels0/scrEquip/scrEquipList/scrGrid", r => r.labName.text, name);
    }

    static TreasureItem Treasure(string name)
    {
        return Row<TreasureItem>("objPanels1/scrTreasure/scrTreasureList/scrGrid", r => r.labName.text, name);
    }

    static OwnedCard Give(PlayerState p, int cardId)
    {
        return Harness.Server.Rules.Players.AddCard(p, cardId);
    }

    [Fact]
    public void TheBagListsThePiecesAndTheDetailAndALineupPlaceDressesACard()
    {
        PlayerState p = Harness.Returning("equipdress171", "Yunchang");
        OwnedCard sword = p.Cards.Find(c => c.CardId == 2010003);
        OwnedCard blade = Give(p, 2010001);
        Give(p, 2040002);
        EnterTheEquipBag("equipdress171");
        Assert.True(Harness.RunUntil(() => Equip("Short Sword") != null));
        Assert.Equal("+40", Equip("Short Sword").labAdd.text);
        PlayerHost.Click(Bag + "btnUIs1");
        Assert.True(Harness.RunUntil(() => Treasure("War Book") != null));
        Assert.Equal("+4%", Treasure("War Book").labAddAttack.text);
        PlayerHost.Click(Bag + "btnUIs0");
        Assert.True(Harness.RunUntil(() => Equip("Dragon Blade") != null));

        // The icon of a piece opens its detail; back closes it.
        PlayerHost.Click(Equip("Dragon Blade").iconParent.transform.GetChild(0).gameObject);
        Assert.True(Harness.RunUntil(() => GameObject.Find(Detail + "m_LabelName") != null && Harness.Label(Detail + "m_LabelName") == "Dragon Blade"));
        Assert.Equal("120", Harness.Label(Detail + "m_PanelComponentsMask/m_TableBaseInfo/m_HASGrid/m_GObjAttack/m_LabelAttack"));
        PlayerHost.Click(Detail + "m_GObjGoBackBtn");
        Assert.Null(GameObject.Find(Detail + "m_LabelName"));

        // The lineup puts the blade on its first place's card, then the sword, which takes the
        // blade's slot (UITeamFormation.ShowTreasureStrength's call): the card's attack grows by the
        // piece's, and by the blade's pairing with XuChu (EquipCollocation 24: a fifth of his table
        // attack), as the client computes it.
        long hero = p.Lineup[0];
        NewCardInstanceInfo card = NewBagManager.getInstance().getCard(hero);
        int bare = card.GetCardInstanceActualATK(true);
        int before = card.GetCardInstanceActualATK();
        TeamConfigManager.GetIns().RequestGridOperat(blade.Rid, hero, 1, 2);
        Assert.True(Harness.RunUntil(() => NewBagManager.getInstance().getCard(blade.Rid).index == 1));
        Assert.Equal(1, blade.Place);
        Assert.Equal(before + 120 + 20, card.GetCardInstanceActualATK());
        Assert.Equal(bare, card.GetCardInstanceActualATK(true));
        TeamConfigManager.GetIns().RequestGridOperat(sword.Rid, hero, 1, 2);
        Assert.True(Harness.RunUntil(() => NewBagManager.getInstance().getCard(blade.Rid).index == 0));
        Assert.Equal(1, NewBagManager.getInstance().getCard(sword.Rid).index);
        Assert.Equal(before + 40, card.GetCardInstanceActualATK());
        Assert.True(Harness.RunUntil(() => Equip("Short Sword").labEquipOn.text != Equip("Dragon Blade").labEquipOn.text));
    }
}
