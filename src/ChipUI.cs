/*
 * Shows the owned equipment pieces one page at a time in a fixed pool of cell objects. Enabling
 * the tab configures the pager on scrDrag and subscribes to bag-change events. Each bag change or
 * finished drag re-reads the piece list from ItemManager and clamps the current page. It then
 * fills the first cells of the pool and hides the rest.
 */
using System.Collections.Generic;
using UnityEngine;
using Assets.Script.Item;
using SanGuo.Common;

/// <summary>
/// Equipment-piece tab of the equipment bag: a paged grid of the owned equipment pieces with
/// their counts, refreshed whenever the bag changes.
/// </summary>
public class ChipUI : MonoBehaviour
{
    public UIDraggablePanel scrDrag;
    public UIGrid scrGrid;
    public UILabel labPage;
    // One page of item objects, created by DressUI.LoadResource.
    public List<GameObject> objItems = new List<GameObject>();

    void OnEnable()
    {
        scrDrag.ItemPerPage = GameCommonData.ITEMCOUNT_PERPAGE;
        scrDrag.mDragLeftOrRightIsPage = true;
        scrDrag.CurrentPage = 1;
        scrDrag.onDragFinished = OnDragFinished;
        // Paired with the unregister in OnDisable, so a hidden tab receives no bag-change events
        // and does no refresh work.
        MsgEventCenter.GetIns().RegisterEvent(MsgEvent.UIMsg_BagItemsChange, OnBagChange);
        // Called once directly so the grid is filled as soon as the tab opens, without waiting for
        // the next bag change.
        OnBagChange(null);
    }

    void OnDisable()
    {
        MsgEventCenter.GetIns().UnRegisterEvent(MsgEvent.UIMsg_BagItemsChange, OnBagChange);
    }

    public void OnBagChange(MsgEventParam param)
    {
        List<ItemInfo> chipList = ItemManager.getInstance().getItemList(ItemType.ItemType_EquipPiece);
        scrDrag.TotalItem = chipList.Count;
        // Keeps the page valid when the list shrinks: the page is clamped to 1..TotalPage, and it
        // never drops below 1 even when there are no pieces and TotalPage is 0.
        scrDrag.CurrentPage = Mathf.Clamp(scrDrag.CurrentPage, 1, Mathf.Max(1, scrDrag.TotalPage));
        RefreshList(chipList);
    }

    private void RefreshList(List<ItemInfo> chipList)
    {
        int start = scrDrag.GetStartIndex(scrDrag.CurrentPage);
        // An empty list uses no cells; otherwise the page's range count decides how many pool
        // cells are shown. chipList[start + i] therefore relies on objItems holding no more than
        // that range.
        int count = chipList.Count > 0 ? scrDrag.GetRangeCount(scrDrag.CurrentPage) : 0;
        for (int i = 0; i < objItems.Count; i++)
        {
            if (i < count)
            {
                objItems[i].SetActive(true);
                ShowChip(objItems[i], chipList[start + i]);
            }
            else
            {
                objItems[i].SetActive(false);
            }
        }
        if (labPage != null)
        {
            labPage.text = scrDrag.CurrentPage + "/" + Mathf.Max(1, scrDrag.TotalPage);
        }
        scrGrid.repositionNow = true;
        scrDrag.m_bIsResetPositionNow = true;
    }

    // The cell shows the piece's icon with its piece mark, and its count in the cell's label.
    private void ShowChip(GameObject cell, ItemInfo chip)
    {
        UIHelper.SetHeadIconSprite(cell, chip.getItem().nImage);
        // A leftover "Chip Parent" child from the cell's previous use is removed before
        // GetChipType is called for the new item; Destroy takes effect at the end of the frame.
        Transform oldMark = cell.transform.FindChild("Chip Parent");
        if (oldMark != null)
        {
            Destroy(oldMark.gameObject);
        }
        UIHelper.GetChipType(cell.transform, chip.getItem());
        UILabel label = cell.GetComponentInChildren<UILabel>();
        if (label != null)
        {
            // The count comes from the item entry, not from the item table data, so two pieces of
            // the same kind show their own totals.
            label.text = chip.getCount().ToString();
        }
    }

    private void OnDragFinished(UIDraggablePanel.DragonMode dragonMode, int page)
    {
        RefreshList(ItemManager.getInstance().getItemList(ItemType.ItemType_EquipPiece));
        if (dragonMode == UIDraggablePanel.DragonMode.Left)
        {
            scrDrag.RightBack();
        }
        else if (dragonMode == UIDraggablePanel.DragonMode.Right)
        {
            scrDrag.LeftBack();
        }
    }
}
