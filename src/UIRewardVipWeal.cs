/*
 * VipWearManager sends the VIP weal claim and holds the reply in the same way as FirstGiftManager,
 * using request code 192 and the VIP level as the request id. UIRewardVipWeal shows the player's
 * VIP experience and the level's gift pack, and sends the claim from its button. On the
 * UIMsg_RewardVip broadcast it reads currInfo, shows the result and then redraws.
 */
using UnityEngine;
using System.Collections.Generic;
public class VipWearManager
{
    private static VipWearManager instance = null;
    private VipWearManager()
    {
    }
    public static VipWearManager GetInst()
    {
        if (instance == null)
            instance = new VipWearManager();
        return instance;
    }
    /// <summary>
    /// 请求领取VIP福利
    /// </summary>
    public void RequestGetWeal(int rID)
    {
        UIDebug.Log("请求领取VIP福利=" + rID);
        Dictionary<byte, object> param = new Dictionary<byte, object>();
        CardGame.Enums.VIPGiftBuyRequest vipWearRequest = new CardGame.Enums.VIPGiftBuyRequest(SanGuoLogin.UserName, rID,0, SanGuoLogin.SSECRET_KEY);
        vipWearRequest.ToDictionary(ref param);
        SanGuoClient.GetActiveInst().Request(192, param);
    }
    public void Receive(CardGame.Enums.VIPGiftBuyRequest info)
    {
        UIDebug.Log("接收领取VIP福利=" + info.errorCode);
		// Stored before the broadcast so that listeners read this reply.
		currInfo = info;
		MsgEventCenter.GetIns().BroadCastEvent(MsgEvent.UIMsg_RewardVip);
	}
	public CardGame.Enums.VIPGiftBuyRequest currInfo = new CardGame.Enums.VIPGiftBuyRequest();
}

public class UIRewardVipWeal : UIChildPopup
{
    public GameObject btnRecharge;
    public GameObject btnGetWeal;

    public UILabel labExp;
    public UINumber numExp;
    public UINumber numExp2;
	public UIFilledSprite filExp;
    public GameObject objAwardFather;

    void Start()
    {
        // Assigned with =, so each button keeps only this handler.
        UIEventListener.Get(btnRecharge).onClick = OnClickRecharge;
        UIEventListener.Get(btnGetWeal).onClick = OnClickGetWeal;
    }

    void OnEnable()
    {
        base.OnEnable();
        // Redrawn on every enable so the level and claim state are current.
        ShowWeal();
        MsgEventCenter.GetIns().RegisterEvent(MsgEvent.UIMsg_RewardVip, OnGetWeal);
    }

    void OnDisable()
    {
        MsgEventCenter.GetIns().UnRegisterEvent(MsgEvent.UIMsg_RewardVip, OnGetWeal);
    }

    /// <summary>
    /// 当前VIP等级的经验与福利礼包内容; 领取按钮在VIP1以上且今日福利未领时可用
    /// </summary>
    void ShowWeal()
    {
        long expCur = 0;
        long expMax = 0;
        VipManager.GetInstance().GetExpValue(ref expCur, ref expMax);
        labExp.text = expCur + "/" + expMax;
        // Fill is current over level maximum, e.g. 150/600 = 0.25; a zero maximum shows a full bar
        // instead of dividing by zero.
        filExp.fillAmount = expMax > 0 ? (float)expCur / expMax : 1f;
        List<DialogAwardInfo> awards = UIHelper.GetAwardListByVipLevel(VipManager.GetInstance().VipLevel, false);
        // A null award list is replaced by an empty one.
        UIHelper.SetDialogAward(objAwardFather, awards ?? new List<DialogAwardInfo>());
        UIHelper.SetBtnEnable(btnGetWeal, VipManager.GetInstance().VipLevel > 0 && !CharacterManager.GetInst().GetCharacterInfo().mVIPRecord[13]);
    }

    void OnClickRecharge(GameObject go)
    {
        UIManager.GetIns().ShowUI(SanGuo.Common.GameUIType.Recharge);
    }

    void OnClickGetWeal(GameObject go)
    {
        // The VIP level is sent as the request id; the reply's resId later picks the gift shown.
        VipWearManager.GetInst().RequestGetWeal(VipManager.GetInstance().VipLevel);
    }

    /// <summary>
    /// 领取结果: 成功时显示所得的福利礼包
    /// </summary>
    void OnGetWeal(MsgEventParam param)
    {
        CardGame.Enums.VIPGiftBuyRequest info = VipWearManager.GetInst().currInfo;
        if (info.errorCode == 0)
        {
            // The gift shown is chosen by resId from the reply, not by the current level.
            VipFunctionInfo vip = VipManager.GetInstance().GetVipFunctionInfo(info.resId);
            List<DialogAwardInfo> awards = new List<DialogAwardInfo> { new DialogAwardInfo(AwardType.Item, vip.VIPGiftID, 1) };
            UIPopupErrorManager.GetInst().ShowClientError(UIHelper.GetString(ErrCodeEnum.GetAwardSuccess), DialogType.Award, null, null, awards);
        }
        else
        {
            // A nonzero errorCode is shown as the matching ErrCodeEnum message.
            UIPopupErrorManager.GetInst().ShowClientError((ErrCodeEnum)info.errorCode, DialogType.Error);
        }
        // Redrawn in both cases so the claim button reflects the updated record.
        ShowWeal();
    }
}
