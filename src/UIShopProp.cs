/*
 * Fills the prop shop list with UIItemShopProp rows. On first use it creates and initializes rows
 * three per frame in Update until every item has a row. After that, enabling the panel or
 * receiving shop and hot-update events refreshes all rows at once, creating missing ones and
 * hiding extras. Purchase replies are shown as an award dialog using the reply stored in
 * ShopPropManager.currInfo.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using CardGame.Enums;

public class UIShopProp : UIChildPopup
{
    public UIDraggablePanel scrDrag;
    public UIGrid scrGrid;

    /// <summary>
    /// Index of the first item in the next three-row batch; OnDisable resets it to 0.
    /// </summary>
    private int m_iStartIdx = 0;                // 起始下标
    /// <summary>
    /// Becomes true once every item has been processed by the batches. After that, Update does no
    /// more work and OnEnable uses RefreshList instead.
    /// </summary>
    private bool m_bIsCloneFinish = false;             // 拷贝是否完毕
    private List<GameObject> objItems = new List<GameObject>();     // 道具项容器

    #region 重载
    void Awake()
    { }

    /// <summary>
    /// Lets at most one batch start per Update call. It is cleared while a batch runs and set again
    /// at the end of InitItemList.
    /// </summary>
    bool m_bIsClonePartFinish = true;	// used to see if the cloning have finish
    void Update()
    {
        if (m_bIsClonePartFinish)
        {
            m_bIsClonePartFinish = false;
            // For example, with 7 items the batches cover indexes 0-2, 3-5 and 6 on three frames,
            // and the fourth frame sets m_bIsCloneFinish.
            if (m_iStartIdx < ShopPropManager.GetInst().AllShopPropInfo.Count && !m_bIsCloneFinish)
                InitItemList();
            else
                m_bIsCloneFinish = true;	// we stop updating
        }
    }

    /// <summary>
    /// 每次克隆3个对象，用UIGrid控制位置，
    /// </summary>
    void InitItemList()
    {
        scrDrag.m_bIsResetPositionNow = true;
        // Processes at most three items, stopping early at the end of the table.
        for (int i = m_iStartIdx; i < ShopPropManager.GetInst().AllShopPropInfo.Count && i < m_iStartIdx + 3; i++)
        {
            GameObject item;
            // Rows left from an earlier pass are reused instead of creating new ones.
            if (i < objItems.Count)
            {
                item = objItems[i];
            }
            else
            {
                item = UIHelper.GetItemShopProp(scrGrid.gameObject);
                // New rows are placed one cell height apart going down. The grid repositions them
                // again at the end of the batch.
                item.transform.localPosition = new Vector3(0, -scrGrid.cellHeight * i, 0);
                objItems.Add(item);
            }
            
            if (item != null)
            {
                UIItemShopProp scrItem = item.GetComponent<UIItemShopProp>();
                // Item i is looked up under key i + 1, so the table's keys must be exactly
                // 1..Count.
                scrItem.InitInfo(ShopPropManager.GetInst().AllShopPropInfo[i + 1]);       // 必须使用标志位加一行代码
            }
        }
        // Advances by three even when the last batch was shorter; the check in Update handles
        // overshoot.
        m_iStartIdx += 3;
        m_bIsClonePartFinish = true;
        scrGrid.repositionNow = true;
    }

    /// <summary>
    /// 加载面板调用
    /// </summary>
    void OnEnable()
    {
        base.OnEnable();
        // Only a completed list is refreshed here. While batches are still running, Update fills
        // the rows.
        if (m_bIsCloneFinish)
        {
            scrDrag.m_bIsResetPositionNow = true;
            RefreshList(null);
        }
        // Both handlers run on a shop reply: one redraws the rows with the new purchase counts,
        // the other shows the award.
        MsgEventCenter.GetIns().RegisterEvent(MsgEvent.UIMsg_ShopProp, RefreshList);
        MsgEventCenter.GetIns().RegisterEvent(MsgEvent.UIMsg_ShopProp, RefreshResult);
        MsgEventCenter.GetIns().RegisterEvent(MsgEvent.UIMsg_HotUdpateTable, RefreshList);
    }

    /// <summary>
    /// 卸载面板调用
    /// </summary>
    void OnDisable()
    {
        MsgEventCenter.GetIns().UnRegisterEvent(MsgEvent.UIMsg_ShopProp, RefreshList);
        MsgEventCenter.GetIns().UnRegisterEvent(MsgEvent.UIMsg_ShopProp, RefreshResult);
        MsgEventCenter.GetIns().UnRegisterEvent(MsgEvent.UIMsg_HotUdpateTable, RefreshList);
        // Only the batch index is reset; created rows and the finish flag are kept for the next
        // enable.
        m_iStartIdx = 0;
    }
    #endregion

    #region 刷新
    /// <summary>
    /// 刷新界面信息
    /// </summary>
    void RefreshList(MsgEventParam param)
    {
        // Covers whichever is longer, so new items get rows and rows beyond the table are hidden.
        int count = Math.Max(objItems.Count, ShopPropManager.GetInst().AllShopPropInfo.Count);
        for (int i = 0; i < count; i++)
        {
            if (i < ShopPropManager.GetInst().AllShopPropInfo.Count)
            {
                if (i >= objItems.Count)
                {
                    GameObject item = UIHelper.GetItemShopProp(scrGrid.gameObject);
                    item.transform.localPosition = new Vector3(0, -scrGrid.cellHeight * i, 0);
                    objItems.Add(item);
                }
                objItems[i].SetActive(true);
                objItems[i].GetComponent<UIItemShopProp>().InitInfo(ShopPropManager.GetInst().AllShopPropInfo[i + 1]);
            }
            else
            {
                // Surplus rows are hidden rather than destroyed so they can be reused later.
                objItems[i].SetActive(false);
            }
        }

        scrGrid.Reposition();
    }

    #region 打开api

    /// <summary>
    /// 购买结果的返回
    /// </summary>
    /// <param name="param"></param>
    void RefreshResult(MsgEventParam param)
    {
        PropShopBuyRequest info = ShopPropManager.GetInst().currInfo;
        // An award is shown only for a reply with error code 0 and a nonzero item index.
        if (info.errorCode == 0
            && info.itemIdx != 0)
        {
            ShopPropInfo itemInfo = ShopPropManager.GetInst().GetInfo(info.itemIdx);
            if (itemInfo != null)
            {
                List<DialogAwardInfo> listAward = new List<DialogAwardInfo>();
                // The award amount is quantity times units per purchase. For example, buying 3 of
                // an item with SellNum 10 shows 30.
                DialogAwardInfo admin = new DialogAwardInfo((AwardType)itemInfo.GoodsType, itemInfo.GoodsID, info.itemCount * itemInfo.SellNum, false);
                listAward.Add(admin);
                UIPopupErrorManager.GetInst().ShowClientError(string.Empty, DialogType.Award, null, null, listAward);
            }
        }
    }
    #endregion
    #endregion
}
