/*
 * Drives one card row in a bag-style list. setContent binds a NewCardInstanceInfo and fills the
 * head, stats, level, name, talents, stars, quality frames and formation state. It then re-applies
 * the display mode last passed to showItem and finally lays SetSecondInfo on top. showItem
 * switches on EItemType to a per-mode helper that rewrites mLblTypeContent and toggles the select
 * checkbox and the mIsSellObject overlay, mostly by consulting the card's army state. Row and
 * checkbox clicks go to one owner-registered select callback, and the level-up and star-up buttons
 * open other screens for the card. Shared state is the static mSelectCard, read in HeroChange
 * mode, plus the parent UIStrengthBag found on enable.
 */
using Assets.Script.Bag;
using Assets.Script.Controls.NewUICode.Head;
using Assets.Script.Item;
using Assets.Script.Strength;
using SanGuo.Common;
using System;
using System.Collections.Generic;
using UnityEngine;
using Assets.Script.CombatSystem;
namespace Assets.Script.Controls.NewUICode.Bag
{
    class UIItem : MonoBehaviour
    {
        public UIHead mUIHead;

        public UICheckbox mSelectBox;

        public UILabel mLblFormationState;

        public UILabel mLblExplore;

        public UILabel mLblLevel;

        public UILabel mLblName;

        public UILabel mLblSteep;

        public UILabel mLblAttack;

        public UILabel mLblHp;

        public UILabel mLblTypeContent;

        public GameObject mIsSellObject;

        public GameObject mBaseObject;

        public GameObject mTalentObject;

        public GameObject mBeTalentObject;

        public GameObject mNoTalentObject;

        public UILabel mLblTalentName60;

        public UILabel mLblTalentName80;

        public UILabel mLblTalentName99;

        public UILabel mLblTalentOpen60;

        public UILabel mLblTalentOpen80;

        public UILabel mLblTalentOpen99;

        public GameObject mTalentStar60;

        public GameObject mTalentStar80;

        public GameObject mTalentStar99;

        public UILabel mLblTalentStar60;

        public UILabel mLblTalentStar80;

        public UILabel mLblTalentStar99;

        public GameObject mBGWhite;

        public GameObject mBGBlack;

        public GameObject mObjectStar;

        public GameObject btnLevelUp;

        public UISprite m_SpriteLevelUpBg;

        public GameObject btnStarUp;

        public UISprite m_SpriteStarUpBg;

        public GameObject heroBagHide;

        public GameObject heroBagMove;

        /// <summary>
        /// Quality frame objects. setContent deactivates each one before ShowQualityFrame decides
        /// which to show from the template's mReliveMax.
        /// </summary>
        public List<GameObject> mQObjectList = new List<GameObject>();

        /// <summary>
        /// Card bound by setContent and null until then. showItem, ShowSellState, setSelectIsFull
        /// and both click forwarders check for null before using it.
        /// </summary>
        private NewCardInstanceInfo cardInfo;

        /// <summary>
        /// Nearest UIStrengthBag above this object, looked up in OnEnable. When it is null,
        /// SetSecondInfo does nothing.
        /// </summary>
        private UIStrengthBag strengthScript;

        private int selectOffset;

        /// <summary>
        /// Current display mode. It is kept across setContent calls, so a rebound card appears in
        /// the same mode, and showItem stores it even when no card is bound yet.
        /// </summary>
        private UIItem.EItemType mItemType = UIItem.EItemType.EItemType_Normal;

        private string sEmptyTalent = string.Empty;

        private Color mNormalColor = new Color(1f, 1f, 1f);

        private Color mRareColor = new Color(1f, 0.28f, 0f);

        /// <summary>
        /// Shared by every UIItem: the card being swapped out in HeroChange mode. showHeroChange
        /// reads its leadership, so it has to be assigned before items enter that mode.
        /// </summary>
        public static NewCardInstanceInfo mSelectCard = null;

        /// <summary>
        /// Single-handler hooks. The register methods assign rather than add, so a later
        /// registration replaces an earlier one.
        /// </summary>
        private event UIItem.Delegate_OnClickSelect Evn_OnClickSelect;

        private event UIItem.Delegate_OnClickStrength Evn_OnClickStrength;

        private void Start()
        {
            // Button and row clicks use assignment, replacing any existing onClick on those
            // listeners. The checkbox click is added with +=, so other handlers on it keep
            // running.
            UIEventListener.Get(this.btnLevelUp).onClick = new UIEventListener.VoidDelegate(this.OnClickLevelUp);
            UIEventListener.Get(this.btnStarUp).onClick = new UIEventListener.VoidDelegate(this.OnClickStarUp);
            UIEventListener.Get(this.mSelectBox.gameObject).onClick += new UIEventListener.VoidDelegate(this.onClickSelect);
            UIEventListener.Get(base.gameObject).onClick = new UIEventListener.VoidDelegate(this.onClickThis);

            // Builds star markers under each talent anchor with 3, 6 and 9 stars, the same numbers
            // SetTalentInfo passes as open levels for the three talent slots.
            UIHelper.CreateNewStar(3, this.mTalentStar60.transform);
            UIHelper.CreateNewStar(6, this.mTalentStar80.transform);
            UIHelper.CreateNewStar(9, this.mTalentStar99.transform);
        }

        private void OnEnable()
        {
            // Repeated on each enable rather than cached once, so a change of parent takes effect
            // the next time the item is enabled.
            this.strengthScript = NGUITools.FindInParents<UIStrengthBag>(base.gameObject);
        }

        /// <summary>
        /// Overlay used when the parent bag has a secondType other than TypeNONO. It greens the
        /// stat matching secondType, turns the number showItem left in mLblTypeContent into a
        /// percentage bonus, and rewrites the formation label for bound cards. Because it reads
        /// mLblTypeContent as input, it must run after showItem, as setContent does. For example,
        /// text "12" with TypeHP becomes the Deck string plus " +12%", with the bonus in green when
        /// mIsBest is set.
        /// </summary>
        private void SetSecondInfo()
        {
            if (this.strengthScript == null || this.strengthScript.secondType == CUISecondHero.ESecondHeroType.TypeNONO)
            {
                return;
            }
            // Reset to white first so only the one stat picked below ends up green.
            this.mLblSteep.color = UnityEngine.Color.white;
            this.mLblAttack.color = UnityEngine.Color.white;
            this.mLblHp.color = UnityEngine.Color.white;
            // Both keys start at Error. A secondType outside the three handled cases, or a rid
            // found in no slot, leaves that lookup on Error.
            ErrCodeEnum errCodeEnum = ErrCodeEnum.Error;
            ErrCodeEnum errCodeEnum2 = ErrCodeEnum.Error;
            if (this.strengthScript.secondType == CUISecondHero.ESecondHeroType.TypeAttack)
            {
                this.mLblAttack.color = UnityEngine.Color.green;
                errCodeEnum = ErrCodeEnum.Knife;
            }
            else if (this.strengthScript.secondType == CUISecondHero.ESecondHeroType.TypeHP)
            {
                this.mLblHp.color = UnityEngine.Color.green;
                errCodeEnum = ErrCodeEnum.Deck;
            }
            else if (this.strengthScript.secondType == CUISecondHero.ESecondHeroType.TypeSpeed)
            {
                this.mLblSteep.color = UnityEngine.Color.green;
                errCodeEnum = ErrCodeEnum.Wind;
            }
            if (this.cardInfo.mIsBest)
            {
                this.mLblTypeContent.text = UIHelper.GetString(errCodeEnum, null)
                    + " [00ff00]+" + this.mLblTypeContent.text + "%[-]";
            }
            else
            {
                this.mLblTypeContent.text = UIHelper.GetString(errCodeEnum, null)
                    + " +" + this.mLblTypeContent.text + "%";
            }
            // Relative-bound cards get a formation label naming what they are bound to. Cards busy
            // as leader or major lose their checkbox instead.
            ArymPosState armyState = NewCardManager.GetInst().GetArmyState(this.cardInfo);
            if (armyState == ArymPosState.APS_BUSY_RELATIVE)
            {
                NewCardInstanceInfo card = NewBagManager.getInstance().getCard(this.cardInfo.relative);
                if (card != null)
                {
                    // When the card is bound to the very card being configured, the label names
                    // the slot it fills rather than the owner's name.
                    if (this.strengthScript.secondCard.rid == card.rid)
                    {
                        // The slot index picks the label: secondHero[0], [1] and [2] map to
                        // KnifePos, DeckPos and WindPos. For example, a rid found at index 1 gives
                        // DeckPos.
                        for (int i = 0; i < this.strengthScript.secondCard.secondHero.Length; i++)
                        {
                            if (this.strengthScript.secondCard.secondHero[i] == this.cardInfo.rid)
                            {
                                if (i == 0)
                                {
                                    errCodeEnum2 = ErrCodeEnum.KnifePos;
                                }
                                else if (i == 1)
                                {
                                    errCodeEnum2 = ErrCodeEnum.DeckPos;
                                }
                                else if (i == 2)
                                {
                                    errCodeEnum2 = ErrCodeEnum.WindPos;
                                }
                            }
                        }
                        this.mLblFormationState.text = "[00ff00]"
                            + UIHelper.GetString(ErrCodeEnum.ConfigIn, new string[] { UIHelper.GetString(errCodeEnum2, null) })
                            + "[-]";
                        return;
                    }
                    // Bound to some other card: show that card's name in the same orange tag
                    // setContent uses.
                    this.mLblFormationState.text = "[ff8a00]"
                        + UIHelper.GetString(ErrCodeEnum.ConfigIn, new string[] { card.tempelateInfo.mCardName })
                        + "[-]";
                    return;
                }
            }
            else
            {
                if (armyState == ArymPosState.APS_BUSY_LEADER || armyState == ArymPosState.APS_BUSY_MAJOR)
                {
                    // Leader and major cards get no checkbox and show the overlay, so they cannot
                    // be ticked in this view.
                    this.setNotSelect();
                    this.mIsSellObject.SetActive(true);
                    return;
                }
            }
        }

        /// <summary>
        /// Does nothing when IsMaxFullLevel reports the card maxed. Otherwise it opens StrengthUP
        /// with an object array holding true, the card and the screen currently shown.
        /// </summary>
        private void OnClickLevelUp(GameObject obj)
        {

            if (NewCardManager.GetInst().IsMaxFullLevel(this.cardInfo, true))
            {
                return;
            }
            object[] args = new object[]
           {
                true,
                this.cardInfo,
                UIManager.GetIns().CurShowUI
           };
            UIManager.GetIns().ShowUI(GameUIType.StrengthUP, (object)args);
        }

        /// <summary>
        /// Star-up counterpart of OnClickLevelUp. It is blocked by IsMaxStarLevel and opens ReLive
        /// with false as the first array element instead of true.
        /// </summary>
        private void OnClickStarUp(GameObject obj)
        {
            if (NewCardManager.GetInst().IsMaxStarLevel(this.cardInfo, true))
            {
                return;
            }
            object[] args = new object[]
            {
                false,
                this.cardInfo,
                UIManager.GetIns().CurShowUI
            };
            UIManager.GetIns().ShowUI(GameUIType.ReLive, (object)args);
        }

        /// <summary>
        /// Sets each upgrade button's enabled look by whether its limit is reached. The click
        /// handlers re-check the same limits on their own.
        /// </summary>
        private void SetBtnBackgroundState()
        {
            if (NewCardManager.GetInst().IsMaxFullLevel(this.cardInfo, false))
            {
                UIHelper.SetBtnEnable(this.btnLevelUp, false, false, false, false);
            }
            else
            {
                UIHelper.SetBtnEnable(this.btnLevelUp, true, false, false, false);
            }
            if (NewCardManager.GetInst().IsMaxStarLevel(this.cardInfo, false))
            {
                UIHelper.SetBtnEnable(this.btnStarUp, false, false, false, false);
            }
            else
            {
                UIHelper.SetBtnEnable(this.btnStarUp, true, false, false, false);
            }
        }

        /// <summary>
        /// Binds a card and redraws the whole row. Every label, color and toggle it touches is
        /// reset here rather than carried over from the previous card, so it can be called again
        /// whenever the card changes.
        /// </summary>
        public void setContent(NewCardInstanceInfo cardInfo)
        {
            this.cardInfo = cardInfo;
            this.mUIHead.SetShowHead(NewCardManager.GetInst().GetCardHeadInfo(cardInfo.tempelateInfo));
            // Colors go back to white because showSecondHero and SetSecondInfo may have turned one
            // of them green for a previous card.
            this.mLblHp.color = UnityEngine.Color.white;
            this.mLblAttack.color = UnityEngine.Color.white;
            this.mLblSteep.color = UnityEngine.Color.white;
            this.mLblAttack.text = cardInfo.GetCardInstanceActualATKWithColor(true);
            this.mLblSteep.text = cardInfo.GetCardInstanceActualSpeedWithColor(true);
            this.mLblHp.text = cardInfo.GetCardInstanceActualHpWithColor(true);
            this.mLblLevel.text = cardInfo.Level.ToString();
            this.mLblName.text = cardInfo.tempelateInfo.mCardName;
            // The checkbox and both mode labels are cleared before showItem, so a mode that writes
            // nothing does not leave the previous card's text.
            this.mSelectBox.isChecked = false;
            this.mLblTypeContent.text = string.Empty;
            this.mLblExplore.text = string.Empty;
            this.HideSellObject();
            this.SetTalentInfo();
            // Removing before registering keeps a single OnClickHead subscription even when
            // setContent runs many times on the same item.
            this.mUIHead.RemoveClickHeadDelegate(new UIHead.Delegate_OnClickHead(this.OnClickHead));
            this.mUIHead.RegisterClickHeadDelegate(new UIHead.Delegate_OnClickHead(this.OnClickHead));
            this.mBGWhite.SetActive(true);
            this.mBGBlack.SetActive(false);

            this.SetBtnBackgroundState();

            // Card stars are rebuilt under mObjectStar from the template card ID on each bind.
            UIHelper.CreateNewStar(UIHelper.GetCardStar(cardInfo.tempelateInfo.mCardID, true), this.mObjectStar.transform);
            // Every frame is switched off first, so a frame left on for a previous card does not
            // stay visible unless ShowQualityFrame turns it on again.
            foreach (GameObject current in this.mQObjectList)
            {
                current.SetActive(false);
            }
            NewCardManager.GetInst().ShowQualityFrame(this.mQObjectList, cardInfo.tempelateInfo.mReliveMax);
            // Default formation label by army state. A relative-bound card whose related card is
            // missing from the bag keeps whatever text the label held before.
            ArymPosState armyState = NewCardManager.GetInst().GetArmyState(cardInfo);
            if (armyState == ArymPosState.APS_BUSY_LEADER || armyState == ArymPosState.APS_BUSY_MAJOR)
            {
                this.mLblFormationState.text = UIHelper.GetString(ErrCodeEnum.ChuZhen, null);
            }
            else if (armyState == ArymPosState.APS_BUSY_RELATIVE)
            {
                NewCardInstanceInfo card = NewBagManager.getInstance().getCard(cardInfo.relative);
                if (card != null)
                {
                    this.mLblFormationState.text = "[ff8a00]"
                        + UIHelper.GetString(ErrCodeEnum.ConfigIn, new string[] { card.tempelateInfo.mCardName })
                        + "[-]";
                }
            }
            else
            {
                this.mLblFormationState.text = "[ffffff]"
                    + UIHelper.GetString(ErrCodeEnum.Waiting, null)
                    + "[-]";
            }
            // Order matters: the mode fills mLblTypeContent first, and SetSecondInfo then wraps
            // that text.
            this.showItem(this.mItemType);
            this.SetSecondInfo();
        }

        /// <summary>
        /// Head clicks open the detail view for the bound card. The arguments from UIHead are
        /// ignored.
        /// </summary>
        private void OnClickHead(long index, AwardType awardType, long count, int onlyId)
        {
            Debug.LogError("UIManager.GetIns().CurShowUI==================="+UIManager.GetIns().CurShowUI);
            CharacterManager.GetInst().ShowCardDetail(this.cardInfo, false, null);
        }

        /// <summary>
        /// A click anywhere on the row toggles the checkbox, but only while the checkbox is
        /// visible. It then raises the same select callback a direct checkbox click would. With the
        /// checkbox hidden, row clicks do nothing.
        /// </summary>
        private void onClickThis(GameObject go)
        {
            if (!this.mSelectBox.gameObject.active)
            {
                return;
            }
            if (this.mSelectBox.isChecked)
            {
                this.mSelectBox.isChecked = false;
            }
            else
            {
                this.mSelectBox.isChecked = true;
            }
            this.onClickSelect(null);
        }

        private void OnPress(bool isPress)
        {
        }

        /// <summary>
        /// Reports the card rid and the checkbox state after the click. Nothing is sent when no
        /// handler is registered or no card is bound.
        /// </summary>
        private void onClickSelect(GameObject sender)
        {
            if (this.Evn_OnClickSelect != null && this.cardInfo != null)
            {
                this.Evn_OnClickSelect(this.cardInfo.rid, this.mSelectBox.isChecked);
            }
        }

        /// <summary>
        /// Replaces any earlier select handler.
        /// </summary>
        public void registerClickSelect(UIItem.Delegate_OnClickSelect delegateOnClickSelect)
        {
            this.Evn_OnClickSelect = delegateOnClickSelect;
        }

        /// <summary>
        /// Forwards the bound card to the strength handler under the same null checks as
        /// onClickSelect.
        /// </summary>
        private void onClickStrength(GameObject sender)
        {
            if (this.Evn_OnClickStrength != null && this.cardInfo != null)
            {
                this.Evn_OnClickStrength(this.cardInfo);
            }
        }

        public void registerClickStrength(UIItem.Delegate_OnClickStrength delegateOnClickStrength)
        {
            this.Evn_OnClickStrength = delegateOnClickStrength;
        }

        /// <summary>
        /// Forces the checkbox visible with the given state and hides the level and star buttons
        /// and the overlay, whatever the mode or army state.
        /// </summary>
        public void setCheckState(bool bState)
        {
            this.mSelectBox.gameObject.SetActive(true);
            SetShowBagHero(false);
            this.mIsSellObject.SetActive(false);
            this.mSelectBox.isChecked = bState;
        }

        /// <summary>
        /// Greys out items once the strength-material selection is full, and only acts in
        /// StrengthMaterial mode with a bound card. selectList is read only when isFull is true.
        /// When full, items not in selectList get the black background and, unless IsTameUseCard is
        /// true, lose their checkbox and show the overlay. Otherwise the white background returns,
        /// and the checkbox comes back under the same IsTameUseCard condition.
        /// </summary>
        public void setSelectIsFull(bool isFull, IDictionary<long, NewCardInstanceInfo> selectList)
        {
            if (this.cardInfo == null
                || this.mItemType != UIItem.EItemType.EItemType_StrengthMaterial)
            {
                return;
            }
            if (isFull && !selectList.ContainsKey(this.cardInfo.rid)
                && this.mItemType == UIItem.EItemType.EItemType_StrengthMaterial)
            {
                this.mBGWhite.SetActive(false);
                this.mBGBlack.SetActive(true);
                if (!NewCardManager.GetInst().IsTameUseCard(this.cardInfo))
                {
                    this.mIsSellObject.SetActive(true);
                    this.setNotSelect();
                }
            }
            else
            {
                this.mBGWhite.SetActive(true);
                this.mBGBlack.SetActive(false);
                if (!NewCardManager.GetInst().IsTameUseCard(this.cardInfo))
                {
                    this.mIsSellObject.SetActive(false);
                    this.setShowCheck();
                }
            }
        }

        /// <summary>
        /// Records the mode and dispatches to its helper. The mode is stored before the null check,
        /// so a call before setContent just sets the mode that setContent later applies.
        /// EItemType_Item has no branch and only records the mode.
        /// </summary>
        public void showItem(UIItem.EItemType itemType)
        {
            this.mItemType = itemType;
            if (this.cardInfo == null)
            {
                return;
            }
            switch (itemType)
            {
                case UIItem.EItemType.EItemType_Normal:
                    ShowSellState(false);
                    return;
                case UIItem.EItemType.EItemType_Sell:
                    ShowSellState(true);
                    return;
                case UIItem.EItemType.EItemType_Strength:
                    this.showStrength();
                    return;
                case UIItem.EItemType.EItemType_StrengthMaterial:
                    this.showStrengthMaterial();
                    return;
                case UIItem.EItemType.EItemType_ZhuanSheng:
                    this.showZhuanSheng();
                    return;
                case UIItem.EItemType.EItemType_ZhuanShengMaterial:
                    this.showZhuanShengMaterial();
                    return;
                case UIItem.EItemType.EItemType_LeadSkill:
                    this.showLeadSkill();
                    return;
                case UIItem.EItemType.EItemType_Talent:
                    this.showTalent();
                    return;
                case UIItem.EItemType.EItemType_SecondHero:
                    this.showSecondHero();
                    return;
                case UIItem.EItemType.EItemType_Explore:
                    this.showExplore();
                    return;
                case UIItem.EItemType.EItemType_HeroChange:
                    this.showHeroChange();
                    return;
                case UIItem.EItemType.EItemType_SetLead:
                    this.showSetLead();
                    return;
                case UIItem.EItemType.EItemType_Stove:
                    this.ShowStove();
                    return;
                default:
                    return;
            }
        }

        /// <summary>
        /// Switch the row between the base stats panel and the talent panel. These two only swap
        /// panels and do not change mItemType.
        /// </summary>
        public void ShowBaseInfo()
        {
            this.mBaseObject.SetActive(true);
            this.mTalentObject.SetActive(false);
        }

        public void ShowTalentInfo()
        {
            this.mBaseObject.SetActive(false);
            this.mTalentObject.SetActive(true);
        }

        /// <summary>
        /// Level shown as current over max. For example, a level 20 card with mMaxLevel 60 shows
        /// the Level string followed by ":20/60".
        /// </summary>
        private void showStrength()
        {
            this.mLblTypeContent.text = string.Concat(new object[]
            {
                UIHelper.GetString(ErrCodeEnum.Level, null),
                ":",
                this.cardInfo.Level,
                "/",
                this.cardInfo.tempelateInfo.mMaxLevel
            });
            this.setShowCheck();
        }

        /// <summary>
        /// Shows the experience GetGiveExp reports for this card. Cards busy as leader, major or
        /// relative lose the checkbox and show the overlay.
        /// </summary>
        private void showStrengthMaterial()
        {
            this.mLblExplore.text = string.Empty;
            this.mLblTypeContent.text
                = UIHelper.GetString(ErrCodeEnum.Exp, null)
                + ":"
                + StrengthManager.GetInst().GetGiveExp(this.cardInfo);
            ArymPosState armyState = NewCardManager.GetInst().GetArmyState(this.cardInfo);
            if (armyState == ArymPosState.APS_BUSY_LEADER || armyState == ArymPosState.APS_BUSY_MAJOR
                || armyState == ArymPosState.APS_BUSY_RELATIVE)
            {
                this.setNotSelect();
                this.mIsSellObject.SetActive(true);
            }
        }

        /// <summary>
        /// Tells whether the card can take its relive step, through three gates in order.
        /// UIHelper.CardIsZhuanSheng failing shows LevelNotEnough. A missing ReliveInfo for the
        /// card's star count, too few required items, or too few spare copies of the target card
        /// shows MaterialNotEnough. Passing everything shows CanLevelUp in green.
        /// </summary>
        private void showZhuanSheng()
        {
            this.mLblTypeContent.text = string.Empty;
            if (UIHelper.CardIsZhuanSheng(this.cardInfo))
            {
                ReliveInfo reliveInfo = ReliveManager.GetInst().getReliveInfo(UIHelper.GetCardStar(this.cardInfo.tempelateInfo.mCardID, true));
                bool flag = true;
                if (reliveInfo != null)
                {
                    List<int> needItemIDList = reliveInfo.NeedItemIDList;
                    List<int> needItemCountList = reliveInfo.NeedItemCountList;
                    // NeedItemIDList and NeedItemCountList are read in parallel by index. Needing
                    // 3 of an item while holding 2, or holding none of it, ends the loop with flag
                    // false.
                    for (int i = needItemIDList.Count, j = 0; j < i; j++)
                    {
                        ItemInfo item = ItemManager.getInstance().getItem(needItemIDList[j]);
                        if (item == null || needItemCountList[j] > item.getCount())
                        {
                            flag = false;
                            break;
                        }
                    }
                    if (flag)
                    {
                        // Target card ID is the base ID times ten plus the stage. For example,
                        // base 123 with CardStage 4 gives 1234.
                        int cardID = UIHelper.GetCardID(this.cardInfo.tempelateInfo.mCardID) * 10 + reliveInfo.CardStage;
                        int cardStar = UIHelper.GetCardStar(cardID, false);
                        int freeCardCount = 0;
                        // Counts bag cards with exactly that template ID that are on no army duty
                        // and are not this card itself. For example, CardCount 2 with only one
                        // such copy fails.
                        foreach (NewCardInstanceInfo current in NewBagManager.getInstance().AllCardList.Values)
                        {
                            ArymPosState armyState = NewCardManager.GetInst().GetArmyState(current);
                            if (!((armyState == ArymPosState.APS_BUSY_LEADER || armyState == ArymPosState.APS_BUSY_MAJOR) || armyState == ArymPosState.APS_BUSY_RELATIVE))
                            {
                                if (current.tempelateInfo.mCardID == cardID && current.rid != this.cardInfo.rid)
                                {
                                    freeCardCount++;
                                }
                            }
                        }
                        if (reliveInfo.CardCount > freeCardCount)
                        {
                            flag = false;
                        }
                    }
                }
                else
                {
                    flag = false;
                }
                if (flag)
                {
                    this.mLblExplore.text = UIHelper.GetString(ErrCodeEnum.CanLevelUp, null);
                    this.mLblExplore.color = UnityEngine.Color.green;
                    return;
                }
                this.mLblExplore.text = UIHelper.GetString(ErrCodeEnum.MaterialNotEnough, null);
                this.mLblExplore.color = UnityEngine.Color.red;
                return;
            }
            this.mLblExplore.text = UIHelper.GetString(ErrCodeEnum.LevelNotEnough, null);
            this.mLblExplore.color = UnityEngine.Color.red;
        }

        /// <summary>
        /// Material view only shows the level and leaves the checkbox as it was.
        /// </summary>
        private void showZhuanShengMaterial()
        {
            this.mLblTypeContent.text = string.Concat(new object[]
            {
                UIHelper.GetString(ErrCodeEnum.Level, null),
                ":",
                this.cardInfo.Level,
                "/",
                this.cardInfo.tempelateInfo.mMaxLevel
            });
        }

        /// <summary>
        /// Shows the chief skill name, or HaveNothing in white when the skill ID resolves to no
        /// skill. The checkbox is offered either way.
        /// </summary>
        private void showLeadSkill()
        {
            this.mLblTypeContent.text = string.Empty;
            NewSkillInfo skill = NewSkillManager.GetInst().GetSkill(this.cardInfo.chiefSkillID);
            if (skill == null)
            {
                this.mLblExplore.text = UIHelper.GetString(ErrCodeEnum.HaveNothing, null);
                this.mLblExplore.color = UnityEngine.Color.white;
            }
            else
            {
                this.mLblExplore.text = skill.GetSkillNameWithColor();
            }
            this.setShowCheck();
        }

        /// <summary>
        /// Level text only; mLblExplore is cleared and the checkbox is left untouched.
        /// </summary>
        private void showTalent()
        {
            this.mLblExplore.text = string.Empty;
            this.mLblTypeContent.text = string.Concat(new object[]
            {
                UIHelper.GetString(ErrCodeEnum.Level, null),
                ":",
                this.cardInfo.Level,
                "/",
                this.cardInfo.tempelateInfo.mMaxLevel
            });
        }

        /// <summary>
        /// Shows the card's own second-hero text and greens one stat by profession code: 2 greens
        /// hp, 5 attack and 1 mLblSteep. Other codes leave the white that setContent set.
        /// </summary>
        private void showSecondHero()
        {
            this.mLblTypeContent.text = this.cardInfo.mSecondHeroDesc;
            if (this.cardInfo.tempelateInfo.mProfession == 2)
            {
                this.mLblHp.color = UnityEngine.Color.green;
                return;
            }
            if (this.cardInfo.tempelateInfo.mProfession == 5)
            {
                this.mLblAttack.color = UnityEngine.Color.green;
                return;
            }
            if (this.cardInfo.tempelateInfo.mProfession == 1)
            {
                this.mLblSteep.color = UnityEngine.Color.green;
            }
        }

        /// <summary>
        /// CheckCardIsExplore returns an empty string for a card that may be picked. Any other
        /// string is shown as the reason, and the card loses its checkbox.
        /// </summary>
        private void showExplore()
        {
            string codeName = OfficersManger.GetInstance().CheckCardIsExplore(this.cardInfo);
            if (codeName != string.Empty)
            {
                this.mLblTypeContent.text = string.Empty;
                this.setNotExplore(codeName);
                this.mIsSellObject.SetActive(true);
                return;
            }
            this.mLblTypeContent.text = string.Concat(new object[]
            {
                UIHelper.GetString(ErrCodeEnum.Level, null),
                ":",
                this.cardInfo.Level,
                "/",
                this.cardInfo.tempelateInfo.mMaxLevel
            });
            this.setShowCheck();
            this.mIsSellObject.SetActive(false);
        }

        /// <summary>
        /// Checks whether swapping mSelectCard out for this card keeps the team within the
        /// leadership cap. For example, a team total of 50, mSelectCard costing 10 and this card 15
        /// gives 50 - 10 + 15 = 55. Against an mMaxLeader of 52, that paints the text red and
        /// blocks selection.
        /// </summary>
        private void showHeroChange()
        {
            string text = UIHelper.GetString(ErrCodeEnum.LeadPower, null) + ":" + this.cardInfo.tempelateInfo.mLeaderShip.ToString();
            NewCardInstanceInfo cardInfo = UIItem.mSelectCard;
            // The checkbox is shown first so the checks below can hide it again.
            this.setShowCheck();
            int teamLeader = TeamConfigManager.GetIns().GetTeamLeader();
            if (teamLeader - cardInfo.tempelateInfo.mLeaderShip + this.cardInfo.tempelateInfo.mLeaderShip > CharacterManager.GetInst().mCharacterInfo.mMaxLeader)
            {
                text = "[ff0000]" + text + "[-]";
                this.mIsSellObject.SetActive(true);
                this.setNotSelect();
            }
            else
            {
                text = "[ffffff]" + text + "[-]";
            }
            this.mLblTypeContent.text = text;
            // Army duty blocks selection on top of the leadership check.
            ArymPosState armyState = NewCardManager.GetInst().GetArmyState(this.cardInfo);
            if (armyState == ArymPosState.APS_BUSY_LEADER || armyState == ArymPosState.APS_BUSY_MAJOR || armyState == ArymPosState.APS_BUSY_RELATIVE)
            {
                this.setNotSelect();
                this.mIsSellObject.SetActive(true);
            }
            else
            {
                // A template with mReliveMax 9 and profession 4 is also blocked when
                // TeamConfigManager.IsCanInGrid returns false for mSelectCard paired with this
                // card.
                if (this.cardInfo.tempelateInfo.mReliveMax == 9 && this.cardInfo.tempelateInfo.mProfession == 4 && !TeamConfigManager.GetIns().IsCanInGrid(cardInfo, this.cardInfo))
                {
                    this.setNotSelect();
                    this.mIsSellObject.SetActive(true);
                }
            }
        }

        /// <summary>
        /// Same skill text as showLeadSkill, but the checkbox reflects the card's mIsSelect flag.
        /// </summary>
        private void showSetLead()
        {
            this.mLblTypeContent.text = string.Empty;
            NewSkillInfo skill = NewSkillManager.GetInst().GetSkill(this.cardInfo.chiefSkillID);
            if (skill == null)
            {
                this.mLblExplore.text = UIHelper.GetString(ErrCodeEnum.HaveNothing, null);
                this.mLblExplore.color = UnityEngine.Color.white;
            }
            else
            {
                this.mLblExplore.text = skill.GetSkillNameWithColor();
            }
            this.setSelectIsLeader();
        }

        /// <summary>
        /// Only cards StoveManager accepts keep a checkbox; the rest show the overlay. Leadership
        /// is shown in both cases.
        /// </summary>
        private void ShowStove()
        {
            if (StoveManager.GetInst().IsStoveItem(this.cardInfo))
            {
                this.setShowCheck();
                mIsSellObject.SetActive(false);
            }
            else
            {
                this.setNotSelect();
                this.mIsSellObject.SetActive(true);
            }
            this.mLblTypeContent.text = UIHelper.GetString(ErrCodeEnum.LeadPower, null) + ":" + this.cardInfo.tempelateInfo.mLeaderShip.ToString();
        }

        public void setSelectIsLeader()
        {
            this.setShowCheck();
            this.mSelectBox.isChecked = this.cardInfo.mIsSelect;
        }

        /// <summary>
        /// Hides the checkbox. In Talent mode it also shows the overlay, which setShowCheck hides
        /// again.
        /// </summary>
        public void setNotSelect()
        {
            this.mSelectBox.gameObject.SetActive(false);
            if (this.mItemType == UIItem.EItemType.EItemType_Talent)
            {
                this.mIsSellObject.SetActive(true);
            }
        }

        /// <summary>
        /// Also hides the level and star buttons through SetShowBagHero(false), so any mode that
        /// offers selection loses them.
        /// </summary>
        public void setShowCheck()
        {
            this.mSelectBox.gameObject.SetActive(true);
            SetShowBagHero(false);
            if (this.mItemType == UIItem.EItemType.EItemType_Talent)
            {
                this.mIsSellObject.SetActive(false);
            }
        }

        /// <summary>
        /// Shows the blocking reason and hides the checkbox.
        /// </summary>
        public void setNotExplore(string codeName)
        {
            this.mLblExplore.gameObject.SetActive(true);
            this.mLblExplore.text = codeName;
            this.mSelectBox.gameObject.SetActive(false);
        }

        /// <summary>
        /// Sets or clears the formation label directly, without looking at army state.
        /// </summary>
        public void setHeroInTeam(bool bInTeam)
        {
            if (bInTeam)
            {
                this.mLblFormationState.text = UIHelper.GetString(ErrCodeEnum.ChuZhen, null);
                return;
            }
            this.mLblFormationState.text = string.Empty;
        }

        /// <summary>
        /// All three talent IDs at zero means no talents. Only the no-talent panel is shown, and
        /// the slot labels keep whatever they held.
        /// </summary>
        private void SetTalentInfo()
        {
            if (this.cardInfo.talent1 == 0 && this.cardInfo.talent2 == 0 && this.cardInfo.talent3 == 0)
            {
                this.mNoTalentObject.SetActive(true);
                this.mBeTalentObject.SetActive(false);
                return;
            }
            this.mBeTalentObject.SetActive(true);
            this.mNoTalentObject.SetActive(false);
            this.SetTalentText(this.mLblTalentName60, this.mTalentStar60, this.mLblTalentStar60, this.mLblTalentOpen60, this.cardInfo.talent1, 3);
            this.SetTalentText(this.mLblTalentName80, this.mTalentStar80, this.mLblTalentStar80, this.mLblTalentOpen80, this.cardInfo.talent2, 6);
            this.SetTalentText(this.mLblTalentName99, this.mTalentStar99, this.mLblTalentStar99, this.mLblTalentOpen99, this.cardInfo.talent3, 9);
        }

        /// <summary>
        /// Fills one talent slot. It counts as open only when the talent exists and IsOpen reports
        /// that the template reached openLevel. Open slots show the open label, and closed ones the
        /// star requirement built in Start. A missing talent shows HaveNoTalent in mNormalColor;
        /// otherwise the talent colors its own label from bRare.
        /// </summary>
        private void SetTalentText(UILabel label, GameObject talentStar, UILabel lblTalentStar, UILabel lblTalentOpen, int talentID, int openLevel)
        {
            TalentInfo talent = TalentManager.getInstance().getTalent(talentID);
            if (talent != null && NewCardManager.GetInst().IsOpen(this.cardInfo.tempelateInfo.mCardID, openLevel))
            {
                talentStar.SetActive(false);
                lblTalentStar.gameObject.SetActive(false);
                lblTalentOpen.gameObject.SetActive(true);
            }
            else
            {
                talentStar.SetActive(true);
                lblTalentStar.gameObject.SetActive(true);
                lblTalentOpen.gameObject.SetActive(false);
            }
            if (talent == null)
            {
                this.SetTalentName(label, UIHelper.GetString(ErrCodeEnum.HaveNoTalent, null), this.mNormalColor);
                return;
            }
            label.text = talent.sName;
            talent.SetTalentLabelColor(label, talent.bRare);
        }

        private void SetTalentName(UILabel label, string sName, UnityEngine.Color color)
        {
            label.text = sName;
            label.color = color;
        }

        /// <summary>
        /// Handles Normal and Sell modes. Normal shows the level text, keeps the level and star
        /// buttons, and hides the checkbox and overlay. Sell shows the silver price and offers the
        /// checkbox, except for cards on army duty, which get the overlay with the formation label
        /// kept visible.
        /// </summary>
        private void ShowSellState(bool isSell)
        {
            if (this.cardInfo == null)
            {
                return;
            }
            SetShowBagHero(!isSell);
            if (isSell)
            {
                this.mLblTypeContent.text = UIHelper.GetString(ErrCodeEnum.Price, null)
                    + ":"
                    + this.cardInfo.GetCardGiveSilver();
                ArymPosState armyState = NewCardManager.GetInst().GetArmyState(this.cardInfo);
                if (armyState == ArymPosState.APS_BUSY_LEADER || armyState == ArymPosState.APS_BUSY_MAJOR || armyState == ArymPosState.APS_BUSY_RELATIVE)
                {
                    this.setNotSelect();
                    this.mIsSellObject.SetActive(true);
                    this.mLblFormationState.gameObject.SetActive(true);
                    return;
                }
                this.setShowCheck();
                return;
            }
            else
            {
                this.mLblTypeContent.text = string.Concat(new object[]
                {
                    UIHelper.GetString(ErrCodeEnum.Level, null),
                    ":",
                    this.cardInfo.Level,
                    "/",
                    this.cardInfo.tempelateInfo.mMaxLevel
                });
                // With the checkbox hidden, row clicks in Normal mode do nothing.
                this.setNotSelect();
                this.HideSellObject();
                return;
            }
        }

        /// <summary>
        /// Toggles the upgrade buttons against heroBagHide. It moves heroBagMove to a fixed offset
        /// when the buttons are shown and back to the origin otherwise.
        /// </summary>
        private void SetShowBagHero(bool isShow)
        {
            this.heroBagHide.SetActive(!isShow);
            this.btnLevelUp.SetActive(isShow);
            this.btnStarUp.SetActive(isShow);
            if (isShow)
            {
                this.heroBagMove.transform.localPosition = new Vector3(-176.6107f, -33.86321f,0f);
            }
            else
            {
               this.heroBagMove.transform.localPosition = Vector3.zero;
            }
        }

        /// <summary>
        /// Makes the formation label visible along with hiding the overlay.
        /// </summary>
        public void HideSellObject()
        {
            this.mIsSellObject.SetActive(false);
            this.mLblFormationState.gameObject.SetActive(true);
        }

        /// <summary>
        /// Display modes handled by showItem. EItemType_Strength is the first value, so a default
        /// EItemType is Strength, while mItemType starts as Normal explicitly.
        /// </summary>
        public enum EItemType
        {
            EItemType_Strength,
            EItemType_Normal,
            EItemType_Item,
            EItemType_Sell,
            EItemType_StrengthMaterial,
            EItemType_ZhuanSheng,
            EItemType_ZhuanShengMaterial,
            EItemType_LeadSkill,
            EItemType_Talent,
            EItemType_SecondHero,
            EItemType_Explore,
            EItemType_HeroChange,
            EItemType_SetLead,
            EItemType_Stove
        }

        /// <summary>
        /// roleId carries the card rid, and bCheck the checkbox state after the click.
        /// </summary>
        public delegate void Delegate_OnClickSelect(long roleId, bool bCheck);

        public delegate void Delegate_OnClickStrength(NewCardInstanceInfo cardInfo);
    }
}
