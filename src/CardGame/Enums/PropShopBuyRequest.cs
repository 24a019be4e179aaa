/*
 * Converts a prop-shop purchase to and from a dictionary with fixed numeric keys: 0 for the error
 * code, 1 for the item index, 2 for the count, 16 for the user name and 200 for the secret key.
 * One type serves both directions, so a request built with the four-argument constructor still
 * sends errorCode 0.
 */
using System;
using System.Collections.Generic;

namespace CardGame.Enums
{
    /// <summary>
    /// Buys count of a prop-shop item; the reply echoes item and count with errorCode.
    /// </summary>
    public class PropShopBuyRequest : BaseMsg
    {
        public int errorCode;
        public int itemIdx;
        public int itemCount;
        //玩家名
        public string userName;

        public PropShopBuyRequest()
        {
        }

        public PropShopBuyRequest(string sUserName, int rID, int count, string sKey)
            : base(sKey)
        {
            userName = sUserName;
            itemIdx = rID;
            itemCount = count;
        }

        public PropShopBuyRequest(IDictionary<byte, object> dict)
            : base(dict)
        {
            // An absent key and an explicit 0 both leave errorCode at 0.
            if (dict.ContainsKey(0))
                errorCode = (int)dict[0];
            if (dict.ContainsKey(1))
                itemIdx = (int)dict[1];
            // Must be a boxed int. Buying 3 of item 5 sets key 1 to 5 and key 2 to 3.
            if (dict.ContainsKey(2))
                itemCount = (int)dict[2];
            if (dict.ContainsKey(16))
                userName = (string)dict[16];
        }

        public void ToDictionary(ref Dictionary<byte, Object> dict)
        {
            dict[0] = errorCode;
            dict[1] = itemIdx;
            dict[2] = itemCount;
            dict[16] = userName;
            dict[200] = this.secretKey;
        }
    }
}
