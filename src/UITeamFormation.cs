using System.Collections.Generic;
using UnityEngine;
using Assets.Script.Bag;
using Assets.Script.CombatSystem;

/// <summary>
/// Lineup screen: the six lineup heads (drag one onto another to swap them) and the tactic-book
/// slots; the selected hero is published to the second-hero panels through Evn_RefSecondRole.
/// </summary>
public class UITeamFormation : UIPopupBase
{
    public delegate void Delegate_RefSecondRole(NewCardInstanceInfo cardInfo);
    public static event Delegate_RefSecondRole Evn_RefSecondRole;

    /// <summary>
    /// Equipment slot last clicked on the lineup; the equipment detail popup works on it.
    /// </summary>
    public static GameObject gob;

    public List<NewDragItem> mHeadList = new List<NewDragItem>();
    public List<NewDragItem> mBinFaList = new List<NewDragItem>();

    // Set by the newbie guide: while on, only the named head (or bingfa pair) can be dragged.
    public bool isNewhandLead = false;
    public string isNewhandLeadButtonName = string.Empty;
    public bool leadBtnBinFaDisable = false;
    public string leadBtnBinFaFrom = string.Empty;
    public string leadBtnBinFaTo = string.Empty;

    private int mSelectIndex = 0;
    private long mRecordHeroRid = 0;

    public override void ShowControls()
    {
        base.ShowControls();
        // ShowControls runs on every show, so each handler is removed before it is attached.
        for (int i = 0; i < mHeadList.Count; i++)
        {
            InitDragItem(mHeadList[i], i);
            mHeadList[i].EvnClickItem -= OnClickHead;
            mHeadList[i].EvnClickItem += OnClickHead;
            mHeadList[i].EvnDragItemDrop -= OnDropHead;
            mHeadList[i].EvnDragItemDrop += OnDropHead;
        }
        for (int i = 0; i < mBinFaList.Count; i++)
        {
            InitDragItem(mBinFaList[i], i);
            mBinFaList[i].EvnDragItemDrop -= OnDropBinFa;
            mBinFaList[i].EvnDragItemDrop += OnDropBinFa;
        }
    }

    void OnEnable()
    {
        TeamConfigManager.Evn_RefLineUp += RefreshLineUp;
        RefreshLineUp();
    }

    void OnDisable()
    {
        TeamConfigManager.Evn_RefLineUp -= RefreshLineUp;
    }

    /// <summary>
    /// The head the newbie guide points at: the selected lineup head.
    /// </summary>
    public GameObject GetHeadObject()
    {
        if (mSelectIndex < 0 || mSelectIndex >= mHeadList.Count)
        {
            return null;
        }
        return mHeadList[mSelectIndex].gameObject;
    }

    /// <summary>
    /// Remembers the selected hero before the equipment bag opens over the lineup.
    /// </summary>
    public void RecordSelectHero()
    {
        mRecordHeroRid = GetHeroRid(mSelectIndex);
    }

    /// <summary>
    /// Back from the equipment bag: puts the chosen equipment on the recorded hero and selects it.
    /// </summary>
    public void ShowTreasureStrength(List<NewCardInstanceInfo> cardList)
    {
        if (mRecordHeroRid == 0)
        {
            return;
        }
        if (cardList != null && cardList.Count > 0)
        {
            // Destination type 1 is the major card, operation 2 adds.
            TeamConfigManager.GetIns().RequestGridOperat(cardList[0].rid, mRecordHeroRid, 1, 2);
        }
        TeamConfigManager.GridInfo grid = TeamConfigManager.GetIns().GetGridInfo(mRecordHeroRid);
        if (grid != null)
        {
            SelectHero(grid.IdxInTeam);
        }
    }

    private void InitDragItem(NewDragItem item, int index)
    {
        UIUserData data = item.UserData;
        if (data == null)
        {
            data = item.gameObject.AddComponent<UIUserData>();
        }
        data.Index = index;
        item.IsDragable = true;
    }

    private void RefreshLineUp()
    {
        for (int i = 0; i < mHeadList.Count; i++)
        {
            NewCardInstanceInfo card = NewBagManager.getInstance().getCard(GetHeroRid(i));
            if (card != null)
            {
                mHeadList[i].gameObject.SetActive(true);
                UIHelper.SetHeadIconSprite(mHeadList[i].gameObject, card.tempelateInfo.mHeadID);
            }
            else
            {
                mHeadList[i].gameObject.SetActive(false);
            }
        }
        SelectHero(mSelectIndex);
    }

    private void SelectHero(int index)
    {
        mSelectIndex = index;
        NewCardInstanceInfo card = NewBagManager.getInstance().getCard(GetHeroRid(index));
        if (card != null && Evn_RefSecondRole != null)
        {
            Evn_RefSecondRole(card);
        }
    }

    private long GetHeroRid(int index)
    {
        TeamConfigManager.GridInfo[] grids = TeamConfigManager.GetIns().TeamGrids;
        if (grids == null || index < 0 || index >= grids.Length || grids[index] == null)
        {
            return 0;
        }
        return grids[index].MajorCardID;
    }

    private void OnClickHead(GameObject go)
    {
        SelectHero(go.GetComponent<UIUserData>().Index);
    }

    private bool OnDropHead(GameObject from, GameObject to)
    {
        if (from == null || to == null || to.GetComponent<NewDragItem>() == null)
        {
            return false;
        }
        if (isNewhandLead && from.name != isNewhandLeadButtonName)
        {
            return false;
        }
        long fromRid = GetHeroRid(from.GetComponent<UIUserData>().Index);
        long toRid = GetHeroRid(to.GetComponent<UIUserData>().Index);
        if (fromRid == 0 || fromRid == toRid)
        {
            return false;
        }
        TeamConfigManager.GetIns().RequestMajorSwip(fromRid, toRid);
        return true;
    }

    private bool OnDropBinFa(GameObject from, GameObject to)
    {
        if (from == null || to == null || to.GetComponent<NewDragItem>() == null)
        {
            return false;
        }
        if (leadBtnBinFaDisable && (from.name != leadBtnBinFaFrom || to.name != leadBtnBinFaTo))
        {
            return false;
        }
        TeamConfigManager.WarcraftInfo[] books = TeamConfigManager.GetIns().WarcraftGrid;
        int fromIndex = from.GetComponent<UIUserData>().Index;
        int toIndex = to.GetComponent<UIUserData>().Index;
        if (books == null || fromIndex >= books.Length || toIndex >= books.Length || books[fromIndex] == null || books[toIndex] == null)
        {
            return false;
        }
        TeamConfigManager.GetIns().RequestWarcraftSwip(books[fromIndex].nWarcraftId, books[toIndex].nWarcraftId);
        return true;
    }
}
