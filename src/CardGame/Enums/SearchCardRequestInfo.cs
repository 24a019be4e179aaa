/*
 * Converts a request naming one card by rid to and from a dictionary: key 0 holds the rid, 16 the
 * user name and 200 the secret key.
 */
using System;
using System.Collections.Generic;

namespace CardGame.Enums
{
    /// <summary>
    /// Explores (武将挖掘) with one card.
    /// </summary>
    public class SearchCardRequestInfo : BaseMsg
    {
        public long rid;
        //玩家名
        public string userName;

        public SearchCardRequestInfo()
        {
        }

        public SearchCardRequestInfo(string sUserName, long cardRid, string sKey)
            : base(sKey)
        {
            userName = sUserName;
            rid = cardRid;
        }

        public SearchCardRequestInfo(IDictionary<byte, object> dict)
            : base(dict)
        {
            // The rid must be boxed as long. A missing key leaves it at 0 and userName null.
            if (dict.ContainsKey(0))
                rid = (long)dict[0];
            if (dict.ContainsKey(16))
                userName = (string)dict[16];
        }

        public void ToDictionary(ref Dictionary<byte, Object> dict)
        {
            dict[0] = rid;
            dict[16] = userName;
            dict[200] = this.secretKey;
        }
    }
}
