/*
 * Carries two int switches between fields and a byte-keyed dictionary. Unlike the BaseMsg types it
 * has no secret key, so ToDictionary writes only ATTRIBUTE_TYPE and ATTRIBUTE_PARM1.
 */
using System.Collections.Generic;

namespace CardGame.Enums
{
    public class GMLogOpenRequest
    {
        public int gmOpen;                  // 打开GM
        public int logOpen;                 // 打开log日志

        public GMLogOpenRequest()
        {
        }

        public GMLogOpenRequest(int gmop, int logop)
        {
            gmOpen = gmop;
            logOpen = logop;
        }

        /// <summary>
        /// An absent key leaves that switch at 0; a value not boxed as int throws
        /// InvalidCastException.
        /// </summary>
        public GMLogOpenRequest(Dictionary<byte, object> dict)
        {
            if (dict.ContainsKey((byte)PARMS.ATTRIBUTE_TYPE))
                gmOpen = (int)dict[(byte)PARMS.ATTRIBUTE_TYPE];
            if (dict.ContainsKey((byte)PARMS.ATTRIBUTE_PARM1))
                logOpen = (int)dict[(byte)PARMS.ATTRIBUTE_PARM1];
        }

        public void ToDictionary(ref Dictionary<byte, object> dict)
        {
            dict[(byte)PARMS.ATTRIBUTE_TYPE] = gmOpen;
            dict[(byte)PARMS.ATTRIBUTE_PARM1] = logOpen;
        }
    }
}
