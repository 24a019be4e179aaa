/*
 * Runs a screen that sends a talent change for two cards. The player picks a source card in the
 * StrengthBag popup, then picks one of its three talents in a selection panel, then picks a target
 * card; the study button sends the request to TalentManager. SelectSrcCard and SelectDesCard fill
 * the two card slots and the first talent row, and ClearSrcData and ClearDesData reset them.
 * GetTalentID sets nCurSelect and m_iSpend, which carry the chosen slot and its silver cost
 * between these steps. When TalentManager reports success, a chain of TweenAlpha callbacks plays
 * the animation, and mEffectIsPlaying blocks clicks and screen input until the chain ends.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Assets.Script;
using Assets.Script.Controls.NewUICode.Head;
using Assets.Script.Bag;
using Assets.Script.Controls.NewUICode.Bag;
using Assets.Script.Strength;
using CardGame.Enums;
using Assets.Script.Controls.NewUICode.UICoumon;

// 基础天赋界面
public class UITalent : UIChildPopup
{
    public GameObject m_GObjSelectTalentPanel;
    public GameObject m_GObjCloseBtn;
    public UILabel m_LabelSilverSpend;

    public UIHead mSrcHead;
    public UIHead mDesHead;
    public UILabel mSrcName;
    public UILabel mDesName;
    public UILabel mSrcLevel;
    public UILabel mDesLevel;
    public GameObject mSrcStarBar;
    public GameObject mDesStarBar;
    /// <summary>
    /// Source card. SetFadeState, BoolIsCanClickButtonEnter and OnClickDesCard all read null as
    /// "nothing picked yet", and ClearSrcData sets it back to null.
    /// </summary>
    private NewCardInstanceInfo mSrcCard;
    private NewCardInstanceInfo mDesCard;
    /// <summary>
    /// Silver cost of the chosen talent slot. GetTalentID sets it to 10000, 100000 or 150000 for
    /// slots 0, 1 and 2, and it is checked against the character's mSliver before a request is
    /// sent.
    /// </summary>
    private int m_iSpend = 0;

    public GameObject m_GObjAllInfo;

    public GameObject mTalentEffect;
    private GameObject mPlayEffect;
    /// <summary>
    /// True from StartTalentEffect until OnTweenColorEnd3; while it is set, the study button and
    /// both card heads ignore clicks.
    /// </summary>
    private bool mEffectIsPlaying = false;

    public List<UITalentItemInfo> m_ListScriptUITalentItemInfo = new List<UITalentItemInfo>();
    public List<TalentUnit> mTalentList = new List<TalentUnit>();
    /// <summary>
    /// The row whose labels the success animation tweens; OnClickStudySkill sets it to
    /// mTalentList[0].
    /// </summary>
    TalentUnit mTalentSelect = new TalentUnit();

    private TalentTransRequestInfo mRequestInfo;
    /// <summary>
    /// Talent slot picked in the selection panel, -1 before any pick. GetTalentID stores it, and
    /// OnClickStudySkill, showDesPageBag and OnTweenColorEnd2 read it.
    /// </summary>
    private int nCurSelect = -1;

    /// <summary>
    /// The close button's listener is replaced (=), while the head and study-button listeners are
    /// appended (+=). Evn_TalentChangeSuc is assigned rather than combined, so it replaces any
    /// earlier handler with this screen's.
    /// </summary>
    private void Start()
    {
        HideSelectTalentPanel(null);
        UIEventListener.Get(m_GObjCloseBtn).onClick = this.HideSelectTalentPanel;
        UIEventListener.Get(mSrcHead.gameObject).onClick += this.OnClickSrcCard;
        mSrcHead.SetShowDefault();
        UIEventListener.Get(mDesHead.gameObject).onClick += this.OnClickDesCard;
        mDesHead.SetShowDefault();
        for (int i = 0; i < mTalentList.Count; i++)
        {
            UIEventListener.Get(mTalentList[i].btnStudy).onClick += this.OnClickStudySkill;
        }

        TalentManager.Evn_TalentChangeSuc = TalentChangeSuc;
    }

    void OnEnable()
    {
        base.OnEnable();
        // 如果是从背包返回的，不清空数据;如果从其他页面进来的，则清空数据
        if (PreUIType != SanGuo.Common.GameUIType.StrengthBag)
        {
            HideSelectTalentPanel(null);
            CommonToolScript.SetGameObjectActive(m_GObjAllInfo, false);
            ClearData();
        }
        else
        {
            SetFadeState();
        }
    }

    void OnDisable()
    {
        SetFadeState();
    }

    /// <summary>
    /// Pulses the add-card label on the slot the player should fill next. That is the source slot
    /// while no source is chosen, and the target slot once a source exists but no target does; any
    /// other slot has its fade removed. Example: with a source and no target, the source label
    /// stops fading and the target label fades.
    /// </summary>
    void SetFadeState()
    {
        if (mSrcCard == null)
        {
            UIEffectHelper.getInstance().FadeOut(mSrcHead.mAddCardLabel);
        }
        else
        {
            UIEffectHelper.getInstance().DelFadeOut(mSrcHead.mAddCardLabel);
        }

        if (mSrcCard != null && mDesCard == null)
        {
            UIEffectHelper.getInstance().FadeOut(mDesHead.mAddCardLabel);
        }
        else
        {
            UIEffectHelper.getInstance().DelFadeOut(mDesHead.mAddCardLabel);
        }
    }

    /// <summary>
    /// Runs four checks in order: animation not playing, source chosen, target chosen, enough
    /// silver for m_iSpend. The first check that fails returns false and, if isShowError is true,
    /// shows its client error. Example: with mSliver 50000 and slot 1 chosen (m_iSpend 100000), the
    /// silver check fails.
    /// </summary>
    bool BoolIsCanClickButtonEnter(bool isShowError)
    {
        if (mEffectIsPlaying)
        {
            return false;
        }

        if (mSrcCard == null)
        {
            if (isShowError)
            {
                UIPopupErrorManager.GetInst().ShowClientError(ErrCodeEnum.JiChengTianFu_1,
                    DialogType.Error);
            }

            return false;
        }

        if (mDesCard == null)
        {
            if (isShowError)
            {
                UIPopupErrorManager.GetInst().ShowClientError(ErrCodeEnum.JiChengTianFu_2,
                    DialogType.Error);
            }

            return false;
        }

        if (CharacterManager.GetInst().GetCharacterInfo().mSliver < m_iSpend)
        {
            if (isShowError)
            {
                UIPopupErrorManager.GetInst().ShowClientError(UIHelper.GetString(ErrCodeEnum.SilverLess,
                    m_iSpend.ToString()), DialogType.Error);
            }
            return false;
        }

        return true;
    }

    // 学习技能按钮的回调
    void OnClickStudySkill(GameObject sender)
    {
        mTalentSelect = mTalentList[0];
        if (false == BoolIsCanClickButtonEnter(true))
        {
            return;
        }
        // Maps the chosen slot to the index sent with the request: slot 0 gives 1, slot 1 gives 4,
        // slot 2 gives 7, and an nCurSelect of -1 leaves 0.
        int nTalentIndex = 0;
        switch (nCurSelect)
        {
            case 0:
                nTalentIndex = 1;
                break;
            case 1:
                nTalentIndex = 4;
                break;
            case 2:
                nTalentIndex = 7;
                break;
        }
        // The target card is passed first and the source card second; success comes back through
        // TalentChangeSuc, which Start registered as Evn_TalentChangeSuc.
        TalentManager.getInstance().SendTalentChange(mDesCard, mSrcCard, nTalentIndex);
    }

    /// <summary>
    /// Page callback for the bag popup during the source pick. It fetches that page from
    /// NewBagManager and refreshes the list, using the full SortedCardList count for paging. Unlike
    /// showDesPageBag, it does not filter cards first.
    /// </summary>
    public void showSrcPageBag(int page)
    {
        List<NewCardInstanceInfo> list = NewBagManager.getInstance().getCardByPage(page);
        UIStrengthBag bag = (UIStrengthBag)UIManager.GetIns().GetUI(SanGuo.Common.GameUIType.StrengthBag).GetComponent<UIPopupBase>();
        bag.ReflushItemList(list, page, NewBagManager.getInstance().SortedCardList.Count);
        bag.setSelect();
    }

    // 点击源卡牌的回调
    protected void OnClickSrcCard(GameObject sender)
    {
        if (mEffectIsPlaying)
        {
            return;
        }
        // 进入选择界面
        UIManager.GetIns().ShowUI(SanGuo.Common.GameUIType.StrengthBag);
        UIStrengthBag select = (UIStrengthBag)UIManager.GetIns().GetUI(SanGuo.Common.GameUIType.StrengthBag).GetComponent<UIPopupBase>();
        if (mSrcCard == null)
        {
            NewBagManager.getInstance().talentStort(true, null);

        }
        else
        {
            List<NewCardInstanceInfo> cardlist = new List<NewCardInstanceInfo>();
            cardlist.Add(mSrcCard);
            NewBagManager.getInstance().talentStort(true, cardlist);
        }

        select.showStrengthCardBag();
        select.setNeedCount(1);
        select.clearSelect();
        select.setItemType(UIItem.EItemType.EItemType_Talent);
        showSrcPageBag(1);
        
        select.ShowTalentInfo();
        select.m_GObjChange.transform.localPosition = select.m_GObjTalent.transform.localPosition;
        select.SetHelpPromptState(UIItem.EItemType.EItemType_Talent);
         
        // Re-marks the current source so that reopening the bag shows it already selected;
        // mLastSelectId holds its rid.
        if (mSrcCard != null)
        {
            select.addSelectCard(mSrcCard);
            select.mLastSelectId = mSrcCard.rid;
        }

        // Later page turns call back through showSrcPageBag, and the OK button calls back through
        // ShowSelectTalentPanel.
        select.registerShowPage(showSrcPageBag);

        select.registerOKBtn(ShowSelectTalentPanel);
    }

    /// <summary>
    /// OK handler for the source pick. A null or empty list, or a null first card, returns to the
    /// previous UI and changes nothing. Otherwise this screen is shown again and the selection
    /// panel lists the first card's three talents.
    /// </summary>
    void ShowSelectTalentPanel(List<NewCardInstanceInfo> cardList)
    {
        if (cardList == null || cardList.Count <= 0 || cardList[0] == null)
        {
            UIManager.GetIns().BackToPreUI();
            return;
        }
        UIManager.GetIns().ShowMainInfoUI(true, true);
        UIManager.GetIns().ShowUI(SanGuo.Common.GameUIType.Telent);
        CommonToolScript.SetGameObjectActive(m_GObjSelectTalentPanel, true);

        // Item i shows talent1, talent2 or talent3 for i = 0, 1 or 2. Any item past the third gets
        // no data but still gets the click handler.
        for (int i = 0; i < m_ListScriptUITalentItemInfo.Count; i++)
        {
            switch (i)
            {
                case 0:
                    m_ListScriptUITalentItemInfo[i].
                        InitTalentItemInfo(cardList[0].talent1, i, cardList[0]);
                    break;
                case 1:
                    m_ListScriptUITalentItemInfo[i].
                        InitTalentItemInfo(cardList[0].talent2, i, cardList[0]);
                    break;
                case 2:
                    m_ListScriptUITalentItemInfo[i].
                        InitTalentItemInfo(cardList[0].talent3, i, cardList[0]);
                    break;
                default:
                    break;
            }

            // Assigned, not added, so each item reports only to OnSelectSrcCard however often the
            // panel is opened.
            m_ListScriptUITalentItemInfo[i].onClickDelegate = this.OnSelectSrcCard;
        }
    }

    // 点击了源卡牌的回调
    protected void OnSelectSrcCard(int talentIdx, NewCardInstanceInfo cardInstanceInfo)
    {
        CommonToolScript.SetGameObjectActive(m_GObjSelectTalentPanel, false);
        ClearDesData();
        ClearSrcData();
        mSrcCard = cardInstanceInfo;
        if (mSrcCard != null)
        {
            CommonToolScript.SetGameObjectActive(m_GObjAllInfo, true);
        }
        else
        {
            CommonToolScript.SetGameObjectActive(m_GObjAllInfo, false);
        }
        SetFadeState();
        SelectSrcCard(talentIdx);
    }

    // 选择源卡牌后，显示该回调
    void SelectSrcCard(int talentIdx)
    {
        mSrcName.text = mSrcCard.tempelateInfo.mCardName; ;
        mSrcLevel.text = mSrcCard.Level.ToString();
        mSrcLevel.transform.parent.gameObject.SetActive(true);
        mSrcHead.SetShowHead(NewCardManager.GetInst().GetCardHeadInfo(mSrcCard.tempelateInfo));
        int star = UIHelper.GetCardStar(mSrcCard.tempelateInfo.mCardID, true);
        UIHelper.CreateNewStar(star, mSrcStarBar.transform, 10);
        SetTalent(mTalentList[0], GetTalentID(mSrcCard, talentIdx), true);

        SetFadeState();
    }

    /// <summary>
    /// Returns the card's talent id for the slot. As side effects it stores the slot in nCurSelect
    /// and sets m_iSpend and the cost label. Example: slot 2 returns talent3 and sets the cost to
    /// 150000; any slot outside 0..2, including -1, falls back to talent1 at 10000. A null card
    /// returns 0 and leaves nCurSelect and the cost unchanged.
    /// </summary>
    int GetTalentID(NewCardInstanceInfo info, int talentIdx)
    {
        if (info == null)
        {
            return 0;
        }

        nCurSelect = talentIdx;
        int talentID;
        switch (nCurSelect)
        {
            case 0:
                talentID = info.talent1;
                m_iSpend = 10000;
                break;
            case 1:
                talentID = info.talent2;
                m_iSpend = 100000;
                break;
            case 2:
                talentID = info.talent3;
                m_iSpend = 150000;
                break;
            default:
                talentID = info.talent1;
                m_iSpend = 10000;
                break;
        }

        if (null != m_LabelSilverSpend)
        {
            m_LabelSilverSpend.text = m_iSpend.ToString();
        }

        return talentID;
    }

    // 点击了目标卡牌
    private void OnClickDesCard(GameObject sender)
    {
        if (mEffectIsPlaying)
        {
            return;
        }
        // A source is required first, because showDesPageBag filters the target list by the source
        // and its chosen slot.
        if (mSrcCard == null)
        {
            UIPopupErrorManager.GetInst().ShowClientError(
                ErrCodeEnum.JiChengTianFu_1, DialogType.Error);
            return;
        }
        // 进入选择界面
        UIManager.GetIns().ShowUI(SanGuo.Common.GameUIType.StrengthBag);
        UIStrengthBag select = (UIStrengthBag)UIManager.GetIns().GetUI(SanGuo.Common.GameUIType.StrengthBag).GetComponent<UIPopupBase>();
        // Same setup as the source pick, but with false passed to talentStort and with the
        // target-side page and OK callbacks.
        if (mDesCard == null)
        {
            NewBagManager.getInstance().talentStort(false, null);

        }
        else
        {
            List<NewCardInstanceInfo> cardlist = new List<NewCardInstanceInfo>();
            cardlist.Add(mDesCard);
            NewBagManager.getInstance().talentStort(false, cardlist);
        }

        select.showStrengthCardBag();
        select.setNeedCount(1);
        select.clearSelect();
        select.setItemType(UIItem.EItemType.EItemType_Talent);
        showDesPageBag(1);

        select.ShowTalentInfo();
        select.m_GObjChange.transform.localPosition = select.m_GObjTalent.transform.localPosition;

        select.SetHelpPromptState(UIItem.EItemType.EItemType_Talent);
        if (mDesCard != null)
        {
            select.addSelectCard(mDesCard);
            select.mLastSelectId = mDesCard.rid;
        }

        select.registerShowPage(showDesPageBag);

        select.registerOKBtn(OnSelectDesCard);
    }

    /// <summary>
    /// DisDesCardId runs before each page is fetched, so every page of the target list is filtered
    /// the same way.
    /// </summary>
    public void showDesPageBag(int page)
    {
        DisDesCardId(nCurSelect);
        List<NewCardInstanceInfo> list = NewBagManager.getInstance().getCardByPage(page);
        UIStrengthBag bag = (UIStrengthBag)UIManager.GetIns().GetUI(SanGuo.Common.GameUIType.StrengthBag).GetComponent<UIPopupBase>();
        bag.ReflushItemList(list, page, NewBagManager.getInstance().SortedCardList.Count);
        bag.setSelect();
    }

    /// <summary>
    /// Calls disCardId for the source card and for every card whose talent in the chosen slot is 0.
    /// Example: with slot 1 chosen, a card whose talent2 is 0 is passed. A talentIdx outside 0..2
    /// leaves talentID at 0, so every card is passed.
    /// </summary>
    void DisDesCardId(int talentIdx)
    {
        if (mSrcCard != null)
        {
            NewBagManager.getInstance().disCardId(mSrcCard.rid);
        }

        // Loops over a copy of SortedCardList, so the enumeration does not depend on that list
        // staying unchanged while disCardId is called.
        List<NewCardInstanceInfo> showCardList = new
            List<NewCardInstanceInfo>(NewBagManager.getInstance().SortedCardList);
        foreach (var cardInfo in showCardList)
        {
            int talentID = 0;
            switch (talentIdx)
            {
                case 0:
                    talentID = cardInfo.talent1;
                    break;
                case 1:
                    talentID = cardInfo.talent2;
                    break;
                case 2:
                    talentID = cardInfo.talent3;
                    break;
            }
            if (talentID == 0)
            {
                NewBagManager.getInstance().disCardId(cardInfo.rid);
            }
        }
    }

    // 选择目标卡牌后的回调
    protected void OnSelectDesCard(List<NewCardInstanceInfo> cardList)
    {
        UIManager.GetIns().ShowMainInfoUI(true, true);
        ClearDesData();
        SetFadeState();
        if (cardList.Count <= 0)
        {
            UIManager.GetIns().BackToPreUI();
            return;
        }
        UIManager.GetIns().ShowUI(SanGuo.Common.GameUIType.Telent);
        SelectDesCard(cardList[0]);
    }

    /// <summary>
    /// Fills the right slot and shows the target's talent for the same slot on the right side of
    /// the first row. GetTalentID is called again with nCurSelect, so the slot and cost stay as
    /// they were. Once both cards exist, the row's panel is enabled.
    /// </summary>
    protected void SelectDesCard(NewCardInstanceInfo cardInfo)
    {
        if (cardInfo == null)
        {
            return;
        }
        mDesCard = cardInfo;
        mDesName.text = cardInfo.tempelateInfo.mCardName;
        mDesLevel.text = cardInfo.Level.ToString();
        mDesLevel.transform.parent.gameObject.SetActive(true);
        mDesHead.SetShowHead(NewCardManager.GetInst().GetCardHeadInfo(cardInfo.tempelateInfo));
        int star = UIHelper.GetCardStar(mDesCard.tempelateInfo.mCardID, true);
        UIHelper.CreateNewStar(star, mDesStarBar.transform, 10);
        SetTalent(mTalentList[0], GetTalentID(mDesCard, nCurSelect), false);

        if (mSrcCard != null && mDesCard != null)
        {
            mTalentList[0].SetPanelEnable(true, true);
        }

        SetFadeState();
    }

    // 设置显示技能
    void SetTalent(TalentUnit talentUnit, int nTalentId, bool isLeft)
    {
        TalentInfo talentInfo = TalentManager.getInstance().getTalent(nTalentId);
        if (talentInfo == null)
        {
            // 技能名字置灰
            talentUnit.SetSkillName(null, isLeft);
            return;
        }
        talentUnit.SetSkillName(talentInfo, isLeft);
    }

    void UpdateChildColor(GameObject obj, Color col)
    {
        for (int i = 0; i < obj.transform.childCount; i++)
        {
            UISprite sp = obj.transform.GetChild(i).gameObject.GetComponent<UISprite>();
            sp.color = col;
        }
    }

    // 升级技能, 协议成功返回的委托
    void TalentChangeSuc(TalentTransRequestInfo requestInfo)
    {
        mRequestInfo = requestInfo;
        StartTalentEffect();
    }

    /// <summary>
    /// First stage of the success animation. It locks clicks and screen input, shows the row's
    /// effect sprite, and tweens the current-talent labels' alpha from 1 over 0.8s. Each finished
    /// tween calls OnTweenColorEnd1, and input is given back only in OnTweenColorEnd3.
    /// </summary>
    public void StartTalentEffect()
    {
        mEffectIsPlaying = true;
        NewhandLeadManager.GetInstance().GetLeadScript().CanControlScreen(false); //播放学习动画时，屏蔽屏幕的交互
        mTalentSelect.sprSkillFX.SetActive(true);
        StartCoroutine(EndEffect());

        AddTweenColor(mTalentSelect.labSkillNow, "OnTweenColorEnd1", 1, 1, 0.8f);//当前技能的动画效果
        AddTweenColor(mTalentSelect.labSkillDesNow, "OnTweenColorEnd1", 1, 1, 0.8f);

    }

    /// <summary>
    /// Second stage: tweens the next-talent labels over 0.8s and hands on to OnTweenColorEnd2. It
    /// can run once for each active label that finished, and a later run replaces the tweens that
    /// an earlier run started.
    /// </summary>
    void OnTweenColorEnd1()
    {
        AddTweenColor(mTalentSelect.labSkillNext, "OnTweenColorEnd2", 1, 1, 0.8f);
        AddTweenColor(mTalentSelect.labSkillDesNext, "OnTweenColorEnd2", 1, 1, 0.8f);
    }

    /// <summary>
    /// Third stage: over 1.5s, tweens alpha from 0 to -1 on the next labels (which then call
    /// OnTweenColorEnd3) and on the current labels (which call nothing).
    /// </summary>
    void OnTweenColorEnd2()
    {
        AddTweenColor(mTalentSelect.labSkillNext, "OnTweenColorEnd3", 0, -1, 1.5f);
        AddTweenColor(mTalentSelect.labSkillDesNext, "OnTweenColorEnd3", 0, -1, 1.5f);

        AddTweenColor(mTalentSelect.labSkillNow, "", 0, -1, 1.5f);
        AddTweenColor(mTalentSelect.labSkillDesNow, "", 0, -1, 1.5f);

        ClearSrcData();                                   //清零新生成的天赋
        mTalentSelect.ResetValueSelect();
        // nCurSelect still holds the slot chosen before the request, so the target's talent in
        // that slot is shown again on the right.
        int talent = GetTalentID(mDesCard, nCurSelect);
        TalentInfo info = TalentManager.getInstance().getTalent(talent);
        mTalentSelect.SetSkillName(info, false);

        SetFadeState();
    }

    /// <summary>
    /// Final stage: sets the current labels back to full alpha and removes their tweens, clears the
    /// playing flag, hides the effect and gives back screen control.
    /// </summary>
    void OnTweenColorEnd3()
    {
        SetColor(mTalentSelect.labSkillNow);
        SetColor(mTalentSelect.labSkillDesNow);
        mEffectIsPlaying = false;
        mTalentSelect.sprSkillFX.SetActive(false);
        NewhandLeadManager.GetInstance().GetLeadScript().CanControlScreen(true);//学习动画结束后，开放屏幕控制
    }

    /// <summary>
    /// After 1.5s, deactivates and destroys mPlayEffect if it is set.
    /// </summary>
    IEnumerator EndEffect()
    {
        yield return new WaitForSeconds(1.5f);
        if (mPlayEffect != null)
        {
            mPlayEffect.SetActive(false);
            Destroy(mPlayEffect);
        }
    }

    /// <summary>
    /// Puts a new one-shot TweenAlpha on the label, from formValue to `to` over timef seconds. A
    /// null or inactive label is skipped, so it gets no tween and sends no finish callback. Destroy
    /// is deferred to the end of the frame, so the old tween briefly exists beside the new one. An
    /// empty eventName sets no receiver.
    /// </summary>
    private void AddTweenColor(UILabel lblTalent, string eventName, int formValue, int to, float timef)
    {
        if (lblTalent == null || !lblTalent.gameObject.active) return;

        TweenAlpha tween = lblTalent.gameObject.GetComponent<TweenAlpha>();
        if (tween != null)
        {
            GameObject.Destroy(tween);
        }
        tween = lblTalent.gameObject.AddComponent<TweenAlpha>();
        tween.from = formValue;
        tween.to = to;
        tween.MIsMessage = false;
        tween.style = UITweener.Style.Once;
        tween.duration = timef;
        if (eventName != "")
        {
            tween.callWhenFinished = eventName;
            tween.eventReceiver = gameObject;
        }
    }
    /// <summary>
    /// Keeps the RGB, forces alpha back to 1, and removes the label's tween so it no longer drives
    /// the alpha.
    /// </summary>
    void SetColor(UILabel lblTalent)
    {
        lblTalent.color = new Color(lblTalent.color.r, lblTalent.color.g, lblTalent.color.b, 1);
        TweenAlpha tween = lblTalent.gameObject.GetComponent<TweenAlpha>();
        if (tween != null)
        {
            GameObject.Destroy(tween);
        }
    }

    void HideSelectTalentPanel(GameObject g)
    {
        CommonToolScript.SetGameObjectActive(m_GObjSelectTalentPanel, false);
    }

    // 清空数据
    void ClearData()
    {
        ClearDesData();
        ClearSrcData();

        if (null != m_LabelSilverSpend)
        {
            m_LabelSilverSpend.text = "0";
        }

        foreach (var talent in mTalentList)
        {
            talent.SetPanelEnable(false, true);
        }

        SetFadeState();
    }

    /// <summary>
    /// Resets the left slot to its default head and a choose-card prompt, clears the left side of
    /// every talent row, disables every row's panel and sets mSrcCard to null.
    /// </summary>
    void ClearSrcData()
    {
        mSrcHead.SetShowDefault();
        mSrcName.text = UIHelper.GetString(ErrCodeEnum.ChooseCardPlease);
        mSrcLevel.text = "";
        mSrcLevel.transform.parent.gameObject.SetActive(false);
        for (int i = 0; i < mTalentList.Count; i++)
        {
            mTalentList[i].SetSkillName(null, true);
            mTalentList[i].SetPanelEnable(false, false);
        }
        UIHelper.HideAllChild(mSrcStarBar);
        mSrcCard = null;
    }

    /// <summary>
    /// Same as ClearSrcData for the right slot, except that the name is left empty instead of
    /// showing a prompt.
    /// </summary>
    void ClearDesData()
    {
        mDesHead.SetShowDefault();
        mDesName.text = "";
        mDesLevel.text = "";
        mDesLevel.transform.parent.gameObject.SetActive(false);
        for (int i = 0; i < mTalentList.Count; i++)
        {
            mTalentList[i].SetSkillName(null, false);
            mTalentList[i].SetPanelEnable(false, false);
        }
        UIHelper.HideAllChild(mDesStarBar);

        mDesCard = null;
    }
}
