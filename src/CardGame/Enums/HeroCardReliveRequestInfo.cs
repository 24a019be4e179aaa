/*
 * Converts a revive order to and from dictionary form: slot 0 holds the card rid and slot 1 the
 * material ids, with secretKey at slot 200. No name is sent.
 */
using System;
using System.Collections.Generic;

namespace CardGame.Enums
{
    /// <summary>
    /// Revives a hero card with the given cards.
    /// </summary>
    public class HeroCardReliveRequestInfo : BaseMsg
    {
        public long rid;
        public long[] materialIds;

        public HeroCardReliveRequestInfo()
        {
        }

        public HeroCardReliveRequestInfo(long cardRid, List<long> list, string sKey)
            : base(sKey)
        {
            rid = cardRid;
            // ToArray copies the list, so later changes to the list do not reach the request. A
            // null list stays null rather than becoming an empty array.
            materialIds = list == null ? null : list.ToArray();
        }

        public HeroCardReliveRequestInfo(IDictionary<byte, object> dict)
            : base(dict)
        {
            if (dict.ContainsKey(0))
                rid = (long)dict[0];
            if (dict.ContainsKey(1))
                materialIds = (long[])dict[1];
        }

        public void ToDictionary(ref Dictionary<byte, Object> dict)
        {
            dict[0] = rid;
            dict[1] = materialIds;
            dict[200] = this.secretKey;
        }
    }
}
