/*
 * Converts a refine order for one equipment card to and from dictionary form: slot 0 holds its
 * long id and slot 16 the name, and ToDictionary adds secretKey at slot 200.
 */
using System;
using System.Collections.Generic;

namespace CardGame.Enums
{
    /// <summary>
    /// Refines one equipment card.
    /// </summary>
    public class EquipRefineRequestInfo : BaseMsg
    {
        public long equipId;
        //玩家名
        public string userName;

        public EquipRefineRequestInfo()
        {
        }

        public EquipRefineRequestInfo(string sUserName, long nEquipId, string sKey)
            : base(sKey)
        {
            userName = sUserName;
            equipId = nEquipId;
        }

        /// <summary>
        /// equipId must arrive as a boxed long, or the cast throws. A missing slot leaves it at 0.
        /// </summary>
        public EquipRefineRequestInfo(IDictionary<byte, object> dict)
            : base(dict)
        {
            if (dict.ContainsKey(0))
                equipId = (long)dict[0];
            if (dict.ContainsKey(16))
                userName = (string)dict[16];
        }

        public void ToDictionary(ref Dictionary<byte, Object> dict)
        {
            dict[0] = equipId;
            dict[16] = userName;
            dict[200] = this.secretKey;
        }
    }
}
