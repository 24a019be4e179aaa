/*
 * Displays one opponent row in the plunder list and starts a plunder fight from its button. With
 * plunder attempts left, the click opens the fight-start screen with the row's PVP info. With
 * none, it opens the item-use dialog and marks this row in the static s_GrabTarget. When the
 * item-use result message arrives, only the marked row resends a Pirate PVP request for its
 * opponent. InitBaseData must run before a click, because it stores that info.
 */
using System.Collections.Generic;
using Assets.Script.Common;
using Assets.Script.Controls.NewUICode.Head;
using Assets.Script.Item;
using CardGame.Enums;
using SanGuo.Common;
using UnityEngine;
using Assets.Script.CombatSystem;

public class TreasureGrabItem : MonoBehaviour
{
    public UIHead m_Head;
    public UILabel m_LabelName;
    public UILabel m_LabelLevel;
    public UILabel m_LabelFightValue;
    public UILabel m_LabelProbability;
    public GameObject m_GObjGrabBtn; 

    private PVPRoleInfo m_PVPInfo;

    // Row whose grab button opened the item-use dialog.
    private static TreasureGrabItem s_GrabTarget;

    // 颜色值的一些变量
    string[] mColorStr = new string[]
	{
        "[e47419]",
		"[fef78d]",
		"[65e738]"
	};

    /// <summary>
    /// Color tag picked by CalculateProbability and put in front of the fight value text.
    /// </summary>
    string m_strCurrentColor = string.Empty;

    private void Awake()
    {
        UIEventListener.Get(m_GObjGrabBtn).onClick = OnClickGrab;
    }

    private void OnEnable()
    {
        // Registered only while enabled, matching the unregister in OnDisable.
        MsgEventCenter.GetIns().RegisterEvent(MsgEvent.UIMsg_RefUseItem, OnUseItemBack);
    }

    private void OnDisable()
    {
        MsgEventCenter.GetIns().UnRegisterEvent(MsgEvent.UIMsg_RefUseItem, OnUseItemBack);
    }


    public void OnUseItemBack(MsgEventParam param)
    {
        // param.objParam must be a UsePropRequestInfo for this cast to succeed.
        UsePropRequestInfo info = (UsePropRequestInfo)param.objParam;
        Assets.Script.Item.Model.BaseItem itemTemp = ItemManager.getInstance().getItemTemplate(info.UsePropID);
        // Every enabled row receives this event. Only a plunder-order item resends the Pirate PVP
        // request, and only from the row that opened the item-use dialog.
        if (itemTemp.goodsType == GoodsType.DP_BPOrder && s_GrabTarget == this)
        {
            // The marker is cleared first, so a second item-use message does not resend the
            // request.
            s_GrabTarget = null;
            Dictionary<byte, object> dic = new Dictionary<byte, object>();
            // Built from the stored opponent's nIdx with the Pirate request type, then written
            // into the dictionary that is sent.
            PVPRequest pvpRe = new PVPRequest(SanGuoLogin.UserName, m_PVPInfo.nIdx, PVPRequest.RequestType.Pirate, 0, null, SanGuoLogin.SSECRET_KEY);
            pvpRe.ToDictionary(ref dic);
            bool ret = SanGuoClient.GetActiveInst().Request(184, dic, true, 0, false, false);
        }
    }

    /// <summary>
    /// 点击掠夺
    /// </summary>
    /// <param name="sender"></param>
    private void OnClickGrab(GameObject sender)
    {
        if (CharacterManager.GetInst().GetCharacterInfo().mTreasureGrabLeaveTimes > 0)
        {
            // Marks the fight as a plunder before handing the stored info to the fight-start
            // screen.
            m_PVPInfo.battleReasonType = BattleReason.Battle_ForPLunder;
            UIManager.GetIns().ShowUI(GameUIType.Fight_StartPK, m_PVPInfo);
        }
        else
        {
            // 弹出掠夺符使用框
            // 一定是掠夺符
            s_GrabTarget = this;
            CUIDialogItemUse.EItemType itemType = CUIDialogItemUse.EItemType.TypeJunHao;
            UIPopupErrorManager.GetInst().ShowClientError(string.Empty, DialogType.TipItemUse, null, string.Empty, itemType);  
        }
    }

    /// <summary>
    /// 初始化数据
    /// </summary>
    /// <param name="info"></param>
    public void InitBaseData(PVPRoleInfo info)
    {
        m_PVPInfo = info;
        SetLabelText(m_LabelName, info.sName);
        SetLabelText(m_LabelLevel, info.nLevel.ToString()); 
        // Order matters: CalculateProbability sets m_strCurrentColor, which the fight value label
        // on the next line uses.
        SetLabelText(m_LabelProbability, CalculateProbability(info.nSlotType));
        SetLabelText(m_LabelFightValue, m_strCurrentColor + info.nFightPower.ToString());

        NewCardInfo cardInfo = NewCardManager.GetInst().GetCard(info.nLeadCard);
        if (cardInfo != null)
        {
            m_Head.SetShowHead(NewCardManager.GetInst().GetCardHeadInfo(cardInfo));
        }
    }

    string CalculateProbability(int attackForce)
    {
        int large = TeamConfigManager.GetIns().GetTeamFightAfterAdd();

        string str = string.Empty;
        // Slot types other than these three return an empty string and leave the previous color in
        // place.
        switch ((CardGame.Enums.SlotType)attackForce)
        {
            case CardGame.Enums.SlotType.HighOdds:
                m_strCurrentColor = mColorStr[0];
                str += m_strCurrentColor;
                str += UIHelper.GetString(ErrCodeEnum.TreasureHighProbability);
                break;

            case CardGame.Enums.SlotType.NormalOdds:
                m_strCurrentColor = mColorStr[1];
                str += m_strCurrentColor;
                str += UIHelper.GetString(ErrCodeEnum.TreasureCommonProbability);
                break;

            case CardGame.Enums.SlotType.LowOdds:
                m_strCurrentColor = mColorStr[2];
                str += m_strCurrentColor;
                str += UIHelper.GetString(ErrCodeEnum.TreasureLowProbability);
                break;
        }

        return str;

    }

    void SetLabelText(UILabel lab, string text)
    {
        // Unassigned labels are skipped.
        if (null != lab)
        {
            lab.text = text;
        }
    }
}
