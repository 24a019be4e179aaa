/*
 * Maps a reward-claim reply to and from a byte-keyed dictionary, where nIndex sits under key 0 and
 * nResult under key 1.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using CardGame.Enums;

namespace CardGame.Enums
{
	public class ReceiveRewardReply : BaseMsg
	{
		public int nResult;
        public int nIndex;
        public int[] nTypeList;
		public long[] nIDList;
		public int[] nValueList;

        public byte cardWeiyiID;
		
		//构造函数
		public ReceiveRewardReply()
		{
		}
		
		//字典构造
		public ReceiveRewardReply(IDictionary<byte, object> dict) : base(dict)
		{
			if (dict.ContainsKey(1))
			{
				nResult = (int)dict[(byte)1];
			}
            if (dict.ContainsKey(0))
            {
                nIndex = (int)dict[(byte)0];
            }
			if (dict.ContainsKey(2))
			{
				nTypeList = (int[])dict[(byte)2];
			}
			if (dict.ContainsKey(3))
			{
				nIDList = (long[])dict[(byte)3];
			}
			if (dict.ContainsKey(4))
			{
				nValueList = (int[])dict[(byte)4];
			}

            if (dict.ContainsKey(5))
			{
                // Requires a boxed byte; any other numeric type throws.
                cardWeiyiID = (byte)dict[(byte)5];
			}
            
		}
		
		public void ToDictionary(ref Dictionary<byte, object> dict)
		{
			dict[(byte)1] = nResult;
            dict[(byte)0] = nIndex;
			// Keys 2 to 5 are written only when nTypeList has items. For an empty or null list,
			// the constructor then leaves nTypeList, nIDList and nValueList null and cardWeiyiID
			// 0, even if cardWeiyiID was set.
			if(nTypeList != null && nTypeList.Length > 0)
			{
				dict[(byte)2] = nTypeList;
				dict[(byte)3] = nIDList;
				dict[(byte)4] = nValueList;
                
				dict[(byte)5] = cardWeiyiID;
                
			}
            
            dict[(byte)200] = secretKey;
		}
	}
}
