/*
 * Carries one long server open time under ATTRIBUTE_TYPE, with the secret key under ATTRIBUTE_KEY.
 * A missing entry reads as 0, and a value not boxed as long makes the cast throw
 * InvalidCastException.
 */
using System.Collections.Generic;

// 时间检测
namespace CardGame.Enums
{
    public class TimeServerOpenInfo : BaseMsg
    {
        public long timeServerOpen;

        public TimeServerOpenInfo(long tmc, string sKey) :
            base(sKey)
        {
            timeServerOpen = tmc;
        }

        public TimeServerOpenInfo(Dictionary<byte, object> dict)
            : base(dict)
        {
            timeServerOpen = dict.ContainsKey((byte)PARMS.ATTRIBUTE_TYPE) ? (long)dict[(byte)PARMS.ATTRIBUTE_TYPE] : (long)0;
        }

        public void ToDictionary(ref Dictionary<byte, object> dict)
        {
            dict[(byte)PARMS.ATTRIBUTE_TYPE] = timeServerOpen;
            dict[(byte)PARMS.ATTRIBUTE_KEY] = secretKey;
        }
    }
}
