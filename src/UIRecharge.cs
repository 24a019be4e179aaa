/*
 * Runs a recharge popup with a list of recharge offers, the player's VIP progress and a gift box
 * preview. Offer rows are built a few per frame from Update, reusing rows kept in objItems, and
 * each row hands a confirmed purchase to OnClickRecharge, which sends the request to
 * RechargeManager. A recharge result message redraws the VIP labels and the gift box, while the
 * MallManager panel callback redraws only the gift box, which is rebuilt just when the VIP level
 * differs from the one it was last built for.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Assets.Script.Controls.NewUICode.UICoumon;
using Assets.Script.Item;
using Assets.Script.Item.Model;
using UnityEngine;

public class UIRecharge : UIChildPopup
{
    private UIGrid m_uiGrid;

    /// <summary>
    /// Index of the next offer to build; it advances by 3 per batch and is reset to 0 on disable.
    /// </summary>
    private int m_iStartIdx = 0;

    private bool m_bIsCloneFinish = false;

    /// <summary>
    /// VIP level the gift box was last built for; -1 forces a rebuild.
    /// </summary>
    private int m_iPlayerOldVIPLv = -1;

    /// <summary>
    /// Lets Update start one batch per frame; it is cleared while a batch runs and set again at its
    /// end.
    /// </summary>
    private bool m_bIsClonePartFinish = true;

    private List<GameObject> objItems = new List<GameObject>();
    private List<GameObject> m_GObjList = new List<GameObject>();

    public GameObject mFirstCharge;

    public UIDraggablePanel m_DraggablePanel;

    public GameObject mUpUIGrid;
    public GameObject mDownUIGrid;
    public GameObject mBtnVip;

    public UILabel m_LabelGiftTitle;

    public UILabel m_LabelCurVipLv;

    public UILabel m_LabelCurVipTopUpInfo;

    public UIFilledSprite m_FilledSprite;

    public UILabel m_LabelNeedMoneyToNextVip;

    public UIDraggablePanel m_VipBoxDragPanel;
    public UIGrid m_VipBoxGrid;

    private List<DialogAwardInfo> awardInfoList = new List<DialogAwardInfo>();


	// Use this for initialization
	void Awake ()
    {
        MsgEventCenter.GetIns().RegisterEvent(MsgEvent.UIMsg_Recharge, ReturnResult);
        MallManager.GetInst().RegisterPanelBack((int)MallManager.EmMallIndex.RechargePanel, RefPanel);
        UIEventListener.Get(mBtnVip).onClick = OnClickVip;
        m_uiGrid = mUpUIGrid.GetComponent<UIGrid>();

    }


    // Update is called once per frame
    void Update () 
    {
        if (m_bIsClonePartFinish)
        {
            m_bIsClonePartFinish = false;
            // With 7 offers, batches cover 0–2, 3–5 and 6 on three frames and m_iStartIdx reaches
            // 9; on the fourth frame the else branch marks the build finished.
            if (m_iStartIdx < RechargeManager.GetInstance().GetCechargeList().Count && !m_bIsCloneFinish)
            {
                InitItemList();
            }
            else
            {
                // Nothing in this class clears m_bIsCloneFinish, so once it is set no further
                // batches run, even after m_iStartIdx is reset on disable.
                m_bIsCloneFinish = true;
            }
        }
    }

    private void InitItemList()
    {
        for (int i = m_iStartIdx; i < RechargeManager.GetInstance().GetCechargeList().Count && i < m_iStartIdx + 3; i++)
        {
            GameObject objItem;
            // Rows built before are reused by index. A new row is placed one cell per index down
            // the grid, e.g. cellHeight 100 at index 4 gives y = -400.
            if (i < objItems.Count)
            {
                objItem = objItems[i];
            }
            else
            {
                objItem = UIHelper.GetItemRecharge(mUpUIGrid);
                objItem.transform.localPosition = new Vector3(0, -m_uiGrid.cellHeight * i, 0);
                objItems.Add(objItem);
            }
            if (objItem != null)
            {
                objItem.name = "Recharge" + (i + 1);
                objItem.SetActive(true);
                UIRechargeInfo uiRechargeInfo = objItem.GetComponent<UIRechargeInfo>();
                if (uiRechargeInfo != null)
                {
                    // Registering replaces the row's handler, so reused rows do not pile up
                    // handlers.
                    uiRechargeInfo.RegisterRechargeEvent(OnClickRecharge);
                    uiRechargeInfo.InitContent(RechargeManager.GetInstance().GetCechargeList()[i]);
                }
            }
        }
        // Advances by a full 3 even when the last batch built fewer; the count check in Update
        // absorbs this.
        m_iStartIdx += 3;
        m_bIsClonePartFinish = true;
        m_uiGrid.sorted = true;
        m_uiGrid.repositionNow = true;
    }

    void OnDestroy()
    {
        MsgEventCenter.GetIns().UnRegisterEvent(MsgEvent.UIMsg_Recharge, ReturnResult);
    }

    void ReturnResult(MsgEventParam param)
    {
        UIPopupErrorManager.GetInst().ShowClientError(ErrCodeEnum.RechargeSuccess);
        PlayerCurrentVIPInfo();
        RefPanel();
    }

    void OnEnable()
    {
        // Resetting to -1 makes RefVipGiftBoxInfo rebuild the gift box on each showing, for any
        // VIP level other than -1.
        m_iPlayerOldVIPLv = -1;
        base.OnEnable();
        PlayerCurrentVIPInfo();
        RefPanel();
        m_DraggablePanel.m_bIsResetPositionNow = true;
    }

    void OnDisable()
    {
        m_iStartIdx = 0;
    }

    void PlayerCurrentVIPInfo()
    {
        long iCurExp = 0;
        long iMaxExp = 0;

        int iCurVipLevel = VipManager.GetInstance().VipLevel;
        VipManager.GetInstance().GetExpValue(ref iCurExp, ref iMaxExp);
        SetLabelText(m_LabelCurVipTopUpInfo, iCurExp + "/" + iMaxExp);
        // The fill is the share of the level's experience reached, e.g. 300/1000 gives 0.3. An
        // iMaxExp of 0 yields NaN or infinity from the float division rather than an exception.
        m_FilledSprite.fillAmount = ((float)iCurExp) / (float)iMaxExp;
        SetLabelText(m_LabelCurVipLv, ("VIP " + iCurVipLevel));
        CharacterManager.CharacterInfo cInfo = CharacterManager.GetInst().GetCharacterInfo();
        if (!cInfo.HaveRecharged) //没充值过
        {
            SetLabelText(m_LabelGiftTitle, UIHelper.GetString(ErrCodeEnum.FisrtTopUpGiftBag));
        }
        else
        {
            // Previews the next level's gift, capped at the top level: level 3 of 15 shows VIP 4,
            // and level 15 stays VIP 15.
            string strLabelGiftTitle = "VIP " + Mathf.Min((iCurVipLevel + 1), VipManager.GetInstance().VipLevelMax) + UIHelper.GetString(ErrCodeEnum.GiftBag);
            SetLabelText(m_LabelGiftTitle, strLabelGiftTitle);
        }
        if (iCurVipLevel < VipManager.GetInstance().VipLevelMax)
        {
            // The remaining amount is iMaxExp - iCurExp, e.g. 1000 - 300 = 700 to reach the next
            // level.
            SetLabelText(m_LabelNeedMoneyToNextVip, UIHelper.GetString(ErrCodeEnum.TopUpToBecomeVIP_X,((iMaxExp - iCurExp).ToString()),((iCurVipLevel + 1).ToString())));
        }
        else
        {
            SetLabelText(m_LabelNeedMoneyToNextVip, UIHelper.GetString(ErrCodeEnum.PlayerVipInMaxLevel));
        }
    }

    void RefPanel()
    {
        RefVipGiftBoxInfo();
    }

    void RefVipGiftBoxInfo()
    {
        // Does nothing while the level is unchanged, so repeated refreshes keep the current items.
        if (m_iPlayerOldVIPLv != VipManager.GetInstance().VipLevel)
        {
            m_iPlayerOldVIPLv = VipManager.GetInstance().VipLevel;
            // The list is cleared before the branch, so an early return below leaves it empty
            // while the items already shown stay as they were.
            awardInfoList.Clear();
            if (CharacterManager.GetInst().GetCharacterInfo().HaveRecharged) //已经充值
            {
                int iVipLevel = Mathf.Min(VipManager.GetInstance().VipLevel + 1, VipManager.GetInstance().VipLevelMax);
                VipFunctionInfo mSelectVipIfo = VipManager.GetInstance().GetVipFunctionInfo(iVipLevel);
                if (mSelectVipIfo == null)
                {
                    return;
                }
                InitGiftFrameInfo(mSelectVipIfo.VIPBoxID);
            }
            else  //没有充值
            {
                // Players who have not recharged get a gold entry first, followed by the contents
                // of box 5400001.
                DialogAwardInfo info = new DialogAwardInfo(AwardType.Gold, (long)5400001, 0);
                info.m_StrDescription = UIHelper.GetString(ErrCodeEnum.TripleGold);
                awardInfoList.Add(info);
                InitGiftFrameInfo(5400001);
            }
        }
    }

    /// <summary>
    /// Looks up the item template and then its random-range info; if either is missing, it returns
    /// without touching the displayed items.
    /// </summary>
    private void InitGiftFrameInfo(int vipBoxId)
    {
        BaseItem itemTemplate = ItemManager.getInstance().getItemTemplate(vipBoxId);
        if (itemTemplate == null)
        {
            return;
        }

        ItemRandomInfo itemRandomInfo = ItemManager.getInstance().GetRandomInfo(itemTemplate.randomRange);
        if (itemRandomInfo == null)
        {
            return;
        }

        // The box contents are appended, so an entry the caller added keeps its place at the
        // front.
        awardInfoList.AddRange(itemRandomInfo.awardInfoList);
        m_VipBoxDragPanel.m_bHorizontalUnlock = false;
        m_VipBoxDragPanel.m_bIsResetPositionNow = true;
        // Pooled items are reused by index, and new ones are created only past the pool's end. For
        // example, with 6 pooled items and 4 awards, items 0 to 3 are filled and the loop below
        // hides 4 and 5.
        for (int i = 0; i < awardInfoList.Count; i++)
        {
            if (i < m_GObjList.Count)
            {
                m_GObjList[i].SetActive(true);
            }
            else
            {
                GameObject go = UIHelper.GetDialogAwardItem(m_VipBoxGrid.gameObject);
                if (null != go)
                {
                    m_GObjList.Add(go);
                }
                m_GObjList[i].SetActive(true);
            }
            UIDialogAwardItem uidai = m_GObjList[i].GetComponent<UIDialogAwardItem>();
            if (null != uidai)
            {
                uidai.InitContent(awardInfoList[i], AwardStyle.None);
            }
        }
        for (int i = awardInfoList.Count; i < m_GObjList.Count; i++)
        {
            m_GObjList[i].SetActive(false);
        }

        if (null != m_VipBoxGrid)
        {
            m_VipBoxGrid.repositionNow = true;
        }
    }

    void OnClickRecharge(RechargeInfo info)
    {
        RechargeManager.GetInstance().RequestRecharge(info.nId);
    }

    void OnClickVip(GameObject go)
    {
        UIPopupErrorManager.GetInst().ShowTopDialog(DialogType.VipPrivilegePanel);
    }

    /// <summary>
    /// A null label is skipped; otherwise the label is activated before its text is set, so hidden
    /// labels reappear when filled.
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
