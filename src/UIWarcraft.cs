using System.Collections.Generic;
using UnityEngine;
using SanGuo.Common;
using Assets.Script.CombatSystem;
using Assets.Script.Controls.NewUICode.Head;
using Assets.Script.Item;
using Assets.Script.Item.Model;

/// <summary>
/// The war-art screen (GameUIType.Warcraft, 战法界面), opened from the fight start screens with the
/// screen to go back to: the lineup's three war-art places (TeamConfigManager.WarcraftGrid) above
/// the war arts of the Warcraft table with the player's count of each (TeamWarcraftItem2), the
/// war arts of one kind framed together (WarcraftManager.SetKuangInfo). A war art the player holds,
/// dragged onto a place, goes there (RequestWarcraftEquip); a click on a war art opens the buy
/// popup for it (UIBuyWarcraft). The back button returns to the screen that opened this one.
/// </summary>
public class UIWarcraft : UIPopupBase
{
    public List<UIHead> mPlaceList = new List<UIHead>();
    public List<UILabel> mPlaceAmountList = new List<UILabel>();
    public UIGrid mGrid;
    public GameObject mBtnBack;
    public UIBuyWarcraft mBuyWarcraft;

    private GameUIType mBackType = GameUIType.HomePage;
    private List<GameObject> mItemList = new List<GameObject>();

    void Awake()
    {
        UIEventListener.Get(mBtnBack).onClick = OnClickBack;
        for (int i = 0; i < mPlaceList.Count; i++)
        {
            NewDragItem place = mPlaceList[i].GetComponent<NewDragItem>();
            place.DragItemType = NewDragItem.EDragItemType.EmWarcraftBook;
            place.UserData.Index = i;
        }
    }

    /// <summary>The screen to go back to, a GameUIType.</summary>
    public override void SetParam(object param)
    {
        if (param is GameUIType)
        {
            mBackType = (GameUIType)param;
        }
    }

    void OnEnable()
    {
        MsgEventCenter.GetIns().RegisterEvent(MsgEvent.UIMsg_WarcraftCountChange, Refresh);
        Refresh(null);
    }

    protected override void OnDisable()
    {
        MsgEventCenter.GetIns().UnRegisterEvent(MsgEvent.UIMsg_WarcraftCountChange, Refresh);
    }

    void Refresh(MsgEventParam param)
    {
        TeamConfigManager.GetIns().SetUsingWarcraftGridNum();
        TeamConfigManager.WarcraftInfo[] grid = TeamConfigManager.GetIns().WarcraftGrid;
        for (int i = 0; i < grid.Length && i < mPlaceList.Count; i++)
        {
            BaseItem item = ItemManager.getInstance().getItemTemplate(grid[i].nWarcraftId);
            if (item != null)
            {
                mPlaceList[i].SetShowHead(item.nImage);
                mPlaceAmountList[i].text = "x" + grid[i].nNum;
            }
            else
            {
                mPlaceList[i].SetHeadAtlasNull();
                mPlaceAmountList[i].text = string.Empty;
            }
        }

        List<ItemInfo> arts = TeamConfigManager.GetIns().GetAvalibleWarcraftCards();
        Object prefab = Resources.Load("NewUIPrefab/TeamWarcraftItem2");
        while (mItemList.Count < arts.Count)
        {
            GameObject go = (GameObject)Instantiate(prefab);
            go.transform.parent = mGrid.transform;
            go.transform.localScale = Vector3.one;
            NewDragItem drag = go.GetComponent<NewDragItem>();
            drag.DragItemType = NewDragItem.EDragItemType.EmWarcraftBook;
            drag.EvnDragItemDrop += OnDropOnPlace;
            drag.EvnClickItem += OnClickWarcraft;
            mItemList.Add(go);
        }
        int first = 0;
        for (int i = 0; i < mItemList.Count; i++)
        {
            mItemList[i].SetActive(i < arts.Count);
            if (i >= arts.Count)
            {
                continue;
            }
            mItemList[i].name = "Warcraft" + i;
            mItemList[i].BroadcastMessage("InitControls", arts[i], SendMessageOptions.DontRequireReceiver);
            NewDragItem drag = mItemList[i].GetComponent<NewDragItem>();
            drag.IsDragable = arts[i].getCount() > 0;
            drag.UserData.nData = arts[i].getId();
            // The list is sorted by kind: each kind's run gets its frame.
            WarcraftType type = arts[i].getItem().warcraftType;
            if (i == arts.Count - 1 || arts[i + 1].getItem().warcraftType != type)
            {
                WarcraftManager.GetInst().SetKuangInfo(type, mItemList[first].transform, i - first + 1);
                first = i + 1;
            }
        }
        mGrid.repositionNow = true;
    }

    private bool OnDropOnPlace(GameObject from, GameObject to)
    {
        int place = mPlaceList.FindIndex(head => head.gameObject == to);
        if (place < 0)
        {
            return false;
        }
        TeamConfigManager.GetIns().RequestWarcraftEquip(from.GetComponent<UIUserData>().nData, 1, place);
        return true;
    }

    /// <summary>The buy popup clears its war art when it shows, so the war art is set after.</summary>
    private void OnClickWarcraft(GameObject go)
    {
        mBuyWarcraft.gameObject.SetActive(true);
        mBuyWarcraft.mBuyId = go.GetComponent<UIUserData>().nData;
    }

    private void OnClickBack(GameObject go)
    {
        UIManager.GetIns().ShowUI(mBackType);
    }
}
