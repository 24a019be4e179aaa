/*
 * Shows one page of the non-treasure equipment in the bag. MyStart registers RefreshList as the
 * page handler. On a bag change, OnBagChange updates the item total, re-sorts unless a bag is
 * being selected, clamps the current page and rebuilds the page. RefreshList fills the pooled item
 * objects from SortNotTreasureList and rebuilds itemMap and curCardList keyed by rid.
 */
using System.Collections.Generic;
using Assets.Script.Bag;
using UnityEngine;
using ProtoBuf;
/// <summary>
/// 关于装备主界面API
/// </summary>
public class EquipUI : EquipUIBase {
    List<EquipItem> allEquipScripts= new List<EquipItem>();
    protected override void OnEnable()
    {
        base.OnEnable();
    }

    protected override void OnDisable()
    {
        base.OnDisable();
    }

    protected override void MyEnable()
    {
        base.MyEnable();
    }

    protected override void MyStart()
    {
        base.MyStart();
        RegisterShowPage(RefreshList);
    }

    public override void OnBagChange(MsgEventParam param)
    {
        scrDrag.TotalItem = NewBagManager.getInstance().NotTreasureList.Count;
        if(!EquipManager.GetInst().isSelectBag)
            NewBagManager.getInstance().EquipSort();
        // Example: if page 4 was showing and removals leave 3 pages, the page becomes 3.
        scrDrag.CurrentPage = Mathf.Clamp(scrDrag.CurrentPage, 1, scrDrag.TotalPage);
        RefreshList(scrDrag.CurrentPage);
        base.OnBagChange(param);
    }

    /// <summary>
    /// Reads scrDrag.CurrentPage rather than currPage. Both maps are cleared first so that rid keys
    /// from the previous page do not make Add throw.
    /// </summary>
    public void RefreshList(int currPage)
    {
        NewCardInstanceInfo equipItem=new NewCardInstanceInfo();
        itemMap.Clear();
        curCardList.Clear();
        ReflushPage(scrDrag.CurrentPage, NewBagManager.getInstance().SortNotTreasureList.Count);
        RefreshPage();
        int currItem = scrDrag.GetStartIndex(scrDrag.CurrentPage);
        for (int i = 0; i < objItems.Count; i++)
        {
            // Example: start index 20 and range 7 fill slots 0–6 with items 20–26, and the
            // remaining slots are hidden.
            if (i < scrDrag.GetRangeCount(scrDrag.CurrentPage))
            {

                equipItem = NewBagManager.getInstance().SortNotTreasureList[currItem + i];
                objItems[i].SetActive(true);
                objItems[i].GetComponent<EquipItem>().InitEquipItem(equipItem,
                    0,m_BagType);                
                itemMap.Add(equipItem.rid, scrItems[i]);
                curCardList.Add(equipItem.rid, equipItem);
                
            }
            else
            {
                objItems[i].SetActive(false);
            }
        }
        // Asks the grid and drag panel to lay out and reset again after slots were shown or
        // hidden.
        scrGrid.repositionNow = true;
        scrDrag.m_bIsResetPositionNow = true;
    }
}
