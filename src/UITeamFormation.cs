using System.Collections.Generic;
using UnityEngine;
using Assets.Script.Bag;
using Assets.Script.CombatSystem;

/// <summary>
/// Lineup screen: the six lineup heads (drag one onto another to swap them) and the tactic-book
/// slots; the selected hero is published to the second-hero panels through Evn_RefSecondRole.
/// </summary>
public class UITeamFormation : UILineUpHeadPopup
{
    public delegate void Delegate_RefSecondRole(NewCardInstanceInfo cardInfo);
    public static event Delegate_RefSecondRole Evn_RefSecondRole;

    /// <summary>
    /// Equipment slot last clicked on the lineup; the equipment detail popup works on it.
    /// </summary>
    public static GameObject gob;

    public List<NewDragItem> mBinFaList = new List<NewDragItem>();

    // Set by the newbie guide: while on, only the named bingfa pair can be dragged.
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
            mHeadList[i].EvnClickItem -= OnClickHead;
            mHeadList[i].EvnClickItem += OnClickHead;
        }
        for (int i = 0; i < mBinFaList.Count; i++)
        {
            InitDragItem(mBinFaList[i], i);
            mBinFaList[i].EvnDragItemDrop -= OnDropBinFa;
            mBinFaList[i].EvnDragItemDrop += OnDropBinFa;
        }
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

    protected override void RefreshLineUp()
    {
        base.RefreshLineUp();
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

    private void OnClickHead(GameObject go)
    {
        SelectHero(go.GetComponent<UIUserData>().Index);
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
