/*
 * Sends the id of one recharge entry with the user name: key 0 holds the id, 16 the name and 200
 * the secret key. The dictionary constructor reads back whichever of these are present.
 */
using System;
using System.Collections.Generic;

namespace CardGame.Enums
{
    /// <summary>
    /// Top-up of one recharge-table entry.
    /// </summary>
    public class RMBRequestInfo : BaseMsg
    {
        public int nId;
        //玩家名
        public string userName;

        public RMBRequestInfo()
        {
        }

        public RMBRequestInfo(string sUserName, int id, string sKey)
            : base(sKey)
        {
            userName = sUserName;
            nId = id;
        }

        public RMBRequestInfo(IDictionary<byte, object> dict)
            : base(dict)
        {
            // The id must be boxed as int. A missing key leaves nId at 0.
            if (dict.ContainsKey(0))
                nId = (int)dict[0];
            if (dict.ContainsKey(16))
                userName = (string)dict[16];
        }

        public void ToDictionary(ref Dictionary<byte, Object> dict)
        {
            dict[0] = nId;
            dict[16] = userName;
            dict[200] = this.secretKey;
        }
    }
}
