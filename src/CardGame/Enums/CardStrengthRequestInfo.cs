/*
 * Converts a strengthen-or-combine order to and from dictionary form: slot 0 holds the source
 * card, slot 1 the cards consumed and slot 2 the type byte. The writer is named ToDictionaryParams
 * rather than ToDictionary, and it also adds secretKey at slot 200.
 */
using System;
using System.Collections.Generic;

namespace CardGame.Enums
{
    /// <summary>
    /// Strengthens (0) or combines (1) a hero card with the cards given up.
    /// </summary>
    public class CardStrengthRequestInfo : BaseMsg
    {
        public long indexSource;
        public long[] indexDeath;
        public byte strengthType;

        public CardStrengthRequestInfo()
        {
        }

        public CardStrengthRequestInfo(long srcIndex, long[] deathIndex, byte type, string sKey)
            : base(sKey)
        {
            indexSource = srcIndex;
            indexDeath = deathIndex;
            strengthType = type;
        }

        /// <summary>
        /// No player name is part of this message, so only the three slots are read. A missing slot
        /// 1 leaves indexDeath null rather than an empty array.
        /// </summary>
        public CardStrengthRequestInfo(IDictionary<byte, object> dict)
            : base(dict)
        {
            if (dict.ContainsKey(0))
                indexSource = (long)dict[0];
            if (dict.ContainsKey(1))
                indexDeath = (long[])dict[1];
            if (dict.ContainsKey(2))
                strengthType = (byte)dict[2];
        }

        public void ToDictionaryParams(ref Dictionary<byte, Object> dict)
        {
            dict[0] = indexSource;
            dict[1] = indexDeath;
            dict[2] = strengthType;
            dict[200] = this.secretKey;
        }
    }
}
