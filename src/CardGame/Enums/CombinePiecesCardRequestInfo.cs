/*
 * Handles a fragment combine in both directions. The sending constructor fills cardID and the
 * name, and a reply read from a dictionary may also carry errorCode in slot 0. cardID sits in slot
 * 1 and the name in slot 16.
 */
using System;
using System.Collections.Generic;

namespace CardGame.Enums
{
    /// <summary>
    /// Combines the fragments of a card; the reply carries errorCode.
    /// </summary>
    public class CombinePiecesCardRequestInfo : BaseMsg
    {
        /// <summary>
        /// Left at 0 by the sending constructor, so every outgoing request writes 0 into slot 0.
        /// </summary>
        public int errorCode;
        public int cardID;
        //玩家名
        public string userName;

        public CombinePiecesCardRequestInfo()
        {
        }

        public CombinePiecesCardRequestInfo(int nCardID, string sUserName, string sKey)
            : base(sKey)
        {
            cardID = nCardID;
            userName = sUserName;
        }

        public CombinePiecesCardRequestInfo(IDictionary<byte, object> dict)
            : base(dict)
        {
            if (dict.ContainsKey(0))
                errorCode = (int)dict[0];
            if (dict.ContainsKey(1))
                cardID = (int)dict[1];
            if (dict.ContainsKey(16))
                userName = (string)dict[16];
        }

        public void ToDictionary(ref Dictionary<byte, Object> dict)
        {
            dict[0] = errorCode;
            dict[1] = cardID;
            dict[16] = userName;
            dict[200] = this.secretKey;
        }
    }
}
