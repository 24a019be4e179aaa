/*
 * Maps a paged ghost boss list reply to and from a byte-keyed dictionary. The dictionary
 * constructor copies keys 0 to 12 into the fields when present, and ToDictionary writes the same
 * keys back, plus secretKey under 200.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

namespace CardGame.Enums
{
    //幽灵boss信息回复
    public class GhostBossReply : BaseMsg
    {
		/// <summary>
		/// Stays 1 when key 0 is absent from the incoming dictionary.
		/// </summary>
		public int nPage = 1;
        public int nCount;
        public string[] sBossId;
        public long[] nRoleId;
        public int[] nExcelId;
        public int[] nBossId;
        public short[] nLevel;
        public long[] nCreateTime;
        public int[] nHp;
        public int[] nAttackCount;
        public long[] nKillRole;
        public bool[] bShared;
		public int[] pointNum;

		//构造函数
		public GhostBossReply()
		{
			
		}
		
		//字典构造
		public GhostBossReply(IDictionary<byte, object> dict) : base(dict)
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
				sBossId = (string[])dict[(byte)2];
			}
			if (dict.ContainsKey(3))
			{
				nRoleId = (long[])dict[(byte)3];
			}
			if (dict.ContainsKey(4))
			{
				nExcelId = (int[])dict[(byte)4];
			}
			if (dict.ContainsKey(5))
			{
				nLevel = (short[])dict[(byte)5];
			}
			if (dict.ContainsKey(6))
			{
				nCreateTime = (long[])dict[(byte)6];
			}
			if (dict.ContainsKey(7))
			{
				nHp = (int[])dict[(byte)7];
			}
			if (dict.ContainsKey(8))
			{
				nAttackCount = (int[])dict[(byte)8];
			}
			if (dict.ContainsKey(9))
			{
				// nBossId uses key 9 while nExcelId uses key 4, so key numbers don't follow field
				// order; keep the constructor and ToDictionary in step when adding fields.
				nBossId = (int[])dict[(byte)9];
			}
			if (dict.ContainsKey(10))
			{
				nKillRole = (long[])dict[(byte)10];
			}
			if (dict.ContainsKey(11))
			{
				bShared = (bool[])dict[(byte)11];
			}
			if(dict.ContainsKey(12))
			{
				pointNum = (int[])dict[(byte)12];
			}
		}
		
		/// <summary>
		/// Uses the indexer rather than Add, so keys already in dict are overwritten instead of
		/// throwing. Arrays are stored by reference, so later changes to them show in dict.
		/// </summary>
		public void ToDictionary(ref Dictionary<byte, object> dict)
		{

			dict[(byte)0] = nPage;
			dict[(byte)1] = nCount;
			dict[(byte)2] = sBossId;
			dict[(byte)3] = nRoleId;
			dict[(byte)4] = nExcelId;
			dict[(byte)5] = nLevel;
			dict[(byte)6] = nCreateTime;
			dict[(byte)7] = nHp;
			dict[(byte)8] = nAttackCount;
			dict[(byte)9] = nBossId;
			dict[(byte)10] = nKillRole;
			dict[(byte)11] = bShared;

			dict[(byte)200] = secretKey;

			dict[(byte)12] = pointNum;
			
			
		}

    }
}
