/*
 * Loads talent definitions from an XML text resource into a table keyed by talent ID. It uses them
 * to adjust strengthening cost and experience, to color talent names by rarity, and to send
 * talent-transfer requests. LoadTalent must run before getTalent and the Cal methods can find
 * anything; until then every talent adds nothing. A card's three talent slots unlock at 3, 6 and 9
 * stars, and only talents of the matching type count: V_PAY for cost and V_CARDEXP for experience.
 * TalentInfo holds one record and turns its type string into scaled values and integer codes.
 */
using UnityEngine;
using System.Text;
using System.Collections;
using System;
using System.IO;
using System.Xml;
using CardGame.Enums;
using System.Collections.Generic;

namespace Assets.Script.Strength
{ 
    public class TalentManager
    {
        /// <summary>
        /// Set by SetPeer; while it is null, SendTalentChange sends nothing.
        /// </summary>
        private SanGuoPeer SGPeer;

        public delegate void Delegate_TalentChangeSuc(TalentTransRequestInfo requestInfo);
        /// <summary>
        /// Raised by TalentChangeSuc and stays null until some caller subscribes.
        /// </summary>
        public static Delegate_TalentChangeSuc Evn_TalentChangeSuc;

        /// <summary>
        /// Keys are boxed int talent IDs from LoadTalent, so lookups must pass an int for Contains
        /// to match.
        /// </summary>
        private Hashtable mHtblTalent = new Hashtable();

        public TalentManager() { }

        /// <summary>
        /// Created when the type is initialized; getInstance returns this same object, though the
        /// public constructor still lets other instances be made.
        /// </summary>
        public static TalentManager sTalentManager = new TalentManager();
        public static TalentManager getInstance()
        {
            return sTalentManager;
        }

        public void SetPeer(SanGuoPeer peer)
        {
            SGPeer = peer;
        }

        public TalentInfo getTalent(int nId)
        {
            // Unknown IDs return null instead of throwing, and the cost and exp helpers below
            // treat that as a bonus of 0.
            if (mHtblTalent.Contains(nId))
            {
                return (TalentInfo)mHtblTalent[nId];
            }
            return null;
        }

        //发送天赋转移请求
        public void SendTalentChange(NewCardInstanceInfo srcInfo, NewCardInstanceInfo desInfo, int nSelect)
        {
            if (SGPeer == null)
            {
                return;
            }

            // Carries the user name, both cards' rid values and the selection narrowed to a byte.
            TalentTransRequestInfo info = new TalentTransRequestInfo(SanGuoLogin.UserName, srcInfo.rid, desInfo.rid, (byte)nSelect, SanGuoLogin.SSECRET_KEY);

            Dictionary<byte, object> paramst = new Dictionary<byte, object>();
            info.ToDictionary(ref paramst);
            // Written after ToDictionary, so the user name under key 16 replaces anything that
            // call set there.
            paramst[16] = SanGuoLogin.UserName;
            bool result = SanGuoClient.GetActiveInst().Request(ReqOperationCode.TalentTrans, paramst, true, 0, false, false);
        }

        /// <summary>
        /// Passes the completed request on to subscribers; nothing happens when no handler is
        /// attached.
        /// </summary>
        public void TalentChangeSuc(TalentTransRequestInfo requestInfo)
        {
            if (Evn_TalentChangeSuc != null)
            {
                Evn_TalentChangeSuc(requestInfo);
            }
        }

        //计算天赋加成后的强化花费
        public int CalStrengthCost(NewCardInstanceInfo cardInfo, int nCost)
        {
            // Treats the summed talent value as a percent change. Cost 1000 with a total of -10
            // gives 1000 * 90 / 100 = 900, and with 15 gives 1150. The cast truncates toward zero,
            // so 999 with a total of 5 gives 1048.95, which becomes 1048.
            return (int)(nCost * (GetStrengthCostTalent(cardInfo) + 100f) / 100f);
        }

        float GetStrengthCostTalent(NewCardInstanceInfo cardInfo)
        {
            float nAllValue = 0f;
            int nStar = UIHelper.GetCardStar(cardInfo.tempelateInfo.mCardID, true);
            // Slots unlock cumulatively: a 7-star card sums talent1 and talent2, and a 2-star card
            // sums none and gives 0.
            if (nStar >= 3)
            {
                nAllValue += GetTalentCost(cardInfo.talent1);
            }
            if (nStar >= 6)
            {
                nAllValue += GetTalentCost(cardInfo.talent2);
            }
            if (nStar >= 9)
            {
                nAllValue += GetTalentCost(cardInfo.talent3);
            }
            return nAllValue;
        }

        /// <summary>
        /// Looks up one slot's talent; a missing ID yields 0, so an empty or unknown slot adds
        /// nothing to the cost.
        /// </summary>
        float GetTalentCost(int nTalentId)
        {
            TalentInfo info = getTalent(nTalentId);
            if (info == null)
            {
                return 0f;
            }
            // The enum name is upper-cased, but sType is compared as stored, so a type written in
            // lower case in the data never matches and adds 0.
            if (!TalentType.V_PAY.ToString().ToUpper().Equals(info.sType))
            {
                return 0f;
            }
            return info.nValue;
        }

        //计算天赋加成后的强化经验
        public long CalStrengthExp(NewCardInstanceInfo cardInfo, long nExp)
        {
            // Follows the same percent rule as CalStrengthCost: exp 2000 with a V_CARDEXP total of
            // 20 gives 2000 * 120 / 100 = 2400, and the long cast drops any fraction.
            return (long)(nExp * (GetStrengthExpTalent(cardInfo) + 100f) / 100f);
        }

        float GetStrengthExpTalent(NewCardInstanceInfo cardInfo)
        {
            float nAllValue = 0f;
            // The star count is held as a float here but compared against the same 3, 6 and 9
            // thresholds as GetStrengthCostTalent.
            float nStar = UIHelper.GetCardStar(cardInfo.tempelateInfo.mCardID, true);
            if (nStar >= 3f)
            {
                nAllValue += GetTalentExp(cardInfo.talent1);
            }
            if (nStar >= 6f)
            {
                nAllValue += GetTalentExp(cardInfo.talent2);
            }
            if (nStar >= 9f)
            {
                nAllValue += GetTalentExp(cardInfo.talent3);
            }
            return nAllValue;
        }

        float GetTalentExp(int nTalentId)
        {
            // Works like GetTalentCost except for the type it accepts.
            TalentInfo info = getTalent(nTalentId);
            if (info == null)
            {
                return 0f;
            }
            // Only V_CARDEXP talents raise experience; talents of any other type return 0 even
            // when found.
            if (!TalentType.V_CARDEXP.ToString().ToUpper().Equals(info.sType))
            {
                return 0f;
            }
            return info.nValue;
        }

        /// <summary>
        /// Rarity 1 and any value outside 2 to 5 give white; each of 2 to 5 gives its own fixed
        /// color.
        /// </summary>
        public Color GetColorValue(int bRare)
        {
            switch (bRare)
            {
                case 1:
                    return Color.white;
                case 2:
                    return new Color32(82, 244, 2, 255);
                case 3:
                    return new Color32(21, 177, 255, 255);
                case 4:
                    return new Color32(255, 50, 255, 255);
                case 5:
                    return new Color32(39, 236, 232, 255);
                default:
                    return Color.white;
            }
        }

        /// <summary>
        /// Returns only an opening bracketed color tag for the rarity, leaving the text and the
        /// closing tag to the caller. Unknown rarities get the same tag as rarity 1.
        /// </summary>
        public string GetColor(int bRare)
        {
            StringBuilder str = new StringBuilder();
            switch (bRare)
            {
                case 1:
                    str.Append("[ffffff]");
                    break;
                case 2:
                    str.Append("[52fe02]");
                    break;
                case 3:
                    str.Append("[15b1ff]");
                    break;
                case 4:
                    str.Append("[ff32ff]");
                    break;
                case 5:
                    str.Append("[27ece8]");
                    break;
                default:
                    str.Append("[ffffff]");
                    break;
            }
            return str.ToString();
        }

        /// <summary>
        /// Reads records the same way as the other XML tables: root children are records, their
        /// children are fields matched by name, and unmatched names are ignored.
        /// </summary>
        public void LoadTalent(string strFileName)
        {
            TextAsset tmp = (TextAsset)Resources.Load(strFileName, typeof(TextAsset));

            XmlDocument doc = new XmlDocument();
            // A null resolver stops the parser from loading any external resource that the XML
            // names.
            doc.XmlResolver = null;
            doc.Load(new StringReader(tmp.text));

            XmlNode root = doc.DocumentElement;
            for (XmlNode nodeRecord = root.FirstChild; nodeRecord != null; nodeRecord = nodeRecord.NextSibling)
            {
                XmlNode node = nodeRecord.FirstChild;
                // A fresh record is made per element, so fields absent from one record keep their
                // defaults: 0 for numbers and null for strings.
                TalentInfo info = new TalentInfo();
                while (node != null)
                {
                    switch (node.Name)
                    {
                        // A malformed or out-of-range number throws from Convert and ends the
                        // load, leaving the records read so far in the table.
                        case "TalentID":        info.nId = Convert.ToInt32(node.InnerText);       break;
                        case "TalentName":      info.sName = Convert.ToString(node.InnerText);    break;
                        case "TalentDescribe":  info.sDes = Convert.ToString(node.InnerText);     break;
                        case "TalentLV":        info.nLevel = Convert.ToInt32(node.InnerText);    break;
                        case "RareTF":          info.bRare = Convert.ToInt32(node.InnerText);     break;
                        case "Type":            info.sType = Convert.ToString(node.InnerText);    break;
                        // Convert.ToSingle parses with the current culture, so a decimal separator
                        // that culture does not use may fail or be read differently.
                        case "Number":          info.nValue = Convert.ToSingle(node.InnerText);   break;
                        default: break;
                    }
                    node = node.NextSibling;
                }
                // The first record with a given ID is kept and later duplicates are skipped; a
                // record lacking TalentID is stored under 0.
                if (!mHtblTalent.Contains(info.nId))
                {
                    mHtblTalent.Add(info.nId, info);
                }
            }
        }
    }

    /// <summary>
    /// One talent record. sType holds the type name as text, and the methods below match it against
    /// TalentType names.
    /// </summary>
    public class TalentInfo
    {
        public TalentInfo() { }
        public int nId;
        public string sName;
        public string sDes;
        public int nLevel;
        public int bRare;
        public string sType;
        public float nValue;

        //添加指定天赋加的技能
        public float GetTalentProperty(TalentType talentType, TalentType talentChangeType = TalentType.V_NONO, bool isMultiply = true)
        {
            // Compared with the enum's ToString exactly as it is, without the upper-casing that
            // TalentManager applies.
            if (talentType.ToString() == sType)
            {
                if (isMultiply)
                {
                    return nValue * 0.01f;
                }
                else
                {
                    return nValue;
                }
            }
            else if (talentChangeType != TalentType.V_NONO)
            {
                return GetTalentChangeProperty(talentChangeType);
            }
            return 0;
        }

        float GetTalentChangeProperty(TalentType talentChangeType)
        {
            if (talentChangeType.ToString() == sType)
            {
                // Scales by 0.001, a tenth of the main path's factor: nValue 25 gives 0.025.
                return nValue * 0.001f;
            }
            return 0;
        }

        public string GetNameWithColor()
        {
            // Wraps sName in the rarity's opening tag and closes it with [-], so rarity 3 and name
            // X become [15b1ff]X[-].
            StringBuilder str = new StringBuilder();
            switch (bRare)
            {
                case 1:
                    str.Append("[ffffff]");
                    break;
                case 2:
                    str.Append("[52fe02]");
                    break;
                case 3:
                    str.Append("[15b1ff]");
                    break;
                case 4:
                    str.Append("[ff32ff]");
                    break;
                case 5:
                    str.Append("[27ece8]");
                    break;
                default:
                    str.Append("[ffffff]"); 
                    break;
            }
            str.Append(sName);
            str.Append("[-]");
            return str.ToString();
        }

        /// <summary>
        /// Colors the label by the colorId passed in, not by this record's bRare, through the
        /// manager's shared instance; a null label is ignored.
        /// </summary>
        public void SetTalentLabelColor(UILabel label, int colorId)
        {
            if (null == label)
            {
                return;
            }
            label.color = TalentManager.getInstance().GetColorValue(colorId);
        }


        /// <summary>
        /// Maps the type string to an integer code. Matching is exact and case-sensitive, and any
        /// unlisted or null sType gives 0.
        /// </summary>
        public int NType()
        {
            int nType = 0;

            switch (sType)
            {
                // Codes are not contiguous: no case returns 9, 17 to 21, 44, 49 or 81 to 104,
                // among others, so a code is not a position in any list.
                case "V_ATTACT":
                    nType = 1;
                    break;
                case "V_ATTACT_ABS":
                    nType = 2;
                    break;
                case "V_MAX_HEALTH":
                    nType = 3;
                    break;
                case "V_MAX_HEALTH_ABS":
                    nType = 4;
                    break;
                case "V_CURRENT_HEALTH":
                    nType = 5;
                    break;
                case "V_CURRENT_HEALTH_ABS":
                    nType = 6;
                    break;
                case "V_ADDITIONAL_DAMAGE":
                    nType = 7;
                    break;
                case "V_ADDITIONAL_DAMAGE_ABS":
                    nType = 8;
                    break;
                case "V_CURRENT_SPEED_ABS":
                    nType = 10;
                    break;
                case "V_SKILL_ROLLBACK":
                    nType = 11;
                    break;
                case "V_AIM":
                    nType = 12;
                    break;
                case "V_ESCAPE":
                    nType = 13;
                    break;
                case "V_BEATSTORM":
                    nType = 14;
                    break;
                case "V_ARMOR":
                    nType = 15;
                    break;
                case "V_TOUCHNESS":
                    nType = 16;
                    break;
                case "V_AIM_BEATSTORMDEC":
                    nType = 22;
                    break;
                case "V_BEATSTORMDEC":
                    nType = 23;
                    break;
                case "V_FAINT":
                    nType = 24;
                    break;
                case "V_SKILL_CANCEL":
                    nType = 25;
                    break;
                case "V_ATTACK_CANCEL":
                    nType = 26;
                    break;
                case "V_ATTACT_LEVEL":
                    nType = 27;
                    break;
                case "V_CURRENT_SPEED_LEVEL":
                    nType = 28;
                    break;
                case "V_CURRENT_HEALTH_LEVEL":
                    nType = 29;
                    break;
                case "V_REDUCTION":
                    nType = 30;
                    break;
                case "V_AMPLIFY_DAMAGE":
                    nType = 31;
                    break;
                case "V_DAMAGE_VAMPIRE":
                    nType = 32;
                    break;
                case "V_BLOOD_VAL":
                    nType = 33;
                    break;
                case "V_CHANGE_ARM_INFANTRY":
                    nType = 34;
                    break;
                case "V_CHANGE_ARM_CAVALRY":
                    nType = 35;
                    break;
                case "V_CHANGE_ARM_ARCHER":
                    nType = 36;
                    break;
                case "V_CHANGE_ARM_ADVISER":
                    nType = 37;
                    break;
                case "V_ONCEAIM_DAMAGE":
                    nType = 38;
                    break;
                case "V_THREE_DAMAGE":
                    nType = 39;
                    break;
                case "V_COSTH_DAMAGE":
                    nType = 40;
                    break;
                case "V_CHARGE_INJURED":
                    nType = 41;
                    break;
                case "V_THREE_DAMAGE_FAINT":
                    nType = 42;
                    break;
                case "V_AIM_DAMAGE_ARMOR":
                    nType = 43;
                    break;
                case "V_NOANGER_DAMAGE":
                    nType = 45;
                    break;
                case "V_DAMAGE_SHIELD":
                    nType = 46;
                    break;
                case "V_RANDOM_THREE_DAMAGE":
                    nType = 47;
                    break;
                case "V_ESCAPE_ARMOR_DAMAGE":
                    nType = 48;
                    break;
                case "V_TWO_DAMAGE":
                    nType = 50;
                    break;
                case "V_DAMAGE_ATTACT":
                    nType = 51;
                    break;
                case "V_DAMAGE_SPEED":
                    nType = 52;
                    break;
                case "V_DAMAGE_ARMORUP":
                    nType = 53;
                    break;
                case "V_DAMAGE_RECOVER":
                    nType = 54;
                    break;
                case "V_DEFYARMOR_DAMAGE":
                    nType = 55;
                    break;
                case "V_DAMAGE_ANGERDOWN":
                    nType = 56;
                    break;
                case "V_RANDOM_TWO_DAMAGE":
                    nType = 57;
                    break;
                case "V_PERCENT_BLEED":
                    nType = 58;
                    break;
                case "V_ATTACT_BRINGBACK":
                    nType = 59;
                    break;
                case "V_CHAOS_DAMAGE":
                    nType = 60;
                    break;
                case "V_ATTACT_SPEED":
                    nType = 61;
                    break;
                case "V_FREEZE":
                    nType = 62;
                    break;
                case "V_AMPLIFY_FIRING":
                    nType = 63;
                    break;
                case "V_ACT_AGAIN":
                    nType = 64;
                    break;
                case "V_NIEPAN"://涅盘
                    nType = 65;
                    break;
                case "V_HEALTH_ANGER"://当生命低于K%，提升R1点怒气
                    nType = 66;
                    break;
                case "V_ENEMYMAXHEALTH_DAMAGE"://每次攻击造成2%%目标（最大生命）的伤害
                    nType = 67;
                    break;
                case "V_SKILLDAMAGE_REDUCTION"://战法伤害降低新增
                    nType = 68;
                    break;
                case "V_SKILLDAMAGE_AMPLIFY"://战法伤害增加新增
                    nType = 69;
                    break;
                case "V_MUSTAIM":
                    nType = 70;
                    break;
                case "V_BACK":
                    nType = 71;
                    break;
                case "V_BACK_ROLLDAMAGE":
                    nType = 72;
                    break;
                case "V_ATTACKAGAIN":
                    nType = 73;
                    break;
                case "V_ROLLDAMAGE":
                    nType = 74;
                    break;
                case "V_SPEEDRETURN":
                    nType = 75;
                    break;
                case "V_DAMAGE_FANJI":
                    nType = 76;
                    break;
                case "V_DAMAGE_TAN":
                    nType = 77;
                    break;
                case "V_DAMAGE_SHAN":
                    nType = 78;
                    break;
                case "V_HPMAX_SHIELD":
                    nType = 79;
                    break;
                case "V_REDUCTION_UPS":
                    nType = 80;
                    break;
                case "V_ATTACK_RECOVER"://攻击附加 回复生命
                    nType = 105;
                    break;
                case "V_DAMAGE_SPDOWN":
                    nType = 106;
                    break;
                case "V_ALLATTACT":
                    nType = 114;
                    break;
                case "V_CARD_COST":
                    nType = 119;
                    break;
                // V_CARDEXP and the V_PAY case below are the two types TalentManager reads for
                // strengthening exp and cost.
                case "V_CARDEXP":
                    nType = 120;
                    break;
                case "V_PAY":
                    nType = 121;
                    break;
                case "V_ANGER":
                    nType = 122;
                    break;
                case "V_ANGER_MAX":
                    nType = 123;
                    break;
                case "V_HAND_ANGER":
                    nType = 124;
                    break;
                case "V_BEAT_ANGER":
                    nType = 125;
                    break;
                case "V_STORMDAM":
                    nType = 126;
                    break;
                case "V_SPEEDCHANGEATTACK":
                    nType = 127;
                    break;
                case "V_HPCHANGESPEED":
                    nType = 128;
                    break;
                case "V_ATTCKCHANGEHP":
                    nType = 129;
                    break;
                case "V_NODIE1":
                    nType = 130;
                    break;
                case "V_ATTACK_FIRST":
                    nType = 131;
                    break;
                case "V_DAMAGE_ADD_HP11":
                    nType = 132;
                    break;
                case "V_DAMAGE_ADD_HP13":
                    nType = 133;
                    break;
                case "V_MISS_ATTACKAGAIN":
                    nType = 134;
                    break;
                case "V_MISS_SP":
                    nType = 135;
                    break;
                case "V_BEAT_ATTACKAGAIN":
                    nType = 138;
                    break;
                case "V_BEAT_TO_BEAT":
                    nType = 140;
                    break;
                case "V_DEMON_DAMAGE":
                    nType = 145;
                    break;
                default:
                    nType = 0;
                    break;
            }

            return nType;
        }
    }
}// end of namespace
