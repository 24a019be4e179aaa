using System;
using System.Collections.Generic;

namespace CardGame.Enums
{
    /// <summary>
    /// Ladder opponent list; each array is indexed by list position, so entry i of every array
    /// describes the same player.
    /// </summary>
    public class LadderListRequest : BaseMsg
    {
        public LadderListRequest()
        {
        }

        /// <summary>
        /// Each key is optional; absent arrays stay null, so readers must null-check before
        /// indexing.
        /// </summary>
        public LadderListRequest(IDictionary<byte, object> dict)
            : base(dict)
        {
            if (dict.ContainsKey((int)LadderListRequestEnum.nRoleid))
            {
                this.nRoleid = (long[])dict[(byte)LadderListRequestEnum.nRoleid];
            }
            if (dict.ContainsKey((int)LadderListRequestEnum.sUsername))
            {
                this.sUsername = (string[])dict[(byte)LadderListRequestEnum.sUsername];
            }
            if (dict.ContainsKey((int)LadderListRequestEnum.nLevel))
            {
                this.nLevel = (int[])dict[(byte)LadderListRequestEnum.nLevel];
            }
            if (dict.ContainsKey((int)LadderListRequestEnum.nLeader))
            {
                this.nLeader = (int[])dict[(byte)LadderListRequestEnum.nLeader];
            }
            if (dict.ContainsKey((int)LadderListRequestEnum.nFightPower))
            {
                this.nFightPower = (int[])dict[(byte)LadderListRequestEnum.nFightPower];
            }
            // Unlike PVPSystemReply, slot types here unbox as int[], not short[].
            if (dict.ContainsKey((int)LadderListRequestEnum.nSlotType))
            {
                this.nSlotType = (int[])dict[(byte)LadderListRequestEnum.nSlotType];
            }
            // Marks come as byte[]; the unbox fails if another array type is sent.
            if (dict.ContainsKey((int)LadderListRequestEnum.bFightMark))
            {
                this.bFightMark = (byte[])dict[(byte)LadderListRequestEnum.bFightMark];
            }
            if (dict.ContainsKey((int)LadderListRequestEnum.nRank))
            {
                this.nRank = (int[])dict[(byte)LadderListRequestEnum.nRank];
            }
            if (dict.ContainsKey((int)LadderListRequestEnum.nRankPoint))
            {
                this.nRankPoint = (int[])dict[(byte)LadderListRequestEnum.nRankPoint];
            }
            if (dict.ContainsKey((int)LadderListRequestEnum.nWinPoint))
            {
                this.nWinPoint = (int[])dict[(byte)LadderListRequestEnum.nWinPoint];
            }
            if (dict.ContainsKey((int)LadderListRequestEnum.bEnemyMark))
            {
                this.bEnemyMark = (byte[])dict[(byte)LadderListRequestEnum.bEnemyMark];
            }
            if (dict.ContainsKey((int)LadderListRequestEnum.nTroop))
            {
                this.nTroop = (int[])dict[(byte)LadderListRequestEnum.nTroop];
            }
            if (dict.ContainsKey((int)LadderListRequestEnum.nLadderPoint))
            {
                this.nLadderPoint = (int[])dict[(byte)LadderListRequestEnum.nLadderPoint];
            }
        }

        /// <summary>
        /// Nothing checks that these arrays share one length.
        /// </summary>
        public long[] nRoleid;
        public string[] sUsername;
        public int[] nLevel;
        public int[] nLeader;
        public int[] nFightPower;
        public int[] nSlotType;
        public byte[] bFightMark;
        public int[] nRank;
        public int[] nRankPoint;
        public int[] nWinPoint;
        public byte[] bEnemyMark;
        public int[] nTroop;
        public int[] nLadderPoint;

        /// <summary>
        /// Every array is written even when null, plus the secret key at 200.
        /// </summary>
        public void ToDictionary(ref Dictionary<byte, Object> dict)
        {
            dict[(byte)LadderListRequestEnum.nRoleid] = this.nRoleid;
            dict[(byte)LadderListRequestEnum.sUsername] = this.sUsername;
            dict[(byte)LadderListRequestEnum.nLevel] = this.nLevel;
            dict[(byte)LadderListRequestEnum.nLeader] = this.nLeader;
            dict[(byte)LadderListRequestEnum.nFightPower] = this.nFightPower;
            dict[(byte)LadderListRequestEnum.nSlotType] = this.nSlotType;
            dict[(byte)LadderListRequestEnum.bFightMark] = this.bFightMark;
            dict[(byte)LadderListRequestEnum.nRank] = this.nRank;
            dict[(byte)LadderListRequestEnum.nRankPoint] = this.nRankPoint;
            dict[(byte)LadderListRequestEnum.nWinPoint] = this.nWinPoint;
            dict[(byte)LadderListRequestEnum.bEnemyMark] = this.bEnemyMark;
            dict[(byte)LadderListRequestEnum.nTroop] = this.nTroop;
            dict[(byte)LadderListRequestEnum.nLadderPoint] = this.nLadderPoint;
            dict[200] = this.secretKey;
        }
    }
}
