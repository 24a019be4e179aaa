/*
 * Carries a fiend-info reply between a byte-keyed dictionary and typed fields. The dictionary
 * constructor copies keys 0 to 7 into the fields, and ToDictionary writes them back under the same
 * keys plus secretKey under 200, so reading a written dictionary restores the same values.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

namespace CardGame.Enums
{
    //获取妖魔信息回复
    public class FiendInfoReply : BaseMsg
	{
		public long nRoleId;
		public string sName;
		public int nFightPower;
		public short[] nLevel;
		public int[] nCardID;
		public int[] nHp;
		public int[] nAttack;
		public int[] nSpeed;

		//构造函数
		public FiendInfoReply()
		{
			
		}
		
		//字典构造
		public FiendInfoReply(IDictionary<byte, object> dict) : base(dict)
		{
			// A missing key leaves the field at its default (0 or null). A present key whose boxed
			// type differs from the cast, such as a boxed int for nRoleId, throws
			// InvalidCastException.
			if (dict.ContainsKey(0))
			{
				nRoleId = (long)dict[(byte)0];
			}			
			if (dict.ContainsKey(1))
			{
				sName = (string)dict[(byte)1];
			}
			if (dict.ContainsKey(2))
			{
				nFightPower = (int)dict[(byte)2];
			}			
			if (dict.ContainsKey(3))
			{
				nLevel = (short[])dict[(byte)3];
			}
			if (dict.ContainsKey(4))
			{
				nCardID = (int[])dict[(byte)4];
			}
			if (dict.ContainsKey(5))
			{
				nHp = (int[])dict[(byte)5];
			}
			if (dict.ContainsKey(6))
			{
				nAttack = (int[])dict[(byte)6];
			}
			if (dict.ContainsKey(7))
			{
				nSpeed = (int[])dict[(byte)7];
			}
		}
		
		public void ToDictionary(ref Dictionary<byte, object> dict)
		{

			dict[(byte)0] = nRoleId;
			dict[(byte)1] = sName;
			dict[(byte)2] = nFightPower;
			dict[(byte)3] = nLevel;
			dict[(byte)4] = nCardID;
			dict[(byte)5] = nHp;
			dict[(byte)6] = nAttack;
			dict[(byte)7] = nSpeed;

			dict[(byte)200] = secretKey;
		}
	}
}
