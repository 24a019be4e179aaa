/*
 * Converts a hero party level request to and from dictionary form: slot 0 holds the level id, slot
 * 16 the name and slot 200 the secretKey.
 */
using System;
using System.Collections.Generic;

namespace CardGame.Enums
{
    /// <summary>
    /// Hero party (英雄派对) request for one level.
    /// </summary>
    public class HeroPartyRequest : BaseMsg
    {
        public int nId;
        //玩家名
        public string userName;

        public HeroPartyRequest()
        {
        }

        public HeroPartyRequest(int id, string sUserName, string sKey)
            : base(sKey)
        {
            nId = id;
            userName = sUserName;
        }

        public HeroPartyRequest(IDictionary<byte, object> dict)
            : base(dict)
        {
            if (dict.ContainsKey(0))
                nId = (int)dict[0];
            if (dict.ContainsKey(16))
                userName = (string)dict[16];
        }

        /// <summary>
        /// Unlike the other messages, this creates a new dictionary through out, so anything the
        /// caller's variable held before is replaced rather than added to.
        /// </summary>
        public void ToDictionary(out Dictionary<byte, Object> dict)
        {
            dict = new Dictionary<byte, object>();
            dict[0] = nId;
            dict[16] = userName;
            dict[200] = this.secretKey;
        }
    }
}
