/*
 * Converts a card sale to and from dictionary form: slot 0 holds the card rids as a long array,
 * slot 1 the isEquip byte and slot 16 the player name, and ToDictionary adds secretKey at slot
 * 200.
 */
using System;
using System.Collections.Generic;

namespace CardGame.Enums
{
    /// <summary>
    /// Sells cards by rid; isEquip is 1 for equipment, 0 for heroes.
    /// </summary>
    public class CardSaleRequest : BaseMsg
    {
        public long[] nCardIds;
        /// <summary>
        /// Read back with a byte unboxing cast, so slot 1 must hold a boxed byte; an int 1 stored
        /// there would throw InvalidCastException.
        /// </summary>
        public byte isEquip;
        //玩家名
        public string userName;

        public CardSaleRequest()
        {
        }

        public CardSaleRequest(string sUserName, long[] cardIds, byte isEq, string sKey)
            : base(sKey)
        {
            userName = sUserName;
            nCardIds = cardIds;
            isEquip = isEq;
        }

        public CardSaleRequest(IDictionary<byte, object> dict)
            : base(dict)
        {
            if (dict.ContainsKey(0))
                nCardIds = (long[])dict[0];
            if (dict.ContainsKey(1))
                isEquip = (byte)dict[1];
            if (dict.ContainsKey(16))
                userName = (string)dict[16];
        }

        public void ToDictionary(ref Dictionary<byte, Object> dict)
        {
            dict[0] = nCardIds;
            dict[1] = isEquip;
            dict[16] = userName;
            dict[200] = this.secretKey;
        }
    }
}
