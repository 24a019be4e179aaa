/*
 * Converts a VIP gift, welfare or first-charge gift message between typed fields and the
 * byte-keyed parameter dictionary the server uses. The dictionary constructor reads keys 0, 1 and
 * 16 only when they are present. ToDictionary writes those three keys back and adds the secret key
 * under 200.
 */
using System;
using System.Collections.Generic;

namespace CardGame.Enums
{
    /// <summary>
    /// Buys or claims a VIP gift, welfare or first-charge gift; the reply carries errorCode.
    /// </summary>
    public class VIPGiftBuyRequest : BaseMsg
    {
        public int errorCode;
        public int resId;
        //玩家名
        public string userName;

        public VIPGiftBuyRequest()
        {
        }

        public VIPGiftBuyRequest(string sUserName, int nResId, int errCode, string sKey)
            : base(sKey)
        {
            userName = sUserName;
            resId = nResId;
            errorCode = errCode;
        }

        public VIPGiftBuyRequest(IDictionary<byte, object> dict)
            : base(dict)
        {
            if (dict.ContainsKey(0))
                errorCode = (int)dict[0];
            if (dict.ContainsKey(1))
                resId = (int)dict[1];
            if (dict.ContainsKey(16))
                userName = (string)dict[16];
        }

        /// <summary>
        /// Assigns by indexer, so existing entries are overwritten and one dictionary can be
        /// reused; key 16 is stored even when userName is null.
        /// </summary>
        public void ToDictionary(ref Dictionary<byte, Object> dict)
        {
            dict[0] = errorCode;
            dict[1] = resId;
            dict[16] = userName;
            dict[200] = this.secretKey;
        }
    }
}
