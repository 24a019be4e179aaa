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
    const string Lineup = Views + "阵容(Clone)/TeamFirst/";

    /// <summary>The returning player enters the game and opens the equipment bag from the menu, on its equipment tab.</summary>
    static void EnterTheEquipBag(string name)
    {
        Harness.EnterGame(name);
        PlayerHost.Click("UIManager/m_gbMainBtnBar/Btn_Menu");
        PlayerHost.Click(Views + "Menu(Clone)/m_Table/Btn_EquipBag");
        Assert.Equal(GameUIType.EquipBag, UIManager.GetIns().CurShowUI);
        Assert.True(Harness.RunUntil(() => Equip("Short Sword") != null));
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

    static TreasureItem Treasure(long rid)
    {
        return Row<TreasureItem>("objPanels1/scrTreasure/scrTreasureList/scrGrid", r => r.currEquipRID.ToString(), rid.ToString());
    }

    /// <summary>Runs that many seconds of the game's frames at once (effects that play before a screen takes the next click).</summary>
    static void Play(float seconds)
    {
        for (float t = 0f; t < seconds; t += PlayerHost.FrameTime) EngineHost.Step(PlayerHost.FrameTime);
    }

    static OwnedCard Give(PlayerState p, int cardId)
    {
        return Harness.Server.Rules.Players.AddCard(p, cardId);
    }

    [Fact]
    public void TheBagListsThePiecesAndTheDetailAndTheLineupsSlotsDressAHero()
    {
        PlayerState p = Harness.Returning("equipdress171", "Yunchang");
        OwnedCard sword = p.Cards.Find(c => c.CardId == 2010003);
        OwnedCard blade = Give(p, 2010001);
        Give(p, 2040002);
        EnterTheEquipBag("equipdress171");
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

        // On the lineup XuChu (the first place) wears nothing: his empty weapon slot opens the bag
        // choosing among the weapons, where a piece goes on him: the slot shows it, his attack as the
        // client computes it and the lineup's fighting power grow by its 40.
        NewCardInstanceInfo card = NewBagManager.getInstance().getCard(p.Lineup[0]);
        int bare = card.GetCardInstanceActualATK(true);
        int before = card.GetCardInstanceActualATK();
        PlayerHost.Click("UIManager/m_gbMainBtnBar/Btn_ZhenRong");
        Assert.True(Harness.RunUntil(() => GameObject.Find(Lineup + "mRoleInfo/mName") != null));
        int fight = int.Parse(Harness.Label(Lineup + "mLbFight"));
        UIEquipment weapon = GameObject.Find(Lineup + "mEquipList0").GetComponent<UIEquipment>();
        PlayerHost.Click(weapon.gameObject);
        Assert.Equal(GameUIType.EquipBag, UIManager.GetIns().CurShowUI);
        Assert.True(Harness.RunUntil(() => Equip("Short Sword") != null && Equip("Dragon Blade") != null));
        Assert.Null(Equip("Leather Coat"));
        PlayerHost.Click(Equip("Short Sword").gameObject);
        Assert.Equal(GameUIType.TeamFirst, UIManager.GetIns().CurShowUI);
        Assert.True(Harness.RunUntil(() => weapon.rID == sword.Rid));
        Assert.Equal(1, sword.Place);
        Assert.Equal(before + 40, card.GetCardInstanceActualATK());
        Assert.Equal((fight + 40).ToString(), Harness.Label(Lineup + "mLbFight"));

        // The worn piece's slot opens its detail, whose change button (over the lineup only) opens the
        // bag on the weapons, the sword ticked and shown worn by XuChu; sorted by quality, the tick
        // follows the sword. The blade takes its place, adding its pairing with XuChu too
        // (EquipCollocation 24: a fifth of his table attack).
        PlayerHost.Click(weapon.gameObject);
        Assert.True(Harness.RunUntil(() => GameObject.Find(Detail + "m_LabelName") != null && Harness.Label(Detail + "m_LabelName") == "Short Sword"));
        PlayerHost.Click(Detail + "m_GObjChangeEquipBtn");
        Assert.True(Harness.RunUntil(() => Equip("Dragon Blade") != null && Equip("Short Sword").labEquipOn.text.Contains("XuChu")));
        PlayerHost.Click(Bag + "bagObj/sortBtn");
        PlayerHost.Click(Bag + "bagObj/sortPanel/sortBtnList0");
        Assert.True(Harness.RunUntil(() => Equip("Short Sword").scrCheck.isChecked && !Equip("Dragon Blade").scrCheck.isChecked));
        PlayerHost.Click(Equip("Dragon Blade").gameObject);
        Assert.True(Harness.RunUntil(() => weapon.rID == blade.Rid));
        Assert.Equal(0, sword.Place);
        Assert.Equal(before + 120 + 20, card.GetCardInstanceActualATK());
        Assert.Equal(bare, card.GetCardInstanceActualATK(true));

        // A piece no longer the player's (the bag still lists it) is refused.
        lock (p) p.Cards.Remove(sword);
        PlayerHost.Click(weapon.gameObject);
        PlayerHost.Click(Detail + "m_GObjChangeEquipBtn");
        Assert.True(Harness.RunUntil(() => Equip("Short Sword") != null));
        PlayerHost.Click(Equip("Short Sword").gameObject);
        Assert.True(Harness.RunUntil(() => Harness.ErrorShown("No such card")));
        Assert.Equal(1, blade.Place);
    }

    [Fact]
    public void StrengtheningEquipmentTakesTheLevelsSilverAndGrowsItsStat()
    {
        PlayerState p = Harness.Returning("equipup172", "Yide");
        p.Level = 2;
        long silver = p.Silver;
        OwnedCard sword = p.Cards.Find(c => c.CardId == 2010003);
        EnterTheEquipBag("equipup172");
        PlayerHost.Click(Equip("Short Sword").btnStrengh);
        Assert.Equal(GameUIType.EquipStrength, UIManager.GetIns().CurShowUI);
        Assert.Equal("1/4", Harness.Label(Strength + "m_LHASGrid/m_GObjLHASList0/m_LabelOldLHASList0"));
        Assert.Equal("40", Harness.Label(Strength + "m_LHASGrid/m_GObjLHASList1/m_LabelOldLHASList1"));
        Assert.Equal("[00ff00]50", Harness.Label(Strength + "m_LHASGrid/m_GObjLHASList1/m_LabelNewLHASList1"));
        Assert.Equal("100", Harness.Label(Strength + "m_LabelSpendMoneyValue"));

        // Level 1 costs 100 silver (EquipGrowUp) and a B weapon grows 10 attack a level.
        PlayerHost.Click(Strength + "m_GObjStrengthBtn");
        Assert.True(Harness.RunUntil(() => sword.Level == 2 && Harness.Label(Strength + "m_LHASGrid/m_GObjLHASList0/m_LabelOldLHASList0") == "2/4"));
        Assert.Equal(silver - 100, p.Silver);
        Assert.Equal(50, NewBagManager.getInstance().getCard(sword.Rid).Attack);
        Assert.Equal(100, NewBagManager.getInstance().getCard(sword.Rid).cost);

        // The automatic strengthen goes on to the cap, twice the player's level, each level for its
        // row's silver (200, then 300).
        Play(3f);
        Assert.Equal("50", Harness.Label(Strength + "m_LHASGrid/m_GObjLHASList1/m_LabelOldLHASList1"));
        PlayerHost.Click(Strength + "m_GObjAutomaticStrengthBtn");
        Assert.True(Harness.RunUntil(() => Harness.Label(Strength + "m_LHASGrid/m_GObjLHASList0/m_LabelOldLHASList0") == "4/4", 15f));
        Assert.Equal(4, sword.Level);
        Assert.Equal(silver - 600, p.Silver);
        Assert.Equal(70, NewBagManager.getInstance().getCard(sword.Rid).Attack);
        Play(6f);
        PlayerHost.Click(Strength + "m_GObjStrengthBtn");
        Assert.True(Harness.RunUntil(() => Harness.ErrorShown("The level is at its cap")));
    }

    [Fact]
    public void StrengtheningWithTooLittleSilverIsRefused()
    {
        PlayerState p = Harness.Returning("equippoor173", "Hanzhang");
        p.Silver = 50;
        OwnedCard sword = p.Cards.Find(c => c.CardId == 2010003);
        EnterTheEquipBag("equippoor173");
        PlayerHost.Click(Equip("Short Sword").btnStrengh);
        PlayerHost.Click(Strength + "m_GObjStrengthBtn");
        Assert.True(Harness.ErrorShown("Not enough silver"));

        // Sent all the same (as from a screen whose silver is out of date), the server refuses it.
        Assert.True(Harness.RunUntil(() => !Harness.ErrorShown("Not enough silver"), 10f));
        EquipManager.GetInst().RequestEquipStrength(sword.Rid, 0);
        Assert.True(Harness.RunUntil(() => Harness.ErrorShown("Not enough silver")));
        Assert.Equal(1, sword.Level);
        Assert.Equal(50, p.Silver);
    }

    [Fact]
    public void RefiningEquipmentTakesItsRefineStonesAndGrowsItsStat()
    {
        PlayerState p = Harness.Returning("equiprefine174", "Zilong");
        OwnedCard sword = p.Cards.Find(c => c.CardId == 2010003);
        sword.Level = 3;
        p.Items[4200012] = 5;
        EnterTheEquipBag("equiprefine174");
        PlayerHost.Click(Equip("Short Sword").btnStove);
        Assert.Equal(GameUIType.EquipRefiningPanel, UIManager.GetIns().CurShowUI);
        Assert.Equal("0/6", Harness.Label(Refine + "m_ListPropLabel0"));
        // The first refine level adds 5 to each level's growth of a weapon (PurifyCost), here two levels.
        Assert.Equal("[00ff00]50[-]", Harness.Label(Refine + "m_ListPropLabel3"));

        PlayerHost.Click(Refine + "m_GObjRefiningBtn");
        Assert.True(Harness.RunUntil(() => Harness.Label(Refine + "m_ListPropLabel0") == "1/6"));
        Assert.Equal("50", Harness.Label(Refine + "m_ListPropLabel2"));
        Assert.Equal(4, p.Items[4200012]);
        Assert.Equal(1, sword.RefineLevel);
        // The stones come in their own push, after the pieces' removal that cleared the label.
        Assert.True(Harness.RunUntil(() => Assets.Script.Item.ItemManager.getInstance().getItem(4200012).getCount() == 4));
    }

    [Fact]
    public void StrengtheningATreasureFeedsItTheChosenTreasures()
    {
        PlayerState p = Harness.Returning("treasureup175", "Mengqi");
        long silver = p.Silver;
        OwnedCard mirror = Give(p, 2040003), fed = Give(p, 2040003);
        EnterTheEquipBag("treasureup175");
        PlayerHost.Click(Bag + "btnUIs1");
        Assert.True(Harness.RunUntil(() => Treasure(mirror.Rid) != null));
        PlayerHost.Click(Treasure(mirror.Rid).btnStrengh);
        Assert.Equal(GameUIType.TreasureStrength, UIManager.GetIns().CurShowUI);
        Assert.Equal("1/10", Harness.Label(TreasureUp + "m_LabelOldLHASList0"));

        // A material slot opens the bag to choose treasures; the one strengthened is not offered.
        PlayerHost.Click(TreasureUp + "m_HeadList0");
        Assert.Equal(GameUIType.EquipBag, UIManager.GetIns().CurShowUI);
        Assert.True(Harness.RunUntil(() => Treasure(fed.Rid) != null));
        Assert.Null(Treasure(mirror.Rid));
        PlayerHost.Click(Treasure(fed.Rid).gameObject);
        PlayerHost.Click(Bag + "btnConfirm");
        Assert.Equal(GameUIType.TreasureStrength, UIManager.GetIns().CurShowUI);
        // Its exp: its EquipInfo TreasureExp; ten silver a point.
        Assert.True(Harness.RunUntil(() => Harness.Label(TreasureUp + "m_LabelAddExpValue") == "100"));
        Assert.Equal("1000", Harness.Label(TreasureUp + "m_LabelSpendMoneyValue"));

        // Level 1 takes 50 exp, level 2 100: the mirror reaches level 2 with 50 exp, a point more of
        // each stat (EquipGrowUp), and the fed mirror leaves the bag.
        PlayerHost.Click(TreasureUp + "m_GObjStrengthBtn");
        Assert.True(Harness.RunUntil(() => Harness.Label(TreasureUp + "m_LabelOldLHASList0") == "2/10", 10f));
        Assert.Equal("3%", Harness.Label(TreasureUp + "m_LabelOldLHASList1"));
        Assert.Equal(50, mirror.Exp);
        Assert.Equal(silver - 1000, p.Silver);
        Assert.DoesNotContain(fed, p.Cards);
        Assert.Null(NewBagManager.getInstance().getCard(fed.Rid));
    }

    [Fact]
    public void OpeningATreasuresLightsRollsThemAndAWashKeepsTheLockedOne()
    {
        PlayerState p = Harness.Returning("treasurelight176", "Bofu");
        long silver = p.Silver;
        p.Items[4200005] = 5;
        OwnedCard mirror = Give(p, 2040003);
        EnterTheEquipBag("treasurelight176");
        PlayerHost.Click(Bag + "btnUIs1");
        Assert.True(Harness.RunUntil(() => Treasure(mirror.Rid) != null));
        Assert.Equal("[ff0000]0[-]/3", Treasure(mirror.Rid).labOpenLight.text);
        PlayerHost.Click(Treasure(mirror.Rid).btnWash);
        Assert.Equal(GameUIType.OpeningTheLightPanel, UIManager.GetIns().CurShowUI);

        // The first light opens for 1000 silver, the second for 2000 (BlessCost), each with an
        // attribute of BlessInfo between its lowest and highest value.
        PlayerHost.Click(Light + "m_ListOpeningLigthScript0/m_GObjOpenBtn");
        Assert.True(Harness.RunUntil(() => GameObject.Find(Light + "m_ListOpeningLigthScript0/m_LabelFunctionDesc") != null));
        Dictionary<string, string> attr = Tables.Row("BlessInfo", "AttrID", mirror.LightAttr[0]);
        Assert.StartsWith(attr["AttrName"] + " +", Harness.Label(Light + "m_ListOpeningLigthScript0/m_LabelFunctionDesc"));
        double value = mirror.LightValue[0] * (Tables.Num(attr, "DataType") == 0 ? 1 : 100);
        Assert.InRange(value, Tables.Num(attr, "Mix3"), Tables.Num(attr, "Max1"));
        PlayerHost.Click(Light + "m_ListOpeningLigthScript1/m_GObjOpenBtn");
        Assert.True(Harness.RunUntil(() => mirror.LightOpen[1] == 1 && GameObject.Find(Light + "m_ListOpeningLigthScript1/m_LabelFunctionDesc") != null));
        Assert.Equal(silver - 3000, p.Silver);

        // Locked, the first light keeps its attribute through a wash, which takes 2 stones and 1000
        // silver with one lock.
        PlayerHost.Click(Light + "m_ListOpeningLigthScript0/m_GObjLockOrUnlockBtn");
        Assert.True(Harness.RunUntil(() => mirror.LightLock[0] == 1 && GameObject.Find(Light + "m_ListOpeningLigthScript0/m_GObjLockOrUnlockBtn/m_SpriteLock") != null));
        Assert.Equal("2", Harness.Label(Light + "m_LabelUseStoneNumber"));
        int kept = mirror.LightAttr[0];
        PlayerHost.Click(Light + "m_GObjOpenLightBtn");
        Assert.True(Harness.RunUntil(() => p.Items[4200005] == 3 && Harness.Label(Light + "m_LabelRemainNumber") == "3", 5f));
        Assert.Equal(kept, mirror.LightAttr[0]);
        Assert.Equal(silver - 4000, p.Silver);
    }

    [Fact]
    public void TheStoveMeltsTheChosenQualitysPiecesIntoRefineStones()
    {
        PlayerState p = Harness.Returning("equipstove177", "Wenyuan");
        OwnedCard sword = p.Cards.Find(c => c.CardId == 2010003);
        sword.Place = 1;
        OwnedCard spear = Give(p, 2010002);
        EnterTheEquipBag("equipstove177");
        PlayerHost.Click(Bag + "bagObj/m_GObjRefineSparBtn");
        Assert.Equal(GameUIType.StoveEquip, UIManager.GetIns().CurShowUI);
        Assert.NotNull(GameObject.Find(Stove + "m_GObjBackBtn"));
        // B pieces not worn (the worn sword stays out), then A.
        Assert.Equal("2", Harness.Label(Stove + "m_ListStoveItem0/labCount"));
        Assert.Equal("1", Harness.Label(Stove + "m_ListStoveItem1/labCount"));
        Assert.Equal("0", Harness.Label(Stove + "m_ListStoveItem2/labCount"));
        Assert.NotNull(GameObject.Find(Stove + "m_ListStoveItem0/sprLight"));
        Assert.Null(GameObject.Find(Stove + "m_ListStoveItem1/sprLight"));

        // Each B piece gives a refine stone, each A piece two.
        PlayerHost.Click(Stove + "StartStove");
        Assert.True(Harness.RunUntil(() => Harness.Label(Stove + "m_ListStoveItem0/labCount") == "0"));
        Assert.Equal(2, p.Items[4200012]);
        Assert.Contains(sword, p.Cards);
        PlayerHost.Click(Stove + "m_ListStoveItem1");
        Assert.NotNull(GameObject.Find(Stove + "m_ListStoveItem1/sprLight"));
        PlayerHost.Click(Stove + "StartStove");
        Assert.True(Harness.RunUntil(() => Harness.Label(Stove + "m_ListStoveItem1/labCount") == "0"));
        Assert.Equal(4, p.Items[4200012]);
        Assert.DoesNotContain(spear, p.Cards);
        // The stones come in their own push, after the pieces' removal that cleared the label.
        Assert.True(Harness.RunUntil(() => Assets.Script.Item.ItemManager.getInstance().getItem(4200012).getCount() == 4));

        PlayerHost.Click(Stove + "m_GObjBackBtn");
        Assert.Equal(GameUIType.EquipBag, UIManager.GetIns().CurShowUI);
    }
}
