using System;
using System.Collections.Generic;

namespace CardGame.Enums
{
    /// <summary>
    /// Card draw; the draw id picks the pool and the count (e.g. 10001 one gold draw). The reply
    /// names the drawn cards by their instance ids (vCardRid), sent to the bag before it.
    /// </summary>
    public class GamblingRoleRequest : BaseMsg
    {
        public int nGambleId;
        //玩家名
        public string userName;
        public long[] vCardRid = new long[0];

        public GamblingRoleRequest()
        {
        }

        public GamblingRoleRequest(int gambleId, string sUserName, string sKey)
            : base(sKey)
        {
            nGambleId = gambleId;
            userName = sUserName;
        }

        public GamblingRoleRequest(IDictionary<byte, object> dict)
            : base(dict)
        {
            if (dict.ContainsKey(0))
                nGambleId = (int)dict[0];
            if (dict.ContainsKey(1))
                vCardRid = (long[])dict[1];
            if (dict.ContainsKey(16))
                userName = (string)dict[16];
        }

        public void ToDictionary(ref Dictionary<byte, Object> dict)
        {
            dict[0] = nGambleId;
            dict[1] = vCardRid;
            dict[16] = userName;
            dict[200] = this.secretKey;
        }
    }
}
