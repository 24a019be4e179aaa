using UnityEngine;
using Assets.Script.CombatSystem;
using Assets.Script.Friend;

/// <summary>
/// Lineup check before a task fight (GameUIType.Fight_StartOK): heads can be dragged to swap
/// places, and the start button sends the fight with the chosen helper friend.
/// </summary>
public class UIStartFight : UILineUpHeadPopup
{
    public GameObject mBtnStart;

    public override void ShowControls()
    {
        base.ShowControls();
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
