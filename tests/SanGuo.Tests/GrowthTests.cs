/*
 * Drives the card growth screens through the client UI and checks each result in two places: the
 * server's PlayerState and the client's bag and labels. Each test starts from a returning player
 * and adjusts that state before entering the game, then clicks through. Choose and Chooser work on
 * whichever card chooser is open: they wait for a card by its shown name, tick it and confirm.
 * Refusals are tested by changing the server's state under a lock after the client has shown a
 * preview, so the server's check alone decides the result.
 */
using System.Collections.Generic;
using Assets.Script.Bag;
using Assets.Script.Controls.NewUICode.Bag;
using Player;
using Server;
using UnityEngine;
using Xunit;

public class GrowthTests
{
    const string Views = "UIManager/m_gbAllUIParent/";
    /// <summary>
    /// The strengthen window holds the strengthen and relive tabs as panelList0 and panelList1, and
    /// the skill window holds the talent and lead panels.
    /// </summary>
    const string Strength = Views + "Strength(Clone)/panelList0/";
    const string Relive = Views + "Strength(Clone)/panelList1/";
    const string Talent = Views + "Skill(Clone)/panelObj0/";
    const string Lead = Views + "Skill(Clone)/panelObj1/";

    static NewBagManager Bag()
    {
        return NewBagManager.getInstance();
    }

    /// <summary>
    /// Finds the player's first card with that id on the server side, or null once it has been
    /// spent.
    /// </summary>
    static OwnedCard Owned(PlayerState p, int cardId)
    {
        return p.Cards.Find(c => c.CardId == cardId);
    }

    /// <summary>In the open card chooser, ticks the cards of these names and confirms.</summary>
    static void Choose(params string[] names)
    {
        foreach (string name in names)
        {
            UIItem item = null;
            // The chooser fills after it opens, so each name is waited for before it is clicked.
            Assert.True(Harness.RunUntil(() => (item = Chooser(name)) != null));
            PlayerHost.Click(item.gameObject);
        }
        PlayerHost.Click(Views + "StrengthBag(Clone)/okBtn");
    }

    /// <summary>
    /// Searches the grid under the given list path for the first item with exactly that name. It
    /// returns null when the list is not open, so a test can also check that a card is not offered.
    /// </summary>
    static UIItem Chooser(string name, string list = "StrengthBag(Clone)/itemList")
    {
        GameObject grid = GameObject.Find(Views + list + "/uiGrid");
        if (grid != null)
            foreach (UIItem item in grid.GetComponentsInChildren<UIItem>())
                if (item.mLblName.text == name) return item;
        return null;
    }

    /// <summary>The returning player on the strengthen screen (the main bar's Btn_Strength) with XuChu chosen to strengthen.</summary>
    static void StrengthenXuChu(string name)
    {
        Harness.EnterGame(name);
        PlayerHost.Click("UIManager/m_gbMainBtnBar/Btn_Strength");
        Assert.True(Harness.RunUntil(() => GameObject.Find(Strength + "mSelectCard") != null));
        PlayerHost.Click(Strength + "mSelectCard");
        Choose("XuChu");
        Assert.True(Harness.RunUntil(() => Harness.Label(Strength + "mCardName") == "XuChu"));
    }

    [Fact]
    public void StrengtheningFeedsTheChosenCardsToTheCardAndLevelsItUp()
    {
        PlayerState p = Harness.Returning("grow151", "Zhongkang");
        // Both feed cards are raised to level 5 before entering the game, since their level sets
        // the experience they give.
        Owned(p, 1210010).Level = 5;
        Owned(p, 1260010).Level = 5;
        long silver = p.Silver;
        // Their rids are kept now because the cards are gone from the player's state after the
        // strengthen.
        long[] fed = { Owned(p, 1210010).Rid, Owned(p, 1260010).Rid };
        StrengthenXuChu("grow151");
        // XuChu starts at level 1 of a cap of 10.
        Assert.Equal("1/10", Harness.Label(Strength + "mLevel"));

        PlayerHost.Click(Strength + "headList0/mHead");
        Choose("WeiArcher", "QunRider");
        // Two grade C cards of level 5 give CardSellInfo's CExp, 100 each, for a fifth in silver;
        // grade A XuChu needs 150 to level 2.
        Assert.True(Harness.RunUntil(() => Harness.Label(Strength + "mCurExp") == "200"));
        Assert.Equal("40", Harness.Label(Strength + "mGold"));
        // The preview already shows the level that will be reached, 2, before anything is sent.
        Assert.Equal("2/10", Harness.Label(Strength + "mAddLevel"));

        PlayerHost.Click(Strength + "mLevelUp");
        Assert.True(Harness.RunUntil(() => Harness.Label(Strength + "mLevel") == "2/10"));
        OwnedCard xuchu = Owned(p, 1410010);
        // The 200 experience minus the 150 needed for level 2 leaves 50, which carries into the
        // new level.
        Assert.Equal(2, xuchu.Level);
        Assert.Equal(50, xuchu.Exp);
        Assert.Equal("50", Harness.Label(Strength + "mExp"));
        // The fed cards left the server's bag and the client's.
        Assert.Null(Owned(p, 1210010));
        Assert.Null(Owned(p, 1260010));
        Assert.Null(Bag().getCard(fed[0]));
        Assert.Null(Bag().getCard(fed[1]));
        Assert.Equal(2, Bag().getCard(xuchu.Rid).Level);
        // The 40 silver shown in the preview is exactly what the server took, and the main info
        // bar shows the new amount.
        Assert.Equal(silver - 40, p.Silver);
        Assert.True(Harness.RunUntil(() => Harness.Label("UIManager/m_gbMainInfoUI/Label_PlayerInfo_Money") == (silver - 40).ToString()));
    }

    [Fact]
    public void AStrengthenWithTooLittleSilverIsRefusedAndChangesNothing()
    {
        PlayerState p = Harness.Returning("grow152", "Wenyuan");
        StrengthenXuChu("grow152");
        PlayerHost.Click(Strength + "headList0/mHead");
        Choose("WeiArcher");
        // The preview asks 4 silver for the single fed card.
        Assert.True(Harness.RunUntil(() => Harness.Label(Strength + "mGold") == "4"));

        // The silver went meanwhile: the server refuses.
        lock (p) p.Silver = 3;
        PlayerHost.Click(Strength + "mLevelUp");
        Assert.True(Harness.RunUntil(() => Harness.ErrorShown(UIHelper.GetString(ErrCodeEnum.SilverLow))));
        // Nothing changed: the card's level and experience, the fed card and the silver are all as
        // before.
        Assert.Equal(1, Owned(p, 1410010).Level);
        Assert.Equal(0, Owned(p, 1410010).Exp);
        Assert.NotNull(Owned(p, 1210010));
        Assert.Equal(3, p.Silver);
    }

    [Fact]
    public void RelivingACardAtItsTopLevelMakesItTheNextStageForTheStageTablesGoldAndItems()
    {
        PlayerState p = Harness.Returning("grow153", "Mengqi");
        // Level 10 is the top of the card's cap, which is the condition for reliving. 1500 gold
        // covers the 1000 cost and leaves 500.
        Owned(p, 1410010).Level = 10;
        p.Gold = 1500;
        int tokens = p.Items[4200001];
        // The card bag's star-up button opens the relive tab on the card.
        Harness.EnterGame("grow153");
        PlayerHost.Click("UIManager/m_gbMainBtnBar/Btn_Menu");
        PlayerHost.Click(Views + "Menu(Clone)/m_Table/Btn_NormalBag");
        UIItem card = null;
        Assert.True(Harness.RunUntil(() => (card = Chooser("XuChu", "NormalBag(Clone)/mBagObject/itemList")) != null));
        // The star-up button leads to the relive tab with the card already chosen.
        PlayerHost.Click(card.btnStarUp);
        Assert.True(Harness.RunUntil(() => GameObject.Find(Relive + "mLevel") != null && Harness.Label(Relive + "mLevel") == "10/10"));
        // Stage 0 of StageNeed: 1000 gold and a token.
        Assert.Equal("1000", Harness.Label(Relive + "mGold"));
        Assert.Equal(tokens + "/1", Harness.Label(Relive + "mItemNeed"));

        PlayerHost.Click(Relive + "mBtnZhuanSheng");
        Assert.True(Harness.RunUntil(() => Harness.Label(Relive + "mLevel") == "1/10"));
        // Reliving replaces the card's id with the next stage's, 1410010 to 1410011, and resets it
        // to level 1.
        OwnedCard xuchu = p.Cards.Find(c => c.CardId == 1410011);
        Assert.NotNull(xuchu);
        Assert.Equal(1, xuchu.Level);
        Assert.Equal(1410011, Bag().getCard(xuchu.Rid).tempelateInfo.mCardID);
        // 1500 - 1000 = 500 gold, and one token is used. The label still asks for 1 token, now for
        // the next stage.
        Assert.Equal(500, p.Gold);
        Assert.Equal(tokens - 1, p.Items[4200001]);
        Assert.Equal((tokens - 1) + "/1", Harness.Label(Relive + "mItemNeed"));
        PlayerHost.Click(Views + "Strength(Clone)/btnBack");
        // Back returns to the bag the relive tab was opened from.
        Assert.Equal(SanGuo.Common.GameUIType.NormalBag, UIManager.GetIns().CurShowUI);
    }

    [Fact]
    public void ATalentPassesFromTheGivingCardToTheTakingCardForTheSlotsSilver()
    {
        PlayerState p = Harness.Returning("grow154", "Xingba");
        // The talent in the giving card's first slot, which the taking card should end up with.
        int talent = Owned(p, 1210010).Talents[0];
        long silver = p.Silver;
        Harness.EnterGame("grow154");
        PlayerHost.Click("UIManager/m_gbMainBtnBar/Btn_StudySchool");
        Assert.True(Harness.RunUntil(() => GameObject.Find(Talent + "mSrcHead") != null));

        // The giving card (none of the lineup is offered) and the slot of its talent to pass on.
        PlayerHost.Click(Talent + "mSrcHead");
        Assert.Null(Chooser("XuChu"));
        Choose("WeiArcher");
        string select = Talent + "m_GObjSelectTalentPanel/m_ListScriptUITalentItemInfo0/";
        Assert.True(Harness.RunUntil(() => GameObject.Find(select + "m_GObjBtn") != null));
        // The first item of the select panel shows the description that TalentInfo holds for that
        // talent id.
        Assert.Equal(Tables.Row("TalentInfo", "TalentID", talent)["TalentDescribe"], Harness.Label(select + "m_LabelTalentDesc"));
        PlayerHost.Click(select + "m_GObjBtn");
        // Choosing the slot sets the price, 10000 silver, before the taking card is chosen.
        Assert.Equal("10000", Harness.Label(Talent + "m_LabelSilverSpend"));

        // The taking card, then the inheriting slot's button.
        PlayerHost.Click(Talent + "mDesHead");
        Choose("XuChu");
        Assert.True(Harness.RunUntil(() => Harness.Label(Talent + "mDesName") == "XuChu"));
        PlayerHost.Click(Talent + "mTalentList0/btnStudy");
        // The talent lands in XuChu's first slot and the giving card is consumed.
        Assert.True(Harness.RunUntil(() => Owned(p, 1410010).Talents[0] == talent && Owned(p, 1210010) == null));
        Assert.Equal(silver - 10000, p.Silver);
        OwnedCard xuchu = Owned(p, 1410010);
        // The client bag's talent1 and the slot's label catch up once the server's reply arrives.
        Assert.True(Harness.RunUntil(() => Bag().getCard(xuchu.Rid).talent1 == talent && Harness.Label(Talent + "mTalentList0/labSkillNext") == Tables.Row("TalentInfo", "TalentID", talent)["TalentName"]));
    }

    [Fact]
    public void ALeadSkillIsRolledFromTheSkillTableAndLearnt()
    {
        PlayerState p = Harness.Returning("grow155", "Ziyi");
        OwnedCard archer = Owned(p, 1210010);
        Harness.EnterGame("grow155");
        PlayerHost.Click("UIManager/m_gbMainBtnBar/Btn_StudySchool");
        // The lead panel is reached through the second panel button of the skill window.
        Assert.True(Harness.RunUntil(() => GameObject.Find(Views + "Skill(Clone)/panelBtnObj1") != null));
        PlayerHost.Click(Views + "Skill(Clone)/panelBtnObj1");
        Assert.True(Harness.RunUntil(() => GameObject.Find(Lead + "mSelectCardBtn") != null));
        PlayerHost.Click(Lead + "mSelectCardBtn");
        Choose("WeiArcher");
        Assert.True(Harness.RunUntil(() => Harness.Label(Lead + "labelName") == "WeiArcher"));
        Assert.Equal(NewSkillManager.GetInst().GetSkill(archer.ChiefSkill).GetSkillNameWithColor(), Harness.Label(Lead + "mCurSkill"));

        // A roll: a lead skill of the table other than the card's, kept as the one to learn.
        PlayerHost.Click(Lead + "mResetSkillBtn");
        // The roll is kept in the card's RefineLevel on the server until it is learnt, and the
        // skill shown as the one to learn must match it.
        Assert.True(Harness.RunUntil(() => archer.RefineLevel != 0 && GameObject.Find(Lead + "mStudySkill") != null && Harness.Label(Lead + "mStudySkill") == NewSkillManager.GetInst().GetSkill((int)archer.RefineLevel).GetSkillNameWithColor()));
        // Its effect ends as the labels' fades go.
        Assert.True(Harness.RunUntil(() => GameObject.Find(Lead + "mStudySkill").GetComponent<TweenAlpha>() == null));
        // The rolled id is read from the server state once it is shown.
        int rolled = (int)archer.RefineLevel;
        Assert.NotEqual(archer.ChiefSkill, rolled);
        // The table's lead skills: Drum, Banner, Charge, Thunder.
        Assert.InRange(rolled, 5001, 5004);

        // The server knows of another roll than the one shown: the study is refused with its code.
        int own = archer.ChiefSkill;
        // Putting the card's own skill back as the stored roll makes the server refuse, and the
        // card keeps its skill.
        lock (p) archer.RefineLevel = own;
        PlayerHost.Click(Lead + "mStudyBtn");
        Assert.True(Harness.RunUntil(() => Harness.ErrorShown(UIHelper.GetString(ErrCodeEnum.HaveNoStudySkill))));
        Assert.Equal(own, archer.ChiefSkill);

        // With the roll restored the study succeeds: the card takes the rolled skill and the
        // stored roll is cleared to 0.
        lock (p) archer.RefineLevel = rolled;
        PlayerHost.Click(Lead + "mStudyBtn");
        Assert.True(Harness.RunUntil(() => archer.ChiefSkill == rolled && Harness.Label(Lead + "mCurSkill") == NewSkillManager.GetInst().GetSkill(rolled).GetSkillNameWithColor()));
        Assert.Equal(0, archer.RefineLevel);
    }
}
