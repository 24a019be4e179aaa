/*
 * Holds today's and yesterday's lucky-rank lists, each as three arrays (ranks, rewards, user
 * names), and moves them to and from a byte-keyed dictionary. The keys come from the nested enum.
 * The dictionary constructor copies the arrays that are present, and ToDictionary writes all six
 * plus secretKey under key 200. Clear nulls the six arrays so the instance can be reused.
 */
namespace CardGame.Enums
{
    using System.Collections.Generic;
    using System;

    public class LadderLuckyRankRequest : BaseMsg
    {
        /// <summary>
        /// Values after errorCode = 0 are implicit: RankToday is 1, RewardToday 2, UserNameToday 3,
        /// RankYesterday 4, RewardYesterday 5 and UserNameYesterday 6. Inserting or reordering
        /// members shifts every later key that both ends of the dictionary must agree on.
        /// </summary>
        public enum LadderLuckyRankRequestEnum : byte
        {
            errorCode = 0,
            RankToday,
            RewardToday,
            UserNameToday,
            RankYesterday,
            RewardYesterday,
            UserNameYesterday,
        }

        public LadderLuckyRankRequest()
        {
        }

        public LadderLuckyRankRequest(IDictionary<byte, object> dict)
            : base(dict)
        {
            if (dict.ContainsKey((int)LadderLuckyRankRequestEnum.RankToday))
            {
                nRankToday = (int[])dict[(byte)LadderLuckyRankRequestEnum.RankToday];
            }

            if (dict.ContainsKey((int)LadderLuckyRankRequestEnum.RewardToday))
            {
                // Rewards are long[] while ranks are int[], and each cast must match the stored
                // array type exactly.
                nRewardToday = (long[])dict[(byte)LadderLuckyRankRequestEnum.RewardToday];
            }

            if (dict.ContainsKey((int)LadderLuckyRankRequestEnum.UserNameToday))
            {
                nUserNameToday = (string[])dict[(byte)LadderLuckyRankRequestEnum.UserNameToday];
            }

            if (dict.ContainsKey((int)LadderLuckyRankRequestEnum.RankYesterday))
            {
                nRankYesterday = (int[])dict[(byte)LadderLuckyRankRequestEnum.RankYesterday];
            }

            if (dict.ContainsKey((int)LadderLuckyRankRequestEnum.RewardYesterday))
            {
                nRewardYesterday = (long[])dict[(byte)LadderLuckyRankRequestEnum.RewardYesterday];
            }

            if (dict.ContainsKey((int)LadderLuckyRankRequestEnum.UserNameYesterday))
            {
                nUserNameYesterday = (string[])dict[(byte)LadderLuckyRankRequestEnum.UserNameYesterday];
            }
        }

        public int errorCode;
        public int[] nRankToday;
        public long[] nRewardToday;
        public string[] nUserNameToday;
        public int[] nRankYesterday;
        public long[] nRewardYesterday;
        public string[] nUserNameYesterday;

        public void ToDictionary(ref Dictionary<byte, Object> dict)
        {
            dict[(byte)LadderLuckyRankRequestEnum.RankToday] = nRankToday;
            dict[(byte)LadderLuckyRankRequestEnum.RewardToday] = nRewardToday;
            dict[(byte)LadderLuckyRankRequestEnum.UserNameToday] = nUserNameToday;
            dict[(byte)LadderLuckyRankRequestEnum.RankYesterday] = nRankYesterday;
            dict[(byte)LadderLuckyRankRequestEnum.RewardYesterday] = nRewardYesterday;
            dict[(byte)LadderLuckyRankRequestEnum.UserNameYesterday] = nUserNameYesterday;
            dict[200] = this.secretKey;
        }

        /// <summary>
        /// Only the six arrays are reset. It does not call base.Clear, and errorCode keeps its
        /// value.
        /// </summary>
        public override void Clear()
        {
            nRankToday = null;
            nRewardToday = null;
            nUserNameToday = null;
            nRankYesterday = null;
            nRewardYesterday = null;
            nUserNameYesterday = null;
        }
    }
}
