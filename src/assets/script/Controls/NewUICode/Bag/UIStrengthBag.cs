/*
 * Provides a card picker for the strengthening and training screens. It keeps the chosen cards in
 * a dictionary keyed by card id, capped by needCount, and passes them to a registered callback
 * when OK is pressed. Start registers onClickSelect with itemList, and onClickSelect enforces the
 * cap. With needCount of 1, a new pick replaces the old one and confirms at once. The setDis* and
 * setDisCardId methods mark which listed cards may be ticked, based on team use, army state or
 * talent slots. Work that touches item widgets runs as coroutines that retry after
 * GameCommonData.WAIT_TIME until itemList.isReady.
 */
using Assets.Script.Controls.NewUICode.Bag;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Assets.Script.Item;
using Assets.Script.Controls.NewUICode.Head;
using SanGuo.Common;
using Assets.Script.CombatSystem;

// 强化背包		武将强化/道具强化/武将碎片强化; 技能研究
namespace Assets.Script.Controls.NewUICode.Bag
{
    internal class UIStrengthBag : UIBagBase
    {
        /// <summary>
        /// Signature of the OK callback. It receives a new list of the chosen cards.
        /// </summary>
        public delegate void Delegate_OneParam(List<NewCardInstanceInfo> cardList);

        // 常规强化包 EType_EachCard   培养时是单个选择的，其它都是多选
        public enum EType
        {
            EType_SelectCard,   // 选择卡牌
            EType_EachCard      // 卡牌逐个强化
        }

        /// <summary>
        /// Maximum number of picks, set through setNeedCount. At its default of 0, neither cap
        /// branch in onClickSelect applies, so picks are added without a limit.
        /// </summary>
        private int needCount;

        public GameObject m_GObjHeroProperty;
        public GameObject m_GObjTalent;
        public GameObject m_GObjChange;

        // HeroProperty
        public UILabel curLead;
        public UILabel fight;

        public GameObject okBtn;

        public UILabel mLbPages;
        public UILabel mLbCount;

        public GameObject m_GObjPrompt;
        public UILabel m_LabelPromptText;

        /// <summary>
        /// Chosen cards keyed by rid. This is what onClickOK hands out and what clearSelect and
        /// setSelect walk.
        /// </summary>
        private IDictionary<long, NewCardInstanceInfo> selectList = new Dictionary<long, NewCardInstanceInfo>();
        /// <summary>
        /// Id of the most recent pick, which single-pick mode unticks and drops when a new card is
        /// chosen. -1 means none yet.
        /// </summary>
        public long mLastSelectId = -1;

        // 选择的卡牌列表
        private List<NewCardInstanceInfo> selectCardList = new List<NewCardInstanceInfo>();

        /// <summary>
        /// Filled by SetParam and reset to TypeNONO and an empty card on every call.
        /// </summary>
        public CUISecondHero.ESecondHeroType secondType = CUISecondHero.ESecondHeroType.TypeNONO;
        public NewCardInstanceInfo secondCard = new NewCardInstanceInfo();

        /// <summary>
        /// Holds one handler, because registerOKBtn assigns rather than adds.
        /// </summary>
        protected event Delegate_OneParam Evn_OneParam;

        protected new void Awake()
        {
            base.Awake();
            UIEventListener.Get(m_GObjHeroProperty).onClick = onClickChange;
            UIEventListener.Get(m_GObjTalent).onClick = onClickChange;
            UIEventListener.Get(okBtn).onClick += onClickOK;
            // The list starts in strengthen item type until showStrengthNormalBag or other callers
            // change it.
            itemList.setItemType(UIItem.EItemType.EItemType_Strength);

            CommonToolScript.SetGameObjectActive(m_GObjPrompt, false);
        }

        private void Start()
        {
            OnStart();
            itemList.registerClickSelect(onClickSelect);
            // When coming from StoveMain with a card already chosen there, that card is
            // preselected and ticked.
            if (StoveManager.GetInst().FirstSelectInfo != null && UIManager.GetIns().PreUI == GameUIType.StoveMain)
            {
                clearSelect();
                addSelectCardStove(StoveManager.GetInst().FirstSelectInfo);
                setSelect();
            }
        }

        void OnEnable()
        {
            // HeroProperty
            fight.text = TeamConfigManager.GetIns().GetTeamFightAfterAdd() + string.Empty;
            // Shows the team leadership as current/maximum, for example "12/30", refreshed on
            // every enable.
            curLead.text = TeamConfigManager.GetIns().GetTeamLeader() + "/" + CharacterManager.GetInst().mCharacterInfo.mMaxLeader;
        }

        private new void OnDisable()
        {
            base.OnDisable();
            // Moves the tab marker back onto the property tab.
            m_GObjChange.transform.localPosition = m_GObjHeroProperty.transform.localPosition;
            CommonToolScript.SetGameObjectActive(m_GObjPrompt, false);
        }

        // 导引伙伴培养提示
        public void SetHelpPromptState(UIItem.EItemType itemType)
        {
            // Starts a coroutine, because the prompt depends on itemList having finished loading.
            StartCoroutine(WaitForItem(itemType));
        }

        // UIItem
        IEnumerator WaitForItem(UIItem.EItemType itemType)
        {
            // When itemList is not ready, it waits and then starts a fresh coroutine through
            // SetHelpPromptState, repeating until ready.
            if (itemList.isReady)
            {
                string str = string.Empty;
                switch (itemType)
                {
                    case UIItem.EItemType.EItemType_Stove:
                        str = UIHelper.GetString(ErrCodeEnum.HaveNotLianHuaHero);
                        break;
                    case UIItem.EItemType.EItemType_Talent:
                        str = UIHelper.GetString(ErrCodeEnum.HaveNotChuanChengHero);
                        break;
                    case UIItem.EItemType.EItemType_Explore:
                        str = UIHelper.GetString(ErrCodeEnum.HaveNotCanExploreHero);
                        break;
                }

                // Only the stove, talent and explore types have prompt text. For these, the prompt
                // shows only when curCardList is empty, and any other type hides it.
                if (string.Empty != str)
                {
                    CommonToolScript.SetGameObjectActive(m_GObjPrompt, curCardList.Count == 0);
                    m_LabelPromptText.text = str;
                }
                else
                {
                    CommonToolScript.SetGameObjectActive(m_GObjPrompt, false);
                }
            }
            else
            {
                yield return new WaitForSeconds(GameCommonData.WAIT_TIME);
                SetHelpPromptState(itemType);
            }
        }

        // 点击卡牌
        public void onClickSelect(long cardId, bool bCheck)
        {
            // Ids that are not in the current card list are ignored.
            if (!curCardList.ContainsKey(cardId))
            {
                return;
            }

            if (bCheck)
            {
                // When the selection is full, multi-pick mode undoes the new tick. Single-pick
                // mode keeps the new tick and unticks and drops the previous pick.
                if (selectList.Count >= needCount)
                {
                    if (needCount > 1)
                    {
                        // selected is full
                        itemList.setCheck(cardId, false);
                        return;
                    }

                    if (needCount == 1)
                    {
                        // selected is full
                        itemList.setCheck(cardId, true);
                        itemList.setCheck(mLastSelectId, false);
                        selectList.Remove(mLastSelectId);
                    }
                }

                mLastSelectId = cardId;
                addSelectCard(curCardList[cardId]);
            }
            else
            {
                // 选人教练
                if (1 == needCount && UIManager.GetIns().PreUI == GameUIType.TeamFirst)
                {
                    itemList.setCheck(cardId, true);
                    return;
                }

                selectList.Remove(cardId);
            }

            // In single-pick mode any pick confirms at once. For example, with needCount 1,
            // ticking a card calls onClickOK with that one card.
            if (selectList.Count > 0 && needCount == 1)
            {
                onClickOK(null);
                return;
            }
            CheckSelectFull();
        }

        public void clearSelect()
        {
            foreach (var value in selectList.Values)
            {
                itemList.setCheck(value.rid, false);
            }

            selectList.Clear();
        }

        public void CheckSelectFull()
        {
            StartCoroutine(WaitForCheckSelectFull());
        }

        // uiItem
        IEnumerator WaitForCheckSelectFull()
        {
            if (itemList.isReady)
            {
                // The selection counts as full only in multi-pick mode once the cap is reached.
                // Each item gets this flag together with the current picks.
                var isFull = (selectList.Count >= needCount && needCount > 1) ? true : false;
                foreach (var item in itemList.itemList)
                {
                    item.setSelectIsFull(isFull, selectList);
                }
            }
            else
            {
                // Waits and restarts through CheckSelectFull until itemList is ready.
                yield return new WaitForSeconds(GameCommonData.WAIT_TIME);
                CheckSelectFull();
            }
        }

        public void setSelect()
        {
            foreach (var value in selectList.Values)
            {
                itemList.setCheck(value.rid, true);
            }
        }

        public void setNeedCount(int needCount)
        {
            this.needCount = needCount;
        }

        public void showStrengthCardBag()
        {
            itemList.setItemType(UIItem.EItemType.EItemType_Strength);
        }

        public void showStrengthNormalBag()
        {
            itemList.setItemType(UIItem.EItemType.EItemType_Normal);
        }

        // 点击排序按钮(局部的排序按钮)
        protected void onClickSort(GameObject sender)
        {
            // Toggles the sort panel, if one exists.
            if (sortPanel != null)
            {
                if (!sortPanel.activeSelf)
                {
                    sortPanel.SetActive(true);
                }
                else
                {
                    sortPanel.SetActive(false);
                }
            }
        }

        protected void onClickChange(GameObject sender)
        {
            // A click acts only when it switches to the other tab. A click on the tab already
            // shown does nothing.
            if (m_GObjHeroProperty == sender && !isShowBase)
            {
                m_GObjChange.transform.localPosition = m_GObjHeroProperty.transform.localPosition;
                isShowBase = true;
                itemList.ShowBaseInfo();
            }
            else if (m_GObjTalent == sender && isShowBase)
            {
                m_GObjChange.transform.localPosition = m_GObjTalent.transform.localPosition;
                isShowBase = false;
                itemList.ShowTalentInfo();
            }
        }

        public List<NewCardInstanceInfo> SelectCardList
        {
            get
            {
                return selectCardList;
            }
            set
            {
                selectCardList = value;
            }
        }

        // 点击ok按钮
        protected void onClickOK(GameObject sender)
        {
            // With no handler registered, OK does nothing. The values are copied into a new list
            // in the dictionary's enumeration order.
            if (Evn_OneParam != null)
            {
                var cardList = new List<NewCardInstanceInfo>();
                foreach (var card in selectList.Values)
                {
                    cardList.Add(card);
                }

                Evn_OneParam(cardList);
            }
        }

        public void registerOKBtn(Delegate_OneParam delegateCardList)
        {
            this.Evn_OneParam = delegateCardList;
        }

        public void addSelectCard(NewCardInstanceInfo cardInfo)
        {
            // Keyed by rid, so selecting the same card again replaces its entry instead of adding
            // a second one.
            if (!selectList.ContainsKey(cardInfo.rid))
            {
                selectList.Add(cardInfo.rid, cardInfo);
            }
            else
            {
                selectList[cardInfo.rid] = cardInfo;
            }
            itemList.setCheck(cardInfo.rid, true);
        }

        public void addSelectCardStove(NewCardInstanceInfo cardInfo)
        {
            addSelectCard(cardInfo);
            // Also records the id, so a later pick in single-pick mode replaces this preselected
            // card.
            mLastSelectId = cardInfo.rid;
        }

        public void setDisInTeam()
        {
            // Cards that NewCardManager reports as used by the team are made untickable, and all
            // others are made tickable.
            foreach (var cardInfo in curCardList.Values)
            {
                if (NewCardManager.GetInst().IsTameUseCard(cardInfo))
                {
                    itemList.setNotCheck(cardInfo.rid);
                }
                else
                {
                    itemList.setShowCheck(cardInfo.rid);
                }
            }
        }

        public void setDisZhuanSheng()
        {
            // 主将
            foreach (var cardInfo in curCardList.Values)
            {
                itemList.setShowCheck(cardInfo.rid);
            }
        }

        // 转生消耗武将
        public void setDisZhuanShengMaterial(int mCardID)
        {
            // 其他
            foreach (var cardInfo in curCardList.Values)
            {
                ArymPosState state = NewCardManager.GetInst().GetArmyState(cardInfo);
                // A card is blocked if it is not in use, or if it is busy as leader, major or
                // relative. The rest can be ticked.
                if (!cardInfo.mIsUse || (state == ArymPosState.APS_BUSY_LEADER
                    || state == ArymPosState.APS_BUSY_MAJOR || state == ArymPosState.APS_BUSY_RELATIVE))
                {
                    itemList.setNotCheck(cardInfo.rid);
                }
                else
                {
                    itemList.setShowCheck(cardInfo.rid);
                }
            }
        }

        public void setDisCardId(int nCardId, int talentIdx)
        {
            foreach (var item in itemList.itemList)
            {
                // A talentIdx of -1 makes every item tickable. Other values filter by that talent
                // slot, and the card nCardId itself is always blocked afterwards.
                if (-1 == talentIdx)
                {
                    item.setShowCheck();
                }
                else
                {
                    CheckOrNotCheck(item, talentIdx);
                }
            }

            itemList.setNotCheck(nCardId);
        }

        // talent idx: 60, 80, 99
        private void CheckOrNotCheck(UIItem item, int talentIdx)
        {
            string noTalentstr = UIHelper.GetString(ErrCodeEnum.HaveNoTalent);
            switch (talentIdx)
            {
                // Indexes 0, 1 and 2 read the 60, 80 and 99 talent labels. An item whose label
                // equals the no-talent string becomes unselectable, and any other index leaves
                // items untouched.
                case 0: if (item.mLblTalentName60.text == noTalentstr)
                    {
                        item.setNotSelect();
                    }
                    else
                    {
                        item.setShowCheck();
                    }
                    break;
                case 1: if (item.mLblTalentName80.text == noTalentstr)
                    {
                        item.setNotSelect();
                    }
                    else
                    {
                        item.setShowCheck();
                    }
                    break;
                case 2: if (item.mLblTalentName99.text == noTalentstr)
                    {
                        item.setNotSelect();
                    }
                    else
                    {
                        item.setShowCheck();
                    }
                    break;
            }
        }

        public override void SetParam(object param)
        {
            base.SetParam(param);
            secondType = CUISecondHero.ESecondHeroType.TypeNONO;
            secondCard = new NewCardInstanceInfo();
            if (param != null)
            {
                // A non-null param is read as an object array holding an int second-hero type
                // followed by the card.
                object[] p = (object[])param;
                secondType = (CUISecondHero.ESecondHeroType)((int)p[0]);
                secondCard = (NewCardInstanceInfo)p[1];
            }
        }
    }
}
