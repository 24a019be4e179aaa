using Assets.Script.Account;
using Assets.Script.Common;
using Assets.Script.GuideHelp;
using Assets.Script.MustUpdate;
using Assets.Script.Protocol.Response;
using KGFMessage;
using KGFUtils;
using UnityEngine;
using Google2u;
using Assets.Script.TutorialSystem;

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
        /// <summary>
        /// The last member, so a default PanelState is FriendInfo, not UnKnown.
        /// </summary>
        PanelState_UnKnown,
    }

    #endregion
}

#endregion
