/*
 * Moves sign-in state between typed fields and a dictionary keyed by RewardNumInfoResult. The
 * eight-argument constructor sets every field. ToDictionary writes all seven fields plus the
 * secret key under 200, and the dictionary constructor reads each key only if present, leaving
 * absent ones null or 0.
 */
using System;
using System.Collections.Generic;

namespace CardGame.Enums
{
    /// <summary>
    /// Daily sign-in reward (7-day or 30-day cycle); keyed by RewardNumInfoResult.
    /// </summary>
    public class RewardNumInfoRequest : BaseMsg
    {
        public string UserName;
        //近期签到
        public int ContinueDay;
        //签到周期，0表示7天，1表示30天
        public int Reward;
        public string StrReward;
        //奖励领取状态
        public int FlagReward;
        //历史领取完毕记录
        public int RewFlag;
        public byte CardWeiyiID;

        public RewardNumInfoRequest()
        {
        }

        /// <summary>
        /// The four int parameters are spread out and ordered differently from the fields, so a
        /// swapped argument compiles silently.
        /// </summary>
        public RewardNumInfoRequest(int continueDay, string userName, int flagReward, int rewFlag, string strReward, int reward, byte cardWeiyiID, string sKey)
            : base(sKey)
        {
            ContinueDay = continueDay;
            UserName = userName;
            FlagReward = flagReward;
            RewFlag = rewFlag;
            StrReward = strReward;
            Reward = reward;
            CardWeiyiID = cardWeiyiID;
        }

        public RewardNumInfoRequest(IDictionary<byte, object> dict)
            : base(dict)
        {
            if (dict.ContainsKey((byte)RewardNumInfoResult.UserName))
                UserName = (string)dict[(byte)RewardNumInfoResult.UserName];
            if (dict.ContainsKey((byte)RewardNumInfoResult.ContinueDay))
                ContinueDay = (int)dict[(byte)RewardNumInfoResult.ContinueDay];
            // An absent key leaves Reward at 0, which reads as the seven-day cycle rather than as
            // unknown.
            if (dict.ContainsKey((byte)RewardNumInfoResult.Reward))
                Reward = (int)dict[(byte)RewardNumInfoResult.Reward];
            if (dict.ContainsKey((byte)RewardNumInfoResult.StrReward))
                StrReward = (string)dict[(byte)RewardNumInfoResult.StrReward];
            if (dict.ContainsKey((byte)RewardNumInfoResult.FlagReward))
                FlagReward = (int)dict[(byte)RewardNumInfoResult.FlagReward];
            if (dict.ContainsKey((byte)RewardNumInfoResult.RewFlag))
                RewFlag = (int)dict[(byte)RewardNumInfoResult.RewFlag];
            // Must be boxed as byte. A boxed int throws InvalidCastException here, even for a
            // small value such as 3.
            if (dict.ContainsKey((byte)RewardNumInfoResult.CardWeiyiID))
                CardWeiyiID = (byte)dict[(byte)RewardNumInfoResult.CardWeiyiID];
        }

        public void ToDictionary(ref Dictionary<byte, Object> dict)
        {
            dict[(byte)RewardNumInfoResult.UserName] = UserName;
            dict[(byte)RewardNumInfoResult.ContinueDay] = ContinueDay;
            dict[(byte)RewardNumInfoResult.Reward] = Reward;
            dict[(byte)RewardNumInfoResult.StrReward] = StrReward;
            dict[(byte)RewardNumInfoResult.FlagReward] = FlagReward;
            dict[(byte)RewardNumInfoResult.RewFlag] = RewFlag;
            dict[(byte)RewardNumInfoResult.CardWeiyiID] = CardWeiyiID;
            // Written last, so it overwrites any RewardNumInfoResult key equal to 200.
            dict[200] = this.secretKey;
        }
    }
}
