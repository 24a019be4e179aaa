/*
 * Runs a paged bag popup with two tabs. One tab lists usable props; the other lists war items and
 * warcraft pieces together. Each tab switch or refresh first calls RefItemList, which records the
 * shown type, toggles the empty prompt and hides every pooled row object. ShowItemPage then clamps
 * the page on the draggable panel, reads that page's items from ItemManager, grows the matching
 * pool and activates one object per item. mShowItemType is the state that routes clicks, drag
 * callbacks and message events. The message handlers are registered in OnEnable and removed in
 * OnDisable, so they run only while the popup is enabled.
 */
using UnityEngine;
using System.Collections.Generic;
using Assets.Script.Item;
using System;

public class UIItemBag : UIPopupBase
{
    public GameObject mBtnItem;
    public GameObject mBtnWar;
    public GameObject mUIPanel;
    public GameObject mUIGrid;
    public UILabel mLblPage;
    public UILabel mLblItemCount;

    private GameObject m_objectWarcraftPieceEffect = null;

    [Tooltip("提示相关")]
    public GameObject m_GObjPrompt;
    public UILabel m_LabelPromptText;
    public GameObject m_GObjClipCompose;

    /// <summary>
    /// These pools of row objects only grow and are reused across pages. RefItemList hides every
    /// object in them before a page is drawn, so rows left from a longer earlier page do not stay
    /// visible.
    /// </summary>
    private List<GameObject> mUseItemList = new List<GameObject>();
    private List<GameObject> mWarItemList = new List<GameObject>();
    private List<GameObject> mWarPieceItemList = new List<GameObject>();
    private List<ItemType> mTypeList = new List<ItemType>();
    /// <summary>
    /// Only GetItemTypeObject reads this dictionary; a type with no entry makes that method throw
    /// KeyNotFoundException.
    /// </summary>
    private Dictionary<ItemType, List<GameObject>> mListDic = new Dictionary<ItemType, List<GameObject>>();
    /// <summary>
    /// The popup starts on the prop tab, so the first ShowControls draws props at page 1.
    /// </summary>
    ItemType mShowItemType = ItemType.Like_UseProp;
    private void Start()
    {
        SetBtnEnable(true);
    }

    /// <summary>
    /// Exactly one of the two buttons is visible: true shows mBtnItem and hides mBtnWar, and false
    /// does the reverse.
    /// </summary>
    void SetBtnEnable(bool isShowFirst)
    {
        UIHelper.ShowPanel(mBtnItem, isShowFirst);
        UIHelper.ShowPanel(mBtnWar, !isShowFirst);
    }

    /// <summary>
    /// The inherited load counters are reset before the three row pools are handed by ref to
    /// InstantiateList, so that call can add objects to them under the grid.
    /// </summary>
    public override void LoadResource()
    {
        // 道具背包
        mNeedCount = 0;
        mNowCount = 0;

        int Cout = ItemManager.getInstance().getItemList(ItemType.ItemType_Relive).Count;
        int WarcraftCout = ItemManager.getInstance().getItemList(ItemType.ItemType_War).Count;
        int WarcraftPieceCout = ItemManager.getInstance().getItemList(ItemType.ItemType_WarcraftPiece).Count;

        InstantiateList(ref mUseItemList,mUIGrid.transform,"NewUIPrefab/Bag_Items",5, 0.2f);
        InstantiateList(ref mWarItemList, mUIGrid.transform,"NewUIPrefab/Warcraftitem",5, 0.2f);
        InstantiateList(ref mWarPieceItemList, mUIGrid.transform, "Item/WarcrafPieceItem", 5, 0.2f);
    }

    /// <summary>
    /// The drag-finished callback is wired here, so every page swipe goes through OnDragFinished;
    /// the panel is reset before the base call runs.
    /// </summary>
    public override void FirstControls()
    {
        mTypeList.Add(ItemType.Like_UseProp);
        mTypeList.Add(ItemType.ItemType_War);
        mTypeList.Add(ItemType.ItemType_WarcraftPiece);
        UIEventListener.Get(mBtnItem).onClick = OnClickItem;
        UIEventListener.Get(mBtnWar).onClick = OnClickWar;

        mUIPanel.GetComponent<UIDraggablePanel>().onDragFinished = OnDragFinished;
        mUIPanel.GetComponent<UIDraggablePanel>().ResetPosition();

        base.FirstControls();
    }

    /// <summary>
    /// The tab that was last shown is redrawn, always from page 1.
    /// </summary>
    public override void ShowControls()
    {
        RefItemList(mShowItemType);
        ShowItemPage(1);
        base.ShowControls();
    }

    private void OnEnable()
    {
        // The compose shortcut follows BWarcraftPieceProduce each time the popup is enabled;
        // OnUpdateCurrentPage updates it again on warcraft count changes.
        m_GObjClipCompose.SetActive( ItemManager.getInstance().BWarcraftPieceProduce );
        MsgEventCenter.GetIns().RegisterEvent(MsgEvent.UIMsg_WarcraftCountChange, OnUpdateCurrentPage);
        MsgEventCenter.GetIns().RegisterEvent(MsgEvent.UIMsg_RefUseItem, OnUseItem);
    }
    private void OnDisable()
    {
        MsgEventCenter.GetIns().UnRegisterEvent(MsgEvent.UIMsg_WarcraftCountChange, OnUpdateCurrentPage);
        MsgEventCenter.GetIns().UnRegisterEvent(MsgEvent.UIMsg_RefUseItem, OnUseItem);
    }

    void OnClickItem(GameObject go)
    {
        // Clicking the tab that is already shown only refreshes the buttons. Otherwise the prop
        // tab is rebuilt from page 1 and the panel position is reset here directly.
        SetBtnEnable(true);
        if (mShowItemType == ItemType.Like_UseProp)
            return;

        RefItemList(ItemType.Like_UseProp);
        ShowItemPage(1);

        UIDraggablePanel panel = mUIPanel.GetComponent<UIDraggablePanel>();
        panel.ResetPosition();
        
    }
    void OnClickWar(GameObject go)
    {
        SetBtnEnable(false);
        // No panel reset is needed here, because ShowWarcraftPiece resets the panel at the end of
        // the frame.
        if (mShowItemType == ItemType.ItemType_War)
            return;
        RefItemList(ItemType.ItemType_War);
        ShowItemPage(1);
    }

    void OnUpdateCurrentPage(MsgEventParam parma)
    {
        // This handler acts only while the bag is the current UI and the war tab is shown. It
        // redraws the panel's current page instead of jumping back to page 1.
        if (UIManager.GetIns().CurShowUI != SanGuo.Common.GameUIType.ItemBag)
            return;
        if (mShowItemType != ItemType.ItemType_War)
            return;

        RefItemList(ItemType.ItemType_War);
        UIDraggablePanel pl = mUIPanel.GetComponent<UIDraggablePanel>();
        if (null != pl)
        {
            ShowItemPage(pl.CurrentPage);
        }
        m_GObjClipCompose.SetActive(ItemManager.getInstance().BWarcraftPieceProduce);
    }

    void OnDragFinished(UIDraggablePanel.DragonMode dragonMode, int page)
    {
        // The page the panel reports is drawn first. A Left drag then calls RightBack and a Right
        // drag calls LeftBack; any other mode only redraws.
        ShowItemPage(page);
        if (dragonMode == UIDraggablePanel.DragonMode.Left)
        {
            mUIPanel.GetComponent<UIDraggablePanel>().RightBack();
        }
        else if (dragonMode == UIDraggablePanel.DragonMode.Right)
        {
            mUIPanel.GetComponent<UIDraggablePanel>().LeftBack();
        }
   }

    void OnUseItem(MsgEventParam param)
    {
        // After an item is used, the prop tab is refreshed in place on the current page.
        // ShowItemPage clamps that page if it now lies past the end.
        if (mShowItemType == ItemType.Like_UseProp)
        {
            RefItemList(ItemType.Like_UseProp);
            ShowItemPage(mUIPanel.GetComponent<UIDraggablePanel>().CurrentPage);
        }
    }
   
    //刷新物品列表
    void RefItemList(ItemType type)
    {
        // The type is stored first because ShowItemPage and SetBottomCount read mShowItemType
        // rather than taking a parameter.
        mShowItemType = type;
        if (mShowItemType == ItemType.Like_UseProp)
        {
            CommonToolScript.SetGameObjectActive(m_GObjPrompt, (ItemManager.getInstance().UsePropSortItemCount == 0));
            m_LabelPromptText.text = UIHelper.GetString(ErrCodeEnum.HaveNotProp);
        }
        else if (mShowItemType == ItemType.ItemType_War)
        {
            // The war tab counts as empty only when both counts are zero. For example, 0 war items
            // and 3 pieces keeps the prompt hidden.
            if (ItemManager.getInstance().WarSortItemItemCount == 0 && ItemManager.getInstance().WarcraftPieceSortItemItemCount == 0)
            {
                CommonToolScript.SetGameObjectActive(m_GObjPrompt,true);
            }
            else
            {
                CommonToolScript.SetGameObjectActive(m_GObjPrompt,false);
            }
            m_LabelPromptText.text = UIHelper.GetString(ErrCodeEnum.HaveNotWarcraft);
        }

        foreach (GameObject obj in mUseItemList)
        {
            if (null != obj)
            {
                // Every pooled object is reset to unit scale before it is hidden, so a reused row
                // never keeps a leftover scale.
                obj.transform.localScale = Vector3.one;
                obj.SetActive(false);
            }
        }
        foreach (GameObject obj in mWarItemList)
        {
            if (null != obj)
            {
                obj.transform.localScale = Vector3.one;
                obj.SetActive(false);
            }
        }
        foreach (GameObject obj in mWarPieceItemList)
        {
            if (null != obj)
            {
                obj.transform.localScale = Vector3.one;
                obj.SetActive(false);
            }
        }
    }
    //显示刷新页
    void ShowItemPage(int page)
    {
        // Only the prop tab is drawn below this point; the war tab has its own path.
        if (mShowItemType == ItemType.ItemType_War)
        {
            ShowWarcraftPiece(page);
            return;
        }
        UIDraggablePanel kUIDraggablePanel = mUIPanel.GetComponent<UIDraggablePanel>();
        // CheckIsMax clamps the requested page, and the panel then holds the clamped value, so the
        // item lookup and the page label agree.
        kUIDraggablePanel.CurrentPage = kUIDraggablePanel.CheckIsMax(page);
        List<ItemInfo> ItemList = ItemManager.getInstance().GetUsePropPageItemList(kUIDraggablePanel.CurrentPage);
        // The comparator puts larger nUseType values first, so values 1, 3, 2 become 3, 2, 1.
        // Equal values compare as 0, and List.Sort is unstable, so their relative order is not
        // kept.
        ItemList.Sort((ItemInfo a, ItemInfo b) =>
        {
            if (a.getItem().nUseType < b.getItem().nUseType)
                return 1;
            if (a.getItem().nUseType > b.getItem().nUseType)
                return - 1;
            return 0;
        });

        List<GameObject> objList = mUseItemList;
        int Count = ItemList.Count;

        // The pool grows only by the shortfall. For example, 7 items and 5 objects means 2 more
        // are instantiated from one loaded prefab, each under the grid at unit scale and zero
        // position.
        if (objList.Count < Count)
        {
            int len = Count - objList.Count;
            UnityEngine.Object go = ResourceManager.GetIns().LoadFromPool("NewUIPrefab/Bag_Items");
            GameObject gameObj = null;
            for (int i = 0; i < len; i++)
            {
                gameObj = (GameObject)GameObject.Instantiate(go);
                gameObj.transform.parent = mUIGrid.transform;
                gameObj.transform.localScale = Vector3.one;
                gameObj.transform.localPosition = Vector3.zero;
                objList.Add(gameObj);
            }
        }

        GameObject itemObjTemp = null;
        ItemInfo info = null;
        for (int i = 0; i < Count; ++i )
        {
            itemObjTemp = objList[i];
            info = ItemList[i];
            // An item with a count of zero or less still uses its slot index but is skipped, so
            // the object at that index stays hidden from RefItemList.
            if (info.getCount() <= 0)
                continue;
           
            // The row is named "0" when nUseType is 1 and "1" otherwise. The name is the only
            // per-row value written here apart from the data sent through InitControls.
            itemObjTemp.name = info.getItem().nUseType == 1 ? "0" : "1";
            itemObjTemp.SetActive(true);
            // Because DontRequireReceiver is passed, a row with no InitControls receiver raises no
            // error.
            itemObjTemp.BroadcastMessage("InitControls", info, SendMessageOptions.DontRequireReceiver);
        }

        // The grid repositions and the panel resets on their next update rather than here; the
        // bottom labels are updated after that request.
        mUIGrid.GetComponent<UIGrid>().repositionNow = true;
        UIDraggablePanel panel = mUIPanel.GetComponent<UIDraggablePanel>();
        panel.m_bIsResetPositionNow = true;
        SetBottomCount(mShowItemType);
    }

    void ShowWarcraftPiece(int page)
    {
        UIDraggablePanel UIDraggablePanel = mUIPanel.GetComponent<UIDraggablePanel>();
        // War items and pieces are read with the same page number. For example, page 2 shows the
        // second page of war items together with the second page of pieces. Each sort list is
        // rebuilt just before its page is read.
        UIDraggablePanel.CurrentPage = UIDraggablePanel.CheckIsMax(page);
        ItemManager.getInstance().CreatUsePropSortList(ItemType.ItemType_War);
        List<ItemInfo> WarList = ItemManager.getInstance().GetWarPageItemList(UIDraggablePanel.CurrentPage);
        ItemManager.getInstance().CreatUsePropSortList(ItemType.ItemType_WarcraftPiece);
        List<ItemInfo> WarPieceList = ItemManager.getInstance().GetWarcraftPiecePageItemList(UIDraggablePanel.CurrentPage);

        List<GameObject> objList = null;
        objList = mWarItemList;

        List<GameObject> objPieceList = null;
        objPieceList = mWarPieceItemList;

        if (objList.Count < WarList.Count)
        {
            int len = WarList.Count - objList.Count;
            for (int i = 0; i < len; i++)
            {
                GameObject go = ResourceManager.GetIns().LoadFromPool("NewUIPrefab/Warcraftitem",true);
                go.transform.parent = mUIGrid.transform;
                go.transform.localScale = Vector3.one;
                go.transform.localPosition = Vector3.zero;
                objList.Add(go);
            }
        }

        if (objPieceList.Count < WarPieceList.Count)
        {
            int len = WarPieceList.Count - objPieceList.Count;
            for (int i = 0; i < len; i++)
            {
                // The piece row is cast with as, so a loaded object that is not a GameObject gives
                // null here.
                GameObject go = ResourceManager.GetIns().LoadFromPool("Item/WarcrafPieceItem") as GameObject;
                go.transform.parent = mUIGrid.transform;
                go.transform.localScale = Vector3.one;
                go.transform.localPosition = Vector3.zero;
                objPieceList.Add(go);
            }
        }

        for (int i = 0; i < WarList.Count; ++i)
        {
            ItemInfo info = WarList[i];
            GameObject itemObjTemp = null;
            itemObjTemp = objList[i];
            // The row is named "0" when GetProduceState is true and "2" otherwise, for both war
            // items and pieces.
            itemObjTemp.name = info.GetProduceState() ? "0" : "2";
            itemObjTemp.SetActive(true);
            itemObjTemp.BroadcastMessage("InitControls", info, SendMessageOptions.DontRequireReceiver);
        }

        for (int i = 0; i < WarPieceList.Count; ++i)
        {
            ItemInfo info = WarPieceList[i];
            GameObject itemObjTemp = null;
            itemObjTemp = objPieceList[i];
            itemObjTemp.name = info.GetProduceState() ? "0" : "2";
            itemObjTemp.SetActive(true);
            itemObjTemp.BroadcastMessage("InitControls", info, SendMessageOptions.DontRequireReceiver);
        }

        mUIGrid.GetComponent<UIGrid>().repositionNow = true;
        // The panel reset is deferred to the end of the frame instead of being flagged like the
        // prop tab's reset.
        StartCoroutine(WaitForResetPosition(UIDraggablePanel));
        SetBottomCount(mShowItemType);
    }

    System.Collections.IEnumerator WaitForResetPosition(UIDraggablePanel dragPanel) 
    {
        // Waiting for the end of the frame lets this frame's updates run first, including the
        // grid's handling of repositionNow, before the panel is reset.
        yield return new WaitForEndOfFrame();
        dragPanel.ResetPosition();
    }

    List<GameObject> GetItemTypeObject(ItemType type)
    {
        // The result is a new list, so it can change without touching the stored list. The
        // GameObjects are shared, and each one is hidden before return.
        List<GameObject> result = new List<GameObject>(mListDic[type]);
        foreach (GameObject obj in result)
        {
            obj.SetActive(false);
        }
        return result;
    }

    void SetBottomCount(ItemType type)
    {
        int curShowItemCount = 0;
        // The prop tab shows the prop count. The war tab shows war items plus pieces, so 4 and 3
        // give "7".
        if (type == ItemType.Like_UseProp)
        {
            curShowItemCount = ItemManager.getInstance().UsePropSortItemCount;
        }
        else
        {
            curShowItemCount = ItemManager.getInstance().WarSortItemItemCount + ItemManager.getInstance().WarcraftPieceSortItemItemCount;
        }
        this.mLblItemCount.text = curShowItemCount.ToString();
        UIDraggablePanel p = mUIPanel.GetComponent<UIDraggablePanel>();
        // With items the label reads current/total, for example "2/5". With zero items it always
        // reads "1/1", whatever the panel reports.
        if (curShowItemCount > 0)
        {
            mLblPage.text = p.CurrentPage + "/" + p.TotalPage;
        }
        else
        {
            mLblPage.text = "1/1";
        }
    }
}
