/*
 * Maps a paged ghost chest reply to and from a byte-keyed dictionary, with chest indexes under key
 * 2 and received flags under key 3.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

namespace CardGame.Enums
{
    //幽灵榜宝箱信息回复
    public class GhostRewardReply : BaseMsg
	{
		/// <summary>
		/// Stays 1 if the dictionary lacks key 0, while nCount stays 0.
		/// </summary>
		public int nPage = 1;
		public int nCount;
		public int[] nIndex;
		public bool[] bHasReceive;

		//构造函数
		public GhostRewardReply()
		{
			
		}
		
		//字典构造
		public GhostRewardReply(IDictionary<byte, object> dict) : base(dict)
		{
			if (dict.ContainsKey(0))
			{
				nPage = (int)dict[(byte)0];
			}	
			if (dict.ContainsKey(1))
			{
				nCount = (int)dict[(byte)1];
			}			
			if (dict.ContainsKey(2))
			{
				nIndex = (int[])dict[(byte)2];
			}
			if (dict.ContainsKey(3))
			{
				bHasReceive = (bool[])dict[(byte)3];
			}
		}
		
		/// <summary>
		/// Besides keys 0 to 3, also writes secretKey under key 200.
		/// </summary>
		public void ToDictionary(ref Dictionary<byte, object> dict)
		{

			dict[(byte)0] = nPage;
			dict[(byte)1] = nCount;
			dict[(byte)2] = nIndex;
			dict[(byte)3] = bHasReceive;

			dict[(byte)200] = secretKey;
		}
	}
}
