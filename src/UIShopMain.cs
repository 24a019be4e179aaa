using UnityEngine;
using SanGuo.Common;

/// <summary>
/// 商店: the shop's frame (GameUIType.ShopMain) over its tabs, the gold shop (Shop), the prop shop
/// (ShopProp), the VIP gifts (ShopVip) and the recharge (Recharge). MallManager.ShowPanel picks
/// the page by MallManager.EmMallIndex, then lets that page refresh itself (OnShowPanel).
/// </summary>
public class UIShopMain : UIPopupBase
{
    void Awake()
    {
        MallManager.GetInst().Evn_ShowPanel += ShowPanel;
    }

    void OnDestroy()
    {
        MallManager.GetInst().Evn_ShowPanel -= ShowPanel;
    }

    void ShowPanel(int nIndex)
    {
        UIManager.GetIns().ShowUI(nIndex == (int)MallManager.EmMallIndex.RechargePanel ? GameUIType.Recharge : GameUIType.Shop);
        MallManager.GetInst().OnShowPanel(nIndex);
    }
}
