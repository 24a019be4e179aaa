/*
 * Turns a binary fight-event stream, read from a file or a byte array, into an ordered list of
 * event objects that callers read through EventData. Each record starts with a type code;
 * parserData switches on it and either hands the reader to the event's own Deserialize or reads
 * the fields inline. Skill-effect records carry no event of their own and are attached to state
 * kept across records: the attack just before them, the latest buff event, or a halo event looked
 * up by id. Finish and one-round-end records also report results to the battle manager while
 * parsing.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.Collections;
using Assets.Script.Effect;
using UnityEngine;
using Assets.Script.Effect.Fight.FightEvent;

namespace SGFParser
{
    /// <summary>
    /// Single-use parser: each constructor that takes input parses it at once, and the results
    /// accumulate in one list for the object's lifetime.
    /// </summary>
    public class Parser
    {
        #region 构造函数
        /// <summary>
        /// Leaves the event list empty; a caller can then pass its own reader to parserData, which
        /// closes that reader when it is done.
        /// </summary>
        public Parser()
        {}

        /// <summary>
        /// Opens the file read-only while letting other readers share it, and parses its whole
        /// content before returning.
        /// </summary>
        public Parser(string strPath)
        {
            FileStream fileStream = null;
            BinaryReader binaryStream = null;
            // Any failure, including a short read at the end of the file, is caught here, so a
            // broken file leaves EventData holding only the events parsed before the failure.
            try
            {
                fileStream = new FileStream(strPath, FileMode.Open, FileAccess.Read, FileShare.Read);
                binaryStream = new BinaryReader(fileStream);
                parserData(binaryStream);
            }
            catch (EndOfStreamException e)
            {

            }
            catch (Exception e)
            {

            }
            finally
            {
                // parserData closes the reader, and with it the stream, in its own finally; this
                // close also covers a failure before the reader was created.
                if (fileStream != null)
                    fileStream.Close();
            }
        }

        /// <summary>
        /// Same parse as the path constructor, but over an in-memory copy of the bytes, so no file
        /// is touched.
        /// </summary>
        public Parser(byte[] data)
        {
            MemoryStream stream = null;
            BinaryReader binaryStream = null;
            try
            {
                stream = new MemoryStream(data);
                binaryStream = new BinaryReader(stream);
                parserData(binaryStream);
            }
            catch (Exception e)
            {

            }
            finally
            {
                if (stream != null)
                    stream.Close();
            }
        }
        #endregion
        
        /// <summary>
        /// Attack event that later skill-effect records of type SET_SKILL attach to; cleared by any
        /// record whose type is not a skill effect.
        /// </summary>
        private FightEventData mCurrentSkillAttackEvent = null;
        private FightEventData mCurrentHaloEvent = null;
        /// <summary>
        /// Unlike the attack event, this is never cleared by other records, so SET_BUF effects go
        /// to the most recent buff event even when other records came in between.
        /// </summary>
        private FightEventData mCurrentBuffEvent = null;    //当前buff事件
        

        /// <summary>
        /// Filled in stream order, one entry per recognised record except skill effects, which are
        /// merged into earlier entries.
        /// </summary>
        private List<FightEventData> mFightEventData = new List<FightEventData>();

        /// <summary>
        /// Keyed by halo id; SET_HALO effects are merged into the event stored under their id and
        /// are dropped when the id is absent.
        /// </summary>
        private Hashtable mHaloEventTbl = new Hashtable();

        /// <summary>
        /// Returns the live list, so a caller that edits it changes the parser's own results.
        /// </summary>
        public List<FightEventData> EventData
        {
            get{return mFightEventData;}
        }

        private string mFilePath = String.Empty;
        
        /// <summary>
        /// Joins path and name with a backslash, creates the file when missing or appends
        /// otherwise, writes info as one line and closes the writer.
        /// </summary>
        private void CreateFile(string path, string name, string info)
        {
            StreamWriter sw = null;
            FileInfo t = new FileInfo(path + "\\" + name);
            if (!t.Exists)
            {
                sw = t.CreateText();
            }
            else
            {
                sw = t.AppendText();
            }
            sw.WriteLine(info);
            sw.Close();
        }

        /// <summary>
        /// Reads records until the stream position reaches its length; each record is a
        /// one-character type code followed by that type's fields. Every branch must consume
        /// exactly its record's bytes, since nothing marks where the next record begins.
        /// </summary>
        public void parserData(BinaryReader br)
        {
            try
            {
                while (true)
                {
                    // Checked before each record rather than after, so an empty stream yields an
                    // empty list and a stream ending exactly on a record boundary stops cleanly.
                    if (br.BaseStream.Position >= br.BaseStream.Length)
                        break;

                    // The character is cast to byte to become the type code; with the reader's
                    // default UTF-8 encoding a code below 128 occupies one byte.
                    char cType = br.ReadChar();
                    FightEventType eType = (FightEventType)(byte)cType;
                    // This reset is what ties a skill-effect record to the attack right before it:
                    // for example attack, effect, effect attaches both effects, while attack,
                    // buff, effect leaves the last effect with no attack to join.
                    if (mCurrentSkillAttackEvent != null && eType != FightEventType.FET_FIGHT_SKILL_EFFECT)
                        mCurrentSkillAttackEvent = null;

                    switch (eType)
                    {
                        //宝物激活
                        case FightEventType.FET_FIGHTING_CHEIF:
                            {
                                FightEventCheifActived fClist = new FightEventCheifActived();
                                fClist.iEventTypeID = (int)FightEventType.FET_FIGHTING_CHEIF;
                                fClist.Deserialize(br);
                                mFightEventData.Add(fClist);
                            }
                            break;

                        //光环激活
                        case FightEventType.FET_PREFIGHT_HALO_ACTIVED:
                            {
                                FightEventData fEventData = new FightEventHaloActived();
                                // Unlike most branches, the type id here is the literal 2 rather
                                // than the enum cast.
                                fEventData.iEventTypeID = 2;
                                fEventData.Deserialize(br);
                                mFightEventData.Add(fEventData);
                            }
                            break;

                        //普通技能
                        case FightEventType.FET_FIGHTING_ATTACK_SKILL:
                            {
                                FightEventAttackNormal fSkillAttack = new FightEventAttackNormal();
                                fSkillAttack.iEventTypeID = (int)FightEventType.FET_FIGHTING_ATTACK_SKILL;
                                fSkillAttack.Deserialize(br);
                                mFightEventData.Add(fSkillAttack);
                                // Remembered so the SET_SKILL effect records that follow can add
                                // their effects and hit points to this attack.
                                mCurrentSkillAttackEvent = fSkillAttack;
                            }
                            break;

                        //100sp
                        case FightEventType.FET_FIGHTING_ATTACK_SP100:
                            {
                                FightEventAttackNormal fSkillAttack = new FightEventAttackNormal();
                                fSkillAttack.iEventTypeID = (int)FightEventType.FET_FIGHTING_ATTACK_SP100;
                                fSkillAttack.Deserialize(br);
                                mFightEventData.Add(fSkillAttack);
                                mCurrentSkillAttackEvent = fSkillAttack;
                            }
                            break;

                        case FightEventType.FET_PREFIGHT_SPEED_GO:
                            {
                                FightEventSpeed fMessageEvent = new FightEventSpeed();
                                // Literal 23 is stored as the type id instead of the enum cast;
                                // consumers reading iEventTypeID see this value.
                                fMessageEvent.iEventTypeID = 23;
                                fMessageEvent.Deserialize(br);
                                mFightEventData.Add(fMessageEvent);
                            }
                            break;

                        case FightEventType.FET_PREFIGHT_CARD_ATTRIB:
                            {
                                FightEventCardAttrib fMessageEvent = new FightEventCardAttrib();
                                // Literal 22 is stored as the type id for this record.
                                fMessageEvent.iEventTypeID = 22;
                                fMessageEvent.Deserialize(br);
                                mFightEventData.Add(fMessageEvent);
                            }
                            break;

                        case FightEventType.FET_FIGHTING_SECRET_ACTIVED:
                            {
                                FightEventSecretActived fActivedEvent = new FightEventSecretActived();
                                fActivedEvent.iEventTypeID = (int)FightEventType.FET_FIGHTING_SECRET_ACTIVED;
                                fActivedEvent.Deserialize(br);
                                mFightEventData.Add(fActivedEvent);
                            }
                            break;

                        case FightEventType.FET_FIGHTING_BUF:
                            {
                                FightBuffEvent fEvent = new FightBuffEvent();
                                // Literal 8 is stored as the type id for this record.
                                fEvent.iEventTypeID = 8;
                                fEvent.Deserialize(br);
                                mFightEventData.Add(fEvent);
                                // Becomes the target for SET_BUF effects until the next buff
                                // record replaces it.
                                mCurrentBuffEvent = fEvent;
                            }
                            break;

                        // Normal attacks use the same event class as skill and SP100 attacks and
                        // also become the current attack, so their effect records attach the same
                        // way.
                        case FightEventType.FET_FIGHTING_ATTACK_NORMAL:
                            {
                                FightEventAttackNormal fSkillAttack = new FightEventAttackNormal();
                                fSkillAttack.iEventTypeID = (int)FightEventType.FET_FIGHTING_ATTACK_NORMAL;
                                fSkillAttack.Deserialize(br);
                                mFightEventData.Add(fSkillAttack);
                                mCurrentSkillAttackEvent = fSkillAttack;
                            }
                            break;

                        case FightEventType.FET_FIGHTING_CHARACTER_ENTER:
                            {
                                // Enter, leave and finish records are read inline as round id then
                                // source player id, two Int32 values or 8 bytes.
                                FightEventData eventData = new FightEventData();
                                eventData.iEventTypeID = (int)FightEventType.FET_FIGHTING_CHARACTER_ENTER;
                                eventData.iRoundID = br.ReadInt32();
                                eventData.iSourcePlayerID = br.ReadInt32();
                                mFightEventData.Add(eventData);
                            }
                            break;

                        case FightEventType.FET_FIGHTING_CHARACTER_LEAVE:
                            {
                                FightEventData eventData = new FightEventData();
                                eventData.iEventTypeID = (int)FightEventType.FET_FIGHTING_CHARACTER_LEAVE;
                                eventData.iRoundID = br.ReadInt32();
                                eventData.iSourcePlayerID = br.ReadInt32();
                                mFightEventData.Add(eventData);
                            }
                            break;

                        case FightEventType.FET_FIGHTING_CHARACTER_DIE:
                            {
                                // Death records use their own event class, which reads its fields
                                // through Deserialize.
                                FightEventData eventData = new FightEventDie();
								eventData.iEventTypeID = (int)FightEventType.FET_FIGHTING_CHARACTER_DIE;
                                eventData.Deserialize(br);
                                mFightEventData.Add(eventData);
                            }
                            break;

                        case FightEventType.FET_FIGHTING_FINISH:
                            {
                                FightEventData eventData = new FightEventData();
                                eventData.iEventTypeID = (int)FightEventType.FET_FIGHTING_FINISH;
                                eventData.iRoundID = br.ReadInt32();
                                eventData.iSourcePlayerID = br.ReadInt32();
                                byte bWin = br.ReadByte();
                                // Any nonzero byte counts as a win, for example 2 gives true, and
                                // only 0 gives false.
                                eventData.bWin = bWin == (byte)0 ? false : true;    //1表示成功 0表示失败
                                // The result is pushed to the battle manager's current battle at
                                // the moment this record is parsed, before parsing of the rest of
                                // the stream continues.
                                BattleManager.GetInst().GetCurrentBattle().setResult(eventData.bWin);
                                mFightEventData.Add(eventData);
                            }
                            break;

                        case FightEventType.FET_FIGHT_SKILL_EFFECT:
                            {
                                // All nine fields are read before the subtype switch, two bytes
                                // and seven Int32 values, 30 bytes after the type code, so every
                                // subtype, including unknown ones, consumes the same length.
                                byte bSkillEffectType = br.ReadByte();
                                byte bEffectType = br.ReadByte();
                                int iSkillID = br.ReadInt32();
                                int bHaloID = br.ReadInt32();
                                int iTargetID = br.ReadInt32();
                                int bBufSource = br.ReadInt32();
                                int iEffectValue = br.ReadInt32();
                                int iCurrHp  = br.ReadInt32();
                                int iMaxHp = br.ReadInt32();
                                switch ((BattleSkill.SkillEffectType)bSkillEffectType)
                                {
                                    case BattleSkill.SkillEffectType.SET_HALO:
                                        {
                                            //查看halo集合中有没有该技能
                                            //添加数据
                                            if (mHaloEventTbl.Contains(bHaloID))
                                            {
                                                // The as cast yields null if the stored value is not
                                                // a FightEventData, in which case the effect is
                                                // skipped.
                                                FightEventData eventData = mHaloEventTbl[bHaloID] as FightEventData;
                                                if (eventData != null)
                                                {
                                                    // One halo effect per target: if targets 5 and 7 are
                                                    // already listed, another record for 7 is ignored,
                                                    // while one for 9 is added with index 2.
                                                    bool bAdd = true;
                                                    foreach (var item in eventData.arrayHaloEffectData)
                                                    {
                                                        if (item.iTargetID == iTargetID)
                                                        {
                                                            bAdd = false;
                                                            break;
                                                        }
                                                    }
                                                    if (bAdd)
                                                    {
                                                        FightEventData.HaloEffectData skillData = new FightEventData.HaloEffectData();
                                                        // The skill id comes from the stored halo event, not
                                                        // from iSkillID read in this record.
                                                        skillData.skillID = eventData.iSkillID;
                                                        skillData.effectType = bEffectType;
                                                        skillData.effectValue = iEffectValue;
                                                        // Index is the position the entry is about to take,
                                                        // so indices run 0, 1, 2 in arrival order.
                                                        skillData.index = eventData.arrayHaloEffectData.Count;
                                                        skillData.iTargetID = iTargetID;
                                                        skillData.iCurrHp = iCurrHp; skillData.iMaxHp = iMaxHp;

                                                        eventData.arrayHaloEffectData.Add(skillData);
                                                    }
                                                }
                                            }
                                        }
                                        break;
                                    case BattleSkill.SkillEffectType.SET_SKILL:
                                        {
                                            // mCurrentSkillAttackEvent is set by the attack
                                            // records above, so this branch runs only when an
                                            // attack came directly before. When it is
                                            // null, the nine fields have still been read and the
                                            // record is simply dropped, which keeps the stream
                                            // aligned.
                                            if (mCurrentSkillAttackEvent != null)
                                            {
                                                // Hit points overwrite the attack's values, so after
                                                // several effects the attack keeps those of the last
                                                // one.
                                                mCurrentSkillAttackEvent.iCurrHp = iCurrHp;
                                                mCurrentSkillAttackEvent.iMaxHp = iMaxHp;

                                                FightEventData.SkillEffectData skillData = new FightEventData.SkillEffectData();
                                                // As with halos, the skill id is taken from the
                                                // attack event rather than the id in the effect
                                                // record.
                                                skillData.skillID = mCurrentSkillAttackEvent.iSkillID;
                                                skillData.EffectType = bEffectType;
                                                skillData.EffectValue = iEffectValue;
                                                skillData.index = mCurrentSkillAttackEvent.arraySkillEffectData.Count;

                                                mCurrentSkillAttackEvent.arraySkillEffectData.Add(skillData);
                                            }
                                        }
                                        break;
                                    case BattleSkill.SkillEffectType.SET_BUF:
                                        {
                                            if (mCurrentBuffEvent != null)
                                            {
                                                // Each SET_BUF record overwrites the buff event's
                                                // hit points, leaving those of the last record.
                                                mCurrentBuffEvent.iCurrHp = iCurrHp;
                                                mCurrentBuffEvent.iMaxHp = iMaxHp;

                                                FightEventData.BuffAdjustData skillData = new FightEventData.BuffAdjustData();
                                                // Only the low byte of the source is kept, for
                                                // example 300 becomes 44.
                                                skillData.id = (byte)bBufSource;
                                                skillData.adjustValue = iEffectValue;
                                                mCurrentBuffEvent.arrayBuffAdjustData.Add(skillData);
                                            }
                                        }
                                        break;
                                    default:
                                        break;
                                }
                            }
                            break;

                        case FightEventType.FET_FIGHTING_ONE_BEGIN:
                            {
                                FightEventData eventData = new FightEventData();
                                eventData.iEventTypeID = (int)FightEventType.FET_FIGHTING_ONE_BEGIN;
                                eventData.iRoundID = br.ReadInt32();
                                // The round value is read as an Int32 but stored as a byte, and 4
                                // is stored as 3; for example 4 gives 3, 2 stays 2.
                                eventData.bOneZhen = (byte)br.ReadInt32();
                                if (eventData.bOneZhen == 4)
                                {
                                    eventData.bOneZhen = 3;
                                }
                                mFightEventData.Add(eventData);
                            }
                            break;

                        //服务器在一阵结束时发送这个事件给客户端，客户端要根据这个数据来判断显示哪个操作选择
                        case FightEventType.FET_FIGHTING_ONE_END:
                            {
                                FightEventData eventData = new FightEventData();
                                eventData.iEventTypeID = (int)FightEventType.FET_FIGHTING_ONE_END;
                                eventData.iRoundID = br.ReadInt32();
                                // Unlike the begin record, round and result here are single bytes.
                                eventData.bOneZhen = br.ReadByte();
                                eventData.bOneZhenRlt = br.ReadByte();
                                // The result byte is reported to the current battle before the
                                // round value below is adjusted.
                                BattleManager.GetInst().GetCurrentBattle().addZhenResult(eventData.bOneZhenRlt);
                                //校正阵的值
                                if (!(eventData.bOneZhen == 1 || eventData.bOneZhen == 2 || eventData.bOneZhen == 3))
                                {
                                    // Values outside 1 to 3 are mapped: 4 becomes 3, anything else
                                    // such as 0 or 5 becomes 0.
                                    eventData.bOneZhen = eventData.bOneZhen == 4 ? (byte)3 : (byte)0;
                                }
                                mFightEventData.Add(eventData);
                            }
                            break;

                        case FightEventType.FET_FIGHTING_DROPITEM:
                            {
                                // Drop records use their own event class and read through
                                // Deserialize.
                                FightEventData eventData = new FightEventDropItem();
                                eventData.iEventTypeID = (int)FightEventType.FET_FIGHTING_DROPITEM;
                                eventData.Deserialize(br);
                                mFightEventData.Add(eventData);
                            }
                            break;
                        //战斗结束后所有玩家的奖励情况
                        case FightEventType.FET_FIGHTING_ALLREWARD:
                            {
                                FightEventData eventData = new FightEventData();
                                eventData.iEventTypeID = (int)FightEventType.FET_FIGHTING_ALLREWARD;
                                // Read as money and experience Int32 values, then a one-byte item
                                // count, then 12 bytes per item.
                                eventData.dRewardData.m_nMoney = br.ReadInt32();
                                eventData.dRewardData.m_nExp = br.ReadInt32();
                                eventData.dRewardData.m_nDropItemCount = br.ReadByte();
                                for (int n = 0; n < eventData.dRewardData.m_nDropItemCount; n++)
                                {
                                    // At most six items are read and added; m_nDropItemCount keeps
                                    // the count from the stream, so a count of 8 leaves 8 there
                                    // with six entries in the list.
                                    if (n >= 6) break;
                                    FightEventData.TaskRewardData.TaskRewardItem temp = new FightEventData.TaskRewardData.TaskRewardItem();
                                    // The inner loop reads the three Int32 fields in a fixed
                                    // order: item type, id, count.
                                    for (int j = 0; j < 3; j++)
                                    {
                                        if (j == 0)
                                        {
                                            temp.m_nItemType = br.ReadInt32();
                                        }
                                        else if (j == 1)
                                        {
                                            temp.m_nID = br.ReadInt32();
                                        }
                                        else if (j == 2)
                                        {
                                            temp.m_nCount = br.ReadInt32();
                                        }
                                    }
                                    eventData.dRewardData.arrayRewardItem.Add(temp);
                                }
                                mFightEventData.Add(eventData);
                            }
                            break;
                        //全体开始
                        case FightEventType.FET_FIGHTING_ALLSTART:
                            {
                                // This record carries no fields after its type code, so nothing
                                // more is read.
                                FightEventData eventData = new FightEventData();
                                eventData.iEventTypeID = (int)FightEventType.FET_FIGHTING_ALLSTART;
                                mFightEventData.Add(eventData);
                            }
                            break;

                        #region 魔法卡
                        //魔法卡
                        case FightEventType.FET_FIGHTING_WARCARD:
                            {
                                //客户端读取战斗中的魔法卡效果
                                FightEventData eventData = new FightEventData();
                                eventData.iEventTypeID = (int)FightEventType.FET_FIGHTING_WARCARD;
                                // Layout: one byte, an Int32 card id, a one-byte count, then 12
                                // bytes per entry and a final Int32; a count of 2 makes 1 + 4 + 1
                                // + 24 + 4 = 34 bytes.
                                eventData.warcraftData.m_nDWho = br.ReadByte();
                                eventData.warcraftData.m_nWarCardId = br.ReadInt32();
                                eventData.warcraftData.m_nWarNumber = br.ReadByte();

                                // The three parallel lists stay aligned, so index i in each
                                // describes the same entry.
                                for (int i = 0; i < eventData.warcraftData.m_nWarNumber; i++)
                                {
                                    int nRole = br.ReadInt32();
                                    eventData.warcraftData.m_nRoleID.Add(nRole);
                                    int nDoType = br.ReadInt32();
                                    eventData.warcraftData.m_nDoType.Add(nDoType);
                                    int nValue = br.ReadInt32();
                                    eventData.warcraftData.m_nValue.Add(nValue);
                                }
                                // Read after the entries, so it depends on the count being right
                                // to land on the correct bytes.
                                eventData.warcraftData.m_nRandomDest = br.ReadInt32();
                                mFightEventData.Add(eventData);
                            }
                            break;
                        #endregion

                        case FightEventType.FET_FIGHTING_MANY_BUF:
                            {
                                FightEventManyBuf fEvent = new FightEventManyBuf();
                                // Literal 9 is stored as the type id for this record.
                                fEvent.iEventTypeID = 9;
                                fEvent.Deserialize(br);
                                mFightEventData.Add(fEvent);
                            }
                            break;
                        // An unknown type code reads nothing past its code, so the bytes after it
                        // are then taken as the next record's type.
                        default:
                            break;
                    }
                }
            }
            catch (Exception e)
            {

            }
            finally
            {
                // Closing the reader here ends its use, so the caller's reader cannot be read
                // again after parserData returns, whether it finished or failed.
                br.Close();
            }
        }
    }
}
