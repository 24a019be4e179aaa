/*
 * Converts a treasure attribute change to and from a dictionary keyed by TreasureAppInfoResult.
 * actionFlag chooses whether the attribute treAtt is added to or removed from treasureID, and
 * treAttNum is sent alongside. ToDictionary writes all five fields plus the secret key under 200;
 * the dictionary constructor restores only the keys present.
 */
using System;
using System.Collections.Generic;

namespace CardGame.Enums
{
    /// <summary>
    /// Adds (0) or removes (1) a treasure's attribute; keyed by TreasureAppInfoResult.
    /// </summary>
    public class TreasureAppInfoRequest : BaseMsg
    {
        public string userName;
        public long treasureID;
        public int treAtt;
        public int actionFlag;
        public int treAttNum;

        public TreasureAppInfoRequest()
        {
        }

        /// <summary>
        /// nTreAtt, nActionFlag and nTreAttNum are all ints, so swapping two compiles silently. For
        /// example, passing 5 and 1 in swapped order sends attribute 1 with flag 5.
        /// </summary>
        public TreasureAppInfoRequest(long nTreasureID, int nTreAtt, string sUserName, int nActionFlag, int nTreAttNum, string sKey)
            : base(sKey)
        {
            treasureID = nTreasureID;
            treAtt = nTreAtt;
            userName = sUserName;
            actionFlag = nActionFlag;
            treAttNum = nTreAttNum;
        }

        public TreasureAppInfoRequest(IDictionary<byte, object> dict)
            : base(dict)
        {
            if (dict.ContainsKey((byte)TreasureAppInfoResult.UserName))
                userName = (string)dict[(byte)TreasureAppInfoResult.UserName];
            if (dict.ContainsKey((byte)TreasureAppInfoResult.TreasureID))
                treasureID = (long)dict[(byte)TreasureAppInfoResult.TreasureID];
            if (dict.ContainsKey((byte)TreasureAppInfoResult.TreAtt))
                treAtt = (int)dict[(byte)TreasureAppInfoResult.TreAtt];
            // An absent key leaves actionFlag at 0, which reads as the add case.
            if (dict.ContainsKey((byte)TreasureAppInfoResult.ActionFlag))
                actionFlag = (int)dict[(byte)TreasureAppInfoResult.ActionFlag];
            if (dict.ContainsKey((byte)TreasureAppInfoResult.TreAttNum))
                treAttNum = (int)dict[(byte)TreasureAppInfoResult.TreAttNum];
        }

        public void ToDictionary(ref Dictionary<byte, Object> dict)
        {
            dict[(byte)TreasureAppInfoResult.UserName] = userName;
            dict[(byte)TreasureAppInfoResult.TreasureID] = treasureID;
            dict[(byte)TreasureAppInfoResult.TreAtt] = treAtt;
            dict[(byte)TreasureAppInfoResult.ActionFlag] = actionFlag;
            dict[(byte)TreasureAppInfoResult.TreAttNum] = treAttNum;
            dict[200] = this.secretKey;
        }
    }
}
