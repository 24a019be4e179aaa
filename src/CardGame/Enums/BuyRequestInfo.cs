/*
 * Converts a mall purchase to and from dictionary form: slot 0 holds the item id, slot 1 the count
 * and slot 16 the player name, and secretKey is added at slot 200 when written.
 */
using System;
using System.Collections.Generic;

namespace CardGame.Enums
{
    /// <summary>
    /// Buys an item from the mall.
    /// </summary>
    public class BuyRequestInfo : BaseMsg
    {
        public int nBuyId;
        public int nCount;
        //玩家名
        public string userName;

        public BuyRequestInfo()
        {
        }

        public BuyRequestInfo(int buyId, int count, string sUserName, string sKey)
            : base(sKey)
        {
            nBuyId = buyId;
            nCount = count;
            userName = sUserName;
        }

        /// <summary>
        /// An absent slot leaves its field at the type default, so a message without slot 1 gives
        /// nCount 0, not 1.
        /// </summary>
        public BuyRequestInfo(IDictionary<byte, object> dict)
            : base(dict)
        {
            if (dict.ContainsKey(0))
                nBuyId = (int)dict[0];
            if (dict.ContainsKey(1))
                nCount = (int)dict[1];
            if (dict.ContainsKey(16))
                userName = (string)dict[16];
        }

        public void ToDictionary(ref Dictionary<byte, Object> dict)
        {
            dict[0] = nBuyId;
            dict[1] = nCount;
            dict[16] = userName;
            dict[200] = this.secretKey;
        }
    }
}
