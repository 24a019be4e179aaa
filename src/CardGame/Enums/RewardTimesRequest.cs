/*
 * Maps a reward-times request to and from a byte-keyed dictionary. doType and rewardNum always go
 * under keys 0 and 1, the three arrays go under keys 2 to 4 only when non-null, and secretKey goes
 * under 200.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

namespace CardGame.Enums
{
    public class RewardTimesRequest : BaseMsg
	{
		/// <summary>
		/// Holds a raw byte, so compare it with DoTypeValue by casting; for example,
		/// (byte)DoTypeValue.RewardTimesOver is 2.
		/// </summary>
		public byte doType;
		public enum DoTypeValue : byte
		{
		    RewardTimesError = 0,//未知错误
			RewardTimesUp = 1,//完成
			RewardTimesOver = 2,//次数达到上限
		}
        public int rewardNum;
		public int[] rewardID;
		public int[] doTimes;
        public long[] rewardStartTime;

		//构造函数
		public RewardTimesRequest()
		{
			
		}
		
		//字典构造
		public RewardTimesRequest(IDictionary<byte, object> dict) : base(dict)
		{
			if (dict.ContainsKey(0))
			{
				doType = (byte)dict[(byte)0];
			}
            if (dict.ContainsKey(1))
            {
                rewardNum = (int)dict[(byte)1];
            }
			if (dict.ContainsKey(2))
			{
				rewardID = (int[])dict[(byte)2];
			}
			if (dict.ContainsKey(3))
			{
				doTimes = (int[])dict[(byte)3];
			}
			if (dict.ContainsKey(4))
			{
				rewardStartTime = (long[])dict[(byte)4];
			}
		}
		
		public void ToDictionary(ref Dictionary<byte, object> dict)
		{
			dict[(byte)0] = doType;
			dict[(byte)1] = rewardNum;
			// A null array is left out rather than written as a null entry, so its key is absent
			// from dict.
			if(rewardID != null)
			{
				dict[(byte)2] = rewardID;
			}
			if(doTimes != null)
			{
				dict[(byte)3] = doTimes;
			}
			if(rewardStartTime != null)
			{
				dict[(byte)4] = rewardStartTime;
			}

			dict[(byte)200] = secretKey;
		}
	}
}
