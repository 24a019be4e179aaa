/*
 * Converts guide progress, a step and a stop id, to and from a dictionary keyed by the plain
 * numbers 0 and 1, with the secret key under 200.
 */
using System;
using System.Collections.Generic;

namespace CardGame.Enums
{
    /// <summary>
    /// Saves the newbie-guide step (or the skip stop id) on the server.
    /// </summary>
    public class NewIntroRequest : BaseMsg
    {
        public int nStep;
        public int nStopID;

        public NewIntroRequest()
        {
        }

        public NewIntroRequest(int step, int stopID, string sKey)
            : base(sKey)
        {
            nStep = step;
            nStopID = stopID;
        }

        public NewIntroRequest(IDictionary<byte, object> dict)
            : base(dict)
        {
            // Both values must be boxed ints. An absent key leaves the field at 0, which a reader
            // cannot tell apart from a real step 0.
            if (dict.ContainsKey(0))
                nStep = (int)dict[0];
            if (dict.ContainsKey(1))
                nStopID = (int)dict[1];
        }

        public void ToDictionary(ref Dictionary<byte, Object> dict)
        {
            dict[0] = nStep;
            dict[1] = nStopID;
            dict[200] = this.secretKey;
        }
    }
}
