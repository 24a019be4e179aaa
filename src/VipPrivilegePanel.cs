/*
 * Drives a VIP privilege dialog. SetParam picks the VIP level to show, either the passed level or
 * the player's own. InitBaseInfo wires the per-level buttons and fills the player's progress bar,
 * and InitVipInfo fills that level's description, gift box, welfare reward list and buy button.
 * Clicking a level button goes through LookAtVipInfo, which moves the highlight and re-runs
 * InitVipInfo. ResetPosition then resizes the description area, its collider and its clip range
 * from baselines cached in Awake, depending on which sections are shown. While enabled, the panel
 * listens for purchase results and player info refreshes.
 */
using UnityEngine;
using System.Collections.Generic;
using Assets.Script.Common;
using SanGuo.Common;
using Assets.Script.Item;
using Assets.Script.Item.Model;

public class VipPrivilegePanel : UIDialogTopBase
{
    public GameObject m_GObjTopUpBtn;

    public GameObject m_GObjWelfareBtn;

    public GameObject m_GObjBuyVipGiftBtn;

    public GameObject m_GObjBackBtn;

    public UILabel m_LabelCurVipLv;

    public UILabel m_LabelCurVipTopUpInfo;

    public UIFilledSprite m_FilledSprite;

    public UILabel m_LabelNeedMoneyToNextVip;

    public UINumber m_UINumberScript;

    public UILabel m_LabelVipDescription;

    public UILabel m_LabelVipPrivilegeDes;

    public BoxCollider m_BoxColliderPrivilegeDes;

    public GameObject m_GObjRechargeDes;

    public UISprite m_SpriteVipLvGiftIcon;

    public UILabel m_LabelVipLvGiftName;

    public UILabel m_LabelOriginalCost;

    public UILabel m_LabelPreferentialPrice;

    public GameObject m_GObjGiftBox;

    public GameObject m_GObjWelfare;

    public UIDraggablePanel m_DraggablePanelPrivilegeDes;

    /// <summary>
    /// One button per VIP level, and the list index is the level it stands for: InitBaseInfo passes
    /// i to SetButtonInfo, and the displayed level indexes straight into this list.
    /// </summary>
    public List<VipLvButtonInfo> m_VipLvButtonInfoList = new List<VipLvButtonInfo>();

    /// <summary>
    /// Original collider size and center, cached in Awake so ResetPosition always rebuilds from
    /// them instead of stacking adjustments.
    /// </summary>
    Vector3 m_Vec3ScaleBoxPrivilegeDes = Vector3.zero;
    Vector3 m_Vec3CenterBoxPrivilegeDes = Vector3.zero;
    /// <summary>
    /// Clip range of the description panel, captured on the first ResetPosition call; Vector4.zero
    /// means it has not been captured yet.
    /// </summary>
    Vector4 m_Vec4 = Vector4.zero;
    /// <summary>
    /// Needs at least four entries, since Awake reads indexes 0 to 3. ResetPosition enlarges index
    /// 0 and shrinks 1 and 2, and uses the y scales of 1 and 3 as the heights gained when a section
    /// is hidden.
    /// </summary>
    public List<Transform> m_TransformList = new List<Transform>();
    /// <summary>
    /// Baseline local scales of m_TransformList, in the same order.
    /// </summary>
    private List<Vector3> m_Vector3ScaleList = new List<Vector3>();

    /// <summary>
    /// VIP level currently displayed, which is also the index of the highlighted button.
    /// </summary>
    int m_iCurLookAtVipLv = 0;

    /// <summary>
    /// Config of the displayed level, read by the buy-button check and by the purchase request.
    /// </summary>
    VipFunctionInfo vipFunctionInfo = new VipFunctionInfo();

    //礼包奖励
    public UIDraggablePanel m_DraggablePanelWelfare;

    public UIGrid m_GridWelfare;

    /// <summary>
    /// Authored position of the welfare section, restored whenever the gift box is shown.
    /// </summary>
    Vector3 m_Vec3WelfareLocPos = Vector3.zero;

    /// <summary>
    /// Pool of award items reused across levels. It only grows, and entries beyond the current
    /// award count are hidden.
    /// </summary>
    private List<GameObject> m_GObjWelfareList = new List<GameObject>();

    /// <summary>
    /// Caches the layout baselines before anything changes them, so it must run before the first
    /// ResetPosition.
    /// </summary>
    void Awake()
    {
        UIEventListener.Get(m_GObjTopUpBtn).onClick = OnClickTopUp;
        UIEventListener.Get(m_GObjWelfareBtn).onClick = OnClickWelfare;
        UIEventListener.Get(m_GObjBuyVipGiftBtn).onClick = OnClickBuyVipGift;
        UIEventListener.Get(m_GObjBackBtn).onClick = OnClickBack;
        UIEventListener.Get(m_SpriteVipLvGiftIcon.gameObject).onClick = OnClickShowGiftDetailInfo;

        m_Vec3WelfareLocPos = m_GObjWelfare.transform.localPosition;

        m_Vector3ScaleList.Add(m_TransformList[0].localScale);
        m_Vector3ScaleList.Add(m_TransformList[1].localScale);
        m_Vector3ScaleList.Add(m_TransformList[2].localScale);
        m_Vector3ScaleList.Add(m_TransformList[3].localScale);

        m_Vec3ScaleBoxPrivilegeDes = m_BoxColliderPrivilegeDes.size;
        m_Vec3CenterBoxPrivilegeDes = m_BoxColliderPrivilegeDes.center;
    }

    void OnEnable()
    {
        // Paired with OnDisable, so these handlers never run while the panel is hidden.
        MsgEventCenter.GetIns().RegisterEvent(MsgEvent.UIMsg_ShopVip, RefreshResult);
        MsgEventCenter.GetIns().RegisterEvent(MsgEvent.UIMsg_RefreshMainPlayerInfo, RefreshBtnState);
    }

    void OnDisable()
    {
        MsgEventCenter.GetIns().UnRegisterEvent(MsgEvent.UIMsg_ShopVip, RefreshResult);
        MsgEventCenter.GetIns().UnRegisterEvent(MsgEvent.UIMsg_RefreshMainPlayerInfo, RefreshBtnState);
    }

    void RefreshResult(MsgEventParam param)
    {
        UIDebug.Log("购买VIP礼包返回：" + ShopVipManager.GetInst().currInfo.resId, UIDebugLogType.Debug);
        // Only error code zero shows the success popup; any other code shows nothing here.
        if (ShopVipManager.GetInst().currInfo.errorCode == 0)
        {
            UIPopupErrorManager.GetInst().ShowClientError( ErrCodeEnum.BuySuccess, DialogType.Error,null, ErrCodeEnum.NULL);
        }
    }

    void RefreshBtnState(MsgEventParam param)
    {
        // Recomputes the buy button from the displayed level's config. It also runs on player info
        // refreshes, so the state follows changes such as gold.
        UIHelper.SetBtnEnable(m_GObjBuyVipGiftBtn, ShopVipManager.GetInst().CheckCanBuyVip(false, vipFunctionInfo, true), false);
    }

    public override void SetParam(System.Object param)
    {
        // A non-null param is unboxed as an int VIP level; null means the player's own level.
        if (null != param)
        {
            int nlookVipLv = (int)param;
            m_iCurLookAtVipLv = nlookVipLv;
        }
        else
        {
            m_iCurLookAtVipLv = VipManager.GetInstance().VipLevel;
        }

        InitBaseInfo();
    }

    void InitBaseInfo()
    {
        for (int i = 0; i < m_VipLvButtonInfoList.Count; i++)
        {
            if (null != m_VipLvButtonInfoList[i])
            {
                m_VipLvButtonInfoList[i].SetButtonInfo(i);
                m_VipLvButtonInfoList[i].m_DelButtonEvent = LookAtVipInfo;
            }
        }
        // m_iCurLookAtVipLv must be a valid index into the button list, or this highlight throws.
        m_VipLvButtonInfoList[m_iCurLookAtVipLv].SetBtnBgState(true);

        PlayerCurrentVIPInfo();
        InitVipInfo(m_iCurLookAtVipLv);
    }

    /// <summary>
    /// 玩家当前的vip信息
    /// </summary>
    void PlayerCurrentVIPInfo() 
    {
        long curExpEveryWeek = 0;
        long needExpToVipLvUp = 0;
        int curVipLv = VipManager.GetInstance().VipLevel;
        VipManager.GetInstance().GetExpValue(ref curExpEveryWeek, ref needExpToVipLvUp);

        SetLabelText(m_LabelCurVipTopUpInfo, curExpEveryWeek + "/" + needExpToVipLvUp);

        // Fill is the ratio of this week's amount to the amount needed. For example, 300 of 1000
        // gives 0.3.
        m_FilledSprite.fillAmount = (float)curExpEveryWeek / (float)needExpToVipLvUp;

        SetLabelText(m_LabelCurVipLv, "VIP " + curVipLv);
        CharacterManager.CharacterInfo cInfo = CharacterManager.GetInst().GetCharacterInfo();
        // Below max level, the label shows the amount still needed and the next level. For
        // example, at level 2 with 300/1000 it shows 700 and level 3.
        if (curVipLv < VipManager.GetInstance().VipLevelMax)
        {
            SetLabelText(m_LabelNeedMoneyToNextVip, UIHelper.GetString(ErrCodeEnum.TopUpToBecomeVIP_X, (needExpToVipLvUp - curExpEveryWeek).ToString(), (curVipLv + 1).ToString()));
        }
        else
        {
            SetLabelText(m_LabelNeedMoneyToNextVip, UIHelper.GetString(ErrCodeEnum.PlayerVipInMaxLevel, null));
        }
    }

    void LookAtVipInfo(int vipLevel)
    {
        // Clicking the level already shown does nothing.
        if (m_iCurLookAtVipLv == vipLevel)
        {
            return;
        }

        // The old highlight is cleared before the index is overwritten, because the old index is
        // read here.
        m_VipLvButtonInfoList[m_iCurLookAtVipLv].SetBtnBgState(false);
        m_VipLvButtonInfoList[vipLevel].SetBtnBgState(true);
        m_iCurLookAtVipLv = vipLevel;

        InitVipInfo(m_iCurLookAtVipLv);
    }

    void InitVipInfo(int vipLevel)
    {
        // The level is used directly as an index into the manager's config list.
        vipFunctionInfo = VipManager.GetInstance().AllVipFunctionInfo[vipLevel];

        // Runs before the null check, so the button reflects the newly chosen config even when
        // that config is missing.
        RefreshBtnState(null);
        if (null == vipFunctionInfo)
            return;

        m_LabelVipPrivilegeDes.text = string.Empty;
        //是否需要充值一元宝来解锁VIP等级
        CommonToolScript.SetGameObjectActive(m_GObjRechargeDes, 0 != vipFunctionInfo.NeedYanbao);
        //刷新VIP等级
        m_UINumberScript.SetNumberInput(m_iCurLookAtVipLv.ToString());
        SetLabelText(m_LabelVipDescription, UIHelper.GetString(ErrCodeEnum.TopUpTotal, vipFunctionInfo.NeedYanbao.ToString(), vipLevel.ToString()));
        SetLabelText(m_LabelVipPrivilegeDes, vipFunctionInfo.m_sPSword);

        //设置vip礼包的
        BaseItem itemInfo = ItemManager.getInstance().getItemTemplate(vipFunctionInfo.VIPBoxID);
        // Without an item template the gift box is hidden, and the welfare section moves up to the
        // gift box's y so no gap is left.
        if (null != itemInfo)
        {
            CommonToolScript.SetGameObjectActive(m_GObjGiftBox, true);
            SetLabelText(m_LabelOriginalCost, vipFunctionInfo.VIPBoxPriceOld.ToString());
            SetLabelText(m_LabelPreferentialPrice, vipFunctionInfo.VIPBoxPriceNow.ToString());
            SetLabelText(m_LabelVipLvGiftName, itemInfo.name);

            UIHelper.SetHeadIconSprite(m_SpriteVipLvGiftIcon.gameObject, itemInfo.nImage);
            m_GObjWelfare.transform.localPosition = m_Vec3WelfareLocPos;
        }
        else
        {
            CommonToolScript.SetGameObjectActive(m_GObjGiftBox, false);
            m_GObjWelfare.transform.localPosition = new Vector3(m_Vec3WelfareLocPos.x, m_GObjGiftBox.transform.localPosition.y, m_Vec3WelfareLocPos.z);
        }
        RefreshBtnState(null);
        
        // Welfare must be filled before ResetPosition, because the layout depends on whether
        // m_GObjWelfare and m_GObjGiftBox are active.
        InitWelfareInfo(vipLevel);

        ResetPosition();
    }

    void ResetPosition()
    {
        // Scrolls the description back to the top by zeroing the panel's y.
        m_DraggablePanelPrivilegeDes.transform.localPosition = new Vector3(m_DraggablePanelPrivilegeDes.transform.localPosition.x, 0, m_DraggablePanelPrivilegeDes.transform.localPosition.z);
        if(Vector4.zero == m_Vec4)
        {
            m_Vec4 = m_DraggablePanelPrivilegeDes.panel.clipRange;
        }

        // With welfare hidden, the description takes over the welfare height, which is scale 1's
        // y. Example: base y 200 and welfare y 150 give 350. The collider center drops by 75 and
        // its size grows by 150, so it extends downward. The clip range grows by the difference
        // between the y values of indexes 1 and 3 and shifts down by half of that.
        if (!m_GObjWelfare.activeSelf)
        {
            m_TransformList[0].localScale = m_Vector3ScaleList[0] + new Vector3(0, m_Vector3ScaleList[1].y, 0);
            m_BoxColliderPrivilegeDes.center = m_Vec3CenterBoxPrivilegeDes - new Vector3(0, m_Vector3ScaleList[1].y / 2, 0);
            m_BoxColliderPrivilegeDes.size = m_Vec3ScaleBoxPrivilegeDes + new Vector3(0, m_Vector3ScaleList[1].y, 0);
            m_DraggablePanelPrivilegeDes.panel.clipRange = m_Vec4 + new Vector4(0, -(m_Vector3ScaleList[1].y - m_Vector3ScaleList[3].y) / 2, 0, m_Vector3ScaleList[1].y - m_Vector3ScaleList[3].y);
        }
        else if(!m_GObjGiftBox.activeSelf)
        {
            m_TransformList[0].localScale = m_Vector3ScaleList[0] + new Vector3(0, m_Vector3ScaleList[3].y, 0);
            m_TransformList[1].localScale = m_Vector3ScaleList[1] - new Vector3(0, m_Vector3ScaleList[3].y, 0);
            m_TransformList[2].localScale = m_Vector3ScaleList[2] - new Vector3(0, m_Vector3ScaleList[3].y, 0);
            m_BoxColliderPrivilegeDes.center = m_Vec3CenterBoxPrivilegeDes - new Vector3(0, m_Vector3ScaleList[3].y / 2, 0);
            m_BoxColliderPrivilegeDes.size = m_Vec3ScaleBoxPrivilegeDes + new Vector3(0, m_Vector3ScaleList[3].y, 0);
            m_DraggablePanelPrivilegeDes.panel.clipRange = m_Vec4 + new Vector4(0, -m_Vector3ScaleList[3].y / 2, 0, m_Vector3ScaleList[3].y);
        }
        else
        {
            m_TransformList[0].localScale = m_Vector3ScaleList[0];
            m_TransformList[1].localScale = m_Vector3ScaleList[1];
            m_TransformList[2].localScale = m_Vector3ScaleList[2];
            m_BoxColliderPrivilegeDes.center = m_Vec3CenterBoxPrivilegeDes;
            m_BoxColliderPrivilegeDes.size = m_Vec3ScaleBoxPrivilegeDes;
            m_DraggablePanelPrivilegeDes.panel.clipRange = m_Vec4;
        }
    }

    void InitWelfareInfo(int vipLevel)
    {
        // The welfare button is enabled only when the displayed level is the player's own.
        if (vipLevel == VipManager.GetInstance().VipLevel)
            UIHelper.SetBtnEnable(m_GObjWelfareBtn, true);
        else
            UIHelper.SetBtnEnable(m_GObjWelfareBtn, false);

        List<DialogAwardInfo> listAwardInfo = UIHelper.GetAwardListByVipLevel(vipLevel, false);
        // With no award list the section is hidden, and ResetPosition then uses the welfare-hidden
        // layout.
        if (null == listAwardInfo)
        {
            CommonToolScript.SetGameObjectActive(m_GObjWelfare, false);
            return;
        }
        
        CommonToolScript.SetGameObjectActive(m_GObjWelfare, true);
        m_DraggablePanelWelfare.m_bHorizontalUnlock = false;
        m_DraggablePanelWelfare.m_bIsResetPositionNow = true;
        for (int i = 0; i < listAwardInfo.Count; i++)
        {
            // Pooled items are reused first, and new ones are created under the grid only when the
            // pool runs short.
            if (i < m_GObjWelfareList.Count)
            {
                m_GObjWelfareList[i].SetActive(true);
            }
            else
            {
                GameObject pGObj = UIHelper.GetDialogAwardItem(m_GridWelfare.gameObject);
                if (null != pGObj)
                {
                    m_GObjWelfareList.Add(pGObj);
                }
                m_GObjWelfareList[i].SetActive(true);
            }
            UIDialogAwardItem pAwardItem = m_GObjWelfareList[i].GetComponent<UIDialogAwardItem>();
            if (null != pAwardItem)
            {
                pAwardItem.InitContent(listAwardInfo[i], AwardStyle.None);
            }
        }

        // Hides pooled items beyond this level's award count.
        for (int i = listAwardInfo.Count; i < m_GObjWelfareList.Count; i++)
        {
            m_GObjWelfareList[i].SetActive(false);
        }

        if (null != m_GridWelfare)
        {
            // Lays out the grid after its items have been toggled.
            m_GridWelfare.Reposition();
        }
    }

    void OnClickBack(GameObject sender)
    {
        this.gameObject.SetActive(false);
    }

    void OnClickTopUp(GameObject sender)
    {
        this.gameObject.SetActive(false);
        UIManager.GetIns().ShowUI(GameUIType.Recharge);
    }

    void OnClickWelfare(GameObject sender)
    {
        UIManager.GetIns().ShowUI(GameUIType.VipWeal);
        this.gameObject.SetActive(false);
    }

    void OnClickBuyVipGift(GameObject sender)
    {
        // If gold is below the current box price, the select dialog opens and its recharge
        // callback closes this panel.
        if (CharacterManager.GetInst().GetCharacterInfo().mGold < vipFunctionInfo.VIPBoxPriceNow)
        {
            UIHelper.ShowDialogSelect();
            UIHelper.EvnRecharge = OnClickBack;
            return;
        }

        // After a request the button is disabled against repeat taps. RefreshBtnState recomputes
        // it when a player info refresh arrives.
        if (ShopVipManager.GetInst().CheckCanBuyVip(true, vipFunctionInfo, true))
        {
            ShopVipManager.GetInst().RequestBuy(vipFunctionInfo.VIPLV);
            UIHelper.SetBtnEnable(m_GObjBuyVipGiftBtn, false, false);
        }
    }

    void OnClickShowGiftDetailInfo(GameObject sender)
    {
        // The displayed level is boxed and passed to the gift detail dialog.
        UIPopupErrorManager.GetInst().ShowTopDialog(DialogType.VipGiftBoxPanel, (object)m_iCurLookAtVipLv);
    }
    
    /// <summary>
    /// Null labels are skipped. Otherwise the label is activated before its text is set, so a label
    /// hidden elsewhere reappears once it gets text.
    /// </summary>
    void SetLabelText(UILabel label, string text)
    {
        if (null != label)
        {
            label.gameObject.SetActive(true);
            label.text = text;
        }
    }
}
