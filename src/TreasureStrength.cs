/*
 * Shows the strengthening popup for one treasure. It displays the treasure's current and
 * next-level stats, lets the player fill a fixed set of material slots, either by hand through the
 * equipment bag or automatically, and sends the strengthen request. SetParam loads the treasure
 * and clears the slots. UpdateUIHead is the single point that stores the chosen materials,
 * recomputes gained experience and silver, and refreshes the button locks. A success message
 * starts a coroutine animation that flies each material into the treasure. EffectEnd then reloads
 * the treasure from the bag and resets the slots. The flags m_bIsLockStrengthBtn and
 * mEffectIsPlaying keep the buttons from acting while a request or animation is in progress.
 */
using Assets.Script.Bag;
using Assets.Script.Controls.NewUICode.UICoumon;
using assets.script.bag;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using SanGuo.Common;
using UnityEngine;

public class TreasureStrength : UIPopupBase
{

    /// <summary>
    /// Positions inside m_LabelOldLHASList and m_LabelNewLHASList, so each of those lists needs at
    /// least four labels in this order.
    /// </summary>
    private enum E_LHSAIndex
    {
        Level = 0,
        Attack = 1,
        Hp = 2,
        Speed = 3,
    }
    /// <summary>
    /// 随便加
    /// </summary>
    public GameObject m_GObjAutomaticAddBtn;
    /// <summary>
    /// 强化
    /// </summary>
    public GameObject m_GObjStrengthBtn;
    /// <summary>
    /// 返回
    /// </summary>
    public GameObject m_GObjGoBackBtn;


    /// <summary>
    /// 品质
    /// </summary>
    public UISprite m_TreasureQuality;

    /// <summary>
    /// 图像
    /// </summary>
    public UITexture mImage;
    /// <summary>
    /// 名称
    /// </summary>
    public UILabel m_LabelEquipName;
    /// <summary>
    /// 装备类型
    /// </summary>
    public UISprite m_SpriteEquipFunctionType;


    /// <summary>
    /// 上面四个
    /// </summary>
    public List<UILabel> m_LabelOldLHASList = new List<UILabel>();

    /// <summary>
    /// 下面四个
    /// </summary>
    public List<UILabel> m_LabelNewLHASList = new List<UILabel>();

    /// <summary>
    /// 消耗银两数量
    /// </summary>
    public UILabel m_LabelSpendMoneyValue;

    /// <summary>
    /// 升级到最大需要的数量
    /// </summary>
    public UILabel m_LabelNeedExpValueToMaxLv;

    /// <summary>
    /// 增加经验的数量
    /// </summary>
    public UILabel m_LabelAddExpValue;
    /// <summary>
    /// 星宿
    /// </summary>
    public List<GameObject> m_GObjTreasureBgList = new List<GameObject>();


    /// <summary>
    /// 经验条
    /// </summary>
    public UIFilledSprite mExpBar;
    /// <summary>
    /// 增加的经验条
    /// </summary>
    public UIFilledSprite mAddExpBar;

    /// <summary>
    /// Experience the chosen materials will add, capped at the experience still needed to reach max
    /// level; silver cost is derived from it.
    /// </summary>
    private long m_iGetExpValue;
    /// <summary>
    /// Silver cost of the current selection, always ten times m_iGetExpValue, checked against the
    /// player's silver in IsCanStrength.
    /// </summary>
    private long m_iSpendMoneyNum;
    /// <summary>
    /// 幻境最大等级
    /// </summary>
    private int iTreasureMaxLevel;
    /// <summary>
    /// 达到等级最高级需要的经验
    /// </summary>
    private long m_iUpToMaxLevelNeedExp;
	private NewCardInstanceInfo m_CardInstanceInfo;

    /// <summary>
    /// 强化上锁
    /// </summary>
    private bool m_bIsLockStrengthBtn;

    /// <summary>
    /// Materials currently placed in the slots; UpdateUIHead replaces it with the list it is given,
    /// not a copy, and the strengthen request and the fly animation both read it by index.
    /// </summary>
    private List<NewCardInstanceInfo> m_ListDeathCards = new List<NewCardInstanceInfo>();
    /// <summary>
    /// Candidate selection built as a side effect of IsCanAutoAddMaterial: the already chosen
    /// materials followed by automatically picked ones.
    /// </summary>
    private List<NewCardInstanceInfo> m_ListNeedCards = new List<NewCardInstanceInfo>();

    /// <summary>
    /// Material slot widgets; their count is the maximum number of materials per strengthen.
    /// </summary>
    public List<UIEquipment> m_HeadList = new List<UIEquipment>();

    /// <summary>
    /// Animated copies of the slots used only during the success effect, indexed in parallel with
    /// m_ListDeathCards, so it needs at least as many entries as there are slots.
    /// </summary>
    public List<UIEquipment> mEffectHead = new List<UIEquipment>(); 

    /// <summary>
    /// Local start positions of the animated copies, indexed like mEffectHead.
    /// </summary>
    public List<Vector3> mPosStart = new List<Vector3>(); 

    public float fDownPosDis;//设置下放距离

    public float fUpPosDis = 70;//设置上升距离

    private bool m_bIsChooseMaterail;

    public GameObject mEffectPos;//光束粒子父节点座标

    public Vector3 mEffectEndPos = new Vector3();

    public List<AudioClip> m_AudioClipList = new List<AudioClip>();

    public UIWidget mLight; 

    public AudioSource m_AudioSource;

    public float fConstWait = 0.2f; //连续动作两个物体的间隔

    public float fEffectStartSpace = 0.08f;//两个物体突起的间隔

    public float fEffectStartTime = 0.2f;

    public float fEffectDownTime = 0.02f;

    public float fEffectFlyTime = 0.375f;

    public float m_fEffectLiziPercentTime = 0.6f;

    public float fEffectFlySpace = 0.19f; //两个物体飞行的间隔


    /// <summary>
    /// 光晕的消失时间
    /// </summary>
    public float fLightTime = 1f;

    private GameObject mEffect_2;

    /// <summary>
    /// True from EffectStart until EffectEnd; while set, both button checks return false.
    /// </summary>
    private bool mEffectIsPlaying = false;

    /// <summary>
    /// When m_bIsChooseMaterail is set, as ShowTreasureStrength does before reopening this popup,
    /// the loaded treasure and chosen materials are kept instead of being reset. The flag is
    /// cleared at the end either way, so only the next call is affected.
    /// </summary>
    public override void SetParam(object param)
    {
        base.SetParam(param);
        if (!m_bIsChooseMaterail)
        {
            ClearData();
            m_CardInstanceInfo = (NewCardInstanceInfo)param;
            InitEquipInfo(m_CardInstanceInfo);

            UpdateUIHead(new List<NewCardInstanceInfo>());
        }

        m_bIsChooseMaterail = false;
    }

    /// <summary>
    /// Each slot is limited to the treasure position and forwards its click to OnClickAddHead,
    /// which opens the bag for material selection.
    /// </summary>
    void Awake()
    {
        foreach (UIEquipment item in m_HeadList)
        {
            item.kuangType = EquipPosition.Treasure;
            item.isOnlySkipToBag = true;
            item.RegisterClickToBag(OnClickAddHead);
         }

        UIEventListener.Get(m_GObjAutomaticAddBtn).onClick = OnClickAutoAddMaterial;
        UIEventListener.Get(m_GObjStrengthBtn).onClick = OnClickStrength;
        UIEventListener.Get(m_GObjGoBackBtn).onClick = OnClickBack;
    }

    /// <summary>
    /// Subscribes to strengthen success only while the popup is enabled, paired with the
    /// unsubscribe in OnDisable so a hidden popup does not start the effect.
    /// </summary>
    void OnEnable()
    {
        MsgEventCenter.GetIns().RegisterEvent(MsgEvent.UIMsg_StrengthSuc, TreasureStrengthSuc);
    }
    void OnDisable()
    {
        MsgEventCenter.GetIns().UnRegisterEvent(MsgEvent.UIMsg_StrengthSuc, TreasureStrengthSuc);
    }

    /// <summary>
    /// Returns to the team screen if that is where the popup was opened from; otherwise it opens
    /// the equipment bag on its treasure tab.
    /// </summary>
    private void OnClickBack(GameObject sender)
    {
        if (UIManager.GetIns().PreUI == GameUIType.TeamFirst)
        {
            UIManager.GetIns().ShowUI(UIManager.GetIns().PreUI);
        }
        else
        {
            object[] objs = { EquipUIType.Treasure };
            UIManager.GetIns().ShowUI(GameUIType.EquipBag, objs);
        }
    }

    #region 设置button 锁
    /// <summary>
    /// 根据选择的元素设置一键添加和强化是否锁住
    /// </summary>
    private void CheckBtnLockUI()
    {
        UIHelper.SetBtnEnable(m_GObjAutomaticAddBtn, IsCanAutoAddMaterial(), false, false);
        UIHelper.SetBtnEnable(m_GObjStrengthBtn, IsCanStrength(), false, false);
    }
    #endregion

    /// <summary>
    /// The success message starts the animation; the displayed stats are refreshed later, in
    /// EffectEnd, once the animation finishes.
    /// </summary>
    private void TreasureStrengthSuc(MsgEventParam param)
    {
        EffectStart();
    }

    /// <summary>
    /// 清除数据
    /// </summary>
    private void ClearData()
    {
        m_CardInstanceInfo = null;

        mImage.gameObject.SetActive(false);
        m_SpriteEquipFunctionType.gameObject.SetActive(false); 

        SetLabelText(m_LabelEquipName, "0");

        SetLabelText(m_LabelOldLHASList[0], "0");
        SetLabelText(m_LabelOldLHASList[1], "0");
        SetLabelText(m_LabelOldLHASList[2], "0");
        SetLabelText(m_LabelOldLHASList[3], "0");

        SetLabelText(m_LabelNewLHASList[0], "0");
        SetLabelText(m_LabelNewLHASList[1], "0");
        SetLabelText(m_LabelNewLHASList[2], "0");
        SetLabelText(m_LabelNewLHASList[3], "0");

        SetLabelText(m_LabelNeedExpValueToMaxLv, "0");
        SetLabelText(m_LabelSpendMoneyValue, "0");
        SetLabelText(m_LabelAddExpValue, "0");
        m_iGetExpValue = 0;
        m_iSpendMoneyNum = 0;
        mAddExpBar.fillAmount = 0;
        mExpBar.fillAmount = 0;
        m_bIsLockStrengthBtn = false;

        m_ListDeathCards.Clear();
        m_ListNeedCards.Clear();
    }

    /// <summary>
    /// 初始化装备信息
    /// </summary>
    /// <param name="cardInstanceInfo"></param>
    private void InitEquipInfo(NewCardInstanceInfo cardInstanceInfo)
    {
        if (cardInstanceInfo == null)
        {
            return;
        }
        if (null != mImage)
        {
            mImage.gameObject.SetActive(true);
            UIHelper.SetRoleTexture(mImage, cardInstanceInfo.equipTemplate.imageId);
        }
        if (null != m_TreasureQuality)
        {
            m_TreasureQuality.spriteName = UIHelper.SetReliveMaxInfo(cardInstanceInfo.equipTemplate.GetEquipQuality());
        }
       
            NewCardManager.GetInst().ShowQualityFrame(m_GObjTreasureBgList, cardInstanceInfo.equipTemplate.quality);
        

        if (null != m_SpriteEquipFunctionType)
        {
            m_SpriteEquipFunctionType.spriteName = cardInstanceInfo.equipTemplate.GetIconNamePosition();
        }

        SetLabelText(m_LabelEquipName, cardInstanceInfo.equipTemplate.name);
        //装备最大等级
        iTreasureMaxLevel = cardInstanceInfo.equipTemplate.GetMaxLevel();

        //当前状态下还需要多少经验可以到装备最高级
        m_iUpToMaxLevelNeedExp = EquipManager.GetInst().GetNeedExpUpToMaxLevel(m_CardInstanceInfo.Level,iTreasureMaxLevel,-m_CardInstanceInfo.Exp);

        SetLabelText(m_LabelOldLHASList[(int)E_LHSAIndex.Level], cardInstanceInfo.Level + "/" + iTreasureMaxLevel);
        SetLabelText(m_LabelOldLHASList[(int)E_LHSAIndex.Attack], cardInstanceInfo.Attack + "%");
        SetLabelText(m_LabelOldLHASList[(int)E_LHSAIndex.Hp], cardInstanceInfo.Hp + "%");
        SetLabelText(m_LabelOldLHASList[(int)E_LHSAIndex.Speed], cardInstanceInfo.Speed + "%");

        EquipGrowUpInfo equipGrowUpInfo = EquipManager.GetInst().GetEquipGrowUpInfo(cardInstanceInfo.Level + 1);
        // The next-level column is filled only when growth data exists for the next level and the
        // treasure is below max; otherwise the treasure counts as maxed and the bar is shown full.
        if (equipGrowUpInfo != null && cardInstanceInfo.Level < iTreasureMaxLevel)
        {
            // The [00ff00] … [-] markers are NGUI colour tags that draw the new values in green.
            SetLabelText(m_LabelNewLHASList[(int)E_LHSAIndex.Level], "[00ff00]" + (cardInstanceInfo.Level + 1) + "[-]/" + iTreasureMaxLevel);
            SetLabelText(m_LabelNewLHASList[(int)E_LHSAIndex.Attack], "[00ff00]" + (cardInstanceInfo.Attack + equipGrowUpInfo.m_iTreasuresGrowNum1) + "%");
            SetLabelText(m_LabelNewLHASList[(int)E_LHSAIndex.Hp], "[00ff00]" + (cardInstanceInfo.Hp + equipGrowUpInfo.m_iTreasuresGrowNum2) + "%");
            SetLabelText(m_LabelNewLHASList[(int)E_LHSAIndex.Speed], "[00ff00]" + (cardInstanceInfo.Speed + equipGrowUpInfo.m_iTreasuresGrowNum3) + "%");

            //计算装备升到下一级需要的经验
            long iNeedExp = EquipManager.GetInst().GetNeedExpUpToMaxLevel(cardInstanceInfo.Level, cardInstanceInfo.Level + 1);
            // Shows the experience still missing for the next level and fills the bar with the
            // current share. For example, with Exp 30 and a next-level requirement of 120, the
            // label reads 90 and the bar is at 0.25.
            SetLabelText(m_LabelNeedExpValueToMaxLv, (iNeedExp - m_CardInstanceInfo.Exp).ToString());
            mExpBar.fillAmount = (float)m_CardInstanceInfo.Exp / (float)iNeedExp;
        }
        else
        {
            SetLabelText(m_LabelNewLHASList[(int)E_LHSAIndex.Level], "0");
            SetLabelText(m_LabelNewLHASList[(int)E_LHSAIndex.Attack], "0");
            SetLabelText(m_LabelNewLHASList[(int)E_LHSAIndex.Hp], "0");
            SetLabelText(m_LabelNewLHASList[(int)E_LHSAIndex.Speed], "0");
            SetLabelText(m_LabelNeedExpValueToMaxLv, "0");
            mExpBar.fillAmount = 1;

            SetLabelText(m_LabelSpendMoneyValue, "0");
            SetLabelText(m_LabelAddExpValue, "0");
        }
    }

    /// <summary>
    /// Does nothing for a missing label and reactivates the label before setting its text, because
    /// ClearData and InitEquipInfo may run on labels that were hidden.
    /// </summary>
    private void SetLabelText(UILabel label, string text)
    {
        if (null != label)
        {
            label.gameObject.SetActive(true);
            label.text = text;
        }
    }

    /// <summary>
    /// 强化
    /// </summary>
    /// <param name="sender"></param>
    private void OnClickStrength(GameObject sender)
    {
        // Validation runs with error popups enabled, so a click on a blocked button still tells
        // the player why.
        if (!m_bIsLockStrengthBtn && IsCanStrength(true))
        {
            // Collects the record ids of the chosen materials in slot order for the request.
            long[] rids = new long[m_ListDeathCards.Count];
            int index = 0;
            foreach (NewCardInstanceInfo cardInfo in m_ListDeathCards)
            {
                rids[index++] = cardInfo.rid;
            }
            // Set before the request is sent, and cleared in EffectEnd after the success effect or
            // by ClearData when the popup opens on a treasure.
            m_bIsLockStrengthBtn = true;
            StrengthManager.GetInst().RequestHeroStrength(m_CardInstanceInfo.rid, rids, 1);
        }
    }

    /// <summary>
    /// 判断是否可强化
    /// </summary>
    /// <param name="isShowError"></param>
    /// <returns></returns>
    private bool IsCanStrength(bool isShowError = false)
    {
        if (mEffectIsPlaying)
        {
            return false;
        }
        if (m_CardInstanceInfo == null)
        {
            if (isShowError)
            {
                UIPopupErrorManager.GetInst().ShowClientError(ErrCodeEnum.SelectLevelUpCard, DialogType.Error);
            }
            return false;
        }
        if (m_CardInstanceInfo.Level >= iTreasureMaxLevel)
        {
            if (isShowError)
            {
                UIPopupErrorManager.GetInst().ShowClientError(ErrCodeEnum.CurrentCardLevelMax, DialogType.Error);
            }
            return false;
        }
        if (m_ListDeathCards.Count <= 0)
        {
            if (isShowError)
            {
                UIPopupErrorManager.GetInst().ShowClientError(ErrCodeEnum.SelectOneCard, DialogType.Error);
            }
            return false;
        }
        if (CharacterManager.GetInst().GetCharacterInfo().mSliver < m_iSpendMoneyNum)
        {
            if (isShowError)
            {
                UIPopupErrorManager.GetInst().ShowClientError(ErrCodeEnum.SilverLow, DialogType.Error);
            }
            return false;
        }
        return true;
    }

    /// <summary>
    /// 一键添加材料
    /// </summary>
    /// <param name="sender"></param>
    protected void OnClickAutoAddMaterial(GameObject sender)
    {
        // IsCanAutoAddMaterial also builds m_ListNeedCards, so it must run right before EachCard
        // uses that list.
        if (IsCanAutoAddMaterial(true))
        {
            EachCard(m_ListNeedCards);
        }
    }

    /// <summary>
    /// 判断是否可自动添加材料
    /// </summary>
    /// <param name="isShowError"></param>
    /// <returns></returns>
    private bool IsCanAutoAddMaterial(bool isShowError = false)
    {
        if (mEffectIsPlaying)
        {
            return false;
        }
        if (m_CardInstanceInfo == null)
        {
            if (isShowError)
            {
                UIPopupErrorManager.GetInst().ShowClientError(ErrCodeEnum.SelectLevelUpCard, DialogType.Error);
            }
            return false;
        }
        if (m_ListDeathCards.Count == m_HeadList.Count)
        {
            if (isShowError)
            {
                UIPopupErrorManager.GetInst().ShowClientError(ErrCodeEnum.MaterialIsFull, DialogType.Error);
            }
            return false;
        }
        if (CheckIsFullLevel(m_ListDeathCards))
        {
            if (isShowError)
            {
                UIPopupErrorManager.GetInst().ShowClientError(ErrCodeEnum.MaterialIsEnough, DialogType.Error);
            }
            return false;
        }

        List<NewCardInstanceInfo> AllCardList = NewBagManager.getInstance().SortTreasureBag(SortType.SortType_EquipABCSUp, m_ListDeathCards);
        // The treasure being strengthened must not be offered as its own material.
        AllCardList.Remove(m_CardInstanceInfo);

        m_ListNeedCards = new List<NewCardInstanceInfo>();
        int iTake = m_ListDeathCards.Count;
        if (m_ListDeathCards.Count > 0)
        {
            m_ListNeedCards.AddRange(m_ListDeathCards);
        }
        int idex = 0;
        while (iTake < m_HeadList.Count && idex < AllCardList.Count)
        {
            if (AllCardList[idex].index == 0 && AllCardList[idex].equipTemplate.quality != 6 && AllCardList[idex].equipTemplate.quality != 9 && !m_ListDeathCards.Contains(AllCardList[idex]))
            {
                m_ListNeedCards.Add(AllCardList[idex]);
                iTake++;
                idex++;
                // The experience check runs after each addition, so picking stops at the first
                // treasure that reaches the cap instead of filling the remaining slots.
                if (CheckIsFullLevel(m_ListNeedCards))
                {
                    break;
                }
            }
            else
            {
                idex++;
            }
        }
        if (iTake == m_ListDeathCards.Count)
        {
            if (isShowError)
            {
                UIPopupErrorManager.GetInst().ShowClientError(ErrCodeEnum.HaveNoSuitTreasure, DialogType.Error);
            }
            return false;
        }
        return true;
    }

    private bool CheckIsFullLevel(List<NewCardInstanceInfo> needCardList)
    {
        return InitActualExpAndMoney(needCardList);
    }

    /// <summary>
    /// Adds up the experience the given materials would provide and reports whether it reaches the
    /// experience still needed for max level. Each material contributes GetNeedExpUpToMaxLevel(1,
    /// Level, Exp) plus its template's treasureExp. An empty list gives 0, which counts as full
    /// only when nothing more is needed.
    /// </summary>
    private bool InitActualExpAndMoney(List<NewCardInstanceInfo> eatCardList)
    {
        //计算吞噬卡牌，总共可提供经验
        long iTotalExp = 0;
        foreach (NewCardInstanceInfo item in eatCardList)
        {
            //装备可获得经验=吞噬经验+吞噬装备基础经验
            long iItemExp = 0;
            iItemExp = EquipManager.GetInst().GetNeedExpUpToMaxLevel(1, item.Level, item.Exp) + EquipManager.GetInst().GetEquipTemplateInfo(item.equipTemplate.id).treasureExp;
            iTotalExp += iItemExp;
        }
        bool bIsFullLevel = false;
        //判断是否满级
        if (m_iUpToMaxLevelNeedExp <= iTotalExp)
        {
            bIsFullLevel = true;
        }
        else
        {
            bIsFullLevel = false;
        }

        return bIsFullLevel;
    }

    /// <summary>
    /// 刷新增加经验进度条
    /// </summary>
    private void InitAddExpBar()
    {
        //计算吞噬卡牌，总共可提供经验
        long iTotalExp = 0;
        foreach (NewCardInstanceInfo item in m_ListDeathCards)
        {
            long iItemExp = 0;

            iItemExp = EquipManager.GetInst().GetNeedExpUpToMaxLevel(1, item.Level, item.Exp) + EquipManager.GetInst().GetEquipTemplateInfo(item.equipTemplate.id).treasureExp;

            iTotalExp += iItemExp;
        }
        //判断是否满级
        if (m_iUpToMaxLevelNeedExp <= iTotalExp)
        {
            m_iGetExpValue = m_iUpToMaxLevelNeedExp;
            m_iSpendMoneyNum = m_iGetExpValue * 10;
        }
        else
        {
            m_iGetExpValue = iTotalExp;
            m_iSpendMoneyNum = m_iGetExpValue * 10;
        }

        long iNeedExp = EquipManager.GetInst().GetNeedExpUpToMaxLevel(m_CardInstanceInfo.Level, m_CardInstanceInfo.Level + 1);
        if (m_iGetExpValue > 0)
        {
            mAddExpBar.fillAmount = (float)(m_CardInstanceInfo.Exp + m_iGetExpValue) / (float)iNeedExp;

            ShowExpBarFadeOut();
        }
        else
        {
            DelExpBarFadeOut();
        }
    }

    /// <summary>
    /// Ignores selections larger than the slot count, so the displayed slots never drop materials
    /// silently.
    /// </summary>
    private void EachCard(List<NewCardInstanceInfo> cardList)
    {
        if (cardList.Count <= m_HeadList.Count)
        {
            UpdateUIHead(cardList);
        }
    }

    /// <summary>
    /// Fills the slots in order and empties the rest. It then stores the list as the current
    /// selection, recomputes experience and silver, updates the labels and re-evaluates both
    /// buttons. Every change of selection goes through here.
    /// </summary>
    private void UpdateUIHead(List<NewCardInstanceInfo> cardList)
    {
        for (int i = 0; i < m_HeadList.Count; i++)
        {
            UIEquipment equipmentInfo = m_HeadList[i];
            if (null == equipmentInfo)
            {
                continue;
            }
            if (i < cardList.Count)
            {
                equipmentInfo.InitEquipIconLv(cardList[i]);
            }
            else
            {
                equipmentInfo.InitEquipIconLv(null);
            }
        }
        if (cardList.Count == 0)
        {
            m_iGetExpValue = 0;
            m_iSpendMoneyNum = 0;
        }
        m_ListDeathCards = cardList;
        InitAddExpBar();
        SetLabelText(m_LabelSpendMoneyValue, m_iSpendMoneyNum.ToString());
        SetLabelText(m_LabelAddExpValue, m_iGetExpValue.ToString());
        CheckBtnLockUI();
    }

    /// <summary>
    /// 点击头像，进入包裹界面
    /// </summary>
    /// <param name="obj"></param>
    protected void OnClickAddHead(GameObject obj)
    {
        if (m_CardInstanceInfo == null)
        {
            return;
        }
        NewBagManager.getInstance().SortTreasureBag(SortType.SortType_EquipExpDown, m_ListDeathCards);

        //将当前装备移除
        NewBagManager.getInstance().DismissCardList(new List<NewCardInstanceInfo>{m_CardInstanceInfo});

        DressUI equipFirst = (DressUI)UIManager.GetIns().GetUI(GameUIType.EquipBag).GetComponent<UIPopupBase>();

        equipFirst.SetUIType(EquipPosition.Treasure);
        equipFirst.RefreshList();
        equipFirst.ShowItem(EquipBagType.Strength);
        equipFirst.SetNeedCount(m_HeadList.Count);
        equipFirst.AddSelectCard(m_ListDeathCards);
        equipFirst.RegisterBtnOK(ShowTreasureStrength);
        equipFirst.SetPromptText(UIHelper.GetString(ErrCodeEnum.HaveNotMaterialTreasure));
    }

    /// <summary>
    /// Sets the keep-selection flag before reopening this popup so SetParam does not clear the
    /// treasure, then applies the confirmed materials through EachCard.
    /// </summary>
    private void ShowTreasureStrength(List<NewCardInstanceInfo> cardList)
    {
        m_bIsChooseMaterail = true;
        UIManager.GetIns().ShowUI(GameUIType.TreasureStrength);
        InitActualExpAndMoney(cardList);
        EachCard(cardList);
    }

    /// <summary>
    /// 把增加经验的进度条渐变消失
    /// </summary>
    private void ShowExpBarFadeOut()
    {
        TweenColorFade colorFade = mAddExpBar.gameObject.GetComponent<TweenColorFade>();
        if (colorFade == null)
        {
            colorFade = mAddExpBar.gameObject.AddComponent<TweenColorFade>();
        }
        colorFade.from = new Color(mAddExpBar.color.r, mAddExpBar.color.g, mAddExpBar.color.b, 1);
        colorFade.to = new Color(mAddExpBar.color.r, mAddExpBar.color.g, mAddExpBar.color.b, 0);
        colorFade.style = UITweener.Style.Loop;
        colorFade.duration = 2;
    }

    /// <summary>
    /// Removes the pulse and resets the preview bar to opaque and empty for a selection that adds
    /// no experience.
    /// </summary>
    private void DelExpBarFadeOut()
    {
        TweenColorFade colorFade = mAddExpBar.gameObject.GetComponent<TweenColorFade>();
        if (colorFade != null)
        {
            Destroy(colorFade);
        }
        mAddExpBar.alpha = 1;
        mAddExpBar.fillAmount = 0;
    }

    /// <summary>
    /// 特效开始
    /// </summary>
    private void EffectStart()
    {
        mEffectIsPlaying = true;
        CheckBtnLockUI();
        for (int i = 0; i < m_ListDeathCards.Count; i++)
        {

            mEffectHead[i].gameObject.SetActive(true);
            mEffectHead[i].InitEquipIconLv(m_ListDeathCards[i]);
            mEffectHead[i].gameObject.transform.localPosition = mPosStart[i];

            float fWaitTime = 1;
            StartCoroutine(PlayEffect(i, fWaitTime));
        }
        NewhandLeadManager.GetInstance().GetLeadScript().CanControlScreen(false);
    }

    /// <summary>
    /// 播放整体过程
    /// </summary>
    /// <returns></returns>
    private IEnumerator PlayEffect(int nIndex, float fWaitTime)
    {
        // Empties the real slots so that only the animated copies are visible during the effect.
        foreach (UIEquipment equipmentInfo in m_HeadList)
        {
            equipmentInfo.InitEquipIconLv(null);
        }

        AudioSource t_AudioSource = mEffectHead[nIndex].GetComponent<AudioSource>();//获取声音播放器

        if (null != t_AudioSource)
        {
            t_AudioSource.clip = m_AudioClipList[0];
            t_AudioSource.Play();
        }

        Vector3 starPos = mPosStart[nIndex];
        float fStartTime = nIndex * fEffectStartSpace;
        Vector3 starEnd = new Vector3(starPos.x, starPos.y + fUpPosDis, starPos.z);
        starEnd = UIHelper.LocalToWorldPosition(mEffectHead[nIndex].gameObject, starEnd);
        // The start callback spawns a rise particle at this material's start position.
        iTween.MoveTo(mEffectHead[nIndex].gameObject, iTween.Hash("position", starEnd, "time", fEffectStartTime
            , "delay", fStartTime, "onstart", "StartPlayEffect", "onstarttarget", gameObject, "onstartparams", nIndex));

        Vector3 secondEnd = new Vector3(starPos.x, starPos.y + fUpPosDis + fDownPosDis, starPos.z);
        secondEnd = UIHelper.LocalToWorldPosition(mEffectHead[nIndex].gameObject, secondEnd);
        float fDelayTime = fStartTime + fEffectStartTime;
        yield return new WaitForSeconds(fDelayTime);

        iTween.MoveTo(mEffectHead[nIndex].gameObject, iTween.Hash("position", secondEnd, "time", fEffectDownTime, "delay", 0));
        fDelayTime = m_ListDeathCards.Count * fEffectStartSpace + fEffectStartTime + fEffectDownTime + fConstWait + nIndex * fEffectFlySpace;
        yield return new WaitForSeconds(fDelayTime);

        if (null != t_AudioSource)
        {
            t_AudioSource.clip = m_AudioClipList[1]; 
            t_AudioSource.Play();
        }
        Vector3 endPos = mEffectEndPos;
        endPos = UIHelper.LocalToWorldPosition(mEffectHead[nIndex].gameObject, endPos);
        // At the start of the flight, index 0 clears the rise particles. The completion callback
        // hides the copy, and the last material triggers the finishing light.
        iTween.MoveTo(mEffectHead[nIndex].gameObject, iTween.Hash("position", endPos, "time", fEffectFlyTime, "delay", 0
            , "onstart", "StartFlyEffect", "onstarttarget", gameObject, "onstartparams", nIndex
            , "oncomplete", "FlyEffectEnd", "oncompletetarget", gameObject, "oncompleteparams", nIndex));
        mEffectHead[nIndex].gameObject.transform.localRotation = new Quaternion(0, 0, 0, 1);
        iTween.RotateBy(mEffectHead[nIndex].gameObject, iTween.Hash("y", 90, "time", fEffectFlyTime, "delay", 0));

        StartCoroutine(LiziEffectStart(nIndex));
    }

    /// <summary>
    /// Waits for a fraction of the flight time, 0.375 × 0.6 = 0.225 s with the default values. The
    /// last material plays the third clip through the first copy's audio source. The "LiziEffect"
    /// particle under mEffectPos is reactivated if it exists and created otherwise, so each effect
    /// has only one of it.
    /// </summary>
    private IEnumerator LiziEffectStart(int idx)
    {
        yield return new WaitForSeconds(fEffectFlyTime * m_fEffectLiziPercentTime);
        if (idx + 1 == m_ListDeathCards.Count)
        {
            AudioSource t_AudioSource = mEffectHead[0].GetComponent<AudioSource>();
            if (null != t_AudioSource)
            {
                t_AudioSource.clip = m_AudioClipList[2]; 
                t_AudioSource.Play();
            }
        }
        List<GameObject> mEffectList = UIHelper.GetAllChildren(mEffectPos);
        foreach (GameObject effectObj in mEffectList)
        {
            if ("LiziEffect" == effectObj.name)
            {
                effectObj.SetActive(true);
                yield break;
            }
        }

        mEffect_2 = UIHelper.GetEffectQianghua_guang_2();
        mEffect_2.transform.parent = mEffectPos.transform;
        mEffect_2.transform.localPosition = mEffectEndPos;
        mEffect_2.transform.localScale = new Vector3(1, 1, 1);
        mEffect_2.name = "LiziEffect";
    }

    private void StartPlayEffect(int nIndex)
    {
        GameObject effectObj = UIHelper.GetEffectQianghua_guang_1();
        effectObj.transform.parent = mEffectPos.transform;
        effectObj.transform.localPosition = mPosStart[nIndex];
        effectObj.transform.localScale = new Vector3(1, 1, 1);
        effectObj.SetActive(true);
    }

    /// <summary>
    /// Only the first material's flight clears the rise particles, so they disappear once, when the
    /// first copy starts flying.
    /// </summary>
    private void StartFlyEffect(int nIndex)
    {
        if (nIndex == 0)
        {
            ClearAllEffect();
        }
    }

    /// <summary>
    /// The last arriving material adds an AudioSource to this object if none is assigned, plays it,
    /// and starts the finishing light.
    /// </summary>
    private void FlyEffectEnd(int nIndex)
    {
        mEffectHead[nIndex].gameObject.SetActive(false);
        if (nIndex + 1 == m_ListDeathCards.Count)
        {
            if (null == m_AudioSource)
            {
                m_AudioSource = this.gameObject.AddComponent<AudioSource>();
            }
            m_AudioSource.enabled = true;
            m_AudioSource.Play();
            ShowLight();
        }
    }

    /// <summary>
    /// 光束粒子特效
    /// </summary>
    private void ShowLight()
    {
        mLight.alpha = 1;

        EffectEnd();

        TweenColor tween = UIEffectHelper.getInstance().FadeOut(mLight, fLightTime);

        tween.eventReceiver = this.gameObject;
        tween.callWhenFinished = "LightPlayEnd";
    }

    /// <summary>
    /// 效果结束
    /// </summary>
    private void EffectEnd()
    {
        NewhandLeadManager.GetInstance().GetLeadScript().CanControlScreen(true);
        m_ListDeathCards.Clear();

        CheckBtnLockUI();
        mEffectIsPlaying = false;

        // Only this second call can enable the buttons, because both checks return false while
        // mEffectIsPlaying is set.
        CheckBtnLockUI();

        m_CardInstanceInfo = NewBagManager.getInstance().getCard(m_CardInstanceInfo.rid);
        InitEquipInfo(m_CardInstanceInfo);

        UpdateUIHead(new List<NewCardInstanceInfo>());
        m_bIsLockStrengthBtn = false;
    }

    /// <summary>
    /// Disables the finishing sound, removes the fade tween from the light and destroys every
    /// remaining particle under mEffectPos.
    /// </summary>
    private void LightPlayEnd()
    {
        if (null != m_AudioSource)
        {
            m_AudioSource.enabled = false;
        }
        TweenColor tween = mLight.gameObject.GetComponent<TweenColor>();
        if (tween != null)
        {
            Destroy(tween);
        }

        ClearAllEffect();
    }

    /// <summary>
    /// Destroys every child of mEffectPos, which holds all particles spawned by StartPlayEffect and
    /// LiziEffectStart.
    /// </summary>
    private void ClearAllEffect()
    {
        List<GameObject> children = UIHelper.GetAllChildren(mEffectPos);
        foreach (GameObject target in children)
        {
            Destroy(target);
        }
    }
}
