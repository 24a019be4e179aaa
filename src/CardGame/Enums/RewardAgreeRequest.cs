/*
 * Carries a reward claim out and its result back in one dictionary-backed type. The request
 * constructor sets only the reward id and user name. The reply adds errorCode, cardWeiyiID and
 * three parallel arrays, where index i of nTypeList, nIDList and nValueList together describe one
 * granted reward. Keys run from 0 to 5, with 16 for the name and 200 for the secret key.
 */
using System;
using System.Collections.Generic;

namespace CardGame.Enums
{
    /// <summary>
    /// Claims a task reward; the reply lists the rewards as parallel arrays.
    /// </summary>
    public class RewardAgreeRequest : BaseMsg
    {
        public int errorCode;
        public int nRewardId;
        //AwardType
        public int[] nTypeList;
        public long[] nIDList;
        public int[] nValueList;
        //武将图鉴ID
        public byte cardWeiyiID;
        //玩家名
        public string userName;

        public RewardAgreeRequest()
        {
        }

        public RewardAgreeRequest(int rewardId, string sUserName, string sKey)
            : base(sKey)
        {
            nRewardId = rewardId;
            userName = sUserName;
        }

        public RewardAgreeRequest(IDictionary<byte, object> dict)
            : base(dict)
        {
            if (dict.ContainsKey(0))
                errorCode = (int)dict[0];
            if (dict.ContainsKey(1))
                nRewardId = (int)dict[1];
            // Each array is taken as is, by reference. The three lengths are not compared, so an
            // index is valid only if it is below all three lengths.
            if (dict.ContainsKey(2))
                nTypeList = (int[])dict[2];
            if (dict.ContainsKey(3))
                nIDList = (long[])dict[3];
            if (dict.ContainsKey(4))
                nValueList = (int[])dict[4];
            if (dict.ContainsKey(5))
                cardWeiyiID = (byte)dict[5];
            if (dict.ContainsKey(16))
                userName = (string)dict[16];
        }

        public void ToDictionary(ref Dictionary<byte, Object> dict)
        {
            dict[0] = errorCode;
            dict[1] = nRewardId;
            dict[2] = nTypeList;
            dict[3] = nIDList;
            dict[4] = nValueList;
            dict[5] = cardWeiyiID;
            dict[16] = userName;
            dict[200] = this.secretKey;
        }
    }
}
