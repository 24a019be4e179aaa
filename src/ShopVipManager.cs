/*
 * Decides whether a VIP gift box can be bought, sends the purchase, and stores the server's reply.
 * The rule is checked against the player's VIP level, the per-level purchase record and the
 * player's gold. The reply is kept in currInfo before UIMsg_ShopVip is broadcast, so listeners see
 * it. UIItemShopVip calls CheckCanBuyVip with different flag combinations to drive its button
 * state, its label color and the actual purchase.
 */
using System.Collections.Generic;
using CardGame.Enums;
using UnityEngine;
using CardGame;

public class ShopVipManager
{
    private ShopVipManager()
    { }

    #region 单件
    /// <summary>
    /// Created lazily on the first GetInst call; the constructor is private, so every caller shares
    /// this instance.
    /// </summary>
    private static ShopVipManager instance = null;
    public static ShopVipManager GetInst()
    {
        if (instance == null)
        {
            instance = new ShopVipManager();
        }

        return instance;
    }
    #endregion

    #region 属性
    // 当期信息
    public VIPGiftBuyRequest currInfo = new VIPGiftBuyRequest();
    #endregion

    #region 基本函数

    // 请求购买一VIP福利
    public void RequestBuy(int buyId)
    {
        UIDebug.Log("请求购买VIP礼包=" + buyId, UIDebugLogType.Debug);

        Dictionary<byte, object> dict = new Dictionary<byte, object>();
        // The VIP level is the box ID, and the third argument is always 0 here.
        VIPGiftBuyRequest request = new VIPGiftBuyRequest(SanGuoLogin.UserName, buyId, 0, SanGuoLogin.SSECRET_KEY);
        request.ToDictionary(ref dict);
        SanGuoClient.GetActiveInst().Request((short)OperationCode.VIPBoxBuy, dict);
    }

    // 接收购买返回
    public void Receive(VIPGiftBuyRequest info)
    {
        UIDebug.Log("接收购买VIP礼包", UIDebugLogType.Debug);

        // Stored before the broadcast so UIMsg_ShopVip handlers read this reply.
        currInfo = info;
        MsgEventCenter.GetIns().BroadCastEvent(MsgEvent.UIMsg_ShopVip, null);
    }
    #endregion

    #region 静态判断函数

    /// <summary>
    /// 判断VIP是否可以购买
    /// </summary>
    /// <param name="isTip">是否要提示</param>
    /// <param name="info">信息</param>
    /// <returns></returns>
    public bool CheckCanBuyVip(bool isTip, VipFunctionInfo info, bool isByBuyed = true, bool dontCareGold = false)
    {
        // Checks run in a fixed order: VIP level first, then the already-bought flag, then gold.
        // Only the first failing check shows its tip. For example, at VIP level 3 a level-5 box
        // fails with VIPLow even if it was already bought.
        int vipId = info.VIPLV;
        int gold = info.VIPBoxPriceNow;

        // mVIPRecord is indexed by the box's VIP level, and it is read before the level check, so
        // vipId must be a valid index.
        bool isBuyed = CharacterManager.GetInst().GetCharacterInfo().mVIPRecord[vipId];

        if (vipId > VipManager.GetInstance().VipLevel)   // VIP等级不够
        {
            if (isTip)
            {
                UIPopupErrorManager.GetInst().ShowClientError(ErrCodeEnum.VIPLow, DialogType.Error);
            }
            return false;
        }
        else if (isBuyed && isByBuyed)        // 已经买过
        {
            if (isTip)
            {
                UIPopupErrorManager.GetInst().ShowClientError(ErrCodeEnum.Buyed, DialogType.Error);
            }
            return false;
        }
        else if (gold > CharacterManager.GetInst().GetCharacterInfo().mGold)        // 缺少筹码（钻石变筹码）
        {
            if (isTip)
            {
                UIHelper.ShowDialogSelect();
            }

            // With dontCareGold, a gold shortfall still shows the dialog when isTip is set but
            // returns true.
            if (dontCareGold)
            {
                return true;
            }

            return false;
        }
        else
        {
            return true;
        }
    }
    #endregion
}
