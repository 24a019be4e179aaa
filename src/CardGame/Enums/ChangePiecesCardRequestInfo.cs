/*
 * Handles a fragment swap in both directions. The sending constructor fills the two template ids
 * and the name. A reply read from a dictionary may also fill errorCode from slot 0. Slot 1 holds
 * the template given up, slot 2 the one received and slot 16 the name.
 */
using System;
using System.Collections.Generic;

namespace CardGame.Enums
{
    /// <summary>
    /// Swaps one fragment template for another; the reply carries errorCode.
    /// </summary>
    public class ChangePiecesCardRequestInfo : BaseMsg
    {
        /// <summary>
        /// The sending constructor never sets this, so every outgoing request writes 0 into slot 0.
        /// </summary>
        public int errorCode;
        public int delPieceTID;
        public int getPieceTID;
        //玩家名
        public string userName;

        public ChangePiecesCardRequestInfo()
        {
        }

        public ChangePiecesCardRequestInfo(int delTID, int getTID, string sUserName, string sKey)
            : base(sKey)
        {
            delPieceTID = delTID;
            getPieceTID = getTID;
            userName = sUserName;
        }

        public ChangePiecesCardRequestInfo(IDictionary<byte, object> dict)
            : base(dict)
        {
            if (dict.ContainsKey(0))
                errorCode = (int)dict[0];
            if (dict.ContainsKey(1))
                delPieceTID = (int)dict[1];
            if (dict.ContainsKey(2))
                getPieceTID = (int)dict[2];
            if (dict.ContainsKey(16))
                userName = (string)dict[16];
        }

        public void ToDictionary(ref Dictionary<byte, Object> dict)
        {
            dict[0] = errorCode;
            dict[1] = delPieceTID;
            dict[2] = getPieceTID;
            dict[16] = userName;
            dict[200] = this.secretKey;
        }
    }
}
