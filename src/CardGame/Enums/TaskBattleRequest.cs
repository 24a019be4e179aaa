/*
 * Packs a battle request and its outcome into a byte-keyed dictionary and rebuilds it from one.
 * ToDictionary writes fields under sequential keys starting at 0. ToFightResult reads them back in
 * the same order, so the two methods must change together. Three optional blocks (fight result,
 * level-up, reward) each start with a marker value that tells the reader whether that block's
 * fields follow. Clear releases the nested result objects, and the reader recreates them when a
 * marker says their block is present.
 */
using System.Collections.Generic;
using Assets.Script.Common;
namespace CardGame.Enums
{
    //副本请求
    public class TaskBattleRequest : BaseMsg
    {
        /// <summary>
        /// Always written under key 0. A nonzero value means the dictionary holds only this key,
        /// and ToFightResult returns it without changing the target object.
        /// </summary>
        public int errorCode;

        public int nThreeZhen;

        /// <summary>
        /// Serialized under key 1, but only when errorCode is 0.
        /// </summary>
        public int nQuickCount;


        /// <summary>
        /// Also serves as the reward block marker: when rewardResult is not null, this value is
        /// written before the reward fields, and only values 1 to 11 cause those fields to follow.
        /// </summary>
        public byte fightType;//副本类型

        public int fightProgress;//副本进度

        /// <summary>
        /// A null value is sent as "0", so the reader always finds a string under key 4.
        /// </summary>
        public string bossID = string.Empty;

        public long ladderFightRecordID;

        #region 对战结果

        /// <summary>
        /// When this is null, the sentinel 100 is written in place of the fight outcome and the
        /// whole fight block, including the red and blue player fields, is skipped.
        /// </summary>
        public FightResult result = new FightResult();//对战结果

        /// <summary>
        /// When this is null or its newLevel is 0, only a 0 marker is written and no level-up
        /// fields follow.
        /// </summary>
        public LevelupResult levelupResult = new LevelupResult();//升级结果
        public FightRewardResult rewardResult = new FightRewardResult();//奖励结果

        #endregion



        //==================pvp添加属性================

        public long redID;
        /// <summary>
        /// The red side's player data is written only inside the fight block, so the reader updates
        /// it only when the fight marker is not 100.
        /// </summary>
        public string redPlayerName;
        public short redPlayerLevel;
        public int redTotalFightingAbility;
        public int redRankAfterBattle;

        /// <summary>
        /// The blue side is handled the same way as the red side, in the same position within the
        /// fight block.
        /// </summary>
        public long blueID;
        public string bluePlayerName;
        public short bluePlayerLevel;
        public int blueTotalFightingAbility;
        public int blueRankAfterBattle;


        /// <summary>
        /// After Clear, the three nested objects are null, so a following ToDictionary call writes
        /// the markers 100, 0 and 0 and no block bodies.
        /// </summary>
        public override void Clear()
        {
            base.Clear();
            if (result != null)
            {
                result.Clear();
                result = null;
            }

            if (levelupResult != null)
            {
                levelupResult.Clear();
                levelupResult = null;
            }

            if (rewardResult != null)
            {
                rewardResult.Clear();
                rewardResult = null;
            }
        }

        /// <summary>
        /// Keys come from a byte counter that is post-incremented. With errorCode 0 the header uses
        /// keys 0 to 5 and the fight marker is key 6. A full fight block uses 7 to 30, the level-up
        /// marker is 31 and its block is 32 to 44, the reward marker is 45 and its block is 46 to
        /// 63. Even a fully populated message stays well below the fixed key 200.
        /// </summary>
        public void ToDictionary(ref Dictionary<byte, object> dict)
        {
            byte index = 0;

            // Each value is boxed with an explicit type because ToFightResult unboxes with exact
            // casts, and unboxing a different numeric type throws. A writer type and its reader
            // cast must therefore match.
            dict[index++] = (int)errorCode;

            if (errorCode == 0)
            {
                dict[index++] = (int)nQuickCount;
                dict[index++] = (byte)fightType;
                dict[index++] = (int)fightProgress;
                dict[index++] = bossID == null ? "0" : bossID;
                dict[index++] = (long)ladderFightRecordID;
                // The byte 100 means "no fight result", and any other value is treated as a real
                // outcome followed by its fields. Result codes must therefore not use 100.
                byte result_result = result == null ? (byte)100 : (byte)result.result;
                dict[index++] = (byte)result_result;
                if (result_result != 100)
                {
                    dict[index++] = (byte)result.fightSource;
                    // This produces the same long value, boxed as long to match the reader's
                    // (long) cast.
                    dict[index++] = long.Parse(redID.ToString());
                    dict[index++] = redPlayerName == null ? string.Empty : redPlayerName;
                    dict[index++] = (short)redPlayerLevel;
                    dict[index++] = (int)redTotalFightingAbility;
                    dict[index++] = (int)redRankAfterBattle;
                    dict[index++] = long.Parse(blueID.ToString());
                    dict[index++] = bluePlayerName == null ? string.Empty : bluePlayerName;
                    dict[index++] = (short)bluePlayerLevel;
                    dict[index++] = (int)blueTotalFightingAbility;
                    dict[index++] = (int)blueRankAfterBattle;
                    // The leader positions and the per-unit arrays are passed as-is. The reader
                    // expects byte for the leader positions and levels and data as byte[], with
                    // the other arrays as int[].
                    dict[index++] = result.redLearderPos;
                    dict[index++] = result.redTIDs;
                    dict[index++] = result.redLevels;
                    dict[index++] = result.redHPs;
                    dict[index++] = result.redSpeeds;
                    dict[index++] = result.redAttacks;
                    dict[index++] = result.blueLearderPos;
                    dict[index++] = result.blueTIDs;
                    dict[index++] = result.blueLevels;
                    dict[index++] = result.blueHPs;
                    dict[index++] = result.blueSpeeds;
                    dict[index++] = result.blueAttacks;
                    dict[index++] = result.data;
                }
                // newLevel doubles as the level-up marker: 0 means no level-up fields follow, and
                // the marker key is written either way.
                short levelup_newLevel = levelupResult == null ? (short)0 : (short)levelupResult.newLevel;
                dict[index++] = (short)levelup_newLevel;
                if (levelup_newLevel != 0)
                {
                    dict[index++] = (short)levelupResult.oldLevel;
                    dict[index++] = (int)levelupResult.oldMaxLeadership;
                    dict[index++] = (int)levelupResult.newMaxLeadership;
                    dict[index++] = (long)levelupResult.oldExp;
                    dict[index++] = (int)levelupResult.oldAP;
                    dict[index++] = (int)levelupResult.oldMaxAP;
                    dict[index++] = (int)levelupResult.oldMaxHP;
                    dict[index++] = (int)levelupResult.newMaxAP;
                    dict[index++] = (int)levelupResult.newMaxHP;
                    dict[index++] = (long)levelupResult.newExp;
                    dict[index++] = (int)levelupResult.maxExp;
                    dict[index++] = (int)levelupResult.curAP;
                    dict[index++] = (int)levelupResult.curHP;
                }
                // The marker comes from this request's fightType, not from rewardResult, and it is
                // 0 when rewardResult is null. For example, fightType 3 with a reward object
                // writes marker 3 and the reward fields. FightType 12 writes marker 12 but no
                // fields, and the reader skips them too.
                byte rwRes_fightType = rewardResult == null ? (byte)0 : (byte)fightType;
                dict[index++] = rwRes_fightType;
                if (rwRes_fightType > (byte)0 && rwRes_fightType <= (byte)11)
                {
                    dict[index++] = (int)rewardResult.rwExp;
                    dict[index++] = (int)rewardResult.rwSilver;
                    dict[index++] = (int)rewardResult.rwGold;
                    dict[index++] = (int)rewardResult.rwSchoolPoint;
                    dict[index++] = (int)rewardResult.rwBossPoint;
                    dict[index++] = (int)rewardResult.rwBossSoul;
                    dict[index++] = (int)rewardResult.rwEndBossPoint;
                    dict[index++] = (int)rewardResult.rwEndBossSoul;
                    dict[index++] = (int)rewardResult.rwPVPPoint;
                    dict[index++] = (int)rewardResult.rwWinLadderPoint;
                    dict[index++] = (int)rewardResult.fightBossHP;
                    dict[index++] = (int[])rewardResult.rwRole;
                    dict[index++] = (int[])rewardResult.rwEquip;
                    // Each prop list is split into two parallel arrays of IDs and counts. An empty
                    // or null list still takes two keys (both null), so the three string keys
                    // after it keep their positions.
                    if (rewardResult.rwLikeProp == null || rewardResult.rwLikeProp.Length <= 0)
                    {
                        dict[index++] = (int[])null;
                        dict[index++] = (int[])null;
                    }
                    else
                    {
                        int[] iIDs = new int[rewardResult.rwLikeProp.Length];
                        int[] iNums = new int[rewardResult.rwLikeProp.Length];
                        for (int i = 0; i < rewardResult.rwLikeProp.Length; i++)
                        {
                            // A null element becomes an ID and count pair of 0 and 0, which keeps
                            // both arrays the same length as the source list.
                            iIDs[i] = (rewardResult.rwLikeProp[i] == null) ? 0 : rewardResult.rwLikeProp[i].ID;
                            iNums[i] = (rewardResult.rwLikeProp[i] == null) ? 0 : rewardResult.rwLikeProp[i].Num;
                        }
                        dict[index++] = (int[])iIDs;
                        dict[index++] = (int[])iNums;
                    }
                    dict[index++] = (string)rewardResult.strReward;
                    dict[index++] = (string)rewardResult.strTreasureBefall;
                    dict[index++] = (string)rewardResult.strFirstKillWithThreeStar;
                }
                // secretKey from the base message is placed under fixed key 200, outside the
                // sequential range. It is written only on the errorCode 0 path.
                dict[(byte)200] = (string)secretKey;
            }
        }

        /// <summary>
        /// 解析战斗结果
        /// </summary>
        /// <param name="dict">结果协议体</param>
        /// <param name="taskFightResult">战斗结果</param>
        public static int ToFightResult(IDictionary<byte, object> dict, ref TaskBattleRequest taskFightResult)
        {
            // Reads keys in exactly the order ToDictionary writes them. A missing key throws
            // KeyNotFoundException and a value of a different boxed type throws
            // InvalidCastException. The return value is the error code, or 0 once the whole
            // message is parsed.
            byte index = 0;

            int errorCode = (int)dict[index++];
            // On this early return the target's errorCode is not assigned, so it keeps whatever
            // value it had before.
            if (errorCode != 0 || taskFightResult == null) return errorCode;
            taskFightResult.errorCode = errorCode;

            taskFightResult.nQuickCount = (int)dict[index++];
            taskFightResult.fightType = (byte)dict[index++];
            taskFightResult.fightProgress = (int)dict[index++];
            taskFightResult.bossID = (string)dict[index++];
            taskFightResult.ladderFightRecordID = (long)dict[index++];

            // When the marker is 100, the existing result object and the red and blue fields are
            // left untouched, so values from an earlier parse persist.
            byte result_result = (byte)dict[index++];
            if (result_result != 100)
            {
                // The object may be null after Clear, so it is recreated before its fields are
                // filled.
                if (taskFightResult.result == null) taskFightResult.result = new FightResult();
                taskFightResult.result.result = result_result;
                taskFightResult.result.fightSource = (byte)dict[index++];

                taskFightResult.redID = (long)dict[index++];
                taskFightResult.redPlayerName = (string)dict[index++];
                taskFightResult.redPlayerLevel = (short)dict[index++];
                taskFightResult.redTotalFightingAbility = (int)dict[index++];
                taskFightResult.redRankAfterBattle = (int)dict[index++];

                taskFightResult.blueID = (long)dict[index++];
                taskFightResult.bluePlayerName = (string)dict[index++];
                taskFightResult.bluePlayerLevel = (short)dict[index++];
                taskFightResult.blueTotalFightingAbility = (int)dict[index++];
                taskFightResult.blueRankAfterBattle = (int)dict[index++];

                taskFightResult.result.redLearderPos = (byte)dict[index++];
                taskFightResult.result.redTIDs = (int[])dict[index++];
                taskFightResult.result.redLevels = (byte[])dict[index++];
                taskFightResult.result.redHPs = (int[])dict[index++];
                taskFightResult.result.redSpeeds = (int[])dict[index++];
                taskFightResult.result.redAttacks = (int[])dict[index++];
                taskFightResult.result.blueLearderPos = (byte)dict[index++];
                taskFightResult.result.blueTIDs = (int[])dict[index++];
                taskFightResult.result.blueLevels = (byte[])dict[index++];
                taskFightResult.result.blueHPs = (int[])dict[index++];
                taskFightResult.result.blueSpeeds = (int[])dict[index++];
                taskFightResult.result.blueAttacks = (int[])dict[index++];
                taskFightResult.result.data = (byte[])dict[index++];
            }

            // A 0 marker leaves levelupResult as it was. Otherwise the object is created if needed
            // and its 13 fields are read in the writer's order.
            short levelup_newLevel = (short)dict[index++];
            if (levelup_newLevel != 0)
            {
                if (taskFightResult.levelupResult == null) taskFightResult.levelupResult = new LevelupResult();
                taskFightResult.levelupResult.newLevel = levelup_newLevel;
                taskFightResult.levelupResult.oldLevel = (short)dict[index++];
                taskFightResult.levelupResult.oldMaxLeadership = (int)dict[index++];
                taskFightResult.levelupResult.newMaxLeadership = (int)dict[index++];
                taskFightResult.levelupResult.oldExp = (long)dict[index++];
                taskFightResult.levelupResult.oldAP = (int)dict[index++];
                taskFightResult.levelupResult.oldMaxAP = (int)dict[index++];
                taskFightResult.levelupResult.oldMaxHP = (int)dict[index++];
                taskFightResult.levelupResult.newMaxAP = (int)dict[index++];
                taskFightResult.levelupResult.newMaxHP = (int)dict[index++];
                taskFightResult.levelupResult.newExp = (long)dict[index++];
                taskFightResult.levelupResult.maxExp = (int)dict[index++];
                taskFightResult.levelupResult.curAP = (int)dict[index++];
                taskFightResult.levelupResult.curHP = (int)dict[index++];
            }

            // The marker is only tested here and is not stored. fightType was already read from
            // key 2, and the 1 to 11 range must match the writer's check.
            byte rwRes_fightType = (byte)dict[index++];
            if (rwRes_fightType > (byte)0 && rwRes_fightType <= (byte)11)
            {
                if (taskFightResult.rewardResult == null) taskFightResult.rewardResult = new FightRewardResult();
                taskFightResult.rewardResult.rwExp = (int)dict[index++];
                taskFightResult.rewardResult.rwSilver = (int)dict[index++];
                taskFightResult.rewardResult.rwGold = (int)dict[index++];
                taskFightResult.rewardResult.rwSchoolPoint = (int)dict[index++];
                taskFightResult.rewardResult.rwBossPoint = (int)dict[index++];
                taskFightResult.rewardResult.rwBossSoul = (int)dict[index++];
                taskFightResult.rewardResult.rwEndBossPoint = (int)dict[index++];
                taskFightResult.rewardResult.rwEndBossSoul = (int)dict[index++];
                taskFightResult.rewardResult.rwPVPPoint = (int)dict[index++];
                taskFightResult.rewardResult.rwWinLadderPoint = (int)dict[index++];
                taskFightResult.rewardResult.fightBossHP = (int)dict[index++];
                taskFightResult.rewardResult.rwRole = (int[])dict[index++];
                taskFightResult.rewardResult.rwEquip = (int[])dict[index++];
                int[] iIDs = (int[])dict[index++];
                int[] iNums = (int[])dict[index++];
                // If either array is null or empty, the prop list is reset to null, while the
                // other reward fields read above are kept.
                if (iIDs == null || iIDs.Length <= 0 || iNums == null || iNums.Length <= 0)
                {
                    taskFightResult.rewardResult.rwLikeProp = null;//道具为空
                }
                else
                {
                    // IDs and counts are paired up to the shorter length. For example, 3 IDs and 2
                    // counts give two IDNum entries and the third ID is dropped.
                    int iSize = iIDs.Length > iNums.Length ? iNums.Length : iIDs.Length;
                    if (iSize > 0)
                    {
                        taskFightResult.rewardResult.rwLikeProp = new IDNum[iSize];
                        for (int i = 0; i < iSize; i++)
                        {
                            taskFightResult.rewardResult.rwLikeProp[i] = new IDNum(iIDs[i], iNums[i]);
                        }
                    }
                }

                // These three strings sit after the two prop arrays, which are always present in
                // the reward block even when they are null.
                taskFightResult.rewardResult.strReward = (string)dict[index++];
                taskFightResult.rewardResult.strTreasureBefall = (string)dict[index++];
                taskFightResult.rewardResult.strFirstKillWithThreeStar = (string)dict[index++];
            }
            return 0;
        }
    }
}
