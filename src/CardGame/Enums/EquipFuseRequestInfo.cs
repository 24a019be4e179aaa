/*
 * Converts a fusion order to and from dictionary form: slot 0 holds the equipment rids as a long
 * array and slot 16 the name, and ToDictionary adds secretKey at slot 200.
 */
using System;
using System.Collections.Generic;

namespace CardGame.Enums
{
    /// <summary>
    /// Fuses the given equipment cards.
    /// </summary>
    public class EquipFuseRequestInfo : BaseMsg
    {
        public long[] equipIds;
        //玩家名
        public string userName;

        public EquipFuseRequestInfo()
        {
        }

        /// <summary>
        /// The array is stored as given, not copied, so changing it before ToDictionary changes
        /// what is sent.
        /// </summary>
        public EquipFuseRequestInfo(string sUserName, long[] ids, string sKey)
            : base(sKey)
        {
            userName = sUserName;
            equipIds = ids;
        }

        public EquipFuseRequestInfo(IDictionary<byte, object> dict)
            : base(dict)
        {
            if (dict.ContainsKey(0))
                equipIds = (long[])dict[0];
            if (dict.ContainsKey(16))
                userName = (string)dict[16];
        }

        public void ToDictionary(ref Dictionary<byte, Object> dict)
        {
            dict[0] = equipIds;
            dict[16] = userName;
            dict[200] = this.secretKey;
        }
    }
}
