/*
 * Converts a ladder card-list entry between public fields and a byte-keyed dictionary. The entry
 * has one role's scalar data (role id, lead card, rank, leadership, fight power, user name) plus
 * several arrays. The dictionary constructor fills only the fields whose keys are present, and
 * Clear resets every field so the instance can be filled again. ToDictionary writes every field
 * back under its LadderCardListResponseInfoEnum key. The short constructor sets just the role id
 * and user name and hands the key string to the base class.
 */
using System.Collections.Generic;

namespace CardGame.Enums
{
    public class LadderCardListResponseInfo : BaseMsg
    {
        /// <summary>
        /// Static and not readonly, so this is one shared, writable value for all instances rather
        /// than per-message data; none of the methods here read it.
        /// </summary>
        public static byte Code = 200;

        /// <summary>
        /// Resets to the values a fresh instance has, except that nUserName becomes string.Empty
        /// instead of null. It does not call base.Clear, so base-class state is left as it was.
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

        public LadderCardListResponseInfo(Dictionary<byte, object> dict)
            : base(dict)
        {
            // The key is cast to int but still compiles against the byte-keyed dictionary. Casting
            // an enum constant gives a constant expression, and a constant that fits in a byte
            // converts to byte implicitly, so this checks the same key that the (byte) read below
            // uses.
            if (dict.ContainsKey((int)LadderCardListResponseInfoEnum.RoleId))
            {
                // Unboxing needs the exact stored type. (long)(object)5L succeeds, but a role id
                // boxed as an int, as in (long)(object)5, throws InvalidCastException.
                nRoleId = (long)dict[(byte)LadderCardListResponseInfoEnum.RoleId];
            }
            if (dict.ContainsKey((int)LadderCardListResponseInfoEnum.LeadCard))
            {
                nLeadCard = (int)dict[(byte)LadderCardListResponseInfoEnum.LeadCard];
            }
            if (dict.ContainsKey((int)LadderCardListResponseInfoEnum.Rank))
            {
                nRank = (int)dict[(byte)LadderCardListResponseInfoEnum.Rank];
            }
            if (dict.ContainsKey((int)LadderCardListResponseInfoEnum.TroopCurrentLeadership))
            {
                nTroopCurrentLeadership = (int)dict[(byte)LadderCardListResponseInfoEnum.TroopCurrentLeadership];
            }
            if (dict.ContainsKey((int)LadderCardListResponseInfoEnum.FightPower))
            {
                nFightPower = (int)dict[(byte)LadderCardListResponseInfoEnum.FightPower];
            }
            if (dict.ContainsKey((int)LadderCardListResponseInfoEnum.UserName))
            {
                nUserName = (string)dict[(byte)LadderCardListResponseInfoEnum.UserName];
            }
            // From here on the fields are arrays; a missing key leaves the array null, so callers
            // must null-check before indexing.
            if (dict.ContainsKey((int)LadderCardListResponseInfoEnum.RoleImageID))
            {
                nRoleImageID = (int[])dict[(byte)LadderCardListResponseInfoEnum.RoleImageID];
            }
            if (dict.ContainsKey((int)LadderCardListResponseInfoEnum.RoleTroopHeadID))
            {
                nRoleTroopHeadID = (int[])dict[(byte)LadderCardListResponseInfoEnum.RoleTroopHeadID];
            }
            if (dict.ContainsKey((int)LadderCardListResponseInfoEnum.Level))
            {
                nLevel = (int[])dict[(byte)LadderCardListResponseInfoEnum.Level];
            }
            if (dict.ContainsKey((int)LadderCardListResponseInfoEnum.Hp))
            {
                nHp = (int[])dict[(byte)LadderCardListResponseInfoEnum.Hp];
            }
            if (dict.ContainsKey((int)LadderCardListResponseInfoEnum.Sp))
            {
                nSp = (int[])dict[(byte)LadderCardListResponseInfoEnum.Sp];
            }
            if (dict.ContainsKey((int)LadderCardListResponseInfoEnum.Name))
            {
                nName = (string[])dict[(byte)LadderCardListResponseInfoEnum.Name];
            }
            if (dict.ContainsKey((int)LadderCardListResponseInfoEnum.Star))
            {
                nStar = (int[])dict[(byte)LadderCardListResponseInfoEnum.Star];
            }
            if (dict.ContainsKey((int)LadderCardListResponseInfoEnum.MaxStarAndQuality))
            {
                nMaxStarAndQuality = (int[])dict[(byte)LadderCardListResponseInfoEnum.MaxStarAndQuality];
            }
            if (dict.ContainsKey((int)LadderCardListResponseInfoEnum.Vocation))
            {
                nVocation = (int[])dict[(byte)LadderCardListResponseInfoEnum.Vocation];
            }
            if (dict.ContainsKey((int)LadderCardListResponseInfoEnum.CountryCode))
            {
                nCountryCode = (int[])dict[(byte)LadderCardListResponseInfoEnum.CountryCode];
            }

            if (dict.ContainsKey((int)LadderCardListResponseInfoEnum.CardFightPower))
            {
                nCardFightPower = (int[])dict[(byte)LadderCardListResponseInfoEnum.CardFightPower];
            }
            if (dict.ContainsKey((int)LadderCardListResponseInfoEnum.ChiefSkill))
            {
                nChiefSkill = (int[])dict[(byte)LadderCardListResponseInfoEnum.ChiefSkill];
            }
            if (dict.ContainsKey((int)LadderCardListResponseInfoEnum.Partner))
            {
                nPartner = (int[])dict[(byte)LadderCardListResponseInfoEnum.Partner];
            }
        }

        /// <summary>
        /// Used to build an outgoing instance: only nRoleId and nUserName are set, every other
        /// scalar stays 0 and every array stays null until assigned.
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
        /// Further arrays, each read and written under the enum key of the same name; Clear sets
        /// them back to null.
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
        /// Writes all fields through the indexer, so earlier entries with these keys are replaced
        /// and null arrays are stored as null values. Unlike most messages in this namespace, it
        /// adds no entry under key 200.
        /// </summary>
        public void ToDictionary(ref Dictionary<byte, object> dict)
        {
            dict[(byte)LadderCardListResponseInfoEnum.RoleId] = nRoleId;
            dict[(byte)LadderCardListResponseInfoEnum.LeadCard] = nLeadCard;
            dict[(byte)LadderCardListResponseInfoEnum.Rank] = nRank;
            dict[(byte)LadderCardListResponseInfoEnum.TroopCurrentLeadership] = nTroopCurrentLeadership;
            dict[(byte)LadderCardListResponseInfoEnum.FightPower] = nFightPower;
            dict[(byte)LadderCardListResponseInfoEnum.UserName] = nUserName;
            dict[(byte)LadderCardListResponseInfoEnum.RoleImageID] = nRoleImageID;
            dict[(byte)LadderCardListResponseInfoEnum.RoleTroopHeadID] = nRoleTroopHeadID;
            dict[(byte)LadderCardListResponseInfoEnum.Level] = nLevel;
            dict[(byte)LadderCardListResponseInfoEnum.Hp] = nHp;
            dict[(byte)LadderCardListResponseInfoEnum.Sp] = nSp;
            dict[(byte)LadderCardListResponseInfoEnum.Hp] = nHp;
            dict[(byte)LadderCardListResponseInfoEnum.Name] = nName;
            dict[(byte)LadderCardListResponseInfoEnum.Star] = nStar;
            dict[(byte)LadderCardListResponseInfoEnum.MaxStarAndQuality] = nMaxStarAndQuality;
            dict[(byte)LadderCardListResponseInfoEnum.Vocation] = nVocation;
            dict[(byte)LadderCardListResponseInfoEnum.CountryCode] = nCountryCode;
            dict[(byte)LadderCardListResponseInfoEnum.CardFightPower] = nCardFightPower;
            dict[(byte)LadderCardListResponseInfoEnum.ChiefSkill] = nChiefSkill;
            dict[(byte)LadderCardListResponseInfoEnum.Partner] = nPartner;
        }
    }
}
