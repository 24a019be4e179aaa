/*
 * Maps a paged ghost ranking reply to and from a byte-keyed dictionary. The constructor reads keys
 * 0 to 7 when present, and ToDictionary writes all of them plus secretKey under key 200.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

namespace CardGame.Enums
{
    //幽灵榜排行榜及奖励信息回复
    public class GhostRankReply : BaseMsg
	{
		/// <summary>
		/// Default page when key 0 is missing.
		/// </summary>
		public int nPage = 1;
		public int nCount;
		public long[] nRoleId;
		public string[] sName;
		public int[] nLeadCard;
		public short[] nLevel;
		public long[] nBossPoint;
		public short[] nRank;

		//构造函数
		public GhostRankReply()
		{
			
		}
		
		//字典构造
		public GhostRankReply(IDictionary<byte, object> dict) : base(dict)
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
				nRoleId = (long[])dict[(byte)2];
			}
			if (dict.ContainsKey(3))
			{
				sName = (string[])dict[(byte)3];
			}
			if (dict.ContainsKey(4))
			{
				nLeadCard = (int[])dict[(byte)4];
			}
			if (dict.ContainsKey(5))
			{
				nLevel = (short[])dict[(byte)5];
			}
			if (dict.ContainsKey(6))
			{
				nBossPoint = (long[])dict[(byte)6];
			}
			if (dict.ContainsKey(7))
			{
				// nRank is read as short[] and nBossPoint as long[]; an int[] for either makes the
				// cast throw.
				nRank = (short[])dict[(byte)7];
			}
		}
		
		/// <summary>
		/// Writes every field even when null, so reading the result back through the constructor
		/// gives the same values.
		/// </summary>
		public void ToDictionary(ref Dictionary<byte, object> dict)
		{

			dict[(byte)0] = nPage;
			dict[(byte)1] = nCount;
			dict[(byte)2] = nRoleId;
			dict[(byte)3] = sName;
			dict[(byte)4] = nLeadCard;
			dict[(byte)5] = nLevel;
			dict[(byte)6] = nBossPoint;
			dict[(byte)7] = nRank;

			dict[(byte)200] = secretKey;
		}
	}
}
