/*
 * Carries a talent transfer between two cards: key 0 holds the source rid, 1 the target rid, 2 the
 * select byte, 16 the user name and 200 the secret key. The dictionary constructor restores
 * whichever of these keys are present.
 */
using System;
using System.Collections.Generic;

namespace CardGame.Enums
{
    /// <summary>
    /// Moves talent from one card to another; select picks the talent.
    /// </summary>
    public class TalentTransRequestInfo : BaseMsg
    {
        public long srcRid;
        public long desRid;
        public byte select;
        //玩家名
        public string userName;

        public TalentTransRequestInfo()
        {
        }

        /// <summary>
        /// The two rids are adjacent long parameters, source before target. Swapping them compiles
        /// and sends the cards in reversed roles.
        /// </summary>
        public TalentTransRequestInfo(string sUserName, long src, long des, byte nSelect, string sKey)
            : base(sKey)
        {
            userName = sUserName;
            srcRid = src;
            desRid = des;
            select = nSelect;
        }

        public TalentTransRequestInfo(IDictionary<byte, object> dict)
            : base(dict)
        {
            if (dict.ContainsKey(0))
                srcRid = (long)dict[0];
            if (dict.ContainsKey(1))
                desRid = (long)dict[1];
            // select must be boxed as byte. A boxed int throws InvalidCastException.
            if (dict.ContainsKey(2))
                select = (byte)dict[2];
            if (dict.ContainsKey(16))
                userName = (string)dict[16];
        }

        public void ToDictionary(ref Dictionary<byte, Object> dict)
        {
            dict[0] = srcRid;
            dict[1] = desRid;
            dict[2] = select;
            dict[16] = userName;
            dict[200] = this.secretKey;
        }
    }
}
