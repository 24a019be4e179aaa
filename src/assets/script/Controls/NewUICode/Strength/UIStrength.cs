/*
 * Runs a card-strengthening screen: the player picks one card to strengthen and up to five
 * material cards to be used up. Picking a card (SelectCard) fills the current stat labels, works
 * out the exp still missing to reach max level, and stores the card in strengthCard. Picking or
 * auto-filling materials (EachCard) shows their heads and calls UpdateStrengthData, which works
 * out the exp gain, the level it reaches, the predicted stats and the silver cost, then stores the
 * materials in deathCards. The level-up button checks all this and sends the material ids; on the
 * success message, coroutines fly each material head into the card and EffectEnd reloads the card
 * from the bag. mEffectIsPlaying locks the buttons for the whole animation.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Assets.Script.Friend;
using Assets.Script.Controls.NewUICode.Bag;
using Assets.Script.Bag;
using Assets.Script.Controls.NewUICode.UICoumon;
using Assets.Script.Controls.NewUICode.Head;

namespace Assets.Script.Controls.NewUICode.Strength
{
    /// <summary>
    /// Most widget fields are used without null checks, so they must be assigned before the screen
    /// is enabled; CheckBtnLockUI is called after each state change to refresh the enabled state of
    /// both buttons.
    /// </summary>
    class UIStrength : UIChildPopup
    {
        // 有用的控件
        public List<UIHead> headList = new List<UIHead>();
        /// <summary>
        /// Parent transform under which SetStar creates the star icons, and whose children it hides
        /// when no card is selected.
        /// </summary>
        public Transform     newStar;
        public List<GameObject> scaleList = new List<GameObject>();
        /// <summary>
        /// Auto-fill button, hooked to OnQuickAdd in Start; it is only enabled while
        /// BoolIsCanClickButtonQuickAdd(false) returns true.
        /// </summary>
        public GameObject   mQuickAdd;
        public GameObject   mLevelUp;
        public GameObject   mSelectCard;
        public GameObject   mBtnSelectCard;
        public UILabel      mCardName;
        public UILabel      mExp;
        public UILabel      mCurExp;
        /// <summary>
        /// Talent-adjusted exp gain of the current materials, set in CalStrengthEndLevel; it is
        /// compared with 1.25 times fullLevelExp to decide whether the exp-waste dialog appears.
        /// </summary>
        private long        m_lAddExp = 0L;
        public UILabel      mNextExp;
        /// <summary>
        /// Exp still missing to reach max level, set in SelectCard; it caps the silver cost and
        /// drives the waste check.
        /// </summary>
        private long        fullLevelExp=0L;
        public UILabel      mCurHp;
        public UILabel      mAddHp;
        public UILabel      mCurSpeed;
        public UILabel      mAddSpeed;
        public UILabel      mCurAttack;
        public UILabel      mAddAttack;
        public UILabel      mLevel;
        public UILabel      mAddLevel;
        public UILabel      mFight;
        public UILabel      mAddFight;
        public UILabel      mGold;          // 消耗金币数
        /// <summary>
        /// Silver cost of the current materials after talent adjustment; it is compared with the
        /// player's mSliver before a request is sent.
        /// </summary>
        private int         cost = 0;
        /// <summary>
        /// Shows progress within the current level, while mAddExpBar shows progress with the gain
        /// added, capped at a full bar.
        /// </summary>
        public UIFilledSprite      mExpBar;
        public UIFilledSprite      mAddExpBar;
        public GameObject   mShadow;
        /// <summary>
        /// Quality frame objects; all are hidden first, then ShowQualityFrame picks which ones to
        /// show for the card.
        /// </summary>
        public List<GameObject> mQObjectList = new List<GameObject>();
        public UITexture    mImg;

        /// <summary>
        /// Card info panel and guide panel are shown as a pair: the info panel when a card is
        /// selected, the guide panel after clearData.
        /// </summary>
        public GameObject m_GObjCardInfo;
        public GameObject m_GObjGuideInfo;

        // 记录一支强化的数据
        private NewCardInstanceInfo strengthCard;

        // 初始等级
        private int         nStartLevel;
        // 结束等级
        private int         nEndLevel;

        // 是否是第一次开始升级
        private bool        bStartLevel = true;

        // 是否正在计算要升到的级别
        private bool        bSwitchLevel = false;
        /// <summary>
        /// Real time summed in Update while bSwitchLevel is set; it goes back to 0 each time a new
        /// level change is predicted.
        /// </summary>
        private float       fAddTime = 0f;
        /// <summary>
        /// When set, the next Update only calls UpdateRealTimeDelta and throws away its result, so
        /// time from before the level change is not summed.
        /// </summary>
        private bool        bFirst = true;
        /// <summary>
        /// Extra vertical offset for the short second move that follows the lift of each flying
        /// head.
        /// </summary>
        public float         fDownPosDis;
        // 特效部分
        public List<UIHead>  mEffectHead = new List<UIHead>();
        /// <summary>
        /// Local start position for each effect head, indexed like mEffectHead; both lists need at
        /// least as many entries as deathCards, or EffectStart goes out of range.
        /// </summary>
        public List<Vector3> mPosStart = new List<Vector3>();
        // 强化成功后需要吸收的卡牌列表
        private List<NewCardInstanceInfo> deathCards = new List<NewCardInstanceInfo>();
        /// <summary>
        /// Height each effect head rises in its first move.
        /// </summary>
        public float         fUpPosDis = 70;
        /// <summary>
        /// Parent of every spawned glow effect; ClearAllEffect destroys all of its children.
        /// </summary>
        public GameObject mEffectPos;
        /// <summary>
        /// Local point that the heads fly to and where the glow effects are placed.
        /// </summary>
        public Vector3       mEffectEndPos = new Vector3();
        /// <summary>
        /// Flash widget set to full alpha and faded out once the last head lands.
        /// </summary>
        public UIWidget       mLight;
        /// <summary>
        /// Pause after all heads have finished lifting before the first one flies.
        /// </summary>
        public float          fConstWait = 0.2f;
        /// <summary>
        /// Delay between the lift starts of consecutive heads; it is multiplied by the head index.
        /// </summary>
        public float          fEffectStartSpace = 0.08f;
        public float           fEffectStartTime = 0.2f;
        public float        fEffectDownTime = 0.02f;
        /// <summary>
        /// Duration of each head's flight and of its 90 degree spin.
        /// </summary>
        public float         fEffectFlyTime = 0.375f;
        /// <summary>
        /// Fraction of the flight time after which LiziEffectStart shows the glow; 0.375 × 0.6 =
        /// 0.225 s with the defaults.
        /// </summary>
        public float        m_fEffectLiziPercentTime = 0.6f;
        /// <summary>
        /// Delay between the flight starts of consecutive heads.
        /// </summary>
        public float         fEffectFlySpace = 0.19f;
        /// <summary>
        /// Fade duration of the light flash.
        /// </summary>
        public float        fLightTime = 1f;


        // 卡牌详情界面
        public UIStrengthBack m_UIStrengthBack;

        /// <summary>
        /// Moves the stored id from current to last, so two calls in a row with the same rid make
        /// isSameCard true; SelectCard and clearData then return early and keep the shown data and
        /// materials.
        /// </summary>
        private void SetIsSameCard(long rid)
        {
            currCardRID = rid;
            isSameCard = currCardRID == lastCardRID;
            lastCardRID = rid;
        }

        /// <summary>
        /// Keeps the history when the previous UI was the strength bag, so choosing the same card
        /// again there does not wipe the chosen materials; passing true forces a reset.
        /// </summary>
        private void ClearIsSameCard(bool isMustClear)
        {
            if (UIManager.GetIns().PreUI != SanGuo.Common.GameUIType.StrengthBag || isMustClear)
            {
                currCardRID = 0;
                lastCardRID = 0;
                isSameCard = false;
            }
        }

        /// <summary>
        /// Material list built by BoolIsCanClickButtonQuickAdd; OnQuickAdd may only use it after
        /// that check returns true, because the check is what fills it.
        /// </summary>
        private List<NewCardInstanceInfo> needCardList;

        /// <summary>
        /// 0 means no card has been recorded yet.
        /// </summary>
        private long lastCardRID = 0;
        private long currCardRID = 0;
        private bool isSameCard = false;

        /// <summary>
        /// Id of the exp-waste confirmation dialog; OnSelectDialog ignores answers from any other
        /// dialog.
        /// </summary>
        private int          m_DialogIndex = 0;

        /// <summary>
        /// True from EffectStart until EffectEnd; every click handler and both check methods refuse
        /// while it is set.
        /// </summary>
        private bool mEffectIsPlaying = false;

        /// <summary>
        /// Glow created by LiziEffectStart; showImg destroys it before placing a fresh glow.
        /// </summary>
        private GameObject mEffect_2 = null;

        void Awake()
        {
        }

        /// <summary>
        /// Each head's add icon and head click both open the material picker. The first
        /// UpdateUIHead with an empty list puts every slot in its default look, and hides the add
        /// labels because no card is selected yet.
        /// </summary>
        void Start()
        {
            foreach (UIHead head in headList)
            {
                head.RegisterAddClickDelegate(OnClickAdd);
                head.RegisterClickHeadDelegate(OnClickAddHead);

                head.ShowAdd(true);
            }

            if (mQuickAdd != null)
            {
                UIEventListener.Get(mQuickAdd).onClick += OnQuickAdd;
            }

            if (mLevelUp != null)
            {
                UIEventListener.Get(mLevelUp).onClick += OnClickLevelUp;
            }

            if (mSelectCard != null)
            {
                UIEventListener.Get(mSelectCard).onClick += OnSelectCard;
            }

            if (mBtnSelectCard != null)
            {
                UIEventListener.Get(mBtnSelectCard).onClick += OnSelectCard;
            }

            UpdateUIHead(new List<HeadInfo>());
        }
        /// <summary>
        /// Coming back from one of the listed screens keeps the selected card and its materials.
        /// Coming from any other screen resets the history and the display. The two message
        /// handlers are registered here and removed in OnDisable, so they only fire while the
        /// screen is active.
        /// </summary>
        void OnEnable()
        {
            base.OnEnable();

            if (PreUIType != SanGuo.Common.GameUIType.StrengthBag &&
                PreUIType != SanGuo.Common.GameUIType.CardDetail &&
                PreUIType != SanGuo.Common.GameUIType.TeamFirst && 
                PreUIType != SanGuo.Common.GameUIType.NormalBag &&
                PreUIType != SanGuo.Common.GameUIType.AskCard && 
                PreUIType != SanGuo.Common.GameUIType.SecondHero
                )
            {
                ClearIsSameCard(false);
                clearData();
            }

            // Passing null runs the refresh directly, without a message.
            CheckBtnLockUI(null);

            MsgEventCenter.GetIns().RegisterEvent(MsgEvent.UIMsg_RefreshMainPlayerInfo, CheckBtnLockUI);
            MsgEventCenter.GetIns().RegisterEvent(MsgEvent.UIMsg_StrengthSuc, StrengthSuc);
        }

        void OnDisable()
        {
            MsgEventCenter.GetIns().UnRegisterEvent(MsgEvent.UIMsg_StrengthSuc, StrengthSuc);
            MsgEventCenter.GetIns().UnRegisterEvent(MsgEvent.UIMsg_RefreshMainPlayerInfo, CheckBtnLockUI);
        }

        /// <summary>
        /// Counts time only while a level change is predicted; see bFirst for why the first frame
        /// is skipped.
        /// </summary>
        void Update()
        {
            if (!bSwitchLevel)
            {
                return;
            }

            if (bFirst)
            {
                UpdateRealTimeDelta();
                bFirst = false;

                return;
            }

            fAddTime += UpdateRealTimeDelta();
        }

        /// <summary>
        /// Also the handler for UIMsg_RefreshMainPlayerInfo, so a change in the player's silver
        /// re-checks the buttons. With false, no error popups appear, but the quick-add check still
        /// rebuilds needCardList and calls disCardId and disLineUp as side effects.
        /// </summary>
        private void CheckBtnLockUI(MsgEventParam param)
        {
            UIHelper.SetBtnEnable(mQuickAdd, BoolIsCanClickButtonQuickAdd(false));
            UIHelper.SetBtnEnable(mLevelUp, BoolIsCanClickButtonLevelUp(false));
        }

        /// <summary>
        /// Builds the candidate pool from common cards chosen by GetCardBySABCAndType plus all
        /// Exp-type cards, sorted by the two sort params. Starting from the current materials, it
        /// adds candidates in sorted order until five are chosen or the predicted level reaches
        /// max. Returns true only if at least one new card was added.
        /// </summary>
        private bool BoolIsCanClickButtonQuickAdd(bool isShowError)
        {
            if (mEffectIsPlaying)
            {
                return false;
            }

            if (null == strengthCard)
            {
                if (isShowError)
                {
                    UIPopupErrorManager.GetInst().ShowClientError(ErrCodeEnum.SelectLevelUpCard);
                }

                return false;
            }

            if(null != strengthCard)
            {
                NewBagManager.getInstance().disCardId(strengthCard.rid);
                NewBagManager.getInstance().disLineUp();
            }

            // 找出能强化的卡牌
            List<E_CardFunctionType> cardType = new List<E_CardFunctionType>()
            {
                //普通卡牌
                E_CardFunctionType.Common
            };
            List<int> starList = new List<int>() 
            {
                0, 3 
            };
            List<NewCardInstanceInfo> bagList = NewBagManager.getInstance().GetCardBySABCAndType(starList, cardType);
            bagList.AddRange(NewBagManager.getInstance().GetCardWithThisType(new List<E_CardFunctionType>() 
            {
                E_CardFunctionType.Exp
            }));
            assets.script.bag.BagCardSort cardSort = new assets.script.bag.BagCardSort();
            cardSort.addSortParam(assets.script.bag.SortType.SortType_ABCSUp);
            cardSort.addSortParam(assets.script.bag.SortType.SortType_ExpUp);
            bagList.Sort(cardSort);
            List<NewCardInstanceInfo> tempCardList = new List<NewCardInstanceInfo>();
            // A card is dropped if any of its three talents has bRare of 3 or more; a talent id
            // that returns no TalentInfo does not count against the card.
            foreach(NewCardInstanceInfo cardInstanceInfo in bagList)
            {
                Assets.Script.Strength.TalentInfo talentInfo = Assets.Script.Strength.TalentManager.getInstance().getTalent(cardInstanceInfo.talent1);
                if (null != talentInfo && talentInfo.bRare >= 3)
                {
                    continue;
                }
                talentInfo = Assets.Script.Strength.TalentManager.getInstance().getTalent(cardInstanceInfo.talent2);
                if (null != talentInfo && talentInfo.bRare >= 3)
                {
                    continue;
                }
                talentInfo = Assets.Script.Strength.TalentManager.getInstance().getTalent(cardInstanceInfo.talent3);
                if (null != talentInfo && talentInfo.bRare >= 3)
                {
                    continue;
                }
                //3个天赋都不是，则把这个加进去
                tempCardList.Add(cardInstanceInfo);
            }
            bagList.Clear();
            bagList.AddRange(tempCardList);
            needCardList = new List<NewCardInstanceInfo>();
            int selectCount = 0;
            int index = 0;
            // Materials already chosen go in first, so quick-add only tops up the list.
            if(deathCards.Count > 0)
            {
                needCardList.AddRange(deathCards);
                selectCount = needCardList.Count;
            }
            // With five materials already chosen there is no free slot, and MaterialIsFull is
            // reported.
            if(5 == selectCount)
            {
                if (isShowError)
                {
                    UIPopupErrorManager.GetInst().ShowClientError(ErrCodeEnum.MaterialIsFull);
                }
                return false;
            }
            // If the current materials already reach max level, more cards would only waste exp.
            if(CheckIsFullLevel(needCardList))
            {
                if (isShowError)
                {
                    UIPopupErrorManager.GetInst().ShowClientError(ErrCodeEnum.CurrentCardLevelMax);
                }
                return false;
            }
            int addCount = 0;
            // Example with two materials chosen and a sorted pool [A, the strengthened card, B
            // busy as leader, C, D]: A is added (3), the card itself and B are skipped, then C (4)
            // and D (5) are added and the loop ends. If adding C already reached max level, the
            // loop breaks at 4.
            while(selectCount < 5 && index < bagList.Count)
            {
                ArymPosState eState = NewCardManager.GetInst().GetArmyState(bagList[index]);
                if (bagList[index].rid != strengthCard.rid
                    && eState != ArymPosState.APS_BUSY_LEADER
                    && eState != ArymPosState.APS_BUSY_MAJOR
                    && eState != ArymPosState.APS_BUSY_RELATIVE)
                {
                    bool isNeedAdd = true;
                    // Compares by rid so a material that is already chosen is not added a second
                    // time.
                    foreach (NewCardInstanceInfo cardInstanceInfo in needCardList)
                    {
                        if (cardInstanceInfo.rid == bagList[index].rid)
                        {
                            isNeedAdd = false;
                            break;
                        }
                    }
                    if (isNeedAdd)
                    {
                        needCardList.Add(bagList[index]);
                        selectCount++;
                        addCount++;
                    }

                    // Checked after every eligible candidate, even one that was not added.
                    if (CheckIsFullLevel(needCardList))
                    {
                        break;
                    }
                }
                index++;
            }
            // HaveNoSuitCard is reported whenever no new card was added.
            if (deathCards.Count < 5 && addCount > 0)
            {
                return true;
            }
            else
            {
                if (isShowError)
                {
                    UIPopupErrorManager.GetInst().ShowClientError(ErrCodeEnum.HaveNoSuitCard);
                }
            }

            return false;
        }

        /// <summary>
        /// Answer handler for the exp-waste dialog; it unregisters itself on the first matching
        /// answer. The card, max-level and material checks had passed before the dialog opened, but
        /// silver is checked again here because that check comes after the waste check in
        /// BoolIsCanClickButtonLevelUp.
        /// </summary>
        private void OnSelectDialog(int index, SelectType selectType)
        {
            if (index != m_DialogIndex)
            {
                return;
            }

            UIPopupErrorManager.GetInst().RemoveOnDialogSelect(OnSelectDialog);
            // 如果是经验溢出，但是选择是的话，就能继续执行下面的强化板块
            if (SelectType.Enter == selectType)
            {
                // 加完经验之后判断玩家银币是否足够
                if (cost > CharacterManager.GetInst().GetCharacterInfo().mSliver)
                {
                    UIPopupErrorManager.GetInst().ShowClientError(ErrCodeEnum.SilverLow);
                    return;
                }

                SendLevelUpInfo();
            }
        }

        /// <summary>
        /// Checks in order: animation playing, no card, card already at max level, no materials,
        /// exp waste, and not enough silver. The first failing check decides the error shown.
        /// </summary>
        private bool BoolIsCanClickButtonLevelUp(bool isShowError)
        {
            if (mEffectIsPlaying)
            {
                return false;
            }

            if (null == strengthCard)
            {
                if (isShowError)
                {
                    UIPopupErrorManager.GetInst().ShowClientError(ErrCodeEnum.SelectLevelUpCard);
                }

                return false;
            }

            // Equality only, so a level above mMaxLevel would pass this check.
            if (strengthCard.Level == strengthCard.tempelateInfo.mMaxLevel)
            {
                if (isShowError)
                {
                    UIPopupErrorManager.GetInst().ShowClientError(ErrCodeEnum.CurrentCardLevelMax);
                }

                return false;
            }

            if (deathCards.Count <= 0)
            {
                if (isShowError)
                {
                    UIPopupErrorManager.GetInst().ShowClientError(ErrCodeEnum.SelectOneCard);
                }

                return false;
            }

            // Example: fullLevelExp 1000 and m_lAddExp 1300 exceed 1250, so the dialog appears.
            // This only happens when errors are shown, so the button stays enabled and the
            // dialog's answer decides whether OnSelectDialog sends the request.
            if (m_lAddExp > fullLevelExp * 1.25f && isShowError)
            {
                m_DialogIndex = UIPopupErrorManager.GetInst().ShowClientError(ErrCodeEnum.ExpWaste, DialogType.AskAbout2);
                UIPopupErrorManager.GetInst().RegisterOnDialogSelect(OnSelectDialog);

                return false;
            }

            // 加完经验之后判断玩家银币是否足够
            if (cost > CharacterManager.GetInst().GetCharacterInfo().mSliver)
            {
                if (isShowError)
                {
                    UIPopupErrorManager.GetInst().ShowClientError(ErrCodeEnum.SilverLow);
                }

                return false;
            }

            return true;
        }


        /// <summary>
        /// The check must run first because it is what fills needCardList.
        /// </summary>
        protected void OnQuickAdd(GameObject sender)
        {
            if (BoolIsCanClickButtonQuickAdd(true))
            {
                EachCard(needCardList);
            }
        }

        protected void OnClickLevelUp(GameObject sender)
        {
            if (BoolIsCanClickButtonLevelUp(true))
            {
                SendLevelUpInfo();
            }
        }

        /// <summary>
        /// Sends the strengthened card's rid and all material rids, and passes 0 as the last
        /// argument. It turns CanControlScreen off; EffectEnd turns it back on after the animation.
        /// </summary>
        private void SendLevelUpInfo()
        {
            long[] selectCards = new long[deathCards.Count];
            int nIndex = 0;
            foreach (NewCardInstanceInfo cardInst in deathCards)
            {
                selectCards[nIndex++] = cardInst.rid;
            }
            NewhandLeadManager.GetInstance().GetLeadScript().CanControlScreen(false);
            StrengthManager.GetInst().RequestHeroStrength(strengthCard.rid, selectCards, 0);
        }
        /// <summary>
        /// Uses the same two steps as UpdateStrengthData (base exp, then talent adjustment), so
        /// both agree on the reachable level; strengthCard must not be null. The parameter hides
        /// the field of the same name.
        /// </summary>
        private bool CheckIsFullLevel(List<NewCardInstanceInfo> needCardList)
        {
            long lAddExp = StrengthManager.GetInst().CalStrengthExp(strengthCard, needCardList);
            lAddExp = Assets.Script.Strength.TalentManager.getInstance().CalStrengthExp(strengthCard, lAddExp);
            int endLevel;
            endLevel = GetEndLevel(lAddExp);

            if (endLevel >= strengthCard.tempelateInfo.mMaxLevel)
            {
                return true;
            }
            return false;
        }
        // 强化成功
        public void StrengthSuc(MsgEventParam param)
        {
            ClearIsSameCard(true);
            EffectStart();
            //为强化前清除数据
            foreach (UIHead head in headList)
            {
                head.SetShowDefault();
                UIEffectHelper.getInstance().DelFadeOut(head.mAddCardLabel);
                head.mAddCardLabel.gameObject.SetActive(false);
            }

            DelAllFadeOut();
            DelExpBarFadeOut();
            mGold.text  = "0";
            mCurExp.text = "0";
        }

        // 选择强化卡牌
        protected void OnSelectCard(GameObject sender)
        {
            if (mEffectIsPlaying)
            {
                return;
            }

            UIManager.GetIns().ShowUI(SanGuo.Common.GameUIType.StrengthBag);
            UIStrengthBag uiLineup = (UIStrengthBag)UIManager.GetIns().GetUI(SanGuo.Common.GameUIType.StrengthBag).GetComponent<UIPopupBase>();
            uiLineup.showStrengthCardBag();
            if (null == strengthCard)
            {
                NewBagManager.getInstance().strengthBagSort(null);
            }
            else
            {
                List<NewCardInstanceInfo> cardInstList = new List<NewCardInstanceInfo>();
                cardInstList.Add(strengthCard);
                NewBagManager.getInstance().strengthBagSort(cardInstList);
            }
            NewBagManager.getInstance().DelFuZhang();
            uiLineup.clearSelect();
            uiLineup.setNeedCount(1);
            uiLineup.setItemType(UIItem.EItemType.EItemType_Strength);

            showPageBag(1);

            if (null != strengthCard)
            {
                uiLineup.addSelectCard(strengthCard);
                uiLineup.mLastSelectId = strengthCard.rid;
            }

            uiLineup.registerShowPage(showPageBag);
            uiLineup.registerOKBtn(onSelectStrengthCard);
        }

        /// <summary>
        /// Loads the page from the sorted bag list, and passes the total sorted count so the bag
        /// can show its page range.
        /// </summary>
        public void showPageBag(int page)
        {
            List<NewCardInstanceInfo> cardList = NewBagManager.getInstance().getCardByPage(page);
            UIStrengthBag uiLineup = (UIStrengthBag)UIManager.GetIns().GetUI(SanGuo.Common.GameUIType.StrengthBag).GetComponent<UIPopupBase>();
            uiLineup.ReflushItemList(cardList, page, NewBagManager.getInstance().SortedCardList.Count);
            uiLineup.setSelect();
        }

        // 选中强化卡牌后的显示刷新
        public void SelectCard(NewCardInstanceInfo cardInst)
        {
            if(cardInst == null)
            {
                return;
            }
            SetIsSameCard(cardInst.rid);
            if (isSameCard)
            {
                return;
            }

            clearData();
            CommonToolScript.SetGameObjectActive(m_GObjCardInfo, true);
            CommonToolScript.SetGameObjectActive(m_GObjGuideInfo, false);

            // Level 0 is shown as 1; for example Level 0 with max 60 gives "1/60", and Level 7
            // gives "7/60".
            mLevel.     text    = cardInst.Level!=0 ? cardInst.Level.ToString() + "/" + cardInst.tempelateInfo.mMaxLevel : (cardInst.Level+1).ToString() + "/" + cardInst.tempelateInfo.mMaxLevel;
            mAddLevel.  text    = "0";
            mAddLevel.  color   = Color.green;
            mCardName.text      = cardInst.tempelateInfo.mCardName;
            mCurHp.     text    = GetCardHp(cardInst, cardInst.Level).ToString();
            mAddHp.     text    = "0";
            mAddHp.     color   = Color.green;
            mCurSpeed.  text    = GetCardSpeed(cardInst, cardInst.Level).ToString();
            mAddSpeed.  text    = "0";
            mAddSpeed.  color   = Color.green;
            mCurAttack. text    = GetCardAttack(cardInst, cardInst.Level).ToString();
            mAddAttack. text    = "0";
            mAddAttack. color   = Color.green;
            mFight.     text    = NewCardManager.GetInst().GetNewCardFight(cardInst.tempelateInfo.mCardID, cardInst.Level).ToString();
            mAddFight.  text    = "0";
            mAddFight.  color   = Color.green;
            // Example: 10000 total exp for max level, 2500 total for the current level, and 300
            // held give 7200 still missing.
            fullLevelExp        = StrengthManager.GetInst().GetCardThisLevelAllExp(cardInst.tempelateInfo, cardInst.tempelateInfo.mMaxLevel);
            long levelExp       = StrengthManager.GetInst().GetCardThisLevelAllExp(cardInst.tempelateInfo, cardInst.Level);
            fullLevelExp        = fullLevelExp - levelExp - cardInst.Exp;
            mNextExp.  text     = fullLevelExp.ToString();
            mExp.   text        = cardInst.Exp.ToString();
            // The bar is held exp over the exp needed for the next level; for example 300 / 1200
            // fills a quarter.
            long fullExp        = StrengthManager.GetInst().GetCardLevelUpNeedExp(cardInst.tempelateInfo, cardInst.Level);
            mExpBar.fillAmount  = (float)cardInst.Exp / (float)fullExp;
            mAddExpBar.fillAmount = 0;

            SetStar(cardInst);

            nStartLevel         = cardInst.Level;

            showImg(cardInst.tempelateInfo.mImageID);
            mImg           .transform.parent.gameObject.SetActive(true);
            mShadow.SetActive(false);

            // Stored only after the labels are filled, then the buttons are refreshed so they
            // match the new card.
            strengthCard = cardInst;
            m_UIStrengthBack.m_CurNewCardInstanceCard = strengthCard;
            CheckBtnLockUI(null);

            // 品质
            foreach (GameObject obj in mQObjectList)
            {
                obj.SetActive(false);
            }
            NewCardManager.GetInst().ShowQualityFrame(mQObjectList, cardInst.tempelateInfo.mReliveMax);
            // 初始选择强化的卡牌显示为空
            UpdateUIHead(new List<HeadInfo>());
            if (deathCards.Count != 0)
            {
                UpdateStrengthData(deathCards);
            }

            teamInfo = null;
        }

        /// <summary>
        /// Stops the blinking on the five predicted labels, sets them back to full alpha, and
        /// clears bSwitchLevel so Update stops timing.
        /// </summary>
        private void DelAllFadeOut()
        {
            UIEffectHelper.getInstance().DelFadeOut(mAddAttack);
            UIEffectHelper.getInstance().DelFadeOut(mAddHp);
            UIEffectHelper.getInstance().DelFadeOut(mAddSpeed);
            UIEffectHelper.getInstance().DelFadeOut(mAddLevel);
            UIEffectHelper.getInstance().DelFadeOut(mAddFight);

            mAddAttack.alpha = 1;
            mAddHp.alpha = 1;
            mAddSpeed.alpha = 1;
            mAddLevel.alpha = 1;
            mAddFight.alpha = 1;

            bSwitchLevel = false;
        }

        private void ShowFadeOut()
        {
            UIEffectHelper.getInstance().FadeOut(mAddAttack);
            UIEffectHelper.getInstance().FadeOut(mAddHp);
            UIEffectHelper.getInstance().FadeOut(mAddSpeed);
            UIEffectHelper.getInstance().FadeOut(mAddLevel);
            UIEffectHelper.getInstance().FadeOut(mAddFight);
        }

        // 清除数据
        public void clearData()
        {
            if (isSameCard)
            {
                return;
            }

            mLevel.text = string.Empty;
            mAddLevel.text = string.Empty;
            mCardName.text = string.Empty;
            mCurHp.text = string.Empty;
            mAddHp.text = string.Empty;
            mCurSpeed.text = string.Empty;
            mAddSpeed.text = string.Empty;
            mCurAttack.text = string.Empty;
            mAddAttack.text = string.Empty;
            mCurExp.text = string.Empty;
            mNextExp.text = string.Empty;
            mFight.text = string.Empty;
            mAddFight.text = string.Empty;
            mExpBar.fillAmount = 0;
            mAddExpBar.fillAmount = 0;
            SetStar(null);

            DelAllFadeOut();
            DelExpBarFadeOut();

            mGold.text = string.Empty;

            strengthCard = null;
            deathCards.Clear();
            CheckBtnLockUI(null);

            foreach (UIHead head in headList)
            {
                head.SetShowDefault();
                UIEffectHelper.getInstance().DelFadeOut(head.mAddCardLabel);
                head.mAddCardLabel.gameObject.SetActive(false);
            }

            // 品质
            foreach (GameObject obj in mQObjectList)
            {
                obj.SetActive(false);
            }
            mImg.gameObject.SetActive(false);
            CommonToolScript.SetGameObjectActive(m_GObjCardInfo, false);
            CommonToolScript.SetGameObjectActive(m_GObjGuideInfo, true);
            mShadow.SetActive(true);
        }

        /// <summary>
        /// Null hides every star under newStar instead of creating them.
        /// </summary>
        private void SetStar(NewCardInstanceInfo cardInfo)
        {
            if (null != cardInfo)
            {
                int star = UIHelper.GetCardStar(cardInfo.tempelateInfo.mCardID, true);
                UIHelper.CreateNewStar(star, newStar);
            }
            else
            {
                UIHelper.HideAllChild(newStar.gameObject);
            }
        }
        /// <summary>
        /// Adapter for the head-click delegate; only the index is passed on.
        /// </summary>
        protected void OnClickAddHead(long index, AwardType awardType, long count, int onlyId)
        {
            OnClickAdd(index);
        }

        /// <summary>
        /// Opens the bag in multi-select mode for up to five materials, with the strengthened card
        /// left out and the current materials preselected; its OK button calls onEachCard. The
        /// clicked slot index is not used.
        /// </summary>
        protected void OnClickAdd(long index)
        {
            if (mEffectIsPlaying)
            {
                return;
            }

            if (null == strengthCard)
            {
                return;
            }

            UIManager.GetIns().ShowUI(SanGuo.Common.GameUIType.StrengthBag);
            UIStrengthBag uiLineup = (UIStrengthBag)UIManager.GetIns().GetUI(SanGuo.Common.GameUIType.StrengthBag).GetComponent<UIPopupBase>();
            NewBagManager.getInstance().strengthMaterialSort(deathCards);
            if(null != strengthCard)
            {
                NewBagManager.getInstance().disCardId(strengthCard.rid);
            }
            uiLineup.setNeedCount(5);
            uiLineup.clearSelect();
            uiLineup.setItemType(UIItem.EItemType.EItemType_StrengthMaterial);

            foreach(NewCardInstanceInfo cardInst in deathCards)
            {
                uiLineup.addSelectCard(cardInst);
            }

            ShowEachCardPage(1);

            uiLineup.registerShowPage(ShowEachCardPage);
            uiLineup.registerOKBtn(onEachCard);
        }

        /// <summary>
        /// Applies the picked materials, then switches back to the StrengthUP screen.
        /// </summary>
        protected void onEachCard(List<NewCardInstanceInfo> cardList)
        {
            EachCard(cardList);
            UIManager.GetIns().ShowUI(SanGuo.Common.GameUIType.StrengthUP);
        }

        /// <summary>
        /// Unlike showPageBag, it also marks cards that are in a team and checks whether the
        /// five-card limit is reached.
        /// </summary>
        public void ShowEachCardPage(int nPage)
        {
            List<NewCardInstanceInfo> cardList = NewBagManager.getInstance().getCardByPage(nPage);
            UIStrengthBag uiLineup = (UIStrengthBag)UIManager.GetIns().GetUI(SanGuo.Common.GameUIType.StrengthBag).GetComponent<UIPopupBase>();
            uiLineup.ReflushItemList(cardList, nPage, NewBagManager.getInstance().SortedCardList.Count);
            uiLineup.setDisInTeam();
            uiLineup.setSelect();
            uiLineup.CheckSelectFull();
        }

        // 确定吃的卡牌显示刷新
        private void EachCard(List<NewCardInstanceInfo> cardList)
        {
            if (cardList.Count > 5)
            {
                return;
            }

            UpdateUIHead(CardToHead(cardList));
            UpdateStrengthData(cardList);
        }

        // 卡牌数据，转换为武将头像
        public List<HeadInfo> CardToHead(List<NewCardInstanceInfo> cardList)
        {
            List<HeadInfo> headInfoList = new List<HeadInfo>();

            foreach (NewCardInstanceInfo cardData in cardList)
            {
                headInfoList.Add(NewCardManager.GetInst().GetCardHeadInfo(cardData.tempelateInfo));
            }

            return headInfoList;
        }

        // 刷新武将头像
        private void UpdateUIHead(List<HeadInfo> cardList)
        {
            for (int i = 0; i < headList.Count; ++i)
            {
                UIHead head = headList[i];

                if (head != null)
                {
                    UIEffectHelper.getInstance().DelFadeOut(head.mAddCardLabel);

                    //头像上的加号标志
                    head.mAddCardLabel.UpdateAlpha(1);
                    if (i < cardList.Count)
                    {
                        head.SetShowHead(cardList[i]);

                        head.mAddCardLabel.gameObject.SetActive(false);
                    }
                    else
                    {
                        head.SetShowDefault();
                        if (strengthCard != null)
                        {
                            head.mAddCardLabel.gameObject.SetActive(true);
                            UIEffectHelper.getInstance().FadeOut(head.mAddCardLabel);
                        }
                        else
                        {
                            UIEffectHelper.getInstance().DelFadeOut(head.mAddCardLabel);
                            head.mAddCardLabel.gameObject.SetActive(false);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// The base exp is adjusted by talents, and mCurExp turns green when the talent changed it.
        /// The cost is the smaller of the base exp and fullLevelExp, divided by 5 with integer
        /// division. Example: 2600 exp with 7200 missing costs 520, while 9000 exp is capped to
        /// 7200 and costs 1440. The materials are then copied into deathCards.
        /// </summary>
        private void UpdateStrengthData(List<NewCardInstanceInfo> cardList)
        {
            // 计算经验
            long lAddExp = StrengthManager.GetInst().CalStrengthExp(strengthCard, cardList);
            long newLAddExp = Assets.Script.Strength.TalentManager.getInstance().CalStrengthExp(strengthCard, lAddExp);
            CalStrengthEndLevel(newLAddExp);

            if(lAddExp==newLAddExp)
            {
                mCurExp.color = Color.white;
            }
            else
            {
                mCurExp.color = Color.green;
            }

            // 计算消耗
            if (lAddExp <= fullLevelExp)
            {
                cost = ((int)lAddExp) / 5;
            }
            else
            {
                cost = ((int)fullLevelExp) / 5;
            }
            // The displayed cost is after the talent adjustment, and cost takes that value once
            // the label colour is chosen.
            int newCost = Assets.Script.Strength.TalentManager.getInstance().CalStrengthCost(strengthCard, cost);
            mGold.text = newCost.ToString();
            if(cost==newCost)
            {
                mGold.color = Color.white;
            }
            else
            {
                mGold.color = Color.green;
            }
            cost = newCost;

            deathCards.Clear();
            deathCards.AddRange(cardList);
            CheckBtnLockUI(null);
        }

        // 计算强化到几级
        private void CalStrengthEndLevel(long addExp)
        {
            nEndLevel = GetEndLevel(addExp);
            if (nEndLevel > strengthCard.tempelateInfo.mMaxLevel)
            {
                nEndLevel = strengthCard.tempelateInfo.mMaxLevel;
            }

            mAddHp.     text    = GetCardHp(strengthCard, nEndLevel).ToString();
            mAddHp.     color   = Color.green;
            mAddSpeed.  text    = GetCardSpeed(strengthCard, nEndLevel).ToString();
            mAddSpeed.  color   = Color.green;
            mAddAttack. text    = GetCardAttack(strengthCard, nEndLevel).ToString();
            mAddAttack. color   = Color.green;
            mAddLevel.  text    = nEndLevel + "/" + strengthCard.tempelateInfo.mMaxLevel;
            mAddLevel.  color   = Color.green;
            mAddFight.  text    = NewCardManager.GetInst().GetNewCardFight(strengthCard.tempelateInfo.mCardID, nEndLevel).ToString();
            mCurExp.text = addExp.ToString();

            m_lAddExp = addExp;
            long fullExp = StrengthManager.GetInst().GetCardLevelUpNeedExp(strengthCard.tempelateInfo, strengthCard.Level);
            if (addExp > 0)
            {
                mAddExpBar.fillAmount = Mathf.Min(1f, (strengthCard.Exp + addExp) / (float)fullExp);
                ShowExpBarFadeOut();
            }
            else
            {
                mAddExpBar.fillAmount = 0;
                DelExpBarFadeOut();
            }

            if (nStartLevel != nEndLevel)
            {
                ShowFadeOut();

                fAddTime = 0f;
                bStartLevel = true;
                bSwitchLevel = true;
                bFirst = true;
            }
            else
            {
                DelAllFadeOut();
                bSwitchLevel = false;
            }
        }
        // 获取可升到的级别
        private int GetEndLevel(long addExp)
        {
            // 从这级开始升级
            int nLevel = strengthCard.Level;
            // 升级经验(原来的经验+增加的经验)
            long lValue = addExp + strengthCard.Exp;
            // 需要升级的总经验
            long lSum = 0;
            // 单级需要的经验
            long lRes = 0;
            // 剩余的经验
            long lWaste = 0;
            while (nLevel < strengthCard.tempelateInfo.mMaxLevel)
            {
                lRes = StrengthManager.GetInst().GetCardLevelUpNeedExp(strengthCard.tempelateInfo, nLevel);//每级所需的经验,最大级为0
                if(lRes == 0)
                {
                    return nLevel;
                }
                lSum += lRes;
                if (lSum > lValue)
                {
                    lWaste = lSum - lValue;
                    break;
                }
                ++nLevel;
            }

            return nLevel;
        }

        // 选择强化卡牌后回调
        protected void onSelectStrengthCard(List<NewCardInstanceInfo> cardList)
        {
            UIManager.GetIns().ShowMainInfoUI(true);
            if(cardList.Count <= 0)
            {
                //清空当前选择卡牌
                m_UIStrengthBack.m_CurNewCardInstanceCard = null;
                ClearIsSameCard(true);
                clearData();
                UIManager.GetIns().BackToPreUI();
                return;
            }

            if (NewCardManager.GetInst().IsExpCardOrMoneyCard((E_CardFunctionType)cardList[0].tempelateInfo.mCardType))
            {
                return;
            }

            SelectCard(cardList[0]);
            UIManager.GetIns().ShowUI(SanGuo.Common.GameUIType.StrengthUP);
        }

        // 显示图片
        private void showImg(int imgId)
        {
            if (null != mShadow)
            {
                mShadow.SetActive(false);
            }

            if (null != mImg)
            {
                mImg.gameObject.SetActive(true);
                UIHelper.SetRoleTexture(mImg, imgId);
                if(mEffectPos.transform.childCount != 0)
                {
                    if (null != mEffect_2)
                    {
                        DestroyImmediate(mEffect_2);
                    }

                    GameObject effect = UIHelper.GetEffectQianghua_guang_3();
                    effect.transform.parent = mEffectPos.transform;
                    effect.transform.localPosition = mEffectEndPos;
                    effect.transform.localScale = new Vector3(1f, 1f, 1f);
                    effect.name = "LiziEffect";
                    Vector3 tempScale = mImg.transform.localScale;
                    mImg.transform.localScale *= 1.05f;
                    TweenScale.Begin(mImg.gameObject, 0.5f, tempScale);
                }
            }
        }

        /// <summary>
        /// The three stat helpers cast the card manager's values to int, which drops any fraction.
        /// </summary>
        private int GetCardHp(NewCardInstanceInfo cardInst, int level)
        {
            return ((int)NewCardManager.GetInst().GetNewCardHp(cardInst.tempelateInfo.mCardID, level));
        }

        private int GetCardAttack(NewCardInstanceInfo cardInst, int level)
        {
            return ((int)NewCardManager.GetInst().GetNewCardAttack(cardInst.tempelateInfo.mCardID, level));
        }

        private int GetCardSpeed(NewCardInstanceInfo cardInst, int level)
        {
            return ((int)NewCardManager.GetInst().GetNewCardSpeed(cardInst.tempelateInfo.mCardID, level));
        }

        /// <summary>
        /// Reuses an existing TweenColorFade if there is one, and loops the bar's alpha from 1 to 0
        /// every 2 seconds.
        /// </summary>
        private void ShowExpBarFadeOut()
        {
            TweenColorFade comFade = mAddExpBar.gameObject.GetComponent<TweenColorFade>();
            if (null == comFade)
            {
                comFade = mAddExpBar.gameObject.AddComponent<TweenColorFade>();
            }
            comFade.from = new Color(mAddExpBar.color.r, mAddExpBar.color.g, mAddExpBar.color.b, 1f);
            comFade.to = new Color(mAddExpBar.color.r, mAddExpBar.color.g, mAddExpBar.color.b, 0f);
            comFade.style = UITweener.Style.Loop;
            comFade.duration = 2;
        }

        /// <summary>
        /// Besides removing the blink, it also sets the gain bar back to empty.
        /// </summary>
        private void DelExpBarFadeOut()
        {
            TweenColorFade comFade = mAddExpBar.gameObject.GetComponent<TweenColorFade>();
            if (null != comFade)
            {
                Destroy(comFade);
            }

            mAddExpBar.alpha = 1;
            mAddExpBar.fillAmount = 0;
        }

        // 结束播放特效
        private void EffectEnd()
        {
            NewhandLeadManager.GetInstance().GetLeadScript().CanControlScreen(true);
            deathCards.Clear();
            CheckBtnLockUI(null);
            
            mEffectIsPlaying = false;
            CheckBtnLockUI(null);

            // 刷新头像下的数据
            NewCardInstanceInfo curSelect = NewBagManager.getInstance().getCard(strengthCard.rid);
            SelectCard(curSelect);
        }

        // 开始播放特效
        private void EffectStart()
        {
            mEffectIsPlaying = true;
            CheckBtnLockUI(null);
            
            List<HeadInfo> headList = CardToHead(deathCards);
            for (int i = 0; i < headList.Count; ++i )
            {
                mEffectHead[i].gameObject.SetActive(true);
                mEffectHead[i].SetShowHead(headList[i]);
                mEffectHead[i].gameObject.transform.localPosition = mPosStart[i];
                float fWaitTime = 1f;

                StartCoroutine(PlayEffect(i, fWaitTime));
            }
        }

        /// <summary>
        /// Default timeline for head 2 of 3: it waits 0.16 s, lifts over 0.2 s, then makes a 0.02 s
        /// move. It then waits 3×0.08 + 0.2 + 0.02 + 0.2 + 2×0.19 = 1.04 s and flies 0.375 s to the
        /// end point while spinning.
        /// </summary>
        private IEnumerator PlayEffect(int nIndex, float fWaitTime)
        {
            Vector3 starPos = mPosStart[nIndex];
            float fStartTime = nIndex * fEffectStartSpace;
            yield return new WaitForSeconds(fStartTime);
            // Reset to zero because the coroutine has already waited, so the lift tween starts
            // with no delay.
            fStartTime = 0f;
            AudioPlayer.GetIns().PlayEffectSound("Media/Sound/音效/强化_卡片弹出");

            Vector3 starEnd = new Vector3(starPos.x, starPos.y + fUpPosDis, starPos.z);
            starEnd = UIHelper.LocalToWorldPosition(mEffectHead[nIndex].gameObject, starEnd);
            // iTween calls the onstart, oncomplete and callback methods on this object by name, so
            // renaming StartPlayEffect, StartFlyEffect or FlyEffectEnd breaks them without a
            // compile error.
            iTween.MoveTo(mEffectHead[nIndex].gameObject, iTween.Hash("position", starEnd, "time", fEffectStartTime,
                                                                      "delay", fStartTime, "onstart", "StartPlayEffect",
                                                                      "onstarttarget", gameObject, "onstartparams", nIndex));
            Vector3 secondEnd = new Vector3(starPos.x, starPos.y + fUpPosDis + fDownPosDis, starPos.z);
            secondEnd = UIHelper.LocalToWorldPosition(mEffectHead[nIndex].gameObject, secondEnd);
            float fDelayTime = fStartTime + fEffectStartTime;
            iTween.MoveTo(mEffectHead[nIndex].gameObject, iTween.Hash("position", secondEnd, "time", fEffectDownTime, "delay", fDelayTime));

            // The term deathCards.Count × fEffectStartSpace lets every head finish lifting before
            // any head flies, and nIndex × fEffectFlySpace spaces the flights apart.
            fDelayTime = deathCards.Count * fEffectStartSpace + fEffectStartTime + fEffectDownTime + fConstWait + nIndex * fEffectFlySpace;
            yield return new WaitForSeconds(fDelayTime);

            AudioPlayer.GetIns().PlayEffectSound("Media/Sound/音效/强化_卡片旋转");
            Vector3 endPos = mEffectEndPos;
            endPos = UIHelper.LocalToWorldPosition(mEffectHead[nIndex].gameObject, endPos);
            iTween.MoveTo(mEffectHead[nIndex].gameObject, iTween.Hash("position", endPos, "time", fEffectFlyTime, "delay", 0,
                                                                      "onstart", "StartFlyEffect", "onstarttarget", gameObject, "onstartparams", nIndex, 
                                                                      "oncomplete", "FlyEffectEnd", "oncompletetarget", gameObject, "oncompleteparams", nIndex));
            // The rotation is reset first so that each 90 degree spin starts from the same angle.
            mEffectHead[nIndex].gameObject.transform.localRotation = new Quaternion(0, 0, 0, 1);
            iTween.RotateBy(mEffectHead[nIndex].gameObject, iTween.Hash("y", 90, "time", fEffectFlyTime, "delay", 0));


            StartCoroutine(LiziEffectStart(nIndex));
        }

        /// <summary>
        /// After part of the flight, it re-activates the first child named "LiziEffect" if one
        /// exists; otherwise it creates a new glow and keeps it in mEffect_2.
        /// </summary>
        private IEnumerator LiziEffectStart(int idx)
        {
            // 一部分粒子特效跟着人偏移到英雄周围再开始闪烁
            yield return new WaitForSeconds(fEffectFlyTime * m_fEffectLiziPercentTime);
            List<GameObject> mEffectList = UIHelper.GetAllChildren(mEffectPos);
            foreach(GameObject obj in mEffectList)
            {
                if("LiziEffect" == obj.name)
                {
                    obj.SetActive(true);
                    yield break;
                }
            }
            mEffect_2 = UIHelper.GetEffectQianghua_guang_2();
            mEffect_2.transform.parent = mEffectPos.transform;
            mEffect_2.transform.localPosition = mEffectEndPos;
            mEffect_2.transform.localScale = new Vector3(1f, 1f, 1f);
            mEffect_2.name = "LiziEffect";
        }

        /// <summary>
        /// Runs when a head starts its lift, and places a glow at that head's start position under
        /// mEffectPos.
        /// </summary>
        private void StartPlayEffect(int nIndex)
        {
            GameObject effect = UIHelper.GetEffectQianghua_guang_1();
            effect.transform.parent = mEffectPos.transform;
            effect.transform.localPosition = mPosStart[nIndex];
            effect.transform.localScale = new Vector3(1f, 1f, 1f);
            effect.SetActive(true);
        }

        /// <summary>
        /// Destroys the lift glows and any "LiziEffect" when head 0 starts flying, so the
        /// LiziEffectStart for that head creates a fresh one.
        /// </summary>
        private void StartFlyEffect(int nIndex)
        {
            // 第一张卡飞行时清除之前的光效
            if(nIndex == 0)
            {
                ClearAllEffect();
            }
        }

        /// <summary>
        /// Relies on deathCards still holding the material count, which is why EffectEnd only
        /// clears it after the last head has landed.
        /// </summary>
        private void FlyEffectEnd(int nIndex)
        {
            mEffectHead[nIndex].gameObject.SetActive(false);
            // 最后一张卡结束飞行
            if (nIndex + 1 == deathCards.Count)
            {
                AudioPlayer.GetIns().PlayEffectSound("Media/Sound/音效/强化_吸收完成后角色发光");
                ShowLight();
            }
        }

        /// <summary>
        /// EffectEnd runs before the fade starts, so the card refresh happens while the flash
        /// fades. LightPlayEnd is called by its name when the fade ends.
        /// </summary>
        private void ShowLight()
        {
            mLight.alpha = 1;
            EffectEnd();
            TweenColor comFade = UIEffectHelper.getInstance().FadeOut(mLight, fLightTime);
            comFade.eventReceiver = gameObject;
            comFade.callWhenFinished = "LightPlayEnd";
        }

        // 光效播放完成
        private void LightPlayEnd()
        {
            TweenColor comFade = mLight.gameObject.GetComponent<TweenColor>();
            if(null != comFade)
            {
                Destroy(comFade);
            }

            ClearAllEffect();
        }

        // 析构所有光效
        private void ClearAllEffect()
        {
            List<GameObject> mEffectList = UIHelper.GetAllChildren(mEffectPos);
            foreach (GameObject obj in mEffectList)
            {
                Destroy(obj);
            }
        }

        ///////////////////////////////////////////////////////////////////////
        //从队伍上传送过来的卡牌
        ///////////////////////////////////////////////////////////////////////
        private NewCardInstanceInfo teamInfo=null;

        /// <summary>
        /// The history is reset so the team's card refreshes even if it matches the last card.
        /// SelectCard ends by setting teamInfo back to null, so the field only holds the card
        /// during this call.
        /// </summary>
        public void SetInfoByTeam(NewCardInstanceInfo info)
        {
            ClearIsSameCard(true);
            if (info != null)
            {
                teamInfo = info;
                SelectCard(teamInfo);
            }
        }
    }
}
