/*
 * Carries a use-item request out and its result back in one type. The request constructor sets
 * only the item id and user name. The reply fills three parallel arrays at keys 1 to 3 and
 * cardWeiyiID at key 4, with key 0 for the id, 16 for the name and 200 for the secret key.
 */
using System;
using System.Collections.Generic;

namespace CardGame.Enums
{
    /// <summary>
    /// Uses one item; the reply lists what it gave as parallel type/id/count arrays.
    /// </summary>
    public class UsePropRequestInfo : BaseMsg
    {
        public int UsePropID;
        //AwardType
        public new int[] GetType;
        public long[] GetID;
        public int[] GetNum;
        //武将图鉴ID
        public byte cardWeiyiID;
        //玩家名
        public string userName;

        public UsePropRequestInfo()
        {
        }

        public UsePropRequestInfo(int propID, string sUserName, string sKey)
            : base(sKey)
        {
            UsePropID = propID;
            userName = sUserName;
        }

        public UsePropRequestInfo(IDictionary<byte, object> dict)
            : base(dict)
        {
            if (dict.ContainsKey(0))
                UsePropID = (int)dict[0];
            if (dict.ContainsKey(1))
                GetType = (int[])dict[1];
            if (dict.ContainsKey(2))
                GetID = (long[])dict[2];
            if (dict.ContainsKey(3))
                GetNum = (int[])dict[3];
            if (dict.ContainsKey(4))
                cardWeiyiID = (byte)dict[4];
            if (dict.ContainsKey(16))
                userName = (string)dict[16];
        }

        public void ToDictionary(ref Dictionary<byte, Object> dict)
        {
            dict[0] = UsePropID;
            dict[1] = GetType;
            dict[2] = GetID;
            dict[3] = GetNum;
            dict[4] = cardWeiyiID;
            dict[16] = userName;
            dict[200] = this.secretKey;
        }
    }
}
