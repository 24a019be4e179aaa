/*
 * Converts a boss-token hero exchange between a byte-keyed dictionary and fields. The dictionary
 * constructor reads slot 0 as heroID and slot 16 as userName, and ToDictionary writes both back
 * plus secretKey at slot 200, so the two sides must keep the same slot numbers.
 */
using System;
using System.Collections.Generic;

namespace CardGame.Enums
{
    /// <summary>
    /// Exchanges boss tokens for a hero card; the reply names the hero.
    /// </summary>
    public class BossPaiShopRequest : BaseMsg
    {
        public int heroID;
        //玩家名
        public string userName;

        public BossPaiShopRequest()
        {
        }

        public BossPaiShopRequest(int cardID, string sUserName, string sKey)
            : base(sKey)
        {
            heroID = cardID;
            userName = sUserName;
        }

        /// <summary>
        /// Each slot is optional: a missing one leaves heroID at 0 or userName null. A slot holding
        /// a different boxed type, such as a long, throws on the unboxing cast.
        /// </summary>
        public BossPaiShopRequest(IDictionary<byte, object> dict)
            : base(dict)
        {
            if (dict.ContainsKey(0))
                heroID = (int)dict[0];
            if (dict.ContainsKey(16))
                userName = (string)dict[16];
        }

        public void ToDictionary(ref Dictionary<byte, Object> dict)
        {
            dict[0] = heroID;
            dict[16] = userName;
            dict[200] = this.secretKey;
        }
    }
}
