// Server stand-in, the tasks: story levels (difficulty 1), elite levels (2) and side stories (3) of
// Data/TaskInfo, fought with the player's lineup against the level's monsters (GameRules.Fight) or
// swept, with the stamina, times a day, stars, progress and rewards the tables give; more tries of a
// level bought with gold (the gold shop's kind 6, BuyConductPrice).
using System;
using System.Collections.Generic;
using Assets.Script.Common;
using CardGame.Enums;
using LitJson;

namespace Server
{
    public partial class PlayerState
    {
        /// <summary>The best stars won on each task level.</summary>
        public readonly Dictionary<int, int> TaskStars = new Dictionary<int, int>();
        /// <summary>The times each task level was won today.</summary>
        public readonly Dictionary<int, int> TaskClears = new Dictionary<int, int>();
        /// <summary>The times each task level's tries were bought today (the gold shop's kind 6).</summary>
        public readonly Dictionary<int, int> TaskBought = new Dictionary<int, int>();
    }

    public partial class GameRules
    {
        /// <summary>The sweep token (Data/ItemTable) a sweep uses up, one a time.</summary>
        const int SweepItem = 4200004;

        /// <summary>A played fight of a task: key 21 the task, key 16 the player.</summary>
        [Op(OperationCode.DoTask)]
        void DoTask(GameSession s, Dictionary<byte, object> d)
        {
            PlayerState p = Player(s);
            if (p == null || !d.ContainsKey(21)) return;
            AnswerTask(s, p, OperationCode.DoTask, Convert.ToInt32(d[21]), 0);
        }

        /// <summary>A task fight with a chosen lineup and friend (BattlePVERequest); on a level won with three stars it is a sweep, nQuickCount times (at least once).</summary>
        [Op(OperationCode.BattleOp)]
        void BattleOp(GameSession s, Dictionary<byte, object> d)
        {
            PlayerState p = Player(s);
            if (p == null) return;
            BattlePVERequest req = new BattlePVERequest(d);
            AnswerTask(s, p, OperationCode.BattleOp, req.nTaskId, req.nQuickCount);
        }

        void AnswerTask(GameSession s, PlayerState p, OperationCode code, int taskId, int quickCount)
        {
            Recover(p);
            TaskBattleRequest reply;
            Gains gains = new Gains();
            lock (p) reply = ResolveTask(p, taskId, code == OperationCode.BattleOp, quickCount, gains);
            Dictionary<byte, object> r = new Dictionary<byte, object>();
            if (reply.errorCode != 0) r[0] = reply.errorCode;
            else reply.ToDictionary(ref r);
            s.SendEvent((byte)code, r);
            if (reply.errorCode != 0) return;
            SendGains(s, p, gains);
            SendProfile(s, p);
            SendTimers(s, p);
            SendTaskStars(s, p);
            SendRewardTimes(s, p);
        }

        /// <summary>
        /// Checks the level (known, unlocked: story and elite levels up to the player's progress,
        /// side stories from their TaskEnterLv level), the times left today (clearNum, 0 for no
        /// limit), the stamina (power a time) and, for a sweep, the three stars and the sweep
        /// tokens; then fights once, or each time of a sweep, and pays what was won, noting it in gains.
        /// </summary>
        TaskBattleRequest ResolveTask(PlayerState p, int taskId, bool mayBeSweep, int quickCount, Gains gains)
        {
            TaskBattleRequest reply = new TaskBattleRequest();
            Dictionary<string, string> level = Tables.Row("TaskInfo", "ID", taskId);
            int difficulty = taskId / 1000000;
            if (level == null) { reply.errorCode = (int)ErrCodeEnum.TaskTypeError; return reply; }
            Dictionary<string, string> enter = Tables.Row("TaskEnterLv", "TaskID", taskId);
            if ((difficulty == 1 && taskId > p.TaskProgress1) || (difficulty == 2 && taskId > p.TaskProgress2)
                || (enter != null && p.Level < Int(enter, "EnterLV")))
            {
                reply.errorCode = (int)ErrCodeEnum.TaskNoOpen;
                return reply;
            }
            int stars;
            p.TaskStars.TryGetValue(taskId, out stars);
            bool sweep = mayBeSweep && stars >= TaskManager.Task_Star_Max;
            int times = sweep ? Math.Max(1, quickCount) : 1;
            int clears, limit = Int(level, "clearNum"), power = Int(level, "power");
            p.TaskClears.TryGetValue(taskId, out clears);
            int tokens;
            p.Items.TryGetValue(SweepItem, out tokens);
            if (limit > 0 && clears + times > limit) reply.errorCode = (int)ErrCodeEnum.TaskDayTimesFull;
            else if (p.Ap < power * times) reply.errorCode = (int)ErrCodeEnum.PowerLessForDo;
            else if (sweep && tokens < times) reply.errorCode = (int)ErrCodeEnum.SaoDangLing;
            if (reply.errorCode != 0) return reply;

            Fighter[] red = LineupFighters(p);
            FightRewardResult reward = new FightRewardResult { rwRole = new int[0], rwEquip = new int[0], strReward = string.Empty, strTreasureBefall = string.Empty, strFirstKillWithThreeStar = string.Empty };
            List<int> roles = new List<int>(), equips = new List<int>();
            Dictionary<int, int> props = new Dictionary<int, int>();
            int expBefore = (int)p.Exp, levelBefore = p.Level, apBefore = p.Ap, maxApBefore = p.MaxAp;
            for (int t = 0; t < times; t++)
            {
                Fighter[] blue = new Fighter[6];
                int[] drops = new int[6];
                for (int i = 0; i < 6; i++)
                {
                    blue[i] = Fighter.Of(Int(level, "place" + (i + 1)), Int(level, "level" + (i + 1)));
                    drops[i] = Int(level, "drop" + (i + 1));
                }
                int monsters = Array.FindAll(blue, f => f != null).Length;
                int silver = Int(level, "dropGold");
                // Each monster drops its share of the level's silver and its own drop when it falls.
                reply.result = Fight(red, blue, slot =>
                {
                    List<int[]> dropped = new List<int[]> { new[] { sCDropItemType.DROP_CASH, 0, silver / Math.Max(1, monsters) } };
                    reward.rwSilver += silver / Math.Max(1, monsters);
                    if (drops[slot] > 0)
                    {
                        AwardType type = UIHelper.GetAwardTypeByID(drops[slot]);
                        dropped.Add(new[] { type == AwardType.Card || type == AwardType.Equip ? sCDropItemType.DROP_CARD : sCDropItemType.DROP_SPIRIT, drops[slot], 1 });
                        Won(type, drops[slot], 1, roles, equips, props);
                    }
                    return dropped;
                });
                p.Ap -= power;
                CountDone(p, RewardTypeByProperties.EAwd_APCost, power);
                if (sweep) { p.Items[SweepItem] = --tokens; gains.Items.Add(SweepItem); }
                if (reply.result.result != FightResult.eRedWin) continue;

                p.TaskClears[taskId] = ++clears;
                CountDone(p, RewardTypeByProperties.EAwd_FightWin, 1);
                reward.rwExp += Int(level, "dropExp");
                int won = reply.result.fightSource;
                bool firstThreeStars = won >= TaskManager.Task_Star_Max && stars < TaskManager.Task_Star_Max;
                if (won > stars) p.TaskStars[taskId] = stars = won;
                if (difficulty == 1 && taskId == p.TaskProgress1)
                {
                    reward.rwSilver += Int(level, "firstmoney");
                    p.TaskProgress1 = NextTask(taskId, 1);
                }
                if (difficulty == 2)
                {
                    List<Dictionary<string, string>> boxes = Tables.Rows("EliteTaskBox").FindAll(b => Int(b, "TaskID") == taskId);
                    boxes.Sort((a, b) => Int(a, "BoxID").CompareTo(Int(b, "BoxID")));
                    // Every win gives the level's boxes but the last; the first three-star win gives the last too.
                    for (int i = 0; i < boxes.Count - 1; i++) GiveBox(p, boxes[i], reward, roles, equips, props, gains, false);
                    if (firstThreeStars && boxes.Count > 0) GiveBox(p, boxes[boxes.Count - 1], reward, roles, equips, props, gains, true);
                    if (taskId == p.TaskProgress2 && Tables.Row("TaskInfo", "ID", taskId + TaskManager.TASKCHAPT_DIGIT) != null) p.TaskProgress2 = taskId + TaskManager.TASKCHAPT_DIGIT;
                }
            }

            p.Silver += reward.rwSilver;
            foreach (int id in roles) gains.Cards.Add(m_Players.AddCard(p, id));
            foreach (int id in equips) gains.Cards.Add(m_Players.AddCard(p, id));
            foreach (KeyValuePair<int, int> kv in props) { Add(p.Items, kv.Key, kv.Value); gains.Items.Add(kv.Key); }
            reward.rwRole = roles.ToArray();
            reward.rwEquip = equips.ToArray();
            List<IDNum> likeProps = new List<IDNum>();
            foreach (KeyValuePair<int, int> kv in props) likeProps.Add(new IDNum(kv.Key, kv.Value));
            reward.rwLikeProp = likeProps.ToArray();
            GainExp(p, reward.rwExp);

            reply.rewardResult = reward;
            reply.nQuickCount = sweep ? times : 0;
            reply.fightType = (byte)(difficulty == 1 ? BattleReason.Battle_ForTask : BattleReason.Battle_ForMasTask);
            reply.fightProgress = difficulty == 1 ? p.TaskProgress1 : difficulty == 2 ? p.TaskProgress2 : 0;
            reply.bossID = taskId.ToString();
            reply.redID = p.Account.UserId;
            reply.redPlayerName = p.Nick;
            reply.redPlayerLevel = (short)p.Level;
            reply.redTotalFightingAbility = Sum(reply.result.redAttacks);
            reply.bluePlayerName = Tables.Text(level, "name");
            reply.bluePlayerLevel = (short)Int(level, "level1");
            reply.blueTotalFightingAbility = Sum(reply.result.blueAttacks);
            if (p.Level == levelBefore) reply.levelupResult = null;
            else reply.levelupResult = new LevelupResult
            {
                oldLevel = (short)levelBefore, newLevel = (short)p.Level, oldExp = expBefore, newExp = p.Exp, maxExp = (int)p.MaxExp,
                oldAP = apBefore, oldMaxAP = maxApBefore, newMaxAP = p.MaxAp, curAP = p.Ap, oldMaxHP = p.MaxHp, newMaxHP = p.MaxHp, curHP = p.Hp,
            };
            return reply;
        }

        /// <summary>
        /// One elite box (EliteTaskBox): its award type, id and the count before the '|' of RandNum,
        /// added to what the fight won; the first-pass box is given at once and told apart
        /// (strFirstKillWithThreeStar), its silver paid with the rest.
        /// </summary>
        void GiveBox(PlayerState p, Dictionary<string, string> box, FightRewardResult reward, List<int> roles, List<int> equips, Dictionary<int, int> props, Gains gains, bool firstPass)
        {
            AwardType type = (AwardType)Int(box, "TypeID");
            int id = Int(box, "ItemID");
            int count = int.Parse(Tables.Text(box, "RandNum").Split('|')[0]);
            if (type == AwardType.Money) reward.rwSilver += count;
            else if (!firstPass) Won(type, id, count, roles, equips, props);
            else if (type != AwardType.Card && type != AwardType.Equip) { Add(p.Items, id, count); gains.Items.Add(id); }
            else for (int i = 0; i < count; i++) gains.Cards.Add(m_Players.AddCard(p, id));
            if (!firstPass) return;
            JsonData list = new JsonData();
            list.SetJsonType(JsonType.Array);
            JsonData item = new JsonData();
            item["Id"] = id; item["LevelPer"] = 0; item["Type"] = (int)type; item["Value"] = count;
            list.Add(item);
            reward.strFirstKillWithThreeStar = list.ToJson();
        }

        /// <summary>Counts count of an award won: a card or an equipment each in its list, anything else with the items.</summary>
        static void Won(AwardType type, int id, int count, List<int> roles, List<int> equips, Dictionary<int, int> props)
        {
            if (type == AwardType.Card || type == AwardType.Equip) for (int i = 0; i < count; i++) (type == AwardType.Card ? roles : equips).Add(id);
            else Add(props, id, count);
        }

        static void Add(Dictionary<int, int> counts, int id, int count)
        {
            int had;
            counts.TryGetValue(id, out had);
            counts[id] = had + count;
        }

        /// <summary>The task after one of a difficulty: the next of its chapter, else the first of the next chapter; the same when there is none.</summary>
        static int NextTask(int taskId, int difficulty)
        {
            int chapterFirst = taskId / TaskManager.TASKCHAPT_DIGIT * TaskManager.TASKCHAPT_DIGIT + TaskManager.TASKLEVEL_DIGIT + 1;
            foreach (int next in new[] { taskId + 1, chapterFirst + TaskManager.TASKCHAPT_DIGIT })
                if (next / TaskManager.TASK_DIGIT == difficulty && Tables.Row("TaskInfo", "ID", next) != null) return next;
            return taskId;
        }

        /// <summary>Adds exp; each level's NeedEXP (Data/PlayerInfo) of exp passed raises the level, the rest carrying over.</summary>
        static void GainExp(PlayerState p, long exp)
        {
            p.Exp = Math.Max(0, p.Exp + exp);
            while (true)
            {
                Dictionary<string, string> row = Tables.Row("PlayerInfo", "level", p.Level);
                Dictionary<string, string> next = Tables.Row("PlayerInfo", "level", p.Level + 1);
                if (row == null || next == null || p.Exp < Int(row, "NeedEXP")) break;
                p.Exp -= Int(row, "NeedEXP");
                p.Level++;
                p.MaxExp = Int(next, "NeedEXP");
            }
        }

        /// <summary>The buys of a level's tries a day that CharacterInfo.GetTaskBuyMaxCount allows story and elite levels.</summary>
        const int TaskBuyMax = 5;

        /// <summary>
        /// The price of a level's next buy of tries (BuyConductPrice, BuyTime of the buy's number),
        /// or the refusal: a level with no price, or no buy left today (side stories: as many as the
        /// VIP level's BuyWaiZhuan power).
        /// </summary>
        long TaskTriesPrice(PlayerState p, int taskId, ref ErrCodeEnum refusal)
        {
            Dictionary<string, string> price = Tables.Row("BuyConductPrice", "TaskID", taskId);
            int bought;
            p.TaskBought.TryGetValue(taskId, out bought);
            if (price == null || Tables.Row("TaskInfo", "ID", taskId) == null) refusal = ErrCodeEnum.TaskTypeError;
            else if (bought >= (taskId / TaskManager.TASK_DIGIT == 3 ? VipPowerNum(p, E_PowerType.BuyWaiZhuan) : TaskBuyMax)) refusal = ErrCodeEnum.BuyCountUseUp;
            return refusal == ErrCodeEnum.NULL ? Int(price, "BuyTime" + (bought + 1)) : 0;
        }

        /// <summary>A bought buy of a level's tries: counted, and the level's wins of the day lowered by the tries bought.</summary>
        void BuyTaskTries(PlayerState p, int taskId)
        {
            Add(p.TaskBought, taskId, 1);
            int clears;
            p.TaskClears.TryGetValue(taskId, out clears);
            p.TaskClears[taskId] = Math.Max(0, clears - BattleManager.TaskTries((byte)Int(Tables.Row("TaskInfo", "ID", taskId), "anchor")));
        }

        /// <summary>A table row's element as a whole number (Tables.Num).</summary>
        internal static int Int(Dictionary<string, string> row, string field) { return (int)Tables.Num(row, field); }

        static int Sum(int[] values)
        {
            int sum = 0;
            if (values != null) foreach (int v in values) sum += v;
            return sum;
        }

        /// <summary>The star masks of each chapter (TaskStarInfo): type 1 story levels, 2 elite; bit n-1 of value[i] set when level n has more than i stars.</summary>
        void SendTaskStars(GameSession s, PlayerState p)
        {
            Dictionary<long, int[]> masks = new Dictionary<long, int[]>();
            lock (p)
            {
                foreach (KeyValuePair<int, int> kv in p.TaskStars)
                {
                    int type = kv.Key / TaskManager.TASK_DIGIT;
                    if (type != 1 && type != 2) continue;
                    long key = type * 1000L + kv.Key / TaskManager.TASKCHAPT_DIGIT % 100;
                    int[] value;
                    if (!masks.TryGetValue(key, out value)) masks[key] = value = new int[TaskManager.Task_Star_Max];
                    for (int i = 0; i < kv.Value && i < value.Length; i++) value[i] |= 1 << (kv.Key % TaskManager.TASKLEVEL_DIGIT - 1);
                }
            }
            List<TempTaskStar> list = new List<TempTaskStar>();
            foreach (KeyValuePair<long, int[]> kv in masks)
                list.Add(new TempTaskStar { nTaskType = (int)(kv.Key / 1000), nChapter = (int)(kv.Key % 1000), nValue = kv.Value });
            Dictionary<byte, object> r = new Dictionary<byte, object>();
            new TaskStarInfo(list, s.Account.Key).ToDictionary(ref r);
            s.SendEvent((byte)OperationCode.TaskStar, r);
        }
    }
}
