/*
 * Carries table ids, their versions and per-table check values between fields and a byte-keyed
 * dictionary, under ATTRIBUTE_TYPE, PARM1 and PARM2. ToDictionary also adds the secret key.
 */
using System.Collections.Generic;

namespace CardGame.Enums
{
    public class HotUpTableRequest : BaseMsg
    {
        public int[] vTable = null;                 // 需要更新的表
        public long[] vTime = null;                 // 对应的版本
        public int[] vValue = null;                 // 校验位，对应表发送过来是否在校验过程

        public HotUpTableRequest()
        {
        }

        /// <summary>
        /// Sets only the ids and versions. vValue stays null, and ToDictionary still writes it as
        /// null.
        /// </summary>
        public HotUpTableRequest(int[] invTable, long[] invTime)
        {
            vTable = invTable;
            vTime = invTime;
        }

        /// <summary>
        /// Each array is optional and stays null when its key is absent; the casts require values
        /// that are exactly int[] or long[].
        /// </summary>
        public HotUpTableRequest(Dictionary<byte, object> dict)
            : base(dict)
        {
            if (dict.ContainsKey((byte)PARMS.ATTRIBUTE_TYPE))
                vTable = (int[])dict[(byte)PARMS.ATTRIBUTE_TYPE];
            if (dict.ContainsKey((byte)PARMS.ATTRIBUTE_PARM1))
                vTime = (long[])dict[(byte)PARMS.ATTRIBUTE_PARM1];
            if (dict.ContainsKey((byte)PARMS.ATTRIBUTE_PARM2))
                vValue = (int[])dict[(byte)PARMS.ATTRIBUTE_PARM2];
        }

        public override void Clear()
        {
            base.Clear();
            vTable = null;
            vTime = null;
            vValue = null;
        }

        public void ToDictionary(ref Dictionary<byte, object> dict)
        {
            dict[(byte)PARMS.ATTRIBUTE_TYPE] = vTable;
            dict[(byte)PARMS.ATTRIBUTE_PARM1] = vTime;
            dict[(byte)PARMS.ATTRIBUTE_PARM2] = vValue;
            dict[(byte)PARMS.ATTRIBUTE_KEY] = secretKey;
        }
    }
}
