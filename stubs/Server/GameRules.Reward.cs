// Server stand-in, the rewards and activities: the 7-day and 30-day sign-ins (RewardNumInfo, awards
// of Reward7 and Reward30, one day a day), the tasks and gifts of GiftTable (daily tasks, tasks,
// achievements, level-up gifts, the day's boxes: progress counted from what the player did, pushed
// as RewardDayTimes, an award taken once with RewardDayAgree), the VIP welfare (VIPGetWelfare, the
// VIP level's gift once a day), the first-recharge gift (GetFirstGift, once, after a paid recharge)
// and the DiaoChan rescue (SaveGirl, once in each time slot of ActivitiesConfig 100 a day).
using System;
using System.Collections.Generic;
using Assets.Script.Common;
using CardGame.Enums;
using LitJson;

namespace Server
{
    public partial class PlayerState
    {
        /// <summary>The day the day's counts below are of: what was done (by RewardTypeByProperties), the rescue slots joined (bit by slot).</summary>
        public DateTime RewardDay;
        public readonly Dictionary<int, int> DoneToday = new Dictionary<int, int>();
        public int GirlJoined;
        /// <summary>What was done since the player began, by RewardTypeByProperties.</summary>
        public readonly Dictionary<int, int> DoneEver = new Dictionary<int, int>();
        /// <summary>The GiftTable awards taken (those of the daily pages until the day ends).</summary>
        public readonly HashSet<int> RewardsTaken = new HashSet<int>();
        /// <summary>The days signed of the 7-day and the 30-day sign-in (index 0, 1) and the day each was last signed.</summary>
        public readonly int[] SignedDays = new int[2];
        public readonly DateTime[] SignedOn = new DateTime[2];
        public bool FirstGiftTaken;
    }

    public partial class GameRules
    {
        /// <summary>The server's clock runs this far from the machine's; its time goes to the client on entering (TimeCheck).</summary>
        public TimeSpan ClockShift;

        public DateTime Now { get { return DateTime.Now + ClockShift; } }

        /// <summary>The bit of the VIP record that tells the day's welfare taken (UIRewardMain's tip reads it).</summary>
        const int WelfareBit = 13;

        static readonly string[] SignTables = { "Reward7", "Reward30" };

        /// <summary>A new day clears the day's counts, the day's tasks and boxes taken, the rescues and the welfare.</summary>
        void NewRewardDay(PlayerState p)
        {
            if (p.RewardDay == Now.Date) return;
            p.RewardDay = Now.Date;
            p.DoneToday.Clear();
            p.GirlJoined = 0;
            p.VipRecord &= ~(1L << WelfareBit);
            p.RewardsTaken.RemoveWhere(id => IsDaily(Tables.Row("GiftTable", "ID", id)));
        }

        /// <summary>The daily tasks' page and the page of the day's boxes.</summary>
        static bool IsDaily(Dictionary<string, string> gift)
        {
            int page = (int)Tables.Num(gift, "PageID");
            return page == (int)RewardType.Day || page == (int)RewardType.EverydayTaskBoxAward;
        }

        /// <summary>Counts something the player did (a RewardTypeByProperties kind) for the day and in all.</summary>
        public void CountDone(PlayerState p, RewardTypeByProperties kind, int count)
        {
            lock (p)
            {
                NewRewardDay(p);
                int done;
                p.DoneToday.TryGetValue((int)kind, out done);
                p.DoneToday[(int)kind] = done + count;
                p.DoneEver.TryGetValue((int)kind, out done);
                p.DoneEver[(int)kind] = done + count;
            }
        }

        /// <summary>
        /// How far the player has come on a GiftTable row (its Rate is the goal): his level, a
        /// level passed (Num), the stars of a chapter (Num's difficulty and chapter), the day's
        /// tasks taken for a day's box, else the count of its kind, of the day on the daily page.
        /// </summary>
        int Progress(PlayerState p, Dictionary<string, string> gift)
        {
            RewardTypeByProperties kind = (RewardTypeByProperties)(int)Tables.Num(gift, "TaskType");
            int num = (int)Tables.Num(gift, "Num"), count;
            switch (kind)
            {
                case RewardTypeByProperties.EAwd_LevelUp:
                    return p.Level;
                case RewardTypeByProperties.EAwd_TaskClass:
                    return p.TaskStars.TryGetValue(num, out count) && count > 0 ? 1 : 0;
                case RewardTypeByProperties.EAwd_TaskAllStar:
                    count = 0;
                    foreach (KeyValuePair<int, int> stars in p.TaskStars)
                        if (stars.Key / TaskManager.TASKCHAPT_DIGIT == num / TaskManager.TASKCHAPT_DIGIT) count += stars.Value;
                    return count;
                case RewardTypeByProperties.EAwd_TaskBox:
                    count = 0;
                    foreach (int id in p.RewardsTaken)
                        if (Tables.Num(Tables.Row("GiftTable", "ID", id), "PageID") == (int)RewardType.Day) count++;
                    return count;
            }
            (Tables.Num(gift, "PageID") == (int)RewardType.Day ? p.DoneToday : p.DoneEver).TryGetValue((int)kind, out count);
            return count;
        }

        /// <summary>The progress of every GiftTable row (RewardManager.AWARD_END for one taken), as the client's rewards read it.</summary>
        public void SendRewardTimes(GameSession s, PlayerState p)
        {
            List<int> ids = new List<int>(), times = new List<int>();
            lock (p)
            {
                NewRewardDay(p);
                foreach (Dictionary<string, string> gift in Tables.Rows("GiftTable"))
                {
                    int id = (int)Tables.Num(gift, "ID");
                    ids.Add(id);
                    times.Add(p.RewardsTaken.Contains(id) ? RewardManager.AWARD_END : Progress(p, gift));
                }
            }
            RewardTimesRequest reply = new RewardTimesRequest { doType = (byte)RewardTimesRequest.DoTypeValue.RewardTimesUp, rewardNum = ids.Count, rewardID = ids.ToArray(), doTimes = times.ToArray(), secretKey = s.Account.Key };
            Dictionary<byte, object> r = new Dictionary<byte, object>();
            reply.ToDictionary(ref r);
            s.SendEvent((byte)OperationCode.RewardDayTimes, r);
        }

        /// <summary>
        /// Takes the award of a GiftTable row (its GiftType, GiftID, GiftNum and the 2nd and 3rd of
        /// them): refused (the reply's error code) for a row not in the table, one taken, or one whose
        /// goal is not reached. The progress goes out before the reply, which names what came.
        /// </summary>
        [Op(OperationCode.RewardDayAgree)]
        void RewardDayAgree(GameSession s, Dictionary<byte, object> d)
        {
            PlayerState p = Player(s);
            if (p == null) return;
            RewardAgreeRequest req = new RewardAgreeRequest(d);
            RewardAgreeRequest reply = new RewardAgreeRequest(req.nRewardId, req.userName, s.Account.Key);
            Dictionary<string, string> gift = Tables.Row("GiftTable", "ID", req.nRewardId);
            Gains gains = new Gains();
            List<long[]> awards = new List<long[]>();
            lock (p)
            {
                NewRewardDay(p);
                if (gift == null) reply.errorCode = (int)ErrCodeEnum.AwardTableError;
                else if (p.RewardsTaken.Contains(req.nRewardId)) reply.errorCode = (int)ErrCodeEnum.AwardAlreadyGet;
                else if (Progress(p, gift) < Tables.Num(gift, "Rate")) reply.errorCode = (int)ErrCodeEnum.AwardTaskNotFinish;
                else
                {
                    p.RewardsTaken.Add(req.nRewardId);
                    foreach (string n in new[] { string.Empty, "2", "3" })
                    {
                        long id;
                        long.TryParse(Tables.Text(gift, "GiftID" + n), out id);
                        if (Tables.Num(gift, "GiftNum" + n) > 0) awards.Add(new[] { (long)Tables.Num(gift, "GiftType" + n), id, (long)Tables.Num(gift, "GiftNum" + n) });
                    }
                    foreach (long[] a in awards) Give(p, (AwardType)a[0], a[1], a[2], gains);
                }
            }
            reply.nTypeList = awards.ConvertAll(a => (int)a[0]).ToArray();
            reply.nIDList = awards.ConvertAll(a => a[1]).ToArray();
            reply.nValueList = awards.ConvertAll(a => (int)a[2]).ToArray();
            if (reply.errorCode == 0)
            {
                SendGains(s, p, gains);
                SendRewardTimes(s, p);
            }
            Dictionary<byte, object> r = new Dictionary<byte, object>();
            reply.ToDictionary(ref r);
            s.SendEvent((byte)OperationCode.RewardDayAgree, r);
        }

        /// <summary>
        /// A day of the 7-day (Reward 0) or the 30-day sign-in (Reward 1): the next day of the
        /// cycle (ContinueDay), once a day, gives the awards of its Reward7 or Reward30 row. A
        /// second sign the same day (HaveGetDayReward), a cycle done (AwardAlreadyGet) or another
        /// day (AwardTaskNotFinish) is refused, and the sign-in's state goes back.
        /// </summary>
        [Op(OperationCode.RewardNumInfo)]
        void RewardNumInfo(GameSession s, Dictionary<byte, object> d)
        {
            PlayerState p = Player(s);
            if (p == null) return;
            RewardNumInfoRequest req = new RewardNumInfoRequest(d);
            int kind = req.Reward == 1 ? 1 : 0;
            ErrCodeEnum refusal = ErrCodeEnum.NULL;
            Gains gains = new Gains();
            List<long[]> awards = new List<long[]>();
            lock (p)
            {
                List<Dictionary<string, string>> days = Tables.Rows(SignTables[kind]);
                if (p.SignedOn[kind] == Now.Date) refusal = ErrCodeEnum.HaveGetDayReward;
                else if (p.SignedDays[kind] >= days.Count) refusal = ErrCodeEnum.AwardAlreadyGet;
                else if (req.ContinueDay != p.SignedDays[kind] + 1) refusal = ErrCodeEnum.AwardTaskNotFinish;
                else
                {
                    Dictionary<string, string> day = days.Find(r => Tables.Num(r, "Day") == req.ContinueDay);
                    foreach (string n in kind == 0 ? new[] { string.Empty } : new[] { "1", "2", "3" })
                        if (Tables.Num(day, "GiftNum" + n) > 0) awards.Add(new[] { (long)Tables.Num(day, "GiftType" + n), (long)Tables.Num(day, "GiftID" + n), (long)Tables.Num(day, "GiftNum" + n) });
                    foreach (long[] a in awards) Give(p, (AwardType)a[0], a[1], a[2], gains);
                    p.SignedDays[kind]++;
                    p.SignedOn[kind] = Now.Date;
                }
            }
            if (refusal != ErrCodeEnum.NULL) SendError(s, refusal);
            SendGains(s, p, gains);
            SendSign(s, p, kind, awards);
        }

        /// <summary>
        /// The state of a sign-in as RewardByDayManager reads it: ContinueDay the days signed,
        /// Reward 0 once today's is taken (or the cycle is done), else 1; FlagReward 1 for the
        /// 7-day sign-in (its login flag), 0 for the 30-day one, RewFlag 1 when the 30 days are
        /// done; after a sign, StrReward the awards (RewardModel's fields, as UIHelper.GetRewardInfo reads them).
        /// </summary>
        void SendSign(GameSession s, PlayerState p, int kind, List<long[]> awards)
        {
            RewardNumInfoRequest info = new RewardNumInfoRequest();
            lock (p)
            {
                bool done = p.SignedDays[kind] >= Tables.Rows(SignTables[kind]).Count;
                info.UserName = p.Nick;
                info.ContinueDay = p.SignedDays[kind];
                info.Reward = p.SignedOn[kind] == Now.Date || done ? 0 : 1;
                info.FlagReward = kind == 0 ? 1 : 0;
                info.RewFlag = kind == 1 && done ? 1 : 0;
            }
            info.StrReward = string.Empty;
            info.secretKey = s.Account.Key;
            if (awards.Count > 0)
            {
                JsonData list = new JsonData();
                list.SetJsonType(JsonType.Array);
                foreach (long[] a in awards)
                {
                    JsonData item = new JsonData();
                    item["Id"] = (int)a[1]; item["LevelPer"] = 0; item["Type"] = (int)a[0]; item["Value"] = (int)a[2];
                    list.Add(item);
                }
                info.StrReward = list.ToJson();
            }
            Dictionary<byte, object> r = new Dictionary<byte, object>();
            info.ToDictionary(ref r);
            s.SendEvent((byte)OperationCode.RewardNumInfo, r);
        }

        /// <summary>What entering the game tells of the rewards: the two sign-ins, the tasks' progress, the rescues joined today and the school.</summary>
        void SendRewards(GameSession s, PlayerState p)
        {
            SendSign(s, p, 0, new List<long[]>());
            SendSign(s, p, 1, new List<long[]>());
            SendRewardTimes(s, p);
            SendGirl(s, p);
            SendSchool(s, p);
        }

        /// <summary>
        /// The day's welfare of the player's VIP level (the VIP row's VIPGiftID), once a day:
        /// refused below VIP 1 (GetWhenVIPLevel1) and once taken (AwardAlreadyGet), in the reply's
        /// error code. The VIP record (its welfare bit) and the bag go out before the reply.
        /// </summary>
        [Op(OperationCode.VIPGetWelfare)]
        void VipGetWelfare(GameSession s, Dictionary<byte, object> d)
        {
            PlayerState p = Player(s);
            if (p == null) return;
            VIPGiftBuyRequest req = new VIPGiftBuyRequest(d);
            ErrCodeEnum refusal = ErrCodeEnum.NULL;
            Gains gains = new Gains();
            lock (p)
            {
                NewRewardDay(p);
                if (VipLevel(p) < 1) refusal = ErrCodeEnum.GetWhenVIPLevel1;
                else if ((p.VipRecord >> WelfareBit & 1) != 0) refusal = ErrCodeEnum.AwardAlreadyGet;
                else
                {
                    p.VipRecord |= 1L << WelfareBit;
                    Give(p, AwardType.UsedProp, (long)Tables.Num(Tables.Row("VIP", "VIPLV", VipLevel(p)), "VIPGiftID"), 1, gains);
                }
            }
            AnswerGift(s, p, OperationCode.VIPGetWelfare, req, refusal, gains);
        }

        /// <summary>
        /// The first-recharge gift (FirstGiftManager.FIRST_GIFT_ID), once: refused while the player
        /// never recharged (HaveNoRecharge: the billing stand-in answers every payment unpaid) and
        /// once taken (AwardAlreadyGet).
        /// </summary>
        [Op(OperationCode.GetFirstGift)]
        void GetFirstGift(GameSession s, Dictionary<byte, object> d)
        {
            PlayerState p = Player(s);
            if (p == null) return;
            ErrCodeEnum refusal = ErrCodeEnum.NULL;
            Gains gains = new Gains();
            lock (p)
            {
                if (p.GoldAll <= 0) refusal = ErrCodeEnum.HaveNoRecharge;
                else if (p.FirstGiftTaken) refusal = ErrCodeEnum.AwardAlreadyGet;
                else
                {
                    p.FirstGiftTaken = true;
                    Give(p, AwardType.UsedProp, FirstGiftManager.FIRST_GIFT_ID, 1, gains);
                }
            }
            AnswerGift(s, p, OperationCode.GetFirstGift, new VIPGiftBuyRequest(d), refusal, gains);
        }

        void AnswerGift(GameSession s, PlayerState p, OperationCode code, VIPGiftBuyRequest req, ErrCodeEnum refusal, Gains gains)
        {
            if (refusal == ErrCodeEnum.NULL)
            {
                SendVip(s, p);
                SendGains(s, p, gains);
            }
            Dictionary<byte, object> r = new Dictionary<byte, object>();
            new VIPGiftBuyRequest(req.userName, req.resId, (int)refusal, s.Account.Key).ToDictionary(ref r);
            s.SendEvent((byte)code, r);
        }

        /// <summary>
        /// Rescues DiaoChan in the time slot of ActivitiesConfig 100 (OpenTime to EndTime, as
        /// hhmm) open now, once a slot a day: outside every slot (CurrentStateCant) or in one
        /// joined (AwardAlreadyGet) it is refused. No table names an award for it; the slots
        /// joined go back.
        /// </summary>
        [Op(OperationCode.SaveGirl)]
        void SaveGirl(GameSession s, Dictionary<byte, object> d)
        {
            PlayerState p = Player(s);
            if (p == null) return;
            Dictionary<string, string> config = Tables.Row("ActivitiesConfig", "ID", (int)EDayTimes.EDay_SaveGirl);
            string[] opens = Tables.Text(config, "OpenTime").Split(','), ends = Tables.Text(config, "EndTime").Split(',');
            int now = Now.Hour * 100 + Now.Minute, slot = -1;
            for (int i = 0; i < Math.Min(opens.Length, ends.Length); i++)
                if (int.Parse(opens[i]) <= now && now < int.Parse(ends[i])) slot = i;
            ErrCodeEnum refusal = ErrCodeEnum.NULL;
            lock (p)
            {
                NewRewardDay(p);
                if (slot < 0) refusal = ErrCodeEnum.CurrentStateCant;
                else if ((p.GirlJoined >> slot & 1) != 0) refusal = ErrCodeEnum.AwardAlreadyGet;
                else p.GirlJoined |= 1 << slot;
            }
            if (refusal != ErrCodeEnum.NULL) SendError(s, refusal);
            SendGirl(s, p);
        }

        /// <summary>The rescue slots joined today (key 0, one bit a slot, as ActivitiesManager.MJoinCount).</summary>
        void SendGirl(GameSession s, PlayerState p)
        {
            int joined;
            lock (p)
            {
                NewRewardDay(p);
                joined = p.GirlJoined;
            }
            s.SendEvent((byte)OperationCode.SaveGirl, new Dictionary<byte, object> { { 0, joined } });
        }
    }
}
