/*
 * Maps a PVP reply between fields and a byte-keyed dictionary. The reply holds two scalars, the
 * remaining challenge count and the cooldown, plus a set of arrays. The dictionary constructor
 * fills only the fields whose keys exist, and Clear resets the base class and then nulls the
 * arrays. ToDictionary writes every field, followed by secretKey under key 200.
 */
using System;
using System.Collections.Generic;

namespace CardGame.Enums
{
    /// <summary>
    /// PVP系统的触发回复结果
    /// </summary>
    public class PVPSystemReply : BaseMsg
    {
        public PVPSystemReply()
        {
        }

        public PVPSystemReply(IDictionary<byte, object> dict)
            : base(dict)
        {
            if (dict.ContainsKey((int)PVPSystemReplyEnum.ChallengeCount))
            {
                // The int cast on the key is a constant conversion to byte, so it checks the same
                // key the indexer reads. The value itself must be a boxed int here, and a boxed
                // long for CoolDown below.
                nChallengeCount = (int) dict[(byte) PVPSystemReplyEnum.ChallengeCount];
            }
            if (dict.ContainsKey((int)PVPSystemReplyEnum.CoolDown))
            {
                mCoolDown = (long)dict[(byte)PVPSystemReplyEnum.CoolDown];
            }
            if (dict.ContainsKey((int)PVPSystemReplyEnum.Index))
            {
                nIndex = (int[])dict[(byte)PVPSystemReplyEnum.Index];
            }
            if (dict.ContainsKey((int)PVPSystemReplyEnum.RoleId))
            {
                nRoleId = (long[])dict[(byte)PVPSystemReplyEnum.RoleId];
            }
            if (dict.ContainsKey((int)PVPSystemReplyEnum.Name))
            {
                sName = (string[])dict[(byte)PVPSystemReplyEnum.Name];
            }
            if (dict.ContainsKey((int)PVPSystemReplyEnum.Level))
            {
                nLevel = (int[])dict[(byte)PVPSystemReplyEnum.Level];
            }
            if (dict.ContainsKey((int)PVPSystemReplyEnum.LeadCard))
            {
                nLeadCard = (int[])dict[(byte)PVPSystemReplyEnum.LeadCard];
            }
            if (dict.ContainsKey((int)PVPSystemReplyEnum.SlotType))
            {
                // SlotType is read as short[], not int[]; an int[] stored under this key makes the
                // cast throw InvalidCastException.
                nSlotType = (short[])dict[(byte)PVPSystemReplyEnum.SlotType];
            }
            if (dict.ContainsKey((int)PVPSystemReplyEnum.FightPower))
            {
                nFightPower = (int[])dict[(byte)PVPSystemReplyEnum.FightPower];
            }
            if (dict.ContainsKey((int)PVPSystemReplyEnum.Troop))
            {
                nTroop = (int[])dict[(byte)PVPSystemReplyEnum.Troop];
            }
            if (dict.ContainsKey((int)PVPSystemReplyEnum.CanChallenge))
            {
                bCanChallenge = (bool[])dict[(byte)PVPSystemReplyEnum.CanChallenge];
            }
            if (dict.ContainsKey((int)PVPSystemReplyEnum.FightTimes))
            {
                bFightTimes = (byte[])dict[(byte)PVPSystemReplyEnum.FightTimes];
            }
        }

        /// <summary>
        /// 剩余挑战次数
        /// </summary>
        public int nChallengeCount;
        /// <summary>
        /// 冷却时间
        /// </summary>
        public long mCoolDown;
        public int[] nIndex;
        public long[] nRoleId;
        public string[] sName;
        public int[] nLevel;
        public int[] nLeadCard;
        public int[] nFightPower;
        public int[] nTroop;
        /// <summary>
        /// 推图Slot类型
        /// </summary>
        public short[] nSlotType;
        /// <summary>
        /// bCanChallenge is read as bool[] and bFightTimes as byte[], each cast from the dictionary
        /// by exact type.
        /// </summary>
        public bool[] bCanChallenge;
        public byte[] bFightTimes;

        /// <summary>
        /// base.Clear runs first, then the arrays are nulled. nChallengeCount and mCoolDown are not
        /// touched, so they keep their last values after Clear.
        /// </summary>
        public override void Clear()
        {
            base.Clear();
            nIndex = null;
            nRoleId = null;
            sName = null;
            nLevel = null;
            nLeadCard = null;
            nFightPower = null;
            nTroop = null;
            nSlotType = null;
            bCanChallenge = null;
            bFightTimes = null;
        }

        /// <summary>
        /// All entries go through the indexer, so repeated calls on the same dictionary overwrite
        /// instead of throwing, and null arrays are stored as null.
        /// </summary>
        public void ToDictionary(ref Dictionary<byte, Object> dict)
        {
            dict[(byte)PVPSystemReplyEnum.ChallengeCount] = nChallengeCount;
            dict[(byte)PVPSystemReplyEnum.CoolDown] = mCoolDown;
            dict[(byte)PVPSystemReplyEnum.Index] = nIndex;
            dict[(byte)PVPSystemReplyEnum.RoleId] = nRoleId;
            dict[(byte)PVPSystemReplyEnum.Name] = sName;
            dict[(byte)PVPSystemReplyEnum.Level] = nLevel;
            dict[(byte)PVPSystemReplyEnum.LeadCard] = nLeadCard;
            dict[(byte)PVPSystemReplyEnum.SlotType] = nSlotType;
            dict[(byte)PVPSystemReplyEnum.FightPower] = nFightPower;
            dict[(byte)PVPSystemReplyEnum.Troop] = nTroop;
            dict[(byte)PVPSystemReplyEnum.CanChallenge] = bCanChallenge;
            dict[(byte)PVPSystemReplyEnum.FightTimes] = bFightTimes;
            dict[200] = this.secretKey;
        }
    }
}
