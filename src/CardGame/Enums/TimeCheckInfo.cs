/*
 * Carries one long time check value under ATTRIBUTE_TYPE, with the secret key under ATTRIBUTE_KEY.
 * A missing entry reads as 0, and the value must be boxed as long or the cast throws.
 */
using System.Collections.Generic;

namespace CardGame.Enums
{
    public class TimeCheckInfo : BaseMsg
    {
        public long timeCheck;

        public TimeCheckInfo(long tmc, string sKey) :
            base(sKey)
        {
            timeCheck = tmc;
        }

        public TimeCheckInfo(Dictionary<byte, object> dict)
            : base(dict)
        {
            timeCheck = dict.ContainsKey((byte)PARMS.ATTRIBUTE_TYPE) ? (long)dict[(byte)PARMS.ATTRIBUTE_TYPE] : (long)0;
        }

        public void ToDictionary(ref Dictionary<byte, object> dict)
        {
            dict[(byte)PARMS.ATTRIBUTE_TYPE] = timeCheck;
            dict[(byte)PARMS.ATTRIBUTE_KEY] = secretKey;
        }
    }
}
