/*
 * FirstGiftManager is a lazily created singleton that sends the first-gift claim and keeps the
 * server's reply. RequestGetFirstGift flattens a VIPGiftBuyRequest into a byte-keyed dictionary
 * and sends it with request code 193. Receive stores the reply in currInfo and broadcasts
 * UIMsg_RewardFirst, so listeners read the reply from there. UIRewardFirstGift only declares its
 * scene references.
 */
using UnityEngine;
using System.Collections.Generic;
public class FirstGiftManager
{
    public const int FIRST_GIFT_ID = 5400001;
    private static FirstGiftManager instance = null;
    private FirstGiftManager()
    {
    }
    public static FirstGiftManager GetInst()
    {
        if (instance == null)
            instance = new FirstGiftManager();
        return instance;
    }
    /// <summary>
    /// 请求领取首充礼包
    /// </summary>
    public void RequestGetFirstGift()
    {
        UIDebug.Log("请求领取首充礼包！");
        Dictionary<byte, object> param = new Dictionary<byte, object>();
		CardGame.Enums.VIPGiftBuyRequest vipWearRequest = new CardGame.Enums.VIPGiftBuyRequest(SanGuoLogin.UserName,0,0,SanGuoLogin.SSECRET_KEY);
        vipWearRequest.ToDictionary(ref param);
        SanGuoClient.GetActiveInst().Request(193, param);
    }
    public void Receive(CardGame.Enums.VIPGiftBuyRequest info)
    {
        UIDebug.Log("接收领取首充礼包！");
        currInfo = info;
        MsgEventCenter.GetIns().BroadCastEvent(MsgEvent.UIMsg_RewardFirst);
    }
    /// <summary>
    /// Starts as a default request, so readers get an object before any reply arrives.
    /// </summary>
    public CardGame.Enums.VIPGiftBuyRequest currInfo = new CardGame.Enums.VIPGiftBuyRequest();
}


public class UIRewardFirstGift : UIChildPopup
{
    public GameObject btnRechargeAndGet;

    public GameObject sprRecharge;
    public GameObject sprGet;
    public GameObject objAwardFather;

    List<DialogAwardInfo> currAward = new List<DialogAwardInfo>();
}
