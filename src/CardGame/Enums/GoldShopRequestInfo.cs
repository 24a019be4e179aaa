/*
 * Converts a gold purchase to and from dictionary form: slot 0 holds the purchase type, slot 1 the
 * task id and slot 16 the name, with secretKey added at slot 200.
 */
using System;
using System.Collections.Generic;

namespace CardGame.Enums
{
    /// <summary>
    /// Gold purchase: 1 stamina, 2 energy, 3 bag space, 4 friend slots, 5 monthly card,
    /// 6 task attempts (for taskId).
    /// </summary>
    public class GoldShopRequestInfo : BaseMsg
    {
        public int nBuyType;
        /// <summary>
        /// Sent for every purchase type, not only type 6; it is 0 unless the caller passes a task
        /// id.
        /// </summary>
        public int nTaskId;
        //玩家名
        public string userName;

        public GoldShopRequestInfo()
        {
        }

        public GoldShopRequestInfo(string sUserName, int buyType, int taskId, string sKey)
            : base(sKey)
        {
            userName = sUserName;
            nBuyType = buyType;
            nTaskId = taskId;
        }

        public GoldShopRequestInfo(IDictionary<byte, object> dict)
            : base(dict)
        {
            if (dict.ContainsKey(0))
                nBuyType = (int)dict[0];
            if (dict.ContainsKey(1))
                nTaskId = (int)dict[1];
            if (dict.ContainsKey(16))
                userName = (string)dict[16];
        }

        public void ToDictionary(ref Dictionary<byte, Object> dict)
        {
            dict[0] = nBuyType;
            dict[1] = nTaskId;
            dict[16] = userName;
            dict[200] = this.secretKey;
        }
    }
}
