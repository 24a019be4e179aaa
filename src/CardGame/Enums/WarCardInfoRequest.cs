/*
 * Converts a war-card equip message between fields and the byte-keyed parameter dictionary. Keys 0
 * to 3 carry the error code, card id, grid index and count, and key 16 carries the user name.
 * ToDictionary also adds the secret key under 200. When reading, a missing key leaves its field at
 * the default, 0 or null.
 */
using System;
using System.Collections.Generic;

namespace CardGame.Enums
{
    /// <summary>
    /// Equips a war card (战阵卡) in a grid.
    /// </summary>
    public class WarCardInfoRequest : BaseMsg
    {
        public int errorCode;
        public int nWarcraftCardId;
        public int nWarcraftGridIdx;
        public int nCount;
        //玩家名
        public string userName;

        public WarCardInfoRequest()
        {
        }

        public WarCardInfoRequest(int cardId, int gridIdx, int count, string sUserName, int errCode, string sKey)
            : base(sKey)
        {
            nWarcraftCardId = cardId;
            nWarcraftGridIdx = gridIdx;
            nCount = count;
            userName = sUserName;
            errorCode = errCode;
        }

        public WarCardInfoRequest(IDictionary<byte, object> dict)
            : base(dict)
        {
            // Each value is unboxed with a direct cast, so a key holding anything other than a
            // boxed int, or a string for key 16, throws rather than converting.
            if (dict.ContainsKey(0))
                errorCode = (int)dict[0];
            if (dict.ContainsKey(1))
                nWarcraftCardId = (int)dict[1];
            if (dict.ContainsKey(2))
                nWarcraftGridIdx = (int)dict[2];
            if (dict.ContainsKey(3))
                nCount = (int)dict[3];
            if (dict.ContainsKey(16))
                userName = (string)dict[16];
        }

        /// <summary>
        /// Always writes all six keys, so the server receives explicit zeros for fields that were
        /// never set.
        /// </summary>
        public void ToDictionary(ref Dictionary<byte, Object> dict)
        {
            dict[0] = errorCode;
            dict[1] = nWarcraftCardId;
            dict[2] = nWarcraftGridIdx;
            dict[3] = nCount;
            dict[16] = userName;
            dict[200] = this.secretKey;
        }
    }
}
