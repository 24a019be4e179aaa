/*
 * Reads and writes a ladder list, stored field by field as arrays, to and from a byte-keyed
 * dictionary. The constructor accepts any IDictionary and copies each array whose
 * LadderListRequestEnum key exists, leaving the others null. ToDictionary writes all thirteen
 * arrays and then the base class's secretKey under key 200. Nothing here ties the arrays together,
 * so their lengths are whatever the sender supplied.
 */
using System;
using System.Collections.Generic;

namespace CardGame.Enums
{
    public class LadderListRequest : BaseMsg
    {
        public LadderListRequest()
        {
        }

        public LadderListRequest(IDictionary<byte, object> dict)
            : base(dict)
        {
            // Casting the enum constant to int gives a constant expression that converts
            // implicitly to byte, so ContainsKey checks the same byte key that the indexer then
            // reads.
            if (dict.ContainsKey((int)LadderListRequestEnum.RoleID))
            {
                this.nRoleid = (long[])dict[(byte)LadderListRequestEnum.RoleID];
            }
            if (dict.ContainsKey((int)LadderListRequestEnum.UserName))
            {
                this.sUsername = (string[])dict[(byte)LadderListRequestEnum.UserName];
            }
            if (dict.ContainsKey((int)LadderListRequestEnum.Level))
            {
                this.nLevel = (int[])dict[(byte)LadderListRequestEnum.Level];
            }
            if (dict.ContainsKey((int)LadderListRequestEnum.Leader))
            {
                this.nLeader = (int[])dict[(byte)LadderListRequestEnum.Leader];
            }
            if (dict.ContainsKey((int)LadderListRequestEnum.FightPower))
            {
                this.nFightPower = (int[])dict[(byte)LadderListRequestEnum.FightPower];
            }
            if (dict.ContainsKey((int)LadderListRequestEnum.SlotType))
            {
                this.nSlotType = (int[])dict[(byte)LadderListRequestEnum.SlotType];
            }
            if (dict.ContainsKey((int)LadderListRequestEnum.FightMark))
            {
                // FightMark and EnemyMark are read as byte[]; a sender that stores them as bool[]
                // or int[] makes this cast throw InvalidCastException.
                this.bFightMark = (byte[])dict[(byte)LadderListRequestEnum.FightMark];
            }
            if (dict.ContainsKey((int)LadderListRequestEnum.Rank))
            {
                this.nRank = (int[])dict[(byte)LadderListRequestEnum.Rank];
            }
            if (dict.ContainsKey((int)LadderListRequestEnum.RankPoint))
            {
                this.nRankPoint = (int[])dict[(byte)LadderListRequestEnum.RankPoint];
            }
            if (dict.ContainsKey((int)LadderListRequestEnum.WinPoint))
            {
                this.nWinPoint = (int[])dict[(byte)LadderListRequestEnum.WinPoint];
            }
            if (dict.ContainsKey((int)LadderListRequestEnum.EnemyMark))
            {
                this.bEnemyMark = (byte[])dict[(byte)LadderListRequestEnum.EnemyMark];
            }
            if (dict.ContainsKey((int)LadderListRequestEnum.Troop))
            {
                this.nTroop = (int[])dict[(byte)LadderListRequestEnum.Troop];
            }
            if (dict.ContainsKey((int)LadderListRequestEnum.LadderPoint))
            {
                this.nLadderPoint = (int[])dict[(byte)LadderListRequestEnum.LadderPoint];
            }
        }

        /// <summary>
        /// Role ids here are long, so the stored value must be a long[] for the cast in the
        /// constructor to succeed.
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
        /// The ref parameter is only filled in, never replaced; entries are set through the
        /// indexer, so existing keys are overwritten.
        /// </summary>
        public void ToDictionary(ref Dictionary<byte, Object> dict)
        {
            dict[(byte)LadderListRequestEnum.RoleID] = this.nRoleid;
            dict[(byte)LadderListRequestEnum.UserName] = this.sUsername;
            dict[(byte)LadderListRequestEnum.Level] = this.nLevel;
            dict[(byte)LadderListRequestEnum.Leader] = this.nLeader;
            dict[(byte)LadderListRequestEnum.FightPower] = this.nFightPower;
            dict[(byte)LadderListRequestEnum.SlotType] = this.nSlotType;
            dict[(byte)LadderListRequestEnum.FightMark] = this.bFightMark;
            dict[(byte)LadderListRequestEnum.Rank] = this.nRank;
            dict[(byte)LadderListRequestEnum.RankPoint] = this.nRankPoint;
            dict[(byte)LadderListRequestEnum.WinPoint] = this.nWinPoint;
            dict[(byte)LadderListRequestEnum.EnemyMark] = this.bEnemyMark;
            dict[(byte)LadderListRequestEnum.Troop] = this.nTroop;
            dict[(byte)LadderListRequestEnum.LadderPoint] = this.nLadderPoint;
            // Written last, so if an enum key ever equals 200, the secret key replaces that
            // field's value.
            dict[200] = this.secretKey;
        }
    }
}
