/*
 * Names the friend panel's states as an implicitly numbered enum. PanelState_FriendInfo is 0 and
 * PanelState_UnKnown is 4.
 */
using Assets.Script.Common;
using UnityEngine;

#region namespace Assets.Script.Friend

namespace Assets.Script.Friend
{
    #region enum PanelState

    public enum PanelState
    {
        PanelState_FriendInfo,
        PanelState_ApplyFriend,
        PanelState_SeachFriend,
        PanelState_SelectFriend,
        PanelState_UnKnown,
    }

    #endregion
}

#endregion
