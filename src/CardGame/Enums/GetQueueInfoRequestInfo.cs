/*
 * Asks for the player's queues by sending only the name in slot 16 and secretKey in slot 200. Code
 * gives the operation code as a byte for the sender to use.
 */
using System;
using System.Collections.Generic;

namespace CardGame.Enums
{
    /// <summary>
    /// Asks for the player's team queues.
    /// </summary>
    public class GetQueueInfoRequestInfo : BaseMsg
    {
        /// <summary>
        /// A public static field that is not readonly, so assigning it changes the code seen by
        /// every caller.
        /// </summary>
        public static byte Code = (byte)OperationCode.GetQueueInfo;

        //玩家名
        public string userName;

        public GetQueueInfoRequestInfo()
        {
        }

        public GetQueueInfoRequestInfo(string sUserName, string sKey)
            : base(sKey)
        {
            userName = sUserName;
        }

        public GetQueueInfoRequestInfo(IDictionary<byte, object> dict)
            : base(dict)
        {
            if (dict.ContainsKey(16))
                userName = (string)dict[16];
        }

        public void ToDictionary(ref Dictionary<byte, Object> dict)
        {
            dict[16] = userName;
            dict[200] = this.secretKey;
        }
    }
}
