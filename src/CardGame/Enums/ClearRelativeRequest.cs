/*
 * Converts an order to clear one second-hero slot to and from dictionary form: slot 0 holds the
 * main hero's long id and slot 1 the index, with secretKey at slot 200 when written. No player
 * name is sent.
 */
using System;
using System.Collections.Generic;

namespace CardGame.Enums
{
    /// <summary>
    /// Clears the second hero at an index of a main hero.
    /// </summary>
    public class ClearRelativeRequest : BaseMsg
    {
        public long nMasterHeroId;
        public int nIndex;

        public ClearRelativeRequest()
        {
        }

        public ClearRelativeRequest(long masterHeroId, int index, string sKey)
            : base(sKey)
        {
            nMasterHeroId = masterHeroId;
            nIndex = index;
        }

        /// <summary>
        /// An absent index slot leaves nIndex at 0, which cannot be told apart from a request for
        /// the first index.
        /// </summary>
        public ClearRelativeRequest(IDictionary<byte, object> dict)
            : base(dict)
        {
            if (dict.ContainsKey(0))
                nMasterHeroId = (long)dict[0];
            if (dict.ContainsKey(1))
                nIndex = (int)dict[1];
        }

        public void ToDictionary(ref Dictionary<byte, Object> dict)
        {
            dict[0] = nMasterHeroId;
            dict[1] = nIndex;
            dict[200] = this.secretKey;
        }
    }
}
