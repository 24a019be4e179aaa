/*
 * Carries a PVP plunder outcome (an error code, an integer result and a reward string) to and from
 * a byte-keyed dictionary, adding secretKey under key 200 on write.
 */
using System;
using System.Collections.Generic;

namespace CardGame.Enums
{
    public class PlunderPVPResult : BaseMsg
    {
        public PlunderPVPResult()
        {
        }

        public PlunderPVPResult(IDictionary<byte, object> dict)
            : base(dict)
        {
            if (dict.ContainsKey((int)PlunderPVPResultEnum.errorCode))
            {
                errorCode = (int)dict[(byte)PlunderPVPResultEnum.errorCode];
            }

            if (dict.ContainsKey((int)PlunderPVPResultEnum.resultInt))
            {
                resultInt = (int)dict[(byte)PlunderPVPResultEnum.resultInt];
            }

            if (dict.ContainsKey((int)PlunderPVPResultEnum.rewardStr))
            {
                rewardStr = (string)dict[(byte)PlunderPVPResultEnum.rewardStr];
            }
        }

        /// <summary>
        /// errorCode stays 0 here, and passing a null rewStr replaces the empty-string default with
        /// null.
        /// </summary>
        public PlunderPVPResult(int resInt, string rewStr, string sKey)
            : base(sKey)
        {
            this.resultInt = resInt;
            rewardStr = rewStr;
        }

        public int errorCode;
        public int resultInt;
        /// <summary>
        /// Defaults to empty, so a dictionary without the rewardStr key still yields a non-null
        /// string.
        /// </summary>
        public string rewardStr = string.Empty;

        public void ToDictionary(ref Dictionary<byte, Object> dict)
        {
            dict[(byte)PlunderPVPResultEnum.errorCode] = errorCode;
            dict[(byte)PlunderPVPResultEnum.resultInt] = resultInt;
            dict[(byte)PlunderPVPResultEnum.rewardStr] = rewardStr;
            dict[200] = this.secretKey;
        }
    }
}
