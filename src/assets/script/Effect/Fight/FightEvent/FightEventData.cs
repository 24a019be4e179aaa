/*
 * Holds one fight event as parsed from a binary stream and turns it into a readable log line.
 * Deserialize reads only the shared header: round id, then source player id. Derived event classes
 * override it, call it first and read their own fields after it, while FightEventCardAttrib skips
 * it and reads only the round id. The many other fields default to -1, 0 or empty and are filled
 * by those subclasses or by other code. ToString calls getString, which casts iEventTypeID to
 * FightEventType and appends the text of one builder; the builders resolve card names through
 * BattleManager's current battle and skill names through NewSkillManager.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Assets.Script.Effect.Fight.FightEnum;
using Assets.Script.Effect.Fight.FightEvent.SmallEvent;

namespace Assets.Script.Effect.Fight.FightEvent
{
    public class FightEventData
    {
        /// <summary>
        /// Deserialize does not read this, so it has to be set beforehand: FightEventAttackNormal
        /// tests it while deserializing, and getString switches on it.
        /// </summary>
        public int iEventTypeID = -1;   //类型
        /// <summary>
        /// First Int32 of every header, read little-endian as BinaryReader does.
        /// </summary>
        public int iRoundID = -1;       //==>回合

        /// <summary>
        /// Second header value. FightBuffEvent copies it as the buff target, and
        /// FightEventAttackNormal reads one attribute block when it equals the target id and two
        /// otherwise.
        /// </summary>
        public int iSourcePlayerID = -1;//==>他人    或 自己    或 光环拥有者
        /// <summary>
        /// Not part of the base header; FightEventAttackNormal reads it right after the header.
        /// </summary>
        public int iTargetPlayerID = -1;//==>他人    
        public int iSkillID = -1;
        public int iBuffID = -1;
        public int iRemainCount = -1;
        public int iEffectID = -1;
        public int iEffectValue = -1;

        // 显示血量
        public Int32 iMaxHp = -1;
        public Int32 iCurrHp = -1;

        //技能或buff攻击后所带来的Buff调整
        public bool bWin = false;
        /// <summary>
        /// The text builders check this before bBlock, so a miss hides any critical marker.
        /// </summary>
        public bool bMiss = false;
        public bool bBlock = false;                     //暴击
        public byte bInvolvedBy = 0;

        /// <summary>
        /// 伤害值
        /// </summary>
        public Int32 iDamageCount = -1;

        public byte iBuffAdjusterNumber = 0;
        public List<BuffAdjustData> arrayBuffAdjustData = new List<BuffAdjustData>();


        public byte bSkillAdjustType = 0;
        public List<SkillEffectData> arraySkillEffectData = new List<SkillEffectData>();

        public List<HaloEffectData> arrayHaloEffectData = new List<HaloEffectData>();

        public WarcraftData warcraftData = new WarcraftData();

        /// <summary>
        /// getOneBeginText and getOneEndText give values 1 and 2 their own labels; any other value,
        /// including the default 0, gets the third label.
        /// </summary>
        public byte bOneZhen = 0; // 阵型编号
        /// <summary>
        /// Only 1 counts as an attacker win in getOneEndText; every other value, not just 0, reads
        /// as a defender win.
        /// </summary>
        public byte bOneZhenRlt = 0; // 阵型结束 结果 0=> 守方 1=> 攻方

        public bool bDropWho = true;

        //任务结束奖励信息
        public TaskRewardData dRewardData = new TaskRewardData();

        //降妖卷轴
        public byte bDropType = 0;
        public Int32 iDropValue = 0;          

        /// <summary>
        /// getChiefText uses the first label only when this is 0; the default 1 and any other value
        /// pick the second label.
        /// </summary>
        public byte bSelf = 1;

        /// <summary>
        /// Subclasses rely on this reading exactly two Int32 values, 8 bytes, so that their own
        /// fields start right after; reading more or fewer here would misalign every subclass.
        /// </summary>
        public virtual void Deserialize(BinaryReader br)
        {
            iRoundID = br.ReadInt32();     //属于第几回合   
            iSourcePlayerID = br.ReadInt32();
        }

        public static readonly int RedEnd = 6;
        public static readonly int BlueStart = 7;

        /// <summary>
        /// getSkillEffectText reads EffectType as the SkillInvolveAdjust kind and EffectValue as
        /// its number; GetSkillEffectData uses only EffectValue.
        /// </summary>
        public class SkillEffectData
        {
            public int skillID = -1;
            public int EffectType = -1;
            public int EffectValue = 0;
            public int index = 0;

        };

        /// <summary>
        /// getSkillEffect widens id to int and casts it to SkillInvolveAdjust; adjustValue is the
        /// number it prints.
        /// </summary>
        public class BuffAdjustData
        {
            public byte id;
            public int adjustValue;
        }

        /// <summary>
        /// getSkillEffectText passes index, not effectType, as the SkillInvolveAdjust kind, with
        /// effectValue as the number.
        /// </summary>
        public class HaloEffectData
        {
            public int skillID = -1;
            public int effectType = -1;
            public int effectValue = 0;
            public int index = 0;
            public int iTargetID = -1;
            public int iCurrHp = -1;
            public int iMaxHp = -1;
        }

        public class WarcraftData
        {
            public int m_nWarCardId = 0;
            public byte m_nDWho = 0;
            public byte m_nWarNumber = 0;
            public int m_nRandomDest = 0;
            public List<int> m_nRoleID = new List<int>();
            public List<int> m_nDoType = new List<int>();
            public List<int> m_nValue = new List<int>();
        }

        public class TaskRewardData
        {
            public int m_nMoney = 0;//金币
            public int m_nExp = 0;
            public byte m_nDropItemCount = 0;
            public List<TaskRewardItem> arrayRewardItem = new List<TaskRewardItem>();    
            public class TaskRewardItem
            {
                public int m_nItemType = 0;
                public int m_nID = 0;
                public int m_nCount = 0;
            }
        }

        /// <summary>
        /// Joins the EffectValue of every non-null entry, each followed by a comma: values 5 and -3
        /// give "5,-3,", and an empty list gives an empty string.
        /// </summary>
        public string GetSkillEffectData()
        {
            string allValue = string.Empty;

            foreach(SkillEffectData skill in arraySkillEffectData)
            {
                if (skill != null)
                {
                    allValue += Convert.ToString(skill.EffectValue);
                    allValue += ",";
                }
            }

            return allValue;
        }


        /// <summary>
        /// The newline added here, plus the one getString appends, leaves this event's text ending
        /// in two newlines.
        /// </summary>
        string getOneBeginText()
        {
            string value = string.Empty;
            
            if (bOneZhen == 1)
                value += "前锋站开始";
            else if (bOneZhen == 2)
                value += "中坚站开始";
            else
                value += "本阵站开始";

            value += "\n";

            return value;
        }

        string getOneEndText()
        {
            string value = string.Empty;

            if (bOneZhen == 1)
                value += "前锋站结束";
            else if (bOneZhen == 2)
                value += "中坚站结束";
            else
                value += "本阵站结束";

            if (bOneZhenRlt == 1)
                value += "攻方胜";
            else
                value += "守方胜";

            value += "\n";

            return value;
        }

        /// <summary>
        /// Goes through BattleManager's current battle on every call; if GetCurrentBattle returns
        /// null this throws NullReferenceException, which ToString catches.
        /// </summary>
        string getPlayerName(int playerId)
        {
            return BattleManager.GetInst().GetCurrentBattle().GetCardNames(playerId);
        }

        /// <summary>
        /// bMiss is tested first, and a miss prints no damage; otherwise bBlock picks the critical
        /// wording. iDamageCount is printed as stored, so an unfilled event shows -1.
        /// </summary>
        string getNomalAttackText()
        {
            string value = string.Empty; 

            if (!bMiss)
            {
                if (bBlock)
                {
                    // Example: source A, target B and damage 120 with bBlock set print this form
                    // with A, B and 120 in its three slots.
                    value = string.Format("[{0}] 普通攻击 [{1}] 暴击 造成{2}伤害", getPlayerName(iSourcePlayerID), getPlayerName(iTargetPlayerID), iDamageCount);
                }
                else
                {
                    value = string.Format
                        ("[{0}] 普通攻击 [{1}] 造成{2}伤害", getPlayerName(iSourcePlayerID), getPlayerName(iTargetPlayerID), iDamageCount);
                }
            }
            else
            {
                value = string.Format("[{0}] 普通攻击 [{1}] 未命中", getPlayerName(iSourcePlayerID), getPlayerName(iTargetPlayerID));
            }
   
            return value;
        }

        public string getSkillName(int skillId)
        {
            return NewSkillManager.GetInst().GetSkillName(skillId);
        }

        /// <summary>
        /// The critical marker is added only on a hit with bBlock set, and the miss marker only on
        /// a miss; the effect text is appended in both cases.
        /// </summary>
        string getSkillAttackText()
        {
            string value = string.Empty;

            value += string.Format("[{0}] 释放技能 [{1}]", getPlayerName(iSourcePlayerID), getSkillName(iSkillID));

            if (!bMiss)
            {
                if (bBlock)
                {
                    value += string.Format("暴击");
                }
            }
            else
            {
                value += string.Format("未命中");
            }


            value += getSkillEffectText();

            return value;
        }

        /// <summary>
        /// The order is halo effects, then buff adjusts, then skill effects. Each non-null entry
        /// adds its text and two spaces, and null entries are skipped.
        /// </summary>
        string getSkillEffectText()
        {
            string value = string.Empty;

            foreach(HaloEffectData haloSkill in arrayHaloEffectData)
            {
                if (haloSkill != null)
                {
                    value += getSkillEffect(haloSkill.index, haloSkill.effectValue);
                    value += "  ";
                }
            }

            foreach (BuffAdjustData skill in arrayBuffAdjustData)
            {
                if (skill != null)
                {
                    value += getSkillEffect(skill.id, skill.adjustValue);
                    value += "  ";
                }
            }

            foreach (SkillEffectData skill in arraySkillEffectData)
            {
                if (skill != null)
                {
                    value += getSkillEffect(skill.EffectType, skill.EffectValue);
                    value += "  ";
                }
            }

            return value;
        }

        /// <summary>
        /// Casts id to SkillInvolveAdjust. Percentage and absolute kinds use separate labels, but
        /// value is printed unchanged, with no scaling or percent sign. The faint kind and the two
        /// silence kinds ignore value, and any id without a case gives the unknown label.
        /// </summary>
        string getSkillEffect(int id, int value)
        {
            string text = string.Empty;
    
            switch ((SkillInvolveAdjust)id)
            {
                case SkillInvolveAdjust.SIA_DIR_ADJUST_ATTACT:
                    text += string.Format("攻击力增加百分比:{0}",value);
                    break;
                case SkillInvolveAdjust.SIA_DIR_ADJUST_ATTACT_ABS:
                    text += string.Format("攻击力增加:{0}", value);
                    break;
                case SkillInvolveAdjust.SIA_DIR_ADJUST_MAX_HEALTH:
                    text += string.Format("最大生命增加百分比:{0}", value);
                    break;
                case SkillInvolveAdjust.SIA_DIR_ADJUST_MAX_HEALTH_ABS:
                    text += string.Format("最大生命增加:{0}", value);
                    break;
                case SkillInvolveAdjust.SIA_DIR_ADJUST_CURRENT_HEALTH:
                    text += string.Format("增加当前血量百分比:{0}", value);
                    break;

                case SkillInvolveAdjust.SIA_DIR_ADJUST_CURRENT_HEALTH_ABS:
                    text += string.Format("增加当前血量:{0}", value);
                    break;
                case SkillInvolveAdjust.SIA_DIR_ADJUST_ADDITIONAL_DAMAGE:
                    text += string.Format("附加伤害百分比:{0}", value);
                    break;
                case SkillInvolveAdjust.SIA_DIR_ADJUST_ADDITIONAL_DAMAGE_ABS:
                    text += string.Format("附加伤害:{0}", value);
                    break;
                case SkillInvolveAdjust.SIA_DIR_ADJUST_CURRENT_SPEED:
                    text += string.Format("增加速度百分比:{0}", value);
                    break;
                case SkillInvolveAdjust.SIA_DIR_ADJUST_CURRENT_SPEED_ABS:
                    text += string.Format("增加速度:{0}", value);
                    break;
                case SkillInvolveAdjust.SIA_DIR_ADJUST_SKILL_ROLLBACK:
                    text += string.Format("回复当前技能次数:{0}", value);
                    break;
                case SkillInvolveAdjust.SIA_DIR_ADJUST_AIM:
                    text += string.Format("增加命中百分比:{0}", value);
                    break;
                case SkillInvolveAdjust.SIA_DIR_ADJUST_ESCAPE:
                    text += string.Format("修正闪避百分比:{0}", value);
                    break;

                case SkillInvolveAdjust.SIA_DIR_ADJUST_BEATSTORM:
                    text += string.Format("修正闪避:{0}", value);
                    break;
                case SkillInvolveAdjust.SIA_DIR_ADJUST_ARMOR:
                    text += string.Format("攻击修正:{0}", value);
                    break;
                case SkillInvolveAdjust.SIA_DIR_ADJUST_TOUCHNESS:
                    text += string.Format("暴击修正:{0}", value);
                    break;
                case SkillInvolveAdjust.SIA_DIR_ADJUST_FAINT:
                    text += string.Format("眩晕");
                    break;
                case SkillInvolveAdjust.SIA_DIR_ADJUST_SKILL_CANCEL:
                    text += string.Format("技能沉默");
                    break;
                case SkillInvolveAdjust.SIA_DIR_ADJUST_ATTACK_CANCEL:
                    text += string.Format("攻击沉默");
                    break;
				case SkillInvolveAdjust.SIA_DIR_ADJUST_ATTACT_LEVEL:
					text += string.Format("攻击等级增加{0}", value);
					break;
				case SkillInvolveAdjust.SIA_DIR_ADJUST_CURRENT_SPEED_LEVEL:
					text += string.Format("速度等级增加{0}", value);
					break;
				case SkillInvolveAdjust.SIA_DIR_ADJUST_CURRENT_HEALTH_LEVEL:
					text += string.Format("生命等级增加{0}", value);
					break;
				case SkillInvolveAdjust.SIA_DIR_ADJUST_DEMAGE_DEC:
					text += string.Format("伤害减免{0}", value);
					break;
                default:
                    text += string.Format("未知类型");
                    break;
            }

            return text;
        }
        

        /// <summary>
        /// Lists only arrayBuffAdjustData, not the halo or skill lists, and the first adjust text
        /// follows the buff id with no separator.
        /// </summary>
        string getBuffBeginText()
        {
            string value = string.Empty;

            value += 
                string.Format("[{0}] 向 [{1}] ==> 触发Buff:{2}", getPlayerName(iSourcePlayerID), getPlayerName(iTargetPlayerID), iBuffID);

            foreach(BuffAdjustData buff in arrayBuffAdjustData)
            {
                if (buff != null)
                {
                    value += getSkillEffect(buff.id, buff.adjustValue);
                    value += "  ";
                }
            }
            
            return value;
        }


        string getBuffEndText()
        {
            string value = string.Empty;

            // Prints only the two names and the buff id, with no adjust list.
            value +=
                string.Format("[{0}] 向 [{1}] ==> Buff效果结束:{2}", getPlayerName(iSourcePlayerID), getPlayerName(iTargetPlayerID), iBuffID);

            return value;
        }

        string getPlayerEnterText()
        {
            string value = string.Empty;

            value += string.Format("[{0}] 玩家入场", getPlayerName(iSourcePlayerID));

            return value;
        }

        string getPlayerLeaveText()
        {
            string value = string.Empty;

            value += string.Format("[{0}] 玩家离场", getPlayerName(iSourcePlayerID));

            return value;
        }

        string getPlayerDeadText()
        {
            string value = string.Empty;

            value += string.Format("[{0}] 玩家死亡", getPlayerName(iSourcePlayerID));

            return value;
        }

        string getAttackBackText()
        {
            string value = string.Empty;

            value += string.Format("[{0}] 攻击 [{1}]  攻击回位", getPlayerName(iSourcePlayerID), getPlayerName(iTargetPlayerID));

            return value;
        }

        string getChiefText()
        {
            string value = string.Empty;

            if(bSelf == 0)
                value += "好友统帅";
            else
                value += "自己统帅";

            // iSkillID goes to NewSkillManager for its name as stored, so an unset event passes -1
            // to that lookup.
            value += string.Format("[{0}]", getSkillName(iSkillID));

            return value;
        }

        string getHeloText()
        {
            string value = string.Empty;

            value += "光环技能";

            return value;
        }

        string getDropItemText()
        {
            string value = string.Empty;

            // bDropType and iDropValue are printed as raw numbers.
            value += string.Format("[{0}] 物品掉落 类型[{1}] 值[{2}]", getPlayerName(iSourcePlayerID), bDropType, iDropValue);

            return value;
        }

        string getFinishText()
        {
            string value = string.Empty;

            // bWin picks between the two result labels; its default of false gives the second one.
            value += string.Format("[{0}] 战斗结束 [{1}]", getPlayerName(iSourcePlayerID), bWin ? "胜利" : "失败");

            return value;
        }

        /// <summary>
        /// Event types without a case, and the two cases that break immediately, yield only the
        /// newline; every result ends with one newline.
        /// </summary>
        public string getString()
        {
            string value = string.Empty;

            // Casting an int to an enum never throws, so a value matching no member simply reaches
            // no case.
            FightEventType eventType = (FightEventType)iEventTypeID;

            switch(eventType)
            {
                case FightEventType.FET_PREFIGHT_RELATION_ACTIVED:
                    break;

                case FightEventType.FET_PREFIGHT_HALO_ACTIVED:
                    value += getHeloText();
                    break;
                
                case FightEventType.FET_FIGHTING_ATTACK_SKILL:
                    value += getSkillAttackText();
                    break;

                case FightEventType.FET_FIGHTING_ATTACK_NORMAL:
                    value += getNomalAttackText();
                    break;
                
                case FightEventType.FET_FIGHTING_CHARACTER_ENTER:
                    value += getPlayerEnterText();
                    break;

                case FightEventType.FET_FIGHTING_CHARACTER_LEAVE:
                    value += getPlayerLeaveText();
                    break;

                case FightEventType.FET_FIGHTING_CHARACTER_DIE:
                    value += getPlayerDeadText();
                    break;

                case FightEventType.FET_FIGHTING_FINISH:
                    value += getFinishText();
                    break;

                case FightEventType.FET_FIGHT_SKILL_EFFECT:
                    break;
                
                case FightEventType.FET_FIGHTING_ONE_BEGIN:
                     value += getOneBeginText();
                     break;

                case FightEventType.FET_FIGHTING_ONE_END:
                    value += getOneEndText();
                    break;

                case FightEventType.FET_FIGHTING_DROPITEM:
                    value += getDropItemText();
                    break;

                case FightEventType.FET_FIGHTING_CHEIF:
                    value += getChiefText();
                    break;
            }

            value += "\n";

            return value;
        }

        /// <summary>
        /// Any exception from the builders, such as a failed name or skill lookup, is caught, and
        /// its text is returned in place of the log line.
        /// </summary>
        public override string ToString()
        {
            try
            {
                string value = getString();

                return value;
            }
            catch (Exception except)
            {            
                 return except.ToString();
            }
        }
    }
}
