/*
 * Collects up to three timer values, nAP, nHP and nWD, using -1 to mean unset. AddOneTime fills
 * one of them by type, and ToDictionary writes only those at 0 or above, plus the secret key.
 */
using System.Collections.Generic;

// 计时器类型
namespace CardGame.Enums
{
    // 计时器要求服务器的消息
    public class TimeToEndInfo : BaseMsg
    {
        public int nAP = -1;
        public int nHP = -1;
        public int nWD = -1;

        public TimeToEndInfo()
        {
        }

        /// <summary>
        /// A missing key keeps the field at -1, so it is skipped if the message is written out
        /// again.
        /// </summary>
        public TimeToEndInfo(Dictionary<byte, object> dict)
            : base(dict)
        {
            if (dict.ContainsKey((byte)PARMS.ATTRIBUTE_PARM1))
                nAP = (int)dict[(byte)PARMS.ATTRIBUTE_PARM1];
            if (dict.ContainsKey((byte)PARMS.ATTRIBUTE_PARM2))
                nHP = (int)dict[(byte)PARMS.ATTRIBUTE_PARM2];
            if (dict.ContainsKey((byte)PARMS.ATTRIBUTE_PARM3))
                nWD = (int)dict[(byte)PARMS.ATTRIBUTE_PARM3];
        }

        public void ToDictionary(ref Dictionary<byte, object> dict)
        {
            if (nAP >= 0)
                dict[(byte)PARMS.ATTRIBUTE_PARM1] = nAP;
            if (nHP >= 0)
                dict[(byte)PARMS.ATTRIBUTE_PARM2] = nHP;
            if (nWD >= 0)
                dict[(byte)PARMS.ATTRIBUTE_PARM3] = nWD;
            dict[(byte)PARMS.ATTRIBUTE_KEY] = secretKey;
        }

        /// <summary>
        /// A type other than ETE_AP, ETE_HP or ETE_WD changes nothing. For example,
        /// AddOneTime(ETE_HP, 30) followed by ToDictionary writes 30 under ATTRIBUTE_PARM2 plus the
        /// key, and nothing under PARM1 or PARM3.
        /// </summary>
        public void AddOneTime(ETimeToEnd ntype, int value)
        {
            if (ntype == ETimeToEnd.ETE_AP)
                nAP = value;
            else if (ntype == ETimeToEnd.ETE_HP)
                nHP = value;
            else if (ntype == ETimeToEnd.ETE_WD)
                nWD = value;
        }
    }
}
