using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using SanGuo.Common;
using Assets.Script.Bag;
using Assets.Script.CombatSystem;
using Assets.Script.Controls.NewUICode.Bag;
using Assets.Script.Controls.NewUICode.TeamContent;

/// <summary>
/// Lineup screen: the six lineup heads (drag one onto another to swap them) and the tactic-book
/// slots; the selected hero is published to the second-hero panels through Evn_RefSecondRole.
/// Its TeamFirst tab shows the selected hero with his equipment slots (an empty one chooses a piece
/// in the equipment bag, a worn one opens its detail), the lineup's leadership and fighting power,
/// and opens the card chooser to put a card into the lineup, replace the selected hero or choose
/// the leader.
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

    /// <summary>One mark a head, shown on the leader's.</summary>
    public List<GameObject> mLeaderMarkList = new List<GameObject>();
    public UITeamRoleInfo mRoleInfo;
    public UILabel mLbLeadership;
    public UILabel mLbFight;
    /// <summary>TeamFirst's buttons: a card into the lineup, another card in place of the selected hero, the selected hero out, the leader, the selected hero's second heroes.</summary>
    public GameObject mBtnAdd;
    public GameObject mBtnChange;
    public GameObject mBtnDown;
    public GameObject mBtnLeader;
    public GameObject mBtnSecondHero;
    /// <summary>The selected hero's equipment and treasure slots, one per slot type (kuangType).</summary>
    public List<UIEquipment> mEquipList = new List<UIEquipment>();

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
            InitDragItem(mBinFaList[i], i, NewDragItem.EDragItemType.EmWarcraftBook);
            mBinFaList[i].EvnDragItemDrop -= OnDropBinFa;
            mBinFaList[i].EvnDragItemDrop += OnDropBinFa;
        }
        UIEventListener.Get(mBtnAdd).onClick = go => OpenHeroChange(new NewCardInstanceInfo());
        UIEventListener.Get(mBtnChange).onClick = OnClickChange;
        UIEventListener.Get(mBtnDown).onClick = OnClickDown;
        UIEventListener.Get(mBtnLeader).onClick = OnClickLeader;
        UIEventListener.Get(mBtnSecondHero).onClick = OnClickSecondHero;
        for (int i = 0; i < mEquipList.Count; i++)
        {
            mEquipList[i].RegisterClickToBag(OnClickEmptyEquip);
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
        // The bag's rows show their relation to this hero.
        EquipManager.GetInst().selectTeamCardId = mRecordHeroRid;
    }

    /// <summary>
    /// An empty slot has opened the equipment bag in its choosing state: it offers the pieces of the
    /// slot's type, one to choose, which goes on the selected hero.
    /// </summary>
    private void OnClickEmptyEquip(GameObject go)
    {
        EquipPosition pos = go.GetComponent<UIEquipment>().kuangType;
        RecordSelectHero();
        DressUI bag = (DressUI)UIManager.GetIns().GetUI(GameUIType.EquipBag).GetComponent<UIPopupBase>();
        bag.SetUIType(pos);
        bag.RegisterBtnOK(OnEquipChosen);
        bag.SetNeedCount(1);
        // Nothing is chosen yet: a mark left by an earlier choosing is cleared.
        List<NewCardInstanceInfo> none = new List<NewCardInstanceInfo>();
        NewBagManager.getInstance().EquipSortTeam(pos, none);
        NewBagManager.getInstance().TreasureSort(none);
        bag.RefreshList();
    }

    private void OnEquipChosen(List<NewCardInstanceInfo> cardList)
    {
        UIManager.GetIns().ShowUI(GameUIType.TeamFirst);
        ShowTreasureStrength(cardList);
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

    /// <summary>The heads, the leader's mark, the lineup's leadership and fighting power; the selected hero, or the first when its place is empty.</summary>
    protected override void RefreshLineUp()
    {
        base.RefreshLineUp();
        TeamConfigManager team = TeamConfigManager.GetIns();
        for (int i = 0; i < mLeaderMarkList.Count && i < team.TeamGrids.Length; i++)
        {
            mLeaderMarkList[i].SetActive(team.TeamGrids[i].MajorCardID != 0 && team.TeamGrids[i].IsLeader);
        }
        mLbLeadership.text = team.GetTeamLeader() + "/" + CharacterManager.GetInst().mCharacterInfo.mMaxLeader;
        mLbFight.text = team.GetTeamFightAfterAdd().ToString();
        int index = mSelectIndex;
        for (int i = 0; i < mHeadList.Count && GetHeroRid(index) == 0; i++)
        {
            index = i;
        }
        SelectHero(index);
    }

    private void SelectHero(int index)
    {
        mSelectIndex = index;
        NewCardInstanceInfo card = NewBagManager.getInstance().getCard(GetHeroRid(index));
        mRoleInfo.gameObject.SetActive(card != null);
        if (card != null)
        {
            mRoleInfo.initContent(card);
        }
        if (card != null && Evn_RefSecondRole != null)
        {
            Evn_RefSecondRole(card);
        }
        // The pieces worn at a place carry its number (1 to 6) as their index.
        List<NewCardInstanceInfo> worn = NewBagManager.getInstance().GetEquipInfoByPosition(index + 1);
        foreach (UIEquipment slot in mEquipList)
        {
            NewCardInstanceInfo piece = worn.Find(e => e.equipTemplate.pos == slot.kuangType);
            if (piece != null)
            {
                slot.InitEquipIconLv(piece);
            }
            else
            {
                slot.ClearData();
            }
        }
    }

    private void OnClickChange(GameObject go)
    {
        NewCardInstanceInfo card = NewBagManager.getInstance().getCard(GetHeroRid(mSelectIndex));
        if (card != null)
        {
            OpenHeroChange(card);
        }
    }

    /// <summary>The chooser of a card to go into the lineup in place of this one (a blank card: into an empty place).</summary>
    private void OpenHeroChange(NewCardInstanceInfo outCard)
    {
        UIItem.mSelectCard = outCard;
        OpenBag(UIItem.EItemType.EItemType_HeroChange, OnHeroChosen);
        NewBagManager.getInstance().heroChangeBagSort(outCard);
        ShowBagPage(1);
    }

    private void OnHeroChosen(List<NewCardInstanceInfo> cardList)
    {
        NewCardInstanceInfo outCard = UIItem.mSelectCard;
        if (cardList.Count > 0 && cardList[0].rid != outCard.rid && !TeamConfigManager.GetIns().CheckCardIsInTeam(cardList[0], outCard))
        {
            return;
        }
        UIManager.GetIns().BackToPreUI();
        if (cardList.Count > 0 && cardList[0].rid != outCard.rid)
        {
            // Destination type 1 is the major card: operation 2 adds the card to the lineup, 1 puts
            // it in place of the other.
            TeamConfigManager.GetIns().RequestGridOperat(cardList[0].rid, outCard.rid, 1, outCard.rid == 0 ? 2 : 1);
        }
    }

    private void OnClickDown(GameObject go)
    {
        long rid = GetHeroRid(mSelectIndex);
        if (rid != 0)
        {
            // Operation 0 removes the card from its own place.
            TeamConfigManager.GetIns().RequestGridOperat(rid, rid, 1, 0);
        }
    }

    /// <summary>The chooser of the lineup's cards, the leader ticked, for the new leader.</summary>
    private void OnClickLeader(GameObject go)
    {
        OpenBag(UIItem.EItemType.EItemType_SetLead, OnLeaderChosen);
        NewBagManager.getInstance().setLeaderBagSort();
        ShowBagPage(1);
    }

    private void OnLeaderChosen(List<NewCardInstanceInfo> cardList)
    {
        UIManager.GetIns().BackToPreUI();
        if (cardList.Count > 0)
        {
            TeamConfigManager.GetIns().RequestLeader(cardList[0].rid);
        }
    }

    /// <summary>The second-hero screen, told the selected hero once it shows.</summary>
    private void OnClickSecondHero(GameObject go)
    {
        if (GetHeroRid(mSelectIndex) != 0)
        {
            UIManager.GetIns().ShowUI(GameUIType.SecondHero);
            SelectHero(mSelectIndex);
        }
    }

    /// <summary>The card chooser for one card, opened over the TeamFirst tab.</summary>
    private void OpenBag(UIItem.EItemType itemType, UIStrengthBag.Delegate_OneParam onChosen)
    {
        UIManager.GetIns().ShowUI(GameUIType.StrengthBag);
        UIStrengthBag bag = (UIStrengthBag)UIManager.GetIns().GetUI(GameUIType.StrengthBag).GetComponent<UIPopupBase>();
        bag.setNeedCount(1);
        bag.clearSelect();
        bag.setItemType(itemType);
        if (!bag.itemList.isReady)
        {
            bag.StartCoroutine(SetItemTypeWhenReady(bag, itemType));
        }
        bag.registerShowPage(ShowBagPage);
        bag.registerOKBtn(onChosen);
    }

    /// <summary>
    /// On the chooser's first opening its own Awake sets the strengthen mode too, once its list has
    /// its cards, maybe after this screen's: the mode is set again after that.
    /// </summary>
    private static IEnumerator SetItemTypeWhenReady(UIStrengthBag bag, UIItem.EItemType itemType)
    {
        while (!bag.itemList.isReady)
        {
            yield return null;
        }
        yield return new WaitForSeconds(GameCommonData.WAIT_TIME * 2);
        bag.setItemType(itemType);
    }

    private void ShowBagPage(int page)
    {
        UIStrengthBag bag = (UIStrengthBag)UIManager.GetIns().GetUI(GameUIType.StrengthBag).GetComponent<UIPopupBase>();
        bag.ReflushItemList(NewBagManager.getInstance().getCardByPage(page), page, NewBagManager.getInstance().SortedCardList.Count);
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
