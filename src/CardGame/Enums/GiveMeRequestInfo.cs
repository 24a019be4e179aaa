/*
 * Wraps one int, ReLoadSDK, which is read from and written to ATTRIBUTE_TYPE of a byte-keyed
 * dictionary. It stays 0 when the key is absent, and no secret key is written.
 */
using System.Collections.Generic;

// 读表
namespace CardGame.Enums
{
    public class GiveMeRequestInfo
    {
        public int ReLoadSDK;

        public GiveMeRequestInfo()
        {
        }
        public GiveMeRequestInfo(Dictionary<byte, object> dict)
        {
            if (dict.ContainsKey((byte)PARMS.ATTRIBUTE_TYPE))
                ReLoadSDK = (int)dict[(byte)PARMS.ATTRIBUTE_TYPE];
        }

        public void ToDictionary(ref Dictionary<byte, object> dict)
        {
 
			dict[(byte) PARMS.ATTRIBUTE_TYPE] = ReLoadSDK;
        }
    }
}
