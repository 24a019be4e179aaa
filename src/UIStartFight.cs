using System.Collections.Generic;
using UnityEngine;
using Assets.Script.Bag;
using Assets.Script.CombatSystem;
using Assets.Script.Friend;

/// <summary>
/// Lineup check before a task fight (GameUIType.Fight_StartOK): heads can be dragged to swap
/// places, and the start button sends the fight with the chosen helper friend.
/// </summary>
public class UIStartFight : UIPopupBase
{
    public List<NewDragItem> mHeadList = new List<NewDragItem>();
    public GameObject mBtnStart;

    // Set by the newbie guide: while on, only the named head can be dragged.
    public bool isNewhandLead = false;
    public string isNewhandLeadButtonName = string.Empty;

    public override void ShowControls()
    {
        base.ShowControls();
        // ShowControls runs on every show, so each handler is removed before it is attached.
        for (int i = 0; i < mHeadList.Count; i++)
        {
            UIUserData data = mHeadList[i].UserData;
            if (data == null)
            {
                data = mHeadList[i].gameObject.AddComponent<UIUserData>();
            }
            data.Index = i;
            mHeadList[i].IsDragable = true;
            mHeadList[i].EvnDragItemDrop -= OnDropHead;
            mHeadList[i].EvnDragItemDrop += OnDropHead;
        }
        UIEventListener.Get(mBtnStart).onClick = OnClickStart;
    }

    /// <summary>
    /// Expects an object array whose first entry is the helper FriendInfo (LeadId 0 for none).
    /// </summary>
    public override void SetParam(object param)
    {
        base.SetParam(param);
        object[] p = param as object[];
        if (p != null && p.Length > 0)
        {
            FightManager.GetInst().CurFriendInfo = p[0] as FriendInfo;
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

    private void RefreshLineUp()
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

    private long GetHeroRid(int index)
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

    private void OnClickStart(GameObject go)
    {
        long[] troop = TeamConfigManager.GetIns().GetAllRoleInTeam(false).ToArray();
        FightManager.GetInst().ICurArray = troop;
        FriendInfo friend = FightManager.GetInst().CurFriendInfo;
        long friendId = (friend != null && friend.LeadId != 0) ? friend.PlayerId : 0;
        long friendLeader = (friend != null && friend.LeadId != 0) ? friend.LeadRId : 0;
        TaskManager.GetInst().DoTask(FightManager.GetInst().FightMonsterID, friendId, friendLeader, troop);
    }
}
