/*
 * Maps a friend attack ranking reply for one boss, identified by sBossId under key 0, to and from
 * a byte-keyed dictionary. Keys 1 to 6 hold arrays, and ToDictionary adds secretKey under key 200.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

namespace CardGame.Enums
{
    //好友讨伐排行榜信息回复
    public class GhostFriendAttackReply : BaseMsg
	{
		public string sBossId;
		public long[] nRoleId;
		public string[] sName;
		public short[] nLevel;
		public int[] nLeadCard;
		public int[] nHp;
		public int[] nAttackCount;

		//构造函数
		public GhostFriendAttackReply()
		{
			
		}
		
		//字典构造
		public GhostFriendAttackReply(IDictionary<byte, object> dict) : base(dict)
		{
			if (dict.ContainsKey(0))
			{
				sBossId = (string)dict[(byte)0];
			}			
			if (dict.ContainsKey(1))
			{
				// The cast must match the boxed type exactly, so a long[] is required here; a null
				// value passes through the cast unchanged.
				nRoleId = (long[])dict[(byte)1];
			}
			if (dict.ContainsKey(2))
			{
				sName = (string[])dict[(byte)2];
			}
			if (dict.ContainsKey(3))
			{
				nLevel = (short[])dict[(byte)3];
			}
			if (dict.ContainsKey(4))
			{
				nLeadCard = (int[])dict[(byte)4];
			}
			if (dict.ContainsKey(5))
			{
				nHp = (int[])dict[(byte)5];
			}
			if (dict.ContainsKey(6))
			{
				nAttackCount = (int[])dict[(byte)6];
			}
		}
		
		/// <summary>
		/// dict must be non-null; it is filled in place, and null arrays are written as null
		/// values.
		/// </summary>
		public void ToDictionary(ref Dictionary<byte, object> dict)
		{

			dict[(byte)0] = sBossId;
			dict[(byte)1] = nRoleId;
			dict[(byte)2] = sName;
			dict[(byte)3] = nLevel;
			dict[(byte)4] = nLeadCard;
			dict[(byte)5] = nHp;
			dict[(byte)6] = nAttackCount;

			dict[(byte)200] = secretKey;
		}
	}
}
