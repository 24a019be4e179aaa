using System;
using System.Collections.Generic;

namespace CardGame.Enums
{
    /// <summary>
    /// PVP系统的触发回复结果
    /// </summary>
    public class PVPSystemReply : BaseMsg
    {
        /// <summary>
        /// Empty constructor for building a reply by hand; every field keeps its default until
        /// assigned.
        /// </summary>
        public PVPSystemReply()
        {
        }

        /// <summary>
        /// Reads only the keys the server sent; a missing key leaves its field at default, zero for
        /// counts and null for arrays. Each cast unboxes, so the stored value must be exactly that
        /// type (an int sent as a long throws InvalidCastException).
        /// </summary>
        public PVPSystemReply(IDictionary<byte, object> dict)
            : base(dict)
        {
            // The int cast is a constant that converts back to the byte key, so the check and the
            // read use the same key.
            if (dict.ContainsKey((int)PVPSystemReplyEnum.nChallengeCount))
            {
                nChallengeCount = (int) dict[(byte) PVPSystemReplyEnum.nChallengeCount];
            }
            if (dict.ContainsKey((int)PVPSystemReplyEnum.mCoolDown))
            {
                // Unboxing to long means a boxed int under this key throws rather than widening.
                mCoolDown = (long)dict[(byte)PVPSystemReplyEnum.mCoolDown];
            }
            if (dict.ContainsKey((int)PVPSystemReplyEnum.nIndex))
            {
                nIndex = (int[])dict[(byte)PVPSystemReplyEnum.nIndex];
            }
            if (dict.ContainsKey((int)PVPSystemReplyEnum.nRoleId))
            {
                nRoleId = (long[])dict[(byte)PVPSystemReplyEnum.nRoleId];
            }
            if (dict.ContainsKey((int)PVPSystemReplyEnum.sName))
            {
                sName = (string[])dict[(byte)PVPSystemReplyEnum.sName];
            }
            if (dict.ContainsKey((int)PVPSystemReplyEnum.nLevel))
            {
                nLevel = (int[])dict[(byte)PVPSystemReplyEnum.nLevel];
            }
            if (dict.ContainsKey((int)PVPSystemReplyEnum.nLeadCard))
            {
                nLeadCard = (int[])dict[(byte)PVPSystemReplyEnum.nLeadCard];
            }
            if (dict.ContainsKey((int)PVPSystemReplyEnum.nSlotType))
            {
                // Slot types come as short[]; an int[] under this key fails the cast.
                nSlotType = (short[])dict[(byte)PVPSystemReplyEnum.nSlotType];
            }
            if (dict.ContainsKey((int)PVPSystemReplyEnum.nFightPower))
            {
                nFightPower = (int[])dict[(byte)PVPSystemReplyEnum.nFightPower];
            }
            if (dict.ContainsKey((int)PVPSystemReplyEnum.nTroop))
            {
                nTroop = (int[])dict[(byte)PVPSystemReplyEnum.nTroop];
            }
            if (dict.ContainsKey((int)PVPSystemReplyEnum.bCanChallenge))
            {
                bCanChallenge = (bool[])dict[(byte)PVPSystemReplyEnum.bCanChallenge];
            }
            if (dict.ContainsKey((int)PVPSystemReplyEnum.bFightTimes))
            {
                bFightTimes = (byte[])dict[(byte)PVPSystemReplyEnum.bFightTimes];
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
        /// <summary>
        /// The arrays are parallel and hold one entry per opponent at the same index; nothing here
        /// checks that their lengths match.
        /// </summary>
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
        public bool[] bCanChallenge;
        public byte[] bFightTimes;

        /// <summary>
        /// Nulls the arrays only; nChallengeCount and mCoolDown keep their last values.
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
        /// Overwrites by indexer, so an existing entry never throws; null arrays are still written
        /// as null values.
        /// </summary>
        public void ToDictionary(ref Dictionary<byte, Object> dict)
        {
            dict[(byte)PVPSystemReplyEnum.nChallengeCount] = nChallengeCount;
            dict[(byte)PVPSystemReplyEnum.mCoolDown] = mCoolDown;
            dict[(byte)PVPSystemReplyEnum.nIndex] = nIndex;
            dict[(byte)PVPSystemReplyEnum.nRoleId] = nRoleId;
            dict[(byte)PVPSystemReplyEnum.sName] = sName;
            dict[(byte)PVPSystemReplyEnum.nLevel] = nLevel;
            dict[(byte)PVPSystemReplyEnum.nLeadCard] = nLeadCard;
            dict[(byte)PVPSystemReplyEnum.nSlotType] = nSlotType;
            dict[(byte)PVPSystemReplyEnum.nFightPower] = nFightPower;
            dict[(byte)PVPSystemReplyEnum.nTroop] = nTroop;
            dict[(byte)PVPSystemReplyEnum.bCanChallenge] = bCanChallenge;
            dict[(byte)PVPSystemReplyEnum.bFightTimes] = bFightTimes;
            // Key 200 carries the secret key, so no field enum may use 200.
            dict[200] = this.secretKey;
        }
    }
}
