/*
 * Carries a task battle request to and from a byte-keyed dictionary: keys 0 to 4 for task, friend,
 * leader, battle array and count, 16 for the name, 200 for the secret key.
 */
using System;
using System.Collections.Generic;

namespace CardGame.Enums
{
    /// <summary>
    /// Starts a task battle (副本), with the chosen friend and the sweep count.
    /// </summary>
    public class BattlePVERequest : BaseMsg
    {
        public int nTaskId;
        public long nFriendId;
        public long nFriendLeader;
        //出战卡牌
        public long[] nBattleArray;
        //扫荡次数
        public int nQuickCount;
        //玩家名
        public string userName;

        public BattlePVERequest()
        {
        }

        public BattlePVERequest(string sUserName, int taskId, long friendId, long friendLeader, long[] battleArray, int quickCount, string sKey)
            : base(sKey)
        {
            userName = sUserName;
            nTaskId = taskId;
            nFriendId = friendId;
            nFriendLeader = friendLeader;
            // The array is kept by reference, not copied.
            nBattleArray = battleArray;
            nQuickCount = quickCount;
        }

        public BattlePVERequest(IDictionary<byte, object> dict)
            : base(dict)
        {
            // Each key is read only if present. Unboxing needs the exact stored type (int, long,
            // long[], string), or it throws InvalidCastException.
            if (dict.ContainsKey(0))
                nTaskId = (int)dict[0];
            if (dict.ContainsKey(1))
                nFriendId = (long)dict[1];
            if (dict.ContainsKey(2))
                nFriendLeader = (long)dict[2];
            if (dict.ContainsKey(3))
                nBattleArray = (long[])dict[3];
            if (dict.ContainsKey(4))
                nQuickCount = (int)dict[4];
            if (dict.ContainsKey(16))
                userName = (string)dict[16];
        }

        public void ToDictionary(ref Dictionary<byte, Object> dict)
        {
            // Keys must match the dictionary constructor's so a round trip keeps every field.
            dict[0] = nTaskId;
            dict[1] = nFriendId;
            dict[2] = nFriendLeader;
            dict[3] = nBattleArray;
            dict[4] = nQuickCount;
            dict[16] = userName;
            dict[200] = this.secretKey;
        }
    }
}
