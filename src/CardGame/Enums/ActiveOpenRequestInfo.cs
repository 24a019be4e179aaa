/*
 * Carries activity open/closed state as a message. The dictionary constructor reads an error code
 * and two int arrays from fixed PARMS keys, and ToDictionary writes the same keys back plus the
 * secret key.
 */
using System.Collections.Generic;

namespace CardGame.Enums
{
    public class ActiveOpenRequestInfo : BaseMsg
    {
        public int errorCode;
        public int[] ActiveType = null;                 // 活动开启类型
        public int[] IsOpen = null;                 //是否开启 0 关闭 1 开启

        public ActiveOpenRequestInfo()
        {
        }

        public ActiveOpenRequestInfo(int[] actType,int[] bopen, string sKey)
            : base(sKey)
        {
             ActiveType = actType;
             IsOpen = bopen;
        }

        /// <summary>
        /// Each key is optional: an absent key leaves errorCode at 0 or the array at null. The
        /// casts unbox, so a value stored with a different type throws InvalidCastException.
        /// </summary>
        public ActiveOpenRequestInfo(Dictionary<byte, object> dict)
            : base(dict)
        {
            if (dict.ContainsKey((byte)PARMS.ATTRIBUTE_TYPE))
                errorCode = (int)dict[(byte)PARMS.ATTRIBUTE_TYPE];
            if (dict.ContainsKey((byte)PARMS.ATTRIBUTE_PARM1))
                ActiveType = (int[])dict[(byte)PARMS.ATTRIBUTE_PARM1];
            if (dict.ContainsKey((byte)PARMS.ATTRIBUTE_PARM2))
                IsOpen = (int[])dict[(byte)PARMS.ATTRIBUTE_PARM2];
        }

        public override void Clear()
        {
            base.Clear();
            ActiveType = null;
            IsOpen = null;
        }

        /// <summary>
        /// Writes every field even when it is null, overwriting any entries already held under
        /// these keys.
        /// </summary>
        public void ToDictionary(ref Dictionary<byte, object> dict)
        {
            dict[(byte)PARMS.ATTRIBUTE_TYPE] = errorCode;
            dict[(byte)PARMS.ATTRIBUTE_PARM1] = ActiveType;
            dict[(byte)PARMS.ATTRIBUTE_PARM2] = IsOpen;
            dict[(byte)PARMS.ATTRIBUTE_KEY] = secretKey;
        }
    }
}
