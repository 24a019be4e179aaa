/*
 * Shows the bag's treasures page by page. Each bag change recounts the sorted treasure list,
 * re-sorts it unless a bag selection is active, and redraws from RefreshList, which MyStart also
 * registers as the page-change handler.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Assets.Script.Bag;
using UnityEngine;
using SanGuo.Common;

public class TreasureUI : EquipUIBase
{
    private List<TreasureItem> allEquipScripts=new List<TreasureItem>();

    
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

    /// <summary>
    /// Updates the page count before redrawing so that the current page's item range matches the
    /// new list size.
    /// </summary>
    public override void OnBagChange(MsgEventParam param)
    {
        scrDrag.TotalItem = NewBagManager.getInstance().SortTreasureList.Count;
        if (!EquipManager.GetInst().isSelectBag)
        {
            NewBagManager.getInstance().TreasureSort(null);
        }
        RefreshList(1);
        base.OnBagChange(param);
    }

    /// <summary>
    /// Binds the visible item slots to the sorted treasures of scrDrag's current page, starting at
    /// that page's start index, and hides the slots beyond the page's range. itemMap and
    /// curCardList are rebuilt, keyed by record id, for the shown items only.
    /// </summary>
    public void RefreshList(int currPage)
    {
        NewCardInstanceInfo cardInfo = new NewCardInstanceInfo();
        itemMap.Clear();
        curCardList.Clear();
        ReflushPage(scrDrag.CurrentPage, NewBagManager.getInstance().SortTreasureList.Count);
        RefreshPage();
        int index = scrDrag.GetStartIndex(scrDrag.CurrentPage);

        for (int i = 0; i < objItems.Count; i++)
        {
            if (i < scrDrag.GetRangeCount(scrDrag.CurrentPage))
            {
                cardInfo = NewBagManager.getInstance().SortTreasureList[index + i];
                objItems[i].SetActive(true);
                objItems[i].GetComponent<TreasureItem>().InitEquipItem(cardInfo);
                itemMap.Add(cardInfo.rid, scrItems[i]);
                curCardList.Add(cardInfo.rid, cardInfo);
            }
            else
            {
                objItems[i].SetActive(false);
            }

        }
        scrGrid.Reposition();
        scrDrag.ResetPosition();
    }
}
