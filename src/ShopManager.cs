/*
 * Drives the goods shop UI: Init hooks shop-open, bag-page click and mall-hide events, and opening
 * the shop resets reward mode and asks for goods. A purchase runs in two steps: OnBuyGoods fills
 * the confirm popup and stores the goods id and count, and a later confirm click sends
 * RequestGoodsBuy with those stored values. Reward clicks map to levels 1, 2 and 3 for
 * RequestMallRewardCards.
 */
using System;
using System.Collections.Generic;
using System.Collections;

using UnityEngine;
using SanGuo.Common;

public class ShopManager
{
    public delegate void Delegate_MallRewardPreviewCard(int id);
    public static event Delegate_MallRewardPreviewCard EvnMallRewardPreviewCard;

    private static ShopManager instance = new ShopManager();
    private DragPage mGoodsBag;
    private List<Goods> mMallGoods = new List<Goods>();
    private Hashtable mArrayGoodsItem = new Hashtable();
    private const string dynamicItemName = "GoodsItem";
    private VariableNameManager mVarNameMgr;

    private bool mRewardMode = false;
    private int mBuyGoodsCount;
    private UIPopupBuyConfrim mBuyConfirmForm;
    private List<PropInfo> mCurrentResponseInfoArray_Prop = new List<PropInfo>();
    private int mBuyGoodsID = -1;
    private int mRewardCardCount;
    private int mLastFlag = -1;

    protected ShopManager()
    {
        mVarNameMgr = VariableNameManager.GetInst();
    }

    public static ShopManager GetInst()
    {
        return instance;
    }

    public List<PropInfo> GetResponseInfo_Prop()
    {
        return mCurrentResponseInfoArray_Prop;
    }

    /// <summary>
    /// Call once: each call adds the three handlers again, so they would then run once per call
    /// made.
    /// </summary>
    public void Init()
    {
        PushButtonEvent.EvnBC_ShopOpend += OnShopOpend;
        UIPopupCommonBagListForm.EvnPageClicked_RichItem += OnGetGoods;
        GameSceneMgr.EvnGSM_BH_Mall += OnMallHide;
    }


    DragPage GetGoodsBag()
    {
        // Looks the control up by its configured name on every call and caches the result in
        // mGoodsBag.
        mGoodsBag = SanGuoClient.GetActiveInst().GetDragPageControl(mVarNameMgr.GetVarName(VariableNameManager.VerNameType.DragPageControl_Goods));
        return mGoodsBag;
    }

    public void AddItemTest()
    {
        if (mGoodsBag == null)
        {
            GetGoodsBag();
        }
        if (mGoodsBag != null)
        {
            // Adds ten dynamic items with ids 0 to 9 under the fixed template name.
            for (int i = 0; i < 10; i++)
            {
                mGoodsBag.AddDyamicItem(i, 0, dynamicItemName);
            }
        }
    }

    public void OnShopOpend()
    {
        mRewardMode = false;
        RequestMallGoods(1, 2);
    }

    void OnGetMallGoods(int flag)
    {
        if (mGoodsBag != null)
        {
            // Old items and their lookup table are cleared before the new request so goods from
            // the previous page are not shown.
            mGoodsBag.ClearItems();
        }
        if (mArrayGoodsItem != null)
        {
            mArrayGoodsItem.Clear();
        }
        int posType = flag;
        mLastFlag = flag;
        // Flag 1 turns reward mode on and any other value turns it off; the flag is also kept in
        // mLastFlag and passed on as the position type.
        if (flag == 1)
        {
            mRewardMode = true;
        }
        else
        {
            mRewardMode = false;
        }
        RequestMallGoods(1/*mallType*/, posType);
    }

    public void RequestMallGoods(int mallType, int posType)
    {
    }

    public void RequestGoodsBuy(int iGoodsID, int count)
    {
    }

    public void RequestGoodsList(int count)
    {
    }

    public void RequestMallRewardCards(int iGoodsID, int iLevel)
    {
    }


    // 商城抽卡结束
    public void OnGetMallRewardCardInfo(IDictionary<byte, object> dict)
    {
    }

    public void ShowRewardText()
    {
        // Builds the message from mRewardCardCount; e.g. a count of 3 gives text ending in "3张".
        SanGuoClient.GetActiveInst().SetCustomText("获得了武将卡: " + Convert.ToString(mRewardCardCount) + "张");
    }

    public void OnBuyGoodsDone(IDictionary<byte, object> dict)
    {
    }

    void OnMallHide()
    {
    }

    public void RefreshGoodsBag(IDictionary<byte, object> dict)
    {
    }

    private void UpdateOwnGoodsCount(int goodsID, int count)
    {
        // The Hashtable indexer gives null for a missing key and the as cast gives null for
        // another type, so unknown goods ids are ignored.
        OGoodsItem goodsItem = mArrayGoodsItem[goodsID] as OGoodsItem;
        if (goodsItem != null)
        {
            goodsItem.SetGoodsCount(count);
        }
    }

    public void RefreshMallGoods(IDictionary<byte, object> dict)
    {
    }

    void OnBuyGoods(int id, int count)
    {
        // The popup is looked up and its confirm event subscribed only on first use, so the
        // handler is attached once.
        if (mBuyConfirmForm == null)
        {
            mBuyConfirmForm = (UIPopupBuyConfrim)SanGuoClient.GetActiveInst().GetUIPopupControl(mVarNameMgr.GetVarName(VariableNameManager.VerNameType.UISprite_PopupCtrl_BuyConfirm));
            mBuyConfirmForm.EvnBuyConfirm += OnBuyConfirmClicked;
        }
        if (mBuyConfirmForm != null)
        {
            // Price and name come from the first goods entry with this id; if none matches, the
            // popup keeps what it showed before, but the id and count below are still stored.
            foreach (Goods goods in mMallGoods)
            {
                if (goods.Info.GoodsID == id)
                {
                    mBuyConfirmForm.SetMoney(goods.Info.Price);//设置价格
                    mBuyConfirmForm.SetGoodsName(goods.Info.GoodsName);//设置名字
                    break;
                }
            }

            // Kept for OnBuyConfirmClicked, which sends whatever id and count were stored last.
            mBuyGoodsID = id;
            mBuyGoodsCount = count;
        }
    }

    void OnRewardFreeClicked(int id)
    {
        RequestMallRewardCards(id, 1);
    }

    void OnRewardMiddleClicked(int id)
    {
        RequestMallRewardCards(id, 2);
    }

    void OnRewardHighestClicked(int id)
    {
        RequestMallRewardCards(id, 3);
    }

    void OnBuyConfirmClicked()
    {
        RequestGoodsBuy(mBuyGoodsID, mBuyGoodsCount);
    }

    void OnGetGoods()
    {
        RequestGoodsList(0);
    }
}
