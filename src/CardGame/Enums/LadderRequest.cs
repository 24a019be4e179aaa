/*
 * Carries every ladder operation in one message under LadderRequestEnum slots. nLadderRequestType
 * picks the operation, and the other fields are read according to it. The full constructor sets
 * all seven fields, so callers pass placeholder values for the fields their operation ignores.
 * ToDictionary always writes all seven fields plus secretKey at slot 200, including null strings.
 */
using System;
using System.Collections.Generic;

namespace CardGame.Enums
{
    /// <summary>
    /// Ladder (天梯) operation; the meaning of rank and counts depends on the type.
    /// Keyed by LadderRequestEnum.
    /// </summary>
    public class LadderRequest : BaseMsg
    {
        public enum InstanceIDEnum : byte
        {
            Ladder = 0,     // 天梯信息
        };

        /// <summary>
        /// Only the value 6 is named here. Because nLadderRequestType is a plain byte, any other
        /// operation number passes through without a check.
        /// </summary>
        public enum LadderOperateType : byte
        {
            CHECK_BATTLE_INFO = 6,  // 查看对手阵容
        };

        public string userName;
        public int nRank;
        /// <summary>
        /// Held as a byte rather than as LadderOperateType, so comparing it with CHECK_BATTLE_INFO
        /// needs a cast.
        /// </summary>
        public byte nLadderRequestType;
        public int nChallengeCount;
        public int nGoodsCost;
        /// <summary>
        /// The opponent's long rid is unboxed as long when read, so a value stored as a boxed int
        /// would throw.
        /// </summary>
        public long nFightRID;
        public string sFightName;

        public LadderRequest()
        {
        }

        public LadderRequest(string sUserName, int rank, byte type, int count, int cost, long fightRID, string fightName, string sKey)
            : base(sKey)
        {
            userName = sUserName;
            nRank = rank;
            nLadderRequestType = type;
            nChallengeCount = count;
            nGoodsCost = cost;
            nFightRID = fightRID;
            sFightName = fightName;
        }

        /// <summary>
        /// Each slot is optional and an absent one keeps its default. For example, a reply with
        /// only Rank and FightName leaves nFightRID at 0 and nChallengeCount at 0.
        /// </summary>
        public LadderRequest(IDictionary<byte, object> dict)
            : base(dict)
        {
            if (dict.ContainsKey((byte)LadderRequestEnum.UserName))
                userName = (string)dict[(byte)LadderRequestEnum.UserName];
            if (dict.ContainsKey((byte)LadderRequestEnum.Rank))
                nRank = (int)dict[(byte)LadderRequestEnum.Rank];
            if (dict.ContainsKey((byte)LadderRequestEnum.LadderRequestType))
                nLadderRequestType = (byte)dict[(byte)LadderRequestEnum.LadderRequestType];
            if (dict.ContainsKey((byte)LadderRequestEnum.ChallengeCount))
                nChallengeCount = (int)dict[(byte)LadderRequestEnum.ChallengeCount];
            if (dict.ContainsKey((byte)LadderRequestEnum.GoodsCost))
                nGoodsCost = (int)dict[(byte)LadderRequestEnum.GoodsCost];
            if (dict.ContainsKey((byte)LadderRequestEnum.FightRID))
                nFightRID = (long)dict[(byte)LadderRequestEnum.FightRID];
            if (dict.ContainsKey((byte)LadderRequestEnum.FightName))
                sFightName = (string)dict[(byte)LadderRequestEnum.FightName];
        }

        public void ToDictionary(ref Dictionary<byte, Object> dict)
        {
            dict[(byte)LadderRequestEnum.UserName] = userName;
            dict[(byte)LadderRequestEnum.Rank] = nRank;
            dict[(byte)LadderRequestEnum.LadderRequestType] = nLadderRequestType;
            dict[(byte)LadderRequestEnum.ChallengeCount] = nChallengeCount;
            dict[(byte)LadderRequestEnum.GoodsCost] = nGoodsCost;
            dict[(byte)LadderRequestEnum.FightRID] = nFightRID;
            dict[(byte)LadderRequestEnum.FightName] = sFightName;
            dict[200] = this.secretKey;
        }
    }
}
