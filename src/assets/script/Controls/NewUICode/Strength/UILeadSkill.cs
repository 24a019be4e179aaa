/*
 * Lets the player choose one card from the strength bag, shows that card's current skill next to
 * the skill it could learn, and sends learn or reset requests to NewSkillManager. The selection
 * runs OnSelectCard, then the bag UI, then OnSelectCardBack, then SelectCard, which fills the
 * portrait, name and skill labels. Success events from the manager start effects made of
 * TweenAlpha steps, each chained to the next by a callback method name. While an effect runs,
 * mEffectIsPlaying locks both buttons and card selection and screen control is switched off.
 * CheckBtnLockUI recomputes both buttons whenever the selection, an effect, or player or skill
 * data changes.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using SanGuo.Common;
using Assets.Script.Controls.NewUICode.Bag;
using Assets.Script.Bag;

namespace Assets.Script.Controls.NewUICode.Strength
{
    public class UILeadSkill : UIChildPopup
    {
        /// <summary>
        /// Gold a reset needs once the study count is above 1. It is only compared with the
        /// player's gold here and never deducted.
        /// </summary>
        const int nCost = 20;

        public GameObject mPayText;
        public GameObject mPayText2;

        public GameObject mFreeText;

        public GameObject mResetSkillBtn;
        public GameObject mSelectCardBtn;
        public GameObject mSelectObject;
        public GameObject mStudyBtn;

        public GameObject mShadow;

        public UITexture mImage;

        public UILabel mCurSkill;
        public UILabel mCurSkillDes;
        public GameObject mCurSkillEmpty;

        public UILabel mStudySkill;
        public UILabel mStudySkillDes;
        public GameObject mStudySkillEmpty;

        /// <summary>
        /// Null means no card is chosen. Both button checks return false on null, and ClearData
        /// sets it back to null.
        /// </summary>
        private NewCardInstanceInfo mSelectCard;

        public GameObject mLeadEffect;

        public UILabel labelName;
        public Transform transGJBZ;

        public GameObject m_GObjAllCardInfo;
        public GameObject m_GObjAllGuideInfo;

        /// <summary>
        /// Set when an effect starts and cleared by its last tween callback. While true, both
        /// buttons are locked and OnSelectCard does nothing.
        /// </summary>
        private bool mEffectIsPlaying;

        /// <summary>
        /// A copy of mLeadEffect made for one study effect and destroyed by EndEffect.
        /// </summary>
        private GameObject mPlayEffect;

        void Start()
        {
            // The manager's static events are added in Start and removed in OnDestroy, so they
            // stay hooked while the panel is disabled. Message-centre events instead follow
            // OnEnable and OnDisable.
            NewSkillManager.Evn_ResetStudyLeadSkillSuc += ResetSkillSuc;
            NewSkillManager.Evn_StudyLeadSkillSuc += StudySkillSuc;

            UIEventListener.Get(mStudyBtn).onClick = OnStudySkill;
            UIEventListener.Get(mSelectCardBtn).onClick = OnSelectCard;
            UIEventListener.Get(mResetSkillBtn).onClick = OnResetSkill;
            UIEventListener.Get(mSelectObject).onClick = OnSelectCard;
            InitContent();
        }

        private void OnDestroy()
        {
            NewSkillManager.Evn_ResetStudyLeadSkillSuc -= ResetSkillSuc;
            NewSkillManager.Evn_StudyLeadSkillSuc -= StudySkillSuc;
        }

        private void OnEnable()
        {
            base.OnEnable();
            // Coming back from StrengthBag keeps the chosen card. Any other way in clears the data
            // and shows the guide instead of the card info.
            if (PreUIType != GameUIType.StrengthBag)
            {
                ClearData();
                CommonToolScript.SetGameObjectActive(m_GObjAllCardInfo, false);
                CommonToolScript.SetGameObjectActive(m_GObjAllGuideInfo, true);
            }
            // Refresh at once, because messages sent while the panel was disabled were not
            // received.
            CheckBtnLockUI(null);
            MsgEventCenter.GetIns().RegisterEvent(MsgEvent.UIMsg_RefreshMainPlayerInfo, CheckBtnLockUI);
            MsgEventCenter.GetIns().RegisterEvent(MsgEvent.UIMsg_Skill_Ref, CheckBtnLockUI);
        }

        private void OnDisable()
        {
            MsgEventCenter.GetIns().UnRegisterEvent(MsgEvent.UIMsg_RefreshMainPlayerInfo, CheckBtnLockUI);
            MsgEventCenter.GetIns().UnRegisterEvent(MsgEvent.UIMsg_Skill_Ref, CheckBtnLockUI);
        }

        private void CheckBtnLockUI( MsgEventParam param)
        {
            // A refresh passes false so no popups appear; the click handlers pass true so the
            // player sees why a click was refused.
            UIHelper.SetBtnEnable(mResetSkillBtn,BoolIsCanClickButtonReset(false),false,false,false);
            UIHelper.SetBtnEnable(mStudyBtn,BoolIsCanClickButtonStudy(false),false,false,false);
        }

        private bool BoolIsCanClickButtonReset(bool isShowError)
        {
            if (mEffectIsPlaying)
            {
                return false;
            }
            if (mSelectCard == null)
            {
                if (isShowError)
                {
                    UIPopupErrorManager.GetInst().ShowClientError(ErrCodeEnum.ChooseCardPlease);
                }
                return false;
            }

            // Example: with a study count of 2 and 15 gold, 15 < 20 blocks the reset and a click
            // opens ShowDialogSelect. With a count of 1 the reset is allowed whatever the gold,
            // which matches the free text that RefCost shows.
            if (NewSkillManager.GetInst().GetStudyCount() > 1 && CharacterManager.GetInst().GetCharacterInfo().mGold < nCost)
            {
                if (isShowError)
                {
                    UIHelper.ShowDialogSelect();
                }
                return false;
            }
            return true;
        }

        private bool BoolIsCanClickButtonStudy(bool isShowError)
        {
            if (mEffectIsPlaying)
            {
                return false;
            }
            if (mSelectCard == null)
            {
                if (isShowError)
                {
                    UIPopupErrorManager.GetInst().ShowClientError(ErrCodeEnum.ChooseCardPlease);
                }
                return false;
            }

            // The learnable skill is looked up by the card's refineLevel cast to int; the current
            // skill uses chiefSkillID instead.
            NewSkillInfo info = NewSkillManager.GetInst().GetSkill((int)mSelectCard.refineLevel);
            if (info == null)
            {
                if (isShowError)
                {
                    UIPopupErrorManager.GetInst().ShowClientError(ErrCodeEnum.HaveNoStudySkill);
                }
                return false;
            }
            return true;
        }

        private void OnResetSkill(GameObject sender)
        {
            // Returning here first means the ChooseCardPlease popup inside the check is never
            // reached from this handler.
            if (mSelectCard == null)
            {
                return;
            }

            if (BoolIsCanClickButtonReset(true))
            {
                // The request is sent by card rid. On success the manager raises
                // Evn_ResetStudyLeadSkillSuc, which starts the reset effect.
                NewSkillManager.GetInst().RequestResetStudyLeadSkill(mSelectCard.rid);
            }
    
        }

        private void OnStudySkill(GameObject sender)
        {
            if (mSelectCard == null)
            {
                return;
            }

            if (BoolIsCanClickButtonStudy(true))
            {
                // On success, Evn_StudyLeadSkillSuc leads to StudySkillSuc and the study effect.
                NewSkillManager.GetInst().RequestStudyLeadSkill(mSelectCard.rid, (int)mSelectCard.refineLevel);
            }
        }

        private void OnSelectCard(GameObject sender)
        {

            if (mEffectIsPlaying)
            {
                return;
            }

            UIManager.GetIns().ShowUI(GameUIType.StrengthBag);

            UIStrengthBag bag = UIManager.GetIns().GetUI(GameUIType.StrengthBag).GetComponent<UIPopupBase>() as UIStrengthBag;
            bag.showStrengthCardBag();
            if (mSelectCard == null)
            {   //需求没有有将星是否绑定
                // With no card chosen, the bag is sorted with null. Otherwise the current card is
                // passed in a one-item list.
                NewBagManager.getInstance().LeadSkillLearnSort( null );
            }
            else
            {
                List<NewCardInstanceInfo> needList = new List<NewCardInstanceInfo>();
                needList.Add(mSelectCard);
                CheckBtnLockUI(null);
                NewBagManager.getInstance().LeadSkillLearnSort( needList );
            }



            // The bag takes one card: its selection is cleared, page 1 is filled, and then the
            // current card, if any, is added back as selected.
            bag.setNeedCount(1);
            bag.clearSelect();
            bag.setItemType(UIItem.EItemType.EItemType_LeadSkill);
            showPageBag(1);
            if (mSelectCard != null)
            {
                bag.addSelectCard(mSelectCard);
            }
            // Page changes call showPageBag and the OK button calls OnSelectCardBack.
            bag.registerShowPage(new UIBagBase.Delegate_ShowPage(showPageBag));
            bag.registerOKBtn(new UIStrengthBag.Delegate_OneParam(OnSelectCardBack));
        }

        public void showPageBag(int page)
        {
            List<NewCardInstanceInfo> cardList = NewBagManager.getInstance().getCardByPage(page);
            UIStrengthBag ubag = UIManager.GetIns().GetUI(GameUIType.StrengthBag).GetComponent<UIPopupBase>() as UIStrengthBag;
            // The page is filled from getCardByPage, and SortedCardList.Count is passed as the
            // total count for paging.
            ubag.ReflushItemList(cardList, page, NewBagManager.getInstance().SortedCardList.Count);
            ubag.setSelect();
        }

        private void OnSelectCardBack(List<NewCardInstanceInfo> cardList)
        {
            UIManager.GetIns().ShowMainInfoUI(true, true);
            ClearData();
            // If nothing was chosen, the previous UI comes back with the guide shown and no card,
            // since ClearData has already run.
            if (cardList.Count <= 0)
            {
                UIManager.GetIns().BackToPreUI();
                CommonToolScript.SetGameObjectActive(m_GObjAllCardInfo, false);
                CommonToolScript.SetGameObjectActive(m_GObjAllGuideInfo, true);
                
                return;
            }
            CommonToolScript.SetGameObjectActive( m_GObjAllCardInfo , true );
            CommonToolScript.SetGameObjectActive(m_GObjAllGuideInfo, false);
            // Only the first card is used, which matches setNeedCount(1).
            SelectCard(cardList[0]);
            // The panel is shown after SelectCard. OnEnable then keeps this data only when
            // PreUIType is StrengthBag.
            UIManager.GetIns().ShowUI(GameUIType.LeadSkill);
        }

        private void SelectCard(NewCardInstanceInfo cardInfo)
        {
            if (cardInfo == null)
            {
                return;
            }

            // The card is stored first because CheckBtnLockUI and both Update methods read
            // mSelectCard.
            mSelectCard = cardInfo;
            CheckBtnLockUI(null);
            ChangeImage(cardInfo.tempelateInfo.mImageID);
            UpdateSelfSkill();
            UpdateStudySkill();
            ShowNameAndInfo(true, cardInfo.tempelateInfo);
        }

        private void ShowNameAndInfo(bool isShow, NewCardInfo info)
        {
            if (isShow)
            {
                labelName.text = info.mCardName;
                // UIHelper.CreatGuoJiaBingZhon fills transGJBZ from the card template, and
                // transGJBZ is then made visible.
                UIHelper.CreatGuoJiaBingZhon(info, transGJBZ);
                transGJBZ.gameObject.SetActive(true);
            }
            else
            {
                labelName.text = string.Empty;
                transGJBZ.gameObject.SetActive(false);
            }
        }

        private void ChangeImage( int nImageId)
        {
            if (mShadow != null)
            {
                mShadow.SetActive(false);
            }

            if (mImage != null)
            {
                mImage.gameObject.SetActive(true);
                UIHelper.SetRoleTexture(mImage, nImageId);
            }
        }

        private void UpdateSelfSkill()
        {
            if (mSelectCard == null)
            {
                mCurSkill.text = string.Empty;

                mCurSkill.gameObject.SetActive(false);
                mCurSkillDes.gameObject.SetActive(false);
                mCurSkillEmpty.gameObject.SetActive(true);
                return;
            }

            // No card or an unknown chiefSkillID both give the empty placeholder instead of the
            // name and description.
            NewSkillInfo info = NewSkillManager.GetInst().GetSkill(mSelectCard.chiefSkillID);
            if (info == null)
            {
                mCurSkill.text = string.Empty;

                mCurSkill.gameObject.SetActive(false);
                mCurSkillDes.gameObject.SetActive(false);
                mCurSkillEmpty.gameObject.SetActive(true);
                return;
            }
            mCurSkill.text = info.GetSkillNameWithColor();
            mCurSkillDes.text = info.mSkillContent;

            mCurSkill.gameObject.SetActive(true);
            mCurSkillDes.gameObject.SetActive(true);
            mCurSkillEmpty.gameObject.SetActive(false);
        }

        private void UpdateStudySkill()
        {
            // With no card the study panel is left as it is; ClearData is what blanks it.
            if (mSelectCard == null)
            {
                return;
            }

            NewSkillInfo info = NewSkillManager.GetInst().GetSkill((int)mSelectCard.refineLevel);
            if (info == null)
            {
                mStudySkill.text = string.Empty;

                mStudySkill.gameObject.SetActive(false);
                mStudySkillDes.gameObject.SetActive(false);
                mStudySkillEmpty.gameObject.SetActive(true);
                return;
            }
            mStudySkill.text = info.GetSkillNameWithColor();
            mStudySkillDes.text = info.mSkillContent;

            mStudySkill.gameObject.SetActive(true);
            mStudySkillDes.gameObject.SetActive(true);
            mStudySkillEmpty.gameObject.SetActive(false);

        }

        private void ResetSkillSuc()
        {
            // Unlike StudySkillSuc, this does not check mEffectIsPlaying before starting.
            StartResetSkillEffect();
        }

        private void RefCost()
        {
            // A study count of 0 or 1 shows mFreeText; 2 or more shows mPayText2. mPayText is not
            // changed here.
            bool isFree = NewSkillManager.GetInst().GetStudyCount() <= 1;
            mFreeText.SetActive(isFree);
            mPayText2.SetActive(!isFree);

        }

        private void InitContent()
        {
            UpdateSelfSkill();
            InitCard();
            RefCost();
            UpdateStudySkill();
        }

        private void InitCard()
        {
            // Starting state: the shadow is shown and the portrait hidden until ChangeImage runs
            // for a chosen card.
            mShadow.SetActive(true);
            mImage.gameObject.SetActive(false);
        }

        private void StudySkillSuc()
        {
            if (mEffectIsPlaying)
            {
                return;
            }
            StartLeadEffect();
        }

        

        private void ClearData()
        {
            RefCost();
            mCurSkill.text = string.Empty;
            mCurSkillDes.text = string.Empty;
            mStudySkill.text = string.Empty;
            mStudySkillDes.text = string.Empty;

            // The text is blanked and the placeholders are shown. The NewCardInfo passed below is
            // ignored because ShowNameAndInfo(false) does not read it.
            mCurSkillEmpty.SetActive(true);
            mStudySkillEmpty.SetActive(true);
            mImage.gameObject.SetActive(false);
            mShadow.SetActive(true);
            mSelectCard = null;
            CheckBtnLockUI(null);
            ShowNameAndInfo(false, new NewCardInfo());
        }

        #region 洗点特效
        private void StartResetSkillEffect()
        {
            // Reset chain: a 0.3 s tween holds the study labels at alpha 1, then End1 refreshes
            // the study skill and cost and tweens from 0 toward -1, and then End2 restores alpha
            // and unlocks.
            mEffectIsPlaying = true;
            CheckBtnLockUI(null);
            NewhandLeadManager.GetInstance().GetLeadScript().CanControlScreen(false);
            // AddTweenColor skips hidden or empty labels, so the callback goes on whichever study
            // widget is visible.
            if (!mStudySkillEmpty.activeSelf)
            {
                AddTweenColor(mStudySkill, "OnTweenColorResetEnd1", 1, 1, 0.3f);
                AddTweenColor(mStudySkillDes, "", 1, 1, 0.3f);
            }
            else
            {
                AddTweenColor(mStudySkillEmpty.GetComponent<UILabel>(), "OnTweenColorResetEnd1", 1, 1, 0.3f);
            }
        }

        private void OnTweenColorResetEnd1()
        {
            UpdateStudySkill();
            RefCost();
            // After the refresh the callback is put on mStudySkill only, and it fires only if that
            // label is active with text.
            AddTweenColor(mStudySkill, "OnTweenColorResetEnd2", 0, -1, 0.3f);
            AddTweenColor(mStudySkillDes, "", 0, -1, 0.3f);
        }

        private void OnTweenColorResetEnd2()
        {
            mEffectIsPlaying = false;
            CheckBtnLockUI(null);
            // SetColor sets alpha back to 1 and removes the tweens on all three study widgets,
            // including the placeholder.
            SetColor(mStudySkill);
            SetColor(mStudySkillDes);
            SetColor(mStudySkillEmpty.GetComponent<UILabel>());
            NewhandLeadManager.GetInstance().GetLeadScript().CanControlScreen(true);
        }
        #endregion

        #region 传授特效
        private void StartLeadEffect()
        {
            // Study chain: the study labels fade for 0.3 s, End1 fades the current-skill widgets,
            // End2 refreshes the current skill and fades again, and End3 refreshes the study
            // skill, restores alpha and unlocks. That is about 0.9 s of tweens while the effect
            // copy lives 1.5 s.
            mEffectIsPlaying = true;
            CheckBtnLockUI(null);
            NewhandLeadManager.GetInstance().GetLeadScript().CanControlScreen(false);
            mPlayEffect = (GameObject)Instantiate(mLeadEffect);
            // The copy takes the template's parent, local position and scale, so it appears where
            // the template was placed.
            mPlayEffect.transform.parent = mLeadEffect.transform.parent;
            mPlayEffect.transform.localPosition = mLeadEffect.transform.localPosition;
            mPlayEffect.transform.localScale = mLeadEffect.transform.localScale;
            mPlayEffect.SetActive(true);
            this.StartCoroutine(EndEffect());
            AddTweenColor(mStudySkill, "OnTweenColorEnd1", 1, 1, 0.3f);
            AddTweenColor(mStudySkillDes, "", 1, 1, 0.3f);
        }

        private  IEnumerator EndEffect()
        {
            // Removal is timed separately from the tween chain, so the effect may still play after
            // the labels are unlocked.
            yield return new WaitForSeconds(1.5f);
            if (mPlayEffect != null)
            {
                mPlayEffect.SetActive(false);
                Destroy(mPlayEffect);
            }

        }

        private void OnTweenColorEnd1()
        {
            // When the current skill is empty, only the placeholder label is visible, so it
            // carries the callback.
            bool curEmpty = mCurSkillEmpty.activeSelf;
            AddTweenColor(mCurSkill, curEmpty ? "" : "OnTweenColorEnd2", 1, 1, 0.3f);
            AddTweenColor(mCurSkillDes, "", 1, 1, 0.3f);
            AddTweenColor(mCurSkillEmpty.GetComponent<UILabel>(), curEmpty ? "OnTweenColorEnd2" : "", 1, 1, 0.3f);
        }

        private void OnTweenColorEnd2()
        {
            UpdateSelfSkill();
            // UpdateSelfSkill may swap the label and the placeholder. The next callback is put on
            // mCurSkill only.
            AddTweenColor(mCurSkill, "OnTweenColorEnd3", 0, -1, 0.3f);
            AddTweenColor(mCurSkillDes, "", 0, -1, 0.3f);
            AddTweenColor(mCurSkillEmpty.GetComponent<UILabel>(), "", 0, -1, 0.3f);
        }

        private void OnTweenColorEnd3()
        {
            // The study panel is refreshed last, after the current skill has already shown the
            // learned skill.
            UpdateStudySkill();
            SetColor(mCurSkill);
            SetColor(mCurSkillDes);
            SetColor(mCurSkillEmpty.GetComponent<UILabel>());
            SetColor(mStudySkill);
            SetColor(mStudySkillDes);
            SetColor(mStudySkillEmpty.GetComponent<UILabel>());
            mEffectIsPlaying = false;
            CheckBtnLockUI(null);
            NewhandLeadManager.GetInstance().GetLeadScript().CanControlScreen(true);
        }

        private void AddTweenColor(UILabel lblSkill,string eventName,  int formValue, int to, float timef)
        {
            // Null, inactive or empty labels get no tween and no callback, so a chain step placed
            // on such a label does not run.
            if (lblSkill == null || !lblSkill.gameObject.active || lblSkill.text == string.Empty)
            {
                return;
            }

            TweenAlpha alpha = lblSkill.gameObject.GetComponent<TweenAlpha>();
            if (alpha != null)
            {
                // Any earlier TweenAlpha is removed so each label has one tween, and that tween's
                // pending callback is dropped with it.
                Destroy(alpha);
            }
            alpha = lblSkill.gameObject.AddComponent<TweenAlpha>();
            // From 1 to 1 keeps full alpha for the duration, which works as a timed step. From 0
            // to -1 starts the label transparent.
            alpha.from = formValue;
            alpha.to = to;
            alpha.MIsMessage = false;
            alpha.style = UITweener.Style.Once;
            alpha.duration = timef;
            // An empty name gives no callback. Otherwise the named method is called on this object
            // when the single run ends.
            if (eventName != string.Empty)
            {
                alpha.callWhenFinished = eventName;
                alpha.eventReceiver = this.gameObject;
            }
        }

        private void SetColor(UILabel lblSkill)
        {
            // Only alpha is reset to 1; the RGB stays as it was, so rarity colours from
            // GetSkillNameWithColor are kept.
            lblSkill.color = new Color(lblSkill.color.r, lblSkill.color.g, lblSkill.color.b, 1);
            TweenAlpha alpha = lblSkill.gameObject.GetComponent<TweenAlpha>();
            if (alpha != null)
            {
                Destroy(alpha);
            }
        }
        #endregion
    }
}
