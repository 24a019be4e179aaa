/*
 * Carries a boss point total (key 0, long) and a rank (key 1, short) to and from a byte-keyed
 * dictionary, with secretKey added under key 200.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

namespace CardGame.Enums
{
    //发送妖魔信息
    public class GhostSysSend : BaseMsg
	{
		public long nBossPoint;
		public short nRank;

		//构造函数
		public GhostSysSend()
		{
			
		}
		
		//字典构造
		public GhostSysSend(IDictionary<byte, object> dict) : base(dict)
		{
			if (dict.ContainsKey(0))
			{
				nBossPoint = (long)dict[(byte)0];
			}		
			if (dict.ContainsKey(1))
			{
				// Needs a boxed short; a boxed int throws InvalidCastException.
				nRank = (short)dict[(byte)1];
			}
		}
		
		public void ToDictionary(ref Dictionary<byte, object> dict)
		{

			dict[(byte)0] = nBossPoint;
			dict[(byte)1] = nRank;

			dict[(byte)200] = secretKey;
		}
	}
}
