/*
 * Carries the card-list kind and the secret key as a byte-keyed dictionary: key 0 holds the type
 * byte, key 200 the key.
 */
using System;
using System.Collections.Generic;

namespace CardGame.Enums
{
    /// <summary>
    /// Asks for the player's card list of one kind.
    /// </summary>
    public class AllCardListRequestInfo : BaseMsg
    {
        public enum TypeValue : byte
        {
            AllCards = 0,   // 全部卡牌
        };

        public TypeValue type;

        public AllCardListRequestInfo()
        {
        }

        public AllCardListRequestInfo(TypeValue cardType, string sKey)
            : base(sKey)
        {
            type = cardType;
        }

        public AllCardListRequestInfo(IDictionary<byte, object> dict)
            : base(dict)
        {
            // Without key 0 the type stays AllCards. The value must be a boxed byte to unbox.
            if (dict.ContainsKey(0))
                type = (TypeValue)(byte)dict[0];
        }

        public void ToDictionary(ref Dictionary<byte, Object> dict)
        {
            dict[0] = (byte)type;
            dict[200] = this.secretKey;
        }
    }
}
