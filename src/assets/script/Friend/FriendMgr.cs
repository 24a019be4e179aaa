using System.Collections.Generic;
using CardGame.Enums;

namespace Assets.Script.Friend
{
    /// <summary>
    /// The player's friends by player id, filled from the friend list answers, and the friend
    /// requests (keys of FriendOnePageResult).
    /// </summary>
    public class FriendMgr
    {
        private static FriendMgr instance = new FriendMgr();
        private Dictionary<long, FriendInfo> mFirendDictionary = new Dictionary<long, FriendInfo>();

        public static FriendMgr GetInst()
        {
            return instance;
        }

        public Dictionary<long, FriendInfo> FirendDictionary
        {
            get { return mFirendDictionary; }
        }

        public int GetFriendCount()
        {
            return mFirendDictionary.Count;
        }

        public bool IsFriend(long roleId)
        {
            FriendInfo info = GetFriendInfoByID(roleId);
            return info != null && info.IsFiend;
        }

        public FriendInfo GetFriendInfoByID(long roleId)
        {
            FriendInfo info;
            mFirendDictionary.TryGetValue(roleId, out info);
            return info;
        }

        /// <summary> Asks for the friend list (DoType 0). </summary>
        public void RequestFrendList()
        {
            Dictionary<byte, object> dicData = NewRequest(0);
            SanGuoClient.GetActiveInst().Request((int)OperationCode.GetRoleFriendInfo, dicData, true, 0, false, false);
        }

        /// <summary> Asks the player roleId to become a friend. </summary>
        public void RequestAddFriend(long roleId)
        {
            Dictionary<byte, object> dicData = NewRequest(0);
            dicData[(byte)FriendOnePageResult.FriendId] = roleId;
            SanGuoClient.GetActiveInst().Request((int)OperationCode.RequestFriends, dicData, true, 0, false, false);
        }

        /// <summary> Asks for one page of the friends that can help in a fight. </summary>
        public void RequestFightFrendList(int page)
        {
            Dictionary<byte, object> dicData = NewRequest(0);
            dicData[(byte)FriendOnePageResult.ID] = page;
            SanGuoClient.GetActiveInst().Request((int)OperationCode.FightFriends, dicData, true, 0, false, false);
        }

        private Dictionary<byte, object> NewRequest(byte doType)
        {
            Dictionary<byte, object> dicData = new Dictionary<byte, object>();
            dicData[(byte)FriendOnePageResult.UserName] = SanGuoLogin.UserName;
            dicData[(byte)FriendOnePageResult.DoType] = doType;
            return dicData;
        }
    }
}
