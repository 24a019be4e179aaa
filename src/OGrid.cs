/*
 * Lays item objects out on a grid of cells and keeps them by cell index. RefreshGrid fills
 * mHtblPos with one position per cell, row by row. The SetItem and SetLevelItem methods then clone
 * InstanceObject under parent, place each clone at its cell position plus PosOffset, and store it
 * in one of three tables keyed by cell index: bag, level or pieces. GetPos unboxes from mHtblPos,
 * so RefreshGrid must run before any item is placed. Bag items report check changes back here; the
 * checked count is recounted and passed on through EvnBagItemCheckedChanged. Scroll moves the
 * clipping panel in whole steps from the values captured in Start.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class OGrid : MonoBehaviour
{
    public enum ScrollMode
    {
        SM_Horz,
        SM_Vert
    }

    public GameObject parent;           // 存放Item的父节点
    public GameObject tag;              // 控制滚动的父节点
    /// <summary>
    /// Passed on to the OPiecesItem of every clone created by the string-based SetItem overload.
    /// </summary>
    public UIDraggablePanel mmUIDraggablePanel;
    /// <summary>
    /// Cell spacing: column j sits at x = j * GridWidth and row i at y = -i * GridHeight, so rows
    /// grow downward from the first cell.
    /// </summary>
    public float GridWidth;
    public float GridHeight;
    /// <summary>
    /// When true, Update recomputes all cell positions and re-places every bag and level item on
    /// every frame.
    /// </summary>
    public bool EditMode;
    /// <summary>
    /// Columns (GridCount_h) and rows (GridCount_v); RefreshGrid creates GridCount_h * GridCount_v
    /// cells.
    /// </summary>
    public int GridCount_h;
    public int GridCount_v;

    /// <summary>
    /// Distance moved per scroll step along each axis; Scroll multiplies it by the step index.
    /// </summary>
    public float Scroll_H;
    public float Scroll_V;
    public ScrollMode smode;
    /// <summary>
    /// Prefab cloned for each new cell item; its root is read as OBagItem, OLevelItem or
    /// OPiecesItem depending on which Set method clones it.
    /// </summary>
    public Transform InstanceObject;
    private bool mInitCtrls = false;
    /// <summary>
    /// Counts accepted bag SetItem calls since the last reset by RefreshGrid, ClearItems,
    /// ClearItems_Pieces or ClearItemsEx.
    /// </summary>
    private int mBagUsedCount;
    /// <summary>
    /// Upper bound checked by CanCheckNewItem; it stays 0 until SetMaxCheckedBagItemCount is
    /// called.
    /// </summary>
    private int mMaxCheckedBagItemCount;            // 最大的Item个数
    private Hashtable mHtblPos = new Hashtable();   // 所有格子的坐标集合
    private Hashtable mHtblItems = new Hashtable();
    private Hashtable mArrayBagItems = new Hashtable();   // 背包中所有Item
    private Hashtable mArrayPiecesItems = new Hashtable(); //碎片界面的所有Item
    public Vector2 PosOffset = Vector2.zero;
    public float Scale = 1f;
    /// <summary>
    /// Panel position and clip offset captured in Start; Scroll offsets from these rather than
    /// adding to the current values.
    /// </summary>
    private float mInitPosX;
    private float mInitPosY;
    private float mClipRangeX;
    private float mClipRangeY;
    /// <summary>
    /// Tag of the most recently created clone; ClearItemsEx searches the scene for it.
    /// </summary>
    private string mTag = string.Empty;
    /// <summary>
    /// 当前选择的物品
    /// </summary>
    List<int> mArraySelectItem = new List<int>();

    public delegate void Delegate_BagItem_CheckedChanged(int count, OBagItem item);
    /// <summary>
    /// Raised by BagItemCheckedChanged with a fresh checked count and the item that changed.
    /// </summary>
    public event Delegate_BagItem_CheckedChanged EvnBagItemCheckedChanged;
    void Start()
    {
        // If tag has no UIPanel, the captured start values stay 0 and Scroll then offsets from the
        // origin.
        if ( tag != null )
        {
            UIPanel mUIPanel = tag.GetComponent<UIPanel>();
            if (mUIPanel != null)
            {
                mClipRangeX = mUIPanel.clipRange.x;
                mClipRangeY = mUIPanel.clipRange.y;

                mInitPosX = mUIPanel.transform.localPosition.x;
                mInitPosY = mUIPanel.transform.localPosition.y;
            }
        }
    }

    void Update()
    {
        if (EditMode)
        {
            // Positions are rebuilt first so UpdateItems reads the current grid size and spacing.
            RefreshGrid();
            UpdateItems();
        }     
    }

    /// <summary>
    /// 滚动
    /// </summary>
    /// <param name="index"></param>
    public void Scroll(int index)
    {
        if (tag != null)
        {
            UIPanel mUIPanel = tag.GetComponent<UIPanel>();
            if (mUIPanel != null)
            {
                // Example: Scroll_H = -200, mInitPosX = 0, index 3 gives x = -600; calling again
                // with 3 leaves it at -600, because each step starts from the captured values.
                switch (smode)
                {                   
                    // Clip offset and panel position are both set from their start values plus
                    // index * Scroll_H.
                    case ScrollMode.SM_Horz:
                        float clipX = mClipRangeX + (index * Scroll_H);
                        Vector3 pos = mUIPanel.transform.localPosition;
                        pos.x = mInitPosX + Scroll_H * (float)index;
                        mUIPanel.transform.localPosition = pos;
                            
                        Vector4 targetx = mUIPanel.clipRange;
                        targetx.x = clipX;
                        mUIPanel.clipRange = targetx;
                        break;
                    // Clip offset and panel position are both set from their start values plus
                    // index * Scroll_V.
                    case ScrollMode.SM_Vert:
                        float clipY = mClipRangeY + (index * Scroll_V);
                        Vector3 posv = mUIPanel.transform.localPosition;
                        posv.y = mInitPosY + Scroll_V * (float)index;
                        mUIPanel.transform.localPosition = posv;

                        Vector4 targety = mUIPanel.clipRange;
                        targety.y = clipY;
                        mUIPanel.clipRange = targety;
                        break;
                    default:
                        break;
                }
            }
        }
    }

    /// <summary>
    /// 初始化一些控件
    /// </summary>
    void InitControls()
    {
        mInitCtrls = true;
    }

    /// <summary>
    /// 获取所有选择项的Index
    /// </summary>
    /// <returns></returns>
    public int[] GetCheckItemIndex()
    {
        // Returns the selection from the last GetCheckedItemCount call; call that, or
        // CanCheckNewItem, first to get the current state.
        if (mArraySelectItem != null)
        {
            return mArraySelectItem.ToArray();
        }

        return null;
    }

    /// <summary>
    /// 网格赋值
    /// </summary>
    public void RefreshGrid()
    {
        // Example: GridCount_h = 4, GridWidth = 100, GridHeight = 120; index 5 is row 1, column 1
        // and gets (100, -120).
        int index = 0;
        Vector2 pos = Vector2.zero;

        for (int i = 0; i < GridCount_v; i++)
        {
            for (int j = 0; j < GridCount_h; j++)
            {
                pos.x = j * (GridWidth);
                pos.y = i * (-GridHeight);
                // Existing keys are overwritten. Keys beyond the cell count of a smaller new grid
                // stay in the table with their old positions.
                if (!mHtblPos.Contains(index))
                {
                    mHtblPos.Add(index++, pos); 
                }
                else
                {
                    mHtblPos[index++] = pos; 
                }
            }
        }

        if (!mInitCtrls)
        {
            InitControls();
        }

        // Resets the used count, so in EditMode it is zeroed every frame.
        mBagUsedCount = 0;
    }

    /// <summary>
    /// 最大被选择的个数
    /// </summary>
    /// <param name="count"></param>
    public void SetMaxCheckedBagItemCount(int count)
    {
        mMaxCheckedBagItemCount = count;
    }

    /// <summary>
    /// 获取还可以选择的最大个数
    /// </summary>
    /// <returns></returns>
    public int GetMaxCheckedBagItemCount()
    {
        return mMaxCheckedBagItemCount;
    }

    /// <summary>
    /// 是否可以选择
    /// </summary>
    /// <returns></returns>
    public bool CanCheckNewItem()
    {
        // Recounts the checked items first. Example: max 3 with 3 checked gives false. With the
        // max left at 0 the result is false whatever is checked.
        if (GetCheckedItemCount() < mMaxCheckedBagItemCount)
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// 获取所有物品的个数
    /// </summary>
    /// <returns></returns>
    public int GetUsedCount()
    {
        return mBagUsedCount;
    }

    /// <summary>
    /// 获取指定格子的坐标
    /// </summary>
    /// <param name="index"></param>
    /// <returns></returns>
    public Vector2 GetPos(int index)
    {
        // Unboxing a missing key throws NullReferenceException, so the cell must exist from a
        // RefreshGrid call.
        return (Vector2)mHtblPos[index];
    }

    /// <summary>
    /// 更新所有格子的状态
    /// </summary>
    public void UpdateItems()
    {
        // Each bag item and level item is placed in the cell of its key.
        IDictionaryEnumerator enu = mArrayBagItems.GetEnumerator();
        while (enu.MoveNext())
        {
            OBagItem item = enu.Value as OBagItem;
            if (item != null)
            {
                int cell = (int)enu.Key;
                // z is the grid's own z minus 5, and the scale comes from the Scale field,
                // overriding the scale and z given to SetItem.
                Vector3 pos = new Vector3(GetPos(cell).x + PosOffset.x, GetPos(cell).y + PosOffset.y, this.transform.localPosition.z-5f);
                item.transform.localPosition = pos;
                item.transform.localScale = new Vector3(Scale, Scale, Scale);
            }
        }

        // Level items are placed the same way; pieces items are not moved here.
        IDictionaryEnumerator enuLevel = mArrayLevelItems.GetEnumerator();
        while (enuLevel.MoveNext())
        {
            OLevelItem item = enuLevel.Value as OLevelItem;
            if (item != null)
            {
                int cell = (int)enuLevel.Key;
                Vector3 pos = new Vector3(GetPos(cell).x + PosOffset.x, GetPos(cell).y + PosOffset.y, this.transform.localPosition.z - 5f);
                item.transform.localPosition = pos;
                item.transform.localScale = new Vector3(Scale, Scale, Scale);
            }
        }


    }

    /// <summary>
    /// Hides every bag item but keeps it in the table for reuse.
    /// </summary>
    public void SetAllBatItemUnActive()
    {
        IDictionaryEnumerator enu = mArrayBagItems.GetEnumerator();
        while (enu.MoveNext())
        {
            if (enu.Value != null)
            {
                OBagItem item = enu.Value as OBagItem;
                if ( item != null )
                {
                    item.SetActive(false);
                }
            }
        }
    }

    /// <summary>
    /// 在指定的格子处设置Item
    /// </summary>
    /// <param name="index"></param>
    /// <param name="scale"></param>
    public void SetItem(int index, OGridItemInfoBase info, Vector3 scale, 
        string tag, bool checkable, float z)
    {
        // Calls for cells above 19 return before anything is created or counted.
        if (index > 19)
        {
            return;
        }

        OBagItem item = null;
        // A reused item keeps the position and scale from its creation; only its data,
        // checkability and handler are set again.
        if (mArrayBagItems.Contains(index))
        {
            item= mArrayBagItems[index] as OBagItem;
        }
        else
        {
            // The clone starts at the grid's local position and is then reparented and moved to
            // its cell.
            Transform itemIns = (Transform)Instantiate(InstanceObject, this.transform.localPosition, this.transform.rotation);
            if (itemIns != null)
            {
                mTag = tag;
                // Items are named tag + running count.
                itemIns.name = mTag + Convert.ToString(mArrayBagItems.Count);
                itemIns.parent = parent.transform;
                itemIns.localScale = scale;
                // Unlike UpdateItems, z here is the caller's value.
                Vector3 pos = new Vector3(GetPos(index).x + PosOffset.x, GetPos(index).y + PosOffset.y, z);
                

                itemIns.transform.localPosition = pos;
                item = itemIns.GetComponent<OBagItem>();

                item.transform.localScale = scale;

                if (item != null)
                {
                    mArrayBagItems[index] = item;
                }
            }
        }

        if (item != null)
        {
            item.ItemIndex = index;
            item.RefreshData(info);
            item.SetCheckable(checkable);
            item.SetParentBag(this);
            // The handler is removed before it is added, so it stays attached only once.
            item.SetActive(false);
            item.EvnBagItemCheckedChanged -= new OBagItem.Delegate_BagItem_CheckedChenaged(BagItemCheckedChanged);
            item.EvnBagItemCheckedChanged += new OBagItem.Delegate_BagItem_CheckedChenaged(BagItemCheckedChanged);
        }
        
        // Counts re-filled cells too, so filling cell 0 twice gives a used count of 2.
        mBagUsedCount++;
    }

    public void SetLevelItemState(int index, OLevelItem.LevelState state) 
    {
        OLevelItem item = null;
        // Cells without a level item are ignored; no item is created here.
        if (mArrayLevelItems.Contains(index))
        {
            item = mArrayLevelItems[index] as OLevelItem;
        }
        else
        {
            return;
        }

        if (item != null)
        {
            item.SetState(state);
        }
    }

    /// <summary>
    /// Level items keyed by cell index; filled by SetLevelItem and read by UpdateItems and
    /// SetLevelItemState.
    /// </summary>
    Hashtable mArrayLevelItems = new Hashtable();

    public void SetLevelItem(int index, int iCostAp, string title,string story, 
        int levelIndex,int progressCurrent, int progressTotal,
        float scale,  float z, string tag, bool enable)
    {
        OLevelItem item = null;
        if (mArrayLevelItems.Contains(index))
        {
            item = mArrayLevelItems[index] as OLevelItem;
        }
        else
        {
            // Same clone-and-place steps as the bag overload, with a uniform scale built from the
            // single float.
            Transform itemIns = (Transform)Instantiate(InstanceObject, this.transform.localPosition, this.transform.rotation);
            if (itemIns != null)
            {
                mTag = tag;
                itemIns.name = mTag + Convert.ToString(mArrayLevelItems.Count);
                itemIns.parent = parent.transform;
                Vector3 pos = new Vector3(GetPos(index).x + PosOffset.x, GetPos(index).y + PosOffset.y, z);
                itemIns.transform.localPosition = pos;

                itemIns.transform.localScale = new Vector3(scale, scale, scale);

                item = itemIns.GetComponent<OLevelItem>();


                if (item != null)
                {
                    mArrayLevelItems[index] = item;
                }
            }
        }

        if (item != null)
        {
            // The cell index becomes LevelIndex, which OLevelItem reports as LevelIndex + 1 when
            // pressed.
            item.LevelIndex = index;

            item.SetIndex(index);            
            item.SetTitle(title);
            item.SetProgress(progressCurrent, progressTotal);
            item.SetEnable(enable);
            item.SetStory(story);
            item.SetCostAp(iCostAp);     
            // The handler is removed before it is added, so OnLevelSelected fires once per press.
            item.EvnItemPressed -= new OLevelItem.DelegateLevelItemOnPressed(OldTaskManager.GetInst().OnLevelSelected);
            item.EvnItemPressed += new OLevelItem.DelegateLevelItemOnPressed(OldTaskManager.GetInst().OnLevelSelected);
        }

    }

    /// <summary>
    /// Pieces overload: fixed scale 1, z at the grid's z minus 85, and no change to the used count.
    /// </summary>
    public void SetItem(int index, string name, int genCardID,
        string tag, string iconName)
    {
        OPiecesItem item = null;
        if (mArrayPiecesItems.Contains(index))
        {
            item = mArrayPiecesItems[index] as OPiecesItem;
        }
        else
        {
            Transform itemIns = (Transform)Instantiate(InstanceObject, this.transform.localPosition, this.transform.rotation);
            if (itemIns != null)
            {
                mTag = tag;
                itemIns.name = mTag + Convert.ToString(mArrayPiecesItems.Count);
                itemIns.parent = parent.transform;
                itemIns.localScale = new Vector3(1.0f, 1.0f, 1.0f);
                // The panel goes to the first OPiecesItem found in the clone or its children,
                // while the table stores the one on the clone's root.
                OPiecesItem pitem = itemIns.GetComponentInChildren<OPiecesItem>();
                pitem.mUIDraggablePanel = mmUIDraggablePanel;
                Vector3 pos = new Vector3(GetPos(index).x + PosOffset.x, GetPos(index).y + PosOffset.y, this.transform.localPosition.z - 85f);
                itemIns.transform.localPosition = pos;
                item = itemIns.GetComponent<OPiecesItem>();

                if (item != null)
                {
                    mArrayPiecesItems[index] = item;
                }
            }
        }

        if (item != null)
        {
            item.RefreshData(name, genCardID);
            item.SetBackImage(iconName);
        }
    }

    /// <summary>
    /// 物品被选择事件
    /// </summary>
    /// <param name="item"></param>
    void BagItemCheckedChanged(OBagItem item)
    {

        // The count is recomputed on every change, which also refreshes the list behind
        // GetCheckItemIndex.
        if (EvnBagItemCheckedChanged != null)
        {
            EvnBagItemCheckedChanged(GetCheckedItemCount(), item);
        }
    }

    /// <summary>
    /// 获取被选择物品的个数
    /// </summary>
    /// <returns></returns>
    public int GetCheckedItemCount()
    {
        // Example: items in cells 0, 2 and 5 with 2 and 5 checked give 2. Hashtable enumeration
        // order is not key order, so the selection list is not sorted.
        IDictionaryEnumerator enu = mArrayBagItems.GetEnumerator();
        int index = 0;

        mArraySelectItem.Clear();

        while (enu.MoveNext())
        {
            if (enu.Value != null)
            {
                OBagItem item = enu.Value as OBagItem;
                if (item != null && item.Checked)
                {
                    mArraySelectItem.Add(item.ItemIndex);
                    index++;
                }
            }
        }

        return index;
    }

    /// <summary>
    /// 获取某个物品
    /// </summary>
    /// <param name="index"></param>
    /// <returns></returns>
    public OBagItem GetBagItem(int index)
    {
        // Returns null for a cell that was never filled.
        if (mArrayBagItems.Contains(index))
        {
            return mArrayBagItems[index] as OBagItem;
        }

        return null;
    }

    /// <summary>
    /// 清空所有的物品并释放内存
    /// </summary>
    public void ClearItems_Pieces()
    {
        // Destroys each pieces clone and empties the table; the used count is reset as well,
        // though pieces calls never raise it.
        foreach (MonoBehaviour item in mArrayPiecesItems.Values)
        {
            if (item != null)
            {
                GameObject.DestroyObject(item.gameObject);
            }
        }

        mArrayPiecesItems.Clear();

        mBagUsedCount = 0;
    }

    /// <summary>
    /// 清空所有的物品并释放内存
    /// </summary>
    public void ClearItems()
    {
        // Destroys every bag clone, so later SetItem calls for the same cells create new ones.
        foreach (MonoBehaviour item in mArrayBagItems.Values)
        {
            if (item != null)
            {
                GameObject.DestroyObject(item.gameObject);
            }
        }

        mArrayBagItems.Clear();

        mBagUsedCount = 0;
    }

    /// <summary>
    /// 清空所有的物品并释放内存
    /// </summary>
    public void ClearItemsEx()
    {
        // Destroys active scene objects carrying the tag of the latest clone, whichever table
        // holds them; the search runs once per stored bag item.
        for (int i = 0; i < mArrayBagItems.Count; i++)
        {
            GameObject[] objs = GameObject.FindGameObjectsWithTag(mTag);
            foreach (GameObject obj in objs)
            {
                if (obj != null)
                {
                    GameObject.DestroyObject(obj);
                }
            }
        }


        mArrayBagItems.Clear();

        mBagUsedCount = 0;
    }
}
