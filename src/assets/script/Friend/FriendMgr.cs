using System.Collections.Generic;
using CardGame.Enums;
using SanGuo.Common;

namespace Assets.Script.Friend
{
    /// <summary>
    /// The player's friends by player id, filled from the friend list answers, the friends who can
    /// help in a fight, and the friend requests (keys of FriendOnePageResult).
    /// </summary>
    public class FriendMgr
    {
        private static FriendMgr instance = new FriendMgr();
        private Dictionary<long, FriendInfo> mFirendDictionary = new Dictionary<long, FriendInfo>();
        private List<FriendInfo> mFightFriends = new List<FriendInfo>();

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

        /// <summary> The friends who can help in a fight, from the last FightFriends answer. </summary>
        public List<FriendInfo> FightFriendList
        {
            get { return mFightFriends; }
        }

        /// <summary> Friend rows of an answer: the whole list (GetRoleFriendInfo) replaces the friends, a new friend (RequestFriends) is added. </summary>
        public void RefFriends(Dictionary<byte, object> dict, bool bWholeList)
        {
            if (bWholeList)
            {
                mFirendDictionary.Clear();
            }
            foreach (FriendInfo info in ReadFriends(dict))
            {
                mFirendDictionary[info.PlayerId] = info;
            }
        }

        /// <summary>
        /// The friends who can help in a fight; the fight's lineup screen opens with the first of
        /// them as the helper (none: LeadId 0, as when the friend step is locked).
        /// </summary>
        public void RefFightFriends(Dictionary<byte, object> dict)
        {
            mFightFriends = ReadFriends(dict);
            FriendInfo helper = mFightFriends.Count > 0 ? mFightFriends[0] : new FriendInfo();
            UIManager.GetIns().ShowUI(GameUIType.Fight_StartOK, new object[] { helper });
        }

        private static List<FriendInfo> ReadFriends(Dictionary<byte, object> dict)
        {
            List<FriendInfo> list = new List<FriendInfo>();
            if (!dict.ContainsKey((byte)FriendOnePageResult.ID))
            {
                return list;
            }
            long[] ids = (long[])dict[(byte)FriendOnePageResult.ID];
            string[] names = (string[])dict[(byte)FriendOnePageResult.Name];
            int[] levels = (int[])dict[(byte)FriendOnePageResult.Level];
            int[] leaders = (int[])dict[(byte)FriendOnePageResult.ChiefID];
            long[] leaderRids = (long[])dict[(byte)FriendOnePageResult.LeaderRID];
            int[] leaderLevels = (int[])dict[(byte)FriendOnePageResult.LeaderLevel];
            for (int i = 0; i < ids.Length; i++)
            {
                FriendInfo info = new FriendInfo();
                info.PlayerId = ids[i];
                info.PlayerName = names[i];
                info.PlayerLevel = levels[i];
                info.LeadId = leaders[i];
                info.LeadRId = leaderRids[i];
                info.LeaderLV = leaderLevels[i];
                list.Add(info);
            }
            return list;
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
