using System.Collections.Generic;

namespace CardGame.Enums
{
    /// <summary>
    /// One opponent line-up: single values for the player plus per-card parallel arrays.
    /// </summary>
    public class LadderCardListResponseInfo : BaseMsg
    {
        /// <summary>
        /// Static and mutable, so a write here changes it for every user of the class.
        /// </summary>
        public static byte Code = 200;

        /// <summary>
        /// Resets scalars to 0 and the name to empty, not null; card arrays become null. Does not
        /// call base.Clear.
        /// </summary>
        public override void Clear()
        {
            nRoleId = 0;
            nLeadCard = 0;
            nRank = 0;
            nTroopCurrentLeadership = 0;
            nFightPower = 0;
            nUserName = string.Empty;
            nRoleImageID = null;
            nRoleTroopHeadID = null;
            nLevel = null;
            nHp = null;
            nSp = null;
            nName = null;
            nStar = null;
            nMaxStarAndQuality = null;
            nVocation = null;
            nCountryCode = null;
            nCardFightPower = null;
            nChiefSkill = null;
            nPartner = null;
        }

        public LadderCardListResponseInfo()
        {
        }

        /// <summary>
        /// Takes a concrete Dictionary, not IDictionary like the other replies.
        /// </summary>
        public LadderCardListResponseInfo(Dictionary<byte, object> dict)
            : base(dict)
        {
            if (dict.ContainsKey((int)LadderCardListResponseInfoEnum.nRoleId))
            {
                // nRoleId must arrive boxed as long; the rest of the scalars as int.
                nRoleId = (long)dict[(byte)LadderCardListResponseInfoEnum.nRoleId];
            }
            if (dict.ContainsKey((int)LadderCardListResponseInfoEnum.nLeadCard))
            {
                nLeadCard = (int)dict[(byte)LadderCardListResponseInfoEnum.nLeadCard];
            }
            if (dict.ContainsKey((int)LadderCardListResponseInfoEnum.nRank))
            {
                nRank = (int)dict[(byte)LadderCardListResponseInfoEnum.nRank];
            }
            if (dict.ContainsKey((int)LadderCardListResponseInfoEnum.nTroopCurrentLeadership))
            {
                nTroopCurrentLeadership = (int)dict[(byte)LadderCardListResponseInfoEnum.nTroopCurrentLeadership];
            }
            if (dict.ContainsKey((int)LadderCardListResponseInfoEnum.nFightPower))
            {
                nFightPower = (int)dict[(byte)LadderCardListResponseInfoEnum.nFightPower];
            }
            if (dict.ContainsKey((int)LadderCardListResponseInfoEnum.nUserName))
            {
                // A key present with a null value sets nUserName to null, not empty.
                nUserName = (string)dict[(byte)LadderCardListResponseInfoEnum.nUserName];
            }
            if (dict.ContainsKey((int)LadderCardListResponseInfoEnum.nRoleImageID))
            {
                // From here the arrays run parallel, with one entry per card in the line-up.
                nRoleImageID = (int[])dict[(byte)LadderCardListResponseInfoEnum.nRoleImageID];
            }
            if (dict.ContainsKey((int)LadderCardListResponseInfoEnum.nRoleTroopHeadID))
            {
                nRoleTroopHeadID = (int[])dict[(byte)LadderCardListResponseInfoEnum.nRoleTroopHeadID];
            }
            if (dict.ContainsKey((int)LadderCardListResponseInfoEnum.nLevel))
            {
                nLevel = (int[])dict[(byte)LadderCardListResponseInfoEnum.nLevel];
            }
            if (dict.ContainsKey((int)LadderCardListResponseInfoEnum.nHp))
            {
                nHp = (int[])dict[(byte)LadderCardListResponseInfoEnum.nHp];
            }
            if (dict.ContainsKey((int)LadderCardListResponseInfoEnum.nSp))
            {
                nSp = (int[])dict[(byte)LadderCardListResponseInfoEnum.nSp];
            }
            if (dict.ContainsKey((int)LadderCardListResponseInfoEnum.nName))
            {
                nName = (string[])dict[(byte)LadderCardListResponseInfoEnum.nName];
            }
            if (dict.ContainsKey((int)LadderCardListResponseInfoEnum.nStar))
            {
                nStar = (int[])dict[(byte)LadderCardListResponseInfoEnum.nStar];
            }
            if (dict.ContainsKey((int)LadderCardListResponseInfoEnum.nMaxStarAndQuality))
            {
                nMaxStarAndQuality = (int[])dict[(byte)LadderCardListResponseInfoEnum.nMaxStarAndQuality];
            }
            if (dict.ContainsKey((int)LadderCardListResponseInfoEnum.nVocation))
            {
                nVocation = (int[])dict[(byte)LadderCardListResponseInfoEnum.nVocation];
            }
            if (dict.ContainsKey((int)LadderCardListResponseInfoEnum.nCountryCode))
            {
                nCountryCode = (int[])dict[(byte)LadderCardListResponseInfoEnum.nCountryCode];
            }

            if (dict.ContainsKey((int)LadderCardListResponseInfoEnum.nCardFightPower))
            {
                nCardFightPower = (int[])dict[(byte)LadderCardListResponseInfoEnum.nCardFightPower];
            }
            if (dict.ContainsKey((int)LadderCardListResponseInfoEnum.nChiefSkill))
            {
                nChiefSkill = (int[])dict[(byte)LadderCardListResponseInfoEnum.nChiefSkill];
            }
            if (dict.ContainsKey((int)LadderCardListResponseInfoEnum.nPartner))
            {
                nPartner = (int[])dict[(byte)LadderCardListResponseInfoEnum.nPartner];
            }
        }

        /// <summary>
        /// Outgoing form with only role id and name; all card arrays stay null.
        /// </summary>
        public LadderCardListResponseInfo(long _RoleId, string _UserName, string sKey)
            : base(sKey)
        {
            nRoleId = _RoleId;
            nUserName = _UserName;
        }

        /// <summary>
        /// 角色ID
        /// </summary>
        public long nRoleId;

        /// <summary>
        /// 领队卡牌ID
        /// </summary>
        public int nLeadCard;
        /// <summary>
        /// 排行
        /// </summary>
        public int nRank;
        /// <summary>
        /// 领队带兵的数量
        /// </summary>
        public int nTroopCurrentLeadership;
        /// <summary>
        /// 战斗力
        /// </summary>
        public int nFightPower;
        /// <summary>
        /// 名称
        /// </summary>
        public string nUserName;
        /// <summary>
        /// 角色头像
        /// </summary>
        public int[] nRoleImageID;
        /// <summary>
        /// Same card index as nRoleImageID.
        /// </summary>
        public int[] nRoleTroopHeadID;
        public int[] nLevel;
        public int[] nHp;
        public int[] nSp;
        public string[] nName;
        public int[] nStar;
        /// <summary>
        /// 高=3 中=2 低=1
        /// </summary>
        public int[] nMaxStarAndQuality;
        public int[] nVocation;
        public int[] nCountryCode;
        /// <summary>
        /// 卡牌属性战斗力
        /// </summary>
        public int[] nCardFightPower;
        public int[] nChiefSkill;
        /// <summary>
        /// 卡牌合击技ID
        /// </summary>
        public int[] nPartner;

        /// <summary>
        /// Writes every field by indexer, null arrays included; no key 200 is written here.
        /// </summary>
        public void ToDictionary(ref Dictionary<byte, object> dict)
        {
            dict[(byte)LadderCardListResponseInfoEnum.nRoleId] = nRoleId;
            dict[(byte)LadderCardListResponseInfoEnum.nLeadCard] = nLeadCard;
            dict[(byte)LadderCardListResponseInfoEnum.nRank] = nRank;
            dict[(byte)LadderCardListResponseInfoEnum.nTroopCurrentLeadership] = nTroopCurrentLeadership;
            dict[(byte)LadderCardListResponseInfoEnum.nFightPower] = nFightPower;
            dict[(byte)LadderCardListResponseInfoEnum.nUserName] = nUserName;
            dict[(byte)LadderCardListResponseInfoEnum.nRoleImageID] = nRoleImageID;
            dict[(byte)LadderCardListResponseInfoEnum.nRoleTroopHeadID] = nRoleTroopHeadID;
            dict[(byte)LadderCardListResponseInfoEnum.nLevel] = nLevel;
            dict[(byte)LadderCardListResponseInfoEnum.nHp] = nHp;
            dict[(byte)LadderCardListResponseInfoEnum.nSp] = nSp;
            // Assigns nHp again with the same value, so the map ends the same.
            dict[(byte)LadderCardListResponseInfoEnum.nHp] = nHp;
            dict[(byte)LadderCardListResponseInfoEnum.nName] = nName;
            dict[(byte)LadderCardListResponseInfoEnum.nStar] = nStar;
            dict[(byte)LadderCardListResponseInfoEnum.nMaxStarAndQuality] = nMaxStarAndQuality;
            dict[(byte)LadderCardListResponseInfoEnum.nVocation] = nVocation;
            dict[(byte)LadderCardListResponseInfoEnum.nCountryCode] = nCountryCode;
            dict[(byte)LadderCardListResponseInfoEnum.nCardFightPower] = nCardFightPower;
            dict[(byte)LadderCardListResponseInfoEnum.nChiefSkill] = nChiefSkill;
            dict[(byte)LadderCardListResponseInfoEnum.nPartner] = nPartner;
        }
    }
}
