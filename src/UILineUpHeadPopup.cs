using System.Collections.Generic;
using UnityEngine;
using Assets.Script.Bag;
using Assets.Script.CombatSystem;

/// <summary>
/// Base of the screens that show the lineup heads (UITeamFormation, UIStartFight): the heads follow
/// TeamConfigManager's lineup, and dragging one head onto another swaps the two heroes.
/// </summary>
public class UILineUpHeadPopup : UIPopupBase
{
    public List<NewDragItem> mHeadList = new List<NewDragItem>();

    // Set by the newbie guide: while on, only the named head can be dragged.
    public bool isNewhandLead = false;
    public string isNewhandLeadButtonName = string.Empty;

    public override void ShowControls()
    {
        base.ShowControls();
        // ShowControls runs on every show, so each handler is removed before it is attached.
        for (int i = 0; i < mHeadList.Count; i++)
        {
            InitDragItem(mHeadList[i], i, NewDragItem.EDragItemType.EmTeamHero);
            mHeadList[i].EvnDragItemDrop -= OnDropHead;
            mHeadList[i].EvnDragItemDrop += OnDropHead;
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

    /// <summary>Gives the item its index in its list and makes it draggable onto items of its type.</summary>
    protected void InitDragItem(NewDragItem item, int index, NewDragItem.EDragItemType type)
    {
        UIUserData data = item.UserData;
        if (data == null)
        {
            data = item.gameObject.AddComponent<UIUserData>();
        }
        data.Index = index;
        item.IsDragable = true;
        item.DragItemType = type;
    }

    /// <summary>Shows each head with its hero's icon, or hides it when its grid has no hero.</summary>
    protected virtual void RefreshLineUp()
    {
        for (int i = 0; i < mHeadList.Count; i++)
        {
            NewCardInstanceInfo card = NewBagManager.getInstance().getCard(GetHeroRid(i));
            mHeadList[i].gameObject.SetActive(card != null);
            if (card != null)
            {
                UIHelper.SetHeadIconSprite(mHeadList[i].gameObject, card.tempelateInfo.mHeadID);
            }
        }
    }

    /// <summary>The major card of the lineup grid at index, 0 for none.</summary>
    protected long GetHeroRid(int index)
    {
        TeamConfigManager.GridInfo[] grids = TeamConfigManager.GetIns().TeamGrids;
        if (grids == null || index < 0 || index >= grids.Length || grids[index] == null)
        {
            return 0;
        }
        return grids[index].MajorCardID;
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
}
