/*
 * Converts a level-up request to and from a dictionary: key 0 holds the main hero's rid, 1 the
 * type, 16 the user name and 200 the secret key. Absent keys stay at their defaults.
 */
using System;
using System.Collections.Generic;

namespace CardGame.Enums
{
    /// <summary>
    /// Levels up a stand position (second hero slot) of a main hero.
    /// </summary>
    public class RelativeLevelUpRequestInfo : BaseMsg
    {
        public long rid;
        public int nType;
        //玩家名
        public string userName;

        public RelativeLevelUpRequestInfo()
        {
        }

        public RelativeLevelUpRequestInfo(long mainRid, int type, string sUserName, string sKey)
            : base(sKey)
        {
            rid = mainRid;
            nType = type;
            userName = sUserName;
        }

        public RelativeLevelUpRequestInfo(IDictionary<byte, object> dict)
            : base(dict)
        {
            // rid must be boxed as long and nType as int. An int stored for rid throws
            // InvalidCastException.
            if (dict.ContainsKey(0))
                rid = (long)dict[0];
            if (dict.ContainsKey(1))
                nType = (int)dict[1];
            if (dict.ContainsKey(16))
                userName = (string)dict[16];
        }

        public void ToDictionary(ref Dictionary<byte, Object> dict)
        {
            dict[0] = rid;
            dict[1] = nType;
            dict[16] = userName;
            dict[200] = this.secretKey;
        }
    }
}
