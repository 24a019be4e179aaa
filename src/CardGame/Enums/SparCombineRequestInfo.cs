/*
 * Converts a gem-combine request, a source id and a user name, to and from a dictionary keyed 0
 * and 16, with the secret key under 200.
 */
using System;
using System.Collections.Generic;

namespace CardGame.Enums
{
    /// <summary>
    /// Combines gems (宝石合成) from one id.
    /// </summary>
    public class SparCombineRequestInfo : BaseMsg
    {
        public int fromId;
        //玩家名
        public string userName;

        public SparCombineRequestInfo()
        {
        }

        public SparCombineRequestInfo(string sUserName, int nFromId, string sKey)
            : base(sKey)
        {
            userName = sUserName;
            fromId = nFromId;
        }

        public SparCombineRequestInfo(IDictionary<byte, object> dict)
            : base(dict)
        {
            // fromId must be boxed as int. Absent keys leave fromId at 0 and userName null.
            if (dict.ContainsKey(0))
                fromId = (int)dict[0];
            if (dict.ContainsKey(16))
                userName = (string)dict[16];
        }

        public void ToDictionary(ref Dictionary<byte, Object> dict)
        {
            dict[0] = fromId;
            dict[16] = userName;
            dict[200] = this.secretKey;
        }
    }
}
