/*
 * Converts a piece-combine message to and from the byte-keyed parameter dictionary. The
 * warCardComInfoResult members serve as the keys for user name, piece and flag, and key 200 holds
 * the secret key. Reading skips absent keys, while ToDictionary always sets all four.
 */
using System;
using System.Collections.Generic;

namespace CardGame.Enums
{
    /// <summary>
    /// Combines war-card pieces (武将突破); keyed by warCardComInfoResult.
    /// </summary>
    public class warCardComInfRequest : BaseMsg
    {
        public string userName;
        public int warCardPiece;
        public int flag;

        public warCardComInfRequest()
        {
        }

        /// <summary>
        /// Takes no error code, unlike the neighbouring request types; the fields set here are the
        /// only ones this message carries.
        /// </summary>
        public warCardComInfRequest(int pieceId, int nFlag, string sUserName, string sKey)
            : base(sKey)
        {
            warCardPiece = pieceId;
            flag = nFlag;
            userName = sUserName;
        }

        public warCardComInfRequest(IDictionary<byte, object> dict)
            : base(dict)
        {
            // Each key is cast to byte the same way in ToDictionary, so a written dictionary reads
            // back into equal fields.
            if (dict.ContainsKey((byte)warCardComInfoResult.UserName))
                userName = (string)dict[(byte)warCardComInfoResult.UserName];
            if (dict.ContainsKey((byte)warCardComInfoResult.WarCardPiece))
                warCardPiece = (int)dict[(byte)warCardComInfoResult.WarCardPiece];
            if (dict.ContainsKey((byte)warCardComInfoResult.Flag))
                flag = (int)dict[(byte)warCardComInfoResult.Flag];
        }

        /// <summary>
        /// Keys must stay identical to those read in the dictionary constructor, or a round trip
        /// would silently drop values.
        /// </summary>
        public void ToDictionary(ref Dictionary<byte, Object> dict)
        {
            dict[(byte)warCardComInfoResult.UserName] = userName;
            dict[(byte)warCardComInfoResult.WarCardPiece] = warCardPiece;
            dict[(byte)warCardComInfoResult.Flag] = flag;
            dict[200] = this.secretKey;
        }
    }
}
