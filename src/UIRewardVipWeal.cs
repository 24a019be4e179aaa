using UnityEngine;
using System.Collections.Generic;
/// <summary>
/// Lazy singleton that sends VIP level gift claims and holds the last response.
/// </summary>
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
        // rID selects which VIP gift to claim. It is sent as operation code 192.
        CardGame.Enums.VIPGiftBuyRequest vipWearRequest = new CardGame.Enums.VIPGiftBuyRequest(SanGuoLogin.UserName, rID,0, SanGuoLogin.SSECRET_KEY);
        vipWearRequest.ToDictionary(ref param);
        SanGuoClient.GetActiveInst().Request(192, param);
    }
    public void Receive(CardGame.Enums.VIPGiftBuyRequest info)
    {
        UIDebug.Log("接收领取VIP福利=" + info.errorCode);
		// Stored before broadcasting so that UIMsg_RewardVip listeners see this reply.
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
}
