/*
 * Holds the outcome of a fight: the gold and experience granted, the current and next-level
 * experience, the level, a boolean result and a list of rewards. Every property is plain storage
 * with no range checks. Rewards are kept in the order AddReward receives them.
 */
using UnityEngine;
using System.Collections.Generic;
using Assets.Script.Common;
using Assets.Script.Bag;
using Assets.Script.Item;

namespace Assets.Script.Controls.NewUICode.Fight
{
	public class AccountBase
	{
		//经验 金币
		private int nGiveGold = 0;
		private int nGiveExp = 0;

		private long nCurExp = 0;
		private long nNextExp = 0;

		private int nLevel = 0;
		private bool bResult = false;

		/// <summary>
		/// One entry per AddReward call, with the three integers stored exactly as given.
		/// </summary>
		public class RewardInfo
		{
			public int nCardId = 0;
			public int nCount = 0;
			public int nType = 0;
		}

		private List<RewardInfo> rewardList = new List<RewardInfo>();
		
		/// <summary>
		/// 获得金币 Property
		/// </summary>
		public int GiveGold
		{
			get { return nGiveGold; }
			set { nGiveGold = value; }
		}

		/// <summary>
		/// 获得经验 Property
		/// </summary>
		public int GiveExp
		{
			get { return nGiveExp; }
			set { nGiveExp = value; }
		}

		/// <summary>
		/// 当前经验 Property
		/// </summary>
		public long CurExp
		{
			get { return nCurExp; }
			set { nCurExp = value; }
		}

		/// <summary>
		/// 后一级所需经验 Property
		/// </summary>
		public long NextExp
		{
			get { return nNextExp; }
			set { nNextExp = value; }
		}

		/// <summary>
		/// 等级 Property
		/// </summary>
		public int Level
		{
			get { return nLevel; }
			set { nLevel = value; }
		}

		/// <summary>
		/// 打斗结果 Property
		/// </summary>
		public bool Result
		{
			get { return bResult; }
			set { bResult = value; }
		}

        public void AddReward(int nCardId, int nCount, int nType)
		{
			RewardInfo info = new RewardInfo();
			info.nCardId = nCardId;
			info.nCount = nCount;
			info.nType = nType;
			rewardList.Add(info);
		}

		public int GetRewardCount()
		{
			return rewardList.Count;
		}

		public RewardInfo GetReward(int index)
		{
			// index must be from 0 to GetRewardCount() - 1, otherwise the list throws
			// ArgumentOutOfRangeException; entries with the same card id are never merged.
			return rewardList[index];
		}
	}
}
