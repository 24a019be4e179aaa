// Server stand-in, the PVP: one ladder of every player who has made his role (a new one joins at
// the bottom, in the order of the accounts). The PVP list (CRequestPVP) gives the players nearest
// the player's rank; the ranking (LadderInfo) shows the ladder around him, a player's lineup and the
// day's lucky ranks, and sells its shop for the ladder's points; the grab (CPlunderPVP) lists the
// players who hold a treasure piece, and the pieces compose into their treasure (TreasureCombine).
// Fights are computed from both players' lineups (GameRules.Fight); a win over a better-ranked
// player takes his place on the ladder, and he takes the winner's.
using System;
using System.Collections.Generic;
using Assets.Script.Common;
using Assets.Script.Item;
using CardGame.Enums;
using LitJson;

namespace Server
{
    /// <summary>An opponent of a list the player was given: his slot kind, the fights lost to him, whether he was beaten.</summary>
    public class PvpFoe
    {
        public PlayerState Player;
        public short Slot;
        public byte Times;
        public bool Beaten;
    }

    public partial class PlayerState
    {
        /// <summary>The PVP list's points (its shop's) and the ladder's points (the ranking shop's).</summary>
        public int PvpPoint, CreditPoint;
        /// <summary>The day of the counts below: fights of the PVP list and of the ladder, ranking shop goods bought by GiftID.</summary>
        public DateTime PvpDay = DateTime.Today;
        public int PvpFights, LadderFights;
        public readonly Dictionary<int, int> LadderBought = new Dictionary<int, int>();
        /// <summary>The PVP list, and when it may be refreshed for nothing (ticks).</summary>
        public readonly List<PvpFoe> PvpFoes = new List<PvpFoe>();
        public long PvpCoolDown;
        /// <summary>The grabs left and since when the next one comes back; the piece sought and its holders found.</summary>
        public int GrabTimes = GameRules.GrabMax;
        public DateTime GrabSince = DateTime.UtcNow;
        public int GrabPiece;
        public readonly List<PvpFoe> GrabFoes = new List<PvpFoe>();
    }

    public partial class GameRules
    {
        /// <summary>Fights a day of the PVP list and of the ladder (CharacterInfo.BattleStoryOveCount, Ranking's 10 - mRankCount).</summary>
        const int PvpFightsMax = 10, LadderFightsMax = 10;
        const int PvpFoeCount = 4;
        /// <summary>The points a win over each slot kind of the PVP list gives, as UIPVPRoleInfo shows them.</summary>
        static readonly int[] SlotPoints = { 30, 20, 15, 10 };
        /// <summary>A refresh of the PVP list while an hour or more of its cool-down is left, and some opponent stands, costs the gold its screen asks (UIBattleStory); a refresh starts two hours of it.</summary>
        const int RefreshGold = 20;
        static readonly TimeSpan RefreshCoolDown = TimeSpan.FromHours(2);
        /// <summary>Grabs held at most, one coming back an hour, and the holders listed (CUITreasureGrab).</summary>
        public const int GrabMax = 15;
        const int GrabFoeCount = 5;
        /// <summary>The top ranks the ranking always shows and the ranks above and below the player's own; the ranks above his own a player may challenge.</summary>
        const int LadderTop = 3, LadderAbove = 17, LadderBelow = 2, LadderReach = 5;
        /// <summary>The gold a buy of ladder fights costs, as its dialog asks (UIRankroleInfo).</summary>
        const int LadderBuyGold = 50;
        const int LuckyRanks = 10, LuckyGold = 100;

        readonly List<PlayerState> m_Ladder = new List<PlayerState>();

        /// <summary>The ladder, best first; players who made their role since it was last asked for join at the bottom.</summary>
        public List<PlayerState> Ladder()
        {
            List<PlayerState> all = m_Players.All();
            all.Sort((a, b) => a.Account.UserId.CompareTo(b.Account.UserId));
            lock (m_Ladder)
            {
                foreach (PlayerState q in all) if (q.Nick.Length > 0 && !m_Ladder.Contains(q)) m_Ladder.Add(q);
                return new List<PlayerState>(m_Ladder);
            }
        }

        /// <summary>A win over a better-ranked player takes his place, and he takes the winner's.</summary>
        void LadderWin(PlayerState winner, PlayerState loser)
        {
            lock (m_Ladder)
            {
                int w = m_Ladder.IndexOf(winner), l = m_Ladder.IndexOf(loser);
                if (w < 0 || l < 0 || l > w) return;
                m_Ladder[w] = loser;
                m_Ladder[l] = winner;
            }
        }

        /// <summary>The credit points a ladder win over a rank gives: more for the better ranks.</summary>
        static int WinPoint(int rank)
        {
            return Math.Max(10, 100 / Math.Max(1, rank));
        }

        /// <summary>A new day clears the day's fights and the ranking shop's goods bought; a grab comes back each hour.</summary>
        static void PvpNewDay(PlayerState p)
        {
            if (p.PvpDay != DateTime.Today)
            {
                p.PvpDay = DateTime.Today;
                p.PvpFights = p.LadderFights = 0;
                p.LadderBought.Clear();
            }
            int back = (int)(DateTime.UtcNow - p.GrabSince).TotalHours;
            if (p.GrabTimes >= GrabMax) p.GrabSince = DateTime.UtcNow;
            else if (back > 0)
            {
                p.GrabTimes = Math.Min(GrabMax, p.GrabTimes + back);
                p.GrabSince = p.GrabSince.AddHours(back);
            }
        }

        /// <summary>What the profile carries of the PVP (UpdateCharacterInfo): the points, the day's fights, the grabs left.</summary>
        static void AddPvpProfile(PlayerState p, Dictionary<byte, object> r)
        {
            lock (p)
            {
                PvpNewDay(p);
                r[(byte)ParameterSubCode.PVPPoint] = p.PvpPoint;
                r[(byte)ParameterSubCode.BattleStoryCount] = p.PvpFights;
                r[(byte)ParameterSubCode.RankCount] = p.LadderFights;
                r[(byte)ParameterSubCode.CreditPoint] = p.CreditPoint;
                r[(byte)ParameterSubCode.TreasureGrabLeaveTimes] = p.GrabTimes;
            }
        }

        /// <summary>The ranking shop's goods bought today, "GiftID,count|...", for the day's role data.</summary>
        static string LadderRecord(PlayerState p)
        {
            PvpNewDay(p);
            List<string> record = new List<string>();
            foreach (KeyValuePair<int, int> bought in p.LadderBought) record.Add(bought.Key + "," + bought.Value);
            return string.Join("|", record);
        }

        /// <summary>The card ids of the player's lineup by slot, 0 for an empty slot.</summary>
        static int[] Troop(PlayerState p)
        {
            Fighter[] side = LineupFighters(p);
            return Array.ConvertAll(side, f => f == null ? 0 : f.CardId);
        }

        /// <summary>
        /// The PVP list: the players nearest the player's rank, best first, each of the slot kind
        /// his fighting power against the player's gives (half as much again or more: super strong,
        /// a tenth more: strong, four fifths: general, less: weak).
        /// </summary>
        List<PvpFoe> PickPvpFoes(PlayerState p)
        {
            List<PlayerState> ladder = Ladder();
            int mine = ladder.IndexOf(p);
            List<int> near = new List<int>();
            for (int i = 0; i < ladder.Count; i++) if (i != mine) near.Add(i);
            near.Sort((a, b) => Math.Abs(a - mine) != Math.Abs(b - mine) ? Math.Abs(a - mine).CompareTo(Math.Abs(b - mine)) : a.CompareTo(b));
            near = near.GetRange(0, Math.Min(PvpFoeCount, near.Count));
            near.Sort();
            int power = Math.Max(1, Fight(p));
            List<PvpFoe> foes = new List<PvpFoe>();
            foreach (int i in near)
            {
                int foe = Fight(ladder[i]) * 10;
                short slot = (short)(foe >= power * 15 ? global::SlotType.SlotType_SuperStrong : foe >= power * 11 ? global::SlotType.SlotType_Strong
                    : foe >= power * 8 ? global::SlotType.SlotType_General : global::SlotType.SlotType_Weak);
                foes.Add(new PvpFoe { Player = ladder[i], Slot = slot });
            }
            return foes;
        }

        /// <summary>A list of opponents as the client's PVPSystemReply reads it, each at his index in the list.</summary>
        static PVPSystemReply FoeList(List<PvpFoe> foes, long coolDown, int challenges)
        {
            int n = foes.Count;
            PVPSystemReply r = new PVPSystemReply
            {
                nChallengeCount = challenges, mCoolDown = coolDown, nIndex = new int[n], nRoleId = new long[n], sName = new string[n],
                nLevel = new int[n], nLeadCard = new int[n], nFightPower = new int[n], nSlotType = new short[n], nTroop = new int[n * 6],
                bCanChallenge = new bool[n], bFightTimes = new byte[n],
            };
            for (int i = 0; i < n; i++)
            {
                PlayerState q = foes[i].Player;
                r.nIndex[i] = i;
                r.nRoleId[i] = q.Account.UserId;
                r.sName[i] = q.Nick;
                r.nLevel[i] = q.Level;
                r.nLeadCard[i] = HeadCard(q);
                r.nFightPower[i] = Fight(q);
                r.nSlotType[i] = foes[i].Slot;
                r.bCanChallenge[i] = !foes[i].Beaten;
                r.bFightTimes[i] = foes[i].Times;
                Array.Copy(Troop(q), 0, r.nTroop, i * 6, 6);
            }
            return r;
        }

        /// <summary>The fights a slot kind of the PVP list allows before it is beaten: two for a super strong one, one for the others (UIBattleStory).</summary>
        static int FightsAllowed(short slot)
        {
            return slot == (short)global::SlotType.SlotType_SuperStrong ? 2 : 1;
        }

        /// <summary>The player's fight against another's lineup, for the reply the client plays (TaskBattleRequest).</summary>
        TaskBattleRequest PlayerFight(PlayerState p, PlayerState foe, BattleReason reason)
        {
            TaskBattleRequest reply = new TaskBattleRequest { fightType = (byte)reason, levelupResult = null };
            reply.result = Fight(LineupFighters(p), LineupFighters(foe));
            reply.rewardResult = new FightRewardResult { rwRole = new int[0], rwEquip = new int[0], strReward = string.Empty, strTreasureBefall = string.Empty, strFirstKillWithThreeStar = string.Empty };
            return reply;
        }

        static bool Won(TaskBattleRequest reply)
        {
            return reply.result.result == FightResult.eRedWin;
        }

        /// <summary>Sends a fight's reply with both players' names, levels, powers and ranks after it.</summary>
        void SendBattle(GameSession s, OperationCode code, TaskBattleRequest reply, PlayerState p, PlayerState foe)
        {
            List<PlayerState> ladder = Ladder();
            reply.redID = p.Account.UserId;
            reply.redPlayerName = p.Nick;
            reply.redPlayerLevel = (short)p.Level;
            reply.redTotalFightingAbility = Fight(p);
            reply.redRankAfterBattle = ladder.IndexOf(p) + 1;
            reply.blueID = foe.Account.UserId;
            reply.bluePlayerName = foe.Nick;
            reply.bluePlayerLevel = (short)foe.Level;
            reply.blueTotalFightingAbility = Fight(foe);
            reply.blueRankAfterBattle = ladder.IndexOf(foe) + 1;
            Dictionary<byte, object> r = new Dictionary<byte, object>();
            reply.ToDictionary(ref r);
            s.SendEvent((byte)code, r);
        }

        /// <summary>A fight refused: the reply carries only its error, which the client's battle answer shows.</summary>
        static void RefuseBattle(GameSession s, OperationCode code, ErrCodeEnum refusal)
        {
            s.SendEvent((byte)code, new Dictionary<byte, object> { { 0, (int)refusal } });
        }

        /// <summary>The PVP list (made when the player has none), its refresh, a fight of it and a buy of its shop.</summary>
        [Op(OperationCode.CRequestPVP)]
        void RequestPvp(GameSession s, Dictionary<byte, object> d)
        {
            PlayerState p = Player(s);
            if (p == null) return;
            PVPRequest req = new PVPRequest(d);
            switch (req.requestType)
            {
                case PVPRequest.RequestType.GetList:
                    bool none;
                    lock (p) none = p.PvpFoes.Count == 0;
                    if (none)
                    {
                        List<PvpFoe> foes = PickPvpFoes(p);
                        lock (p) p.PvpFoes.AddRange(foes);
                    }
                    SendPvpList(s, p);
                    break;
                case PVPRequest.RequestType.Refresh:
                    RefreshPvp(s, p);
                    break;
                case PVPRequest.RequestType.Fight:
                    PvpFight(s, p, req.nIntValue);
                    break;
                case PVPRequest.RequestType.Buy:
                    PvpBuy(s, p, req.nIntValue, Math.Max(1, req.nIntCount));
                    break;
            }
        }

        void SendPvpList(GameSession s, PlayerState p)
        {
            PVPSystemReply reply;
            lock (p)
            {
                PvpNewDay(p);
                reply = FoeList(p.PvpFoes, p.PvpCoolDown, PvpFightsMax - p.PvpFights);
            }
            reply.secretKey = s.Account.Key;
            Dictionary<byte, object> r = new Dictionary<byte, object>();
            reply.ToDictionary(ref r);
            s.SendEvent((byte)OperationCode.SPVPReply, r);
        }

        /// <summary>A new PVP list; while an hour or more of the cool-down is left and some opponent stands it costs RefreshGold (HaveNoEnoughYuanBao).</summary>
        void RefreshPvp(GameSession s, PlayerState p)
        {
            List<PvpFoe> foes = PickPvpFoes(p);
            lock (p)
            {
                bool paid = p.PvpCoolDown - DateTime.Now.Ticks >= TimeSpan.TicksPerHour && p.PvpFoes.Exists(f => !f.Beaten);
                if (paid && p.Gold < RefreshGold)
                {
                    SendError(s, ErrCodeEnum.HaveNoEnoughYuanBao);
                    return;
                }
                if (paid) p.Gold -= RefreshGold;
                p.PvpCoolDown = DateTime.Now.Add(RefreshCoolDown).Ticks;
                p.PvpFoes.Clear();
                p.PvpFoes.AddRange(foes);
            }
            SendPvpList(s, p);
            SendProfile(s, p);
        }

        /// <summary>
        /// A fight against the opponent at that index of the PVP list: refused (HaveNotChallengeTimes)
        /// with none of the day's fights left, or against one beaten or fought as often as his slot
        /// allows. A win beats him and gives his slot's points; a loss counts a fight against him.
        /// </summary>
        void PvpFight(GameSession s, PlayerState p, int index)
        {
            PvpFoe foe;
            lock (p)
            {
                PvpNewDay(p);
                foe = index >= 0 && index < p.PvpFoes.Count ? p.PvpFoes[index] : null;
                if (p.PvpFights >= PvpFightsMax || foe == null || foe.Beaten || foe.Times >= FightsAllowed(foe.Slot)) foe = null;
                else p.PvpFights++;
            }
            if (foe == null)
            {
                RefuseBattle(s, OperationCode.CRequestPVP, ErrCodeEnum.HaveNotChallengeTimes);
                return;
            }
            TaskBattleRequest reply = PlayerFight(p, foe.Player, BattleReason.Battle_ForPVP);
            lock (p)
            {
                if (Won(reply))
                {
                    foe.Beaten = true;
                    reply.rewardResult.rwPVPPoint = SlotPoints[foe.Slot];
                    p.PvpPoint += SlotPoints[foe.Slot];
                }
                else foe.Times++;
            }
            if (Won(reply)) LadderWin(p, foe.Player);
            SendBattle(s, OperationCode.CRequestPVP, reply, p, foe.Player);
            SendPvpList(s, p);
            SendProfile(s, p);
        }

        /// <summary>Buys count of a battle story shop row (BattleShop ID): TradeNum each of its goods for Pay points each, from its BuyLV level (PVPExchangeLev, PVPPointLow).</summary>
        void PvpBuy(GameSession s, PlayerState p, int goodsId, int count)
        {
            Dictionary<string, string> row = Tables.Row("BattleShop", "ID", goodsId);
            Gains gains = new Gains { Profile = true };
            ErrCodeEnum refusal = ErrCodeEnum.NULL;
            lock (p)
            {
                if (row == null || p.Level < Int(row, "BuyLV")) refusal = ErrCodeEnum.PVPExchangeLev;
                else if (p.PvpPoint < Int(row, "Pay") * count) refusal = ErrCodeEnum.PVPPointLow;
                else
                {
                    p.PvpPoint -= Int(row, "Pay") * count;
                    int id = Int(row, "TradeID");
                    Give(p, UIHelper.GetAwardTypeByID(id), id, Int(row, "TradeNum") * count, gains);
                }
            }
            if (refusal != ErrCodeEnum.NULL) SendError(s, refusal);
            else SendGains(s, p, gains);
        }

        /// <summary>The ladder's operations, by the request's type: the ranking, a fight, a ranking shop buy, a buy of fights, a player's lineup, the lucky ranks.</summary>
        [Op(OperationCode.LadderInfo)]
        void LadderInfo(GameSession s, Dictionary<byte, object> d)
        {
            PlayerState p = Player(s);
            if (p == null) return;
            LadderRequest req = new LadderRequest(d);
            switch (req.nLadderRequestType)
            {
                case (byte)LadderRequest.InstanceIDEnum.Ladder: SendLadderList(s, p); break;
                case 2: LadderFight(s, p, req.nFightRID); break;
                case 3: LadderBuy(s, p, req.nRank, Math.Max(1, req.nGoodsCost)); break;
                case 4: LadderBuyFights(s, p, req.nGoodsCost); break;
                case (byte)LadderRequest.LadderOperateType.CHECK_BATTLE_INFO: SendLadderLineup(s, req.nFightRID); break;
                case 8: SendLuckyRanks(s); break;
            }
        }

        /// <summary>
        /// The ranking (LadderList): the top ranks and the ranks around the player's own, each
        /// player with his level, power, lineup, ladder points and the points a win over him gives;
        /// the ranks just above the player's own may be challenged (FightMark 1).
        /// </summary>
        void SendLadderList(GameSession s, PlayerState p)
        {
            List<PlayerState> ladder = Ladder();
            int mine = ladder.IndexOf(p);
            List<int> rows = new List<int>();
            for (int i = 0; i < ladder.Count; i++)
                if (i < LadderTop || (i >= mine - LadderAbove && i <= mine + LadderBelow)) rows.Add(i);
            int n = rows.Count;
            LadderListRequest r = new LadderListRequest
            {
                nRoleid = new long[n], sUsername = new string[n], nLevel = new int[n], nLeader = new int[n], nFightPower = new int[n],
                nSlotType = new int[n], bFightMark = new byte[n], nRank = new int[n], nRankPoint = new int[n], nWinPoint = new int[n],
                bEnemyMark = new byte[n], nTroop = new int[n * 6], nLadderPoint = new int[n], secretKey = s.Account.Key,
            };
            for (int k = 0; k < n; k++)
            {
                PlayerState q = ladder[rows[k]];
                r.nRoleid[k] = q.Account.UserId;
                r.sUsername[k] = q.Nick;
                r.nLevel[k] = q.Level;
                r.nLeader[k] = HeadCard(q);
                r.nFightPower[k] = Fight(q);
                r.bFightMark[k] = (byte)(rows[k] < mine && rows[k] >= mine - LadderReach ? 1 : 0);
                r.nRank[k] = rows[k] + 1;
                r.nRankPoint[k] = r.nLadderPoint[k] = q.CreditPoint;
                r.nWinPoint[k] = WinPoint(rows[k] + 1);
                Array.Copy(Troop(q), 0, r.nTroop, k * 6, 6);
            }
            Dictionary<byte, object> d = new Dictionary<byte, object>();
            r.ToDictionary(ref d);
            s.SendEvent((byte)OperationCode.LadderList, d);
        }

        /// <summary>A ladder fight against a player (by role id): refused with the day's fights used up (LadderChallengeTimesLow); a win gives the points of his rank and takes it.</summary>
        void LadderFight(GameSession s, PlayerState p, long foeId)
        {
            PlayerState foe = Role(foeId);
            ErrCodeEnum refusal = ErrCodeEnum.NULL;
            lock (p)
            {
                PvpNewDay(p);
                if (p.LadderFights >= LadderFightsMax) refusal = ErrCodeEnum.LadderChallengeTimesLow;
                else if (foe == null || foe == p) refusal = ErrCodeEnum.NoPlayerInRank;
                else p.LadderFights++;
            }
            if (refusal != ErrCodeEnum.NULL)
            {
                RefuseBattle(s, OperationCode.LadderInfo, refusal);
                return;
            }
            int points = WinPoint(Ladder().IndexOf(foe) + 1);
            TaskBattleRequest reply = PlayerFight(p, foe, BattleReason.Battle_ForLadder);
            if (Won(reply))
            {
                lock (p) p.CreditPoint += points;
                reply.rewardResult.rwWinLadderPoint = points;
                LadderWin(p, foe);
            }
            SendBattle(s, OperationCode.LadderInfo, reply, p, foe);
            SendProfile(s, p);
        }

        /// <summary>Buys a ranking shop row (CreditShop, by GiftID) that many times: GiftNum of its gift each time for Need points, at most PayNum times a day (RankShopBuyTimesNot, RankPointNotEnoug).</summary>
        void LadderBuy(GameSession s, PlayerState p, int giftId, int times)
        {
            Dictionary<string, string> row = Tables.Rows("CreditShop").Find(g => Int(g, "GiftID") == giftId);
            Gains gains = new Gains { Profile = true };
            ErrCodeEnum refusal = ErrCodeEnum.NULL;
            lock (p)
            {
                PvpNewDay(p);
                int bought;
                p.LadderBought.TryGetValue(giftId, out bought);
                if (row == null || bought + times > Int(row, "PayNum")) refusal = ErrCodeEnum.RankShopBuyTimesNot;
                else if (p.CreditPoint < Int(row, "Need") * times) refusal = ErrCodeEnum.RankPointNotEnoug;
                else
                {
                    p.CreditPoint -= Int(row, "Need") * times;
                    p.LadderBought[giftId] = bought + times;
                    Give(p, UIHelper.GetAwardTypeByID(giftId), giftId, Int(row, "GiftNum") * times, gains);
                }
            }
            if (refusal != ErrCodeEnum.NULL)
            {
                SendError(s, refusal);
                return;
            }
            SendDay(s, p);
            SendGains(s, p, gains);
        }

        /// <summary>Gives back that many of the day's ladder fights (BuyRankCount's request names five) for LadderBuyGold (HaveNoEnoughYuanBao).</summary>
        void LadderBuyFights(GameSession s, PlayerState p, int fights)
        {
            lock (p)
            {
                if (p.Gold < LadderBuyGold)
                {
                    SendError(s, ErrCodeEnum.HaveNoEnoughYuanBao);
                    return;
                }
                p.Gold -= LadderBuyGold;
                p.LadderFights = Math.Max(0, p.LadderFights - fights);
            }
            SendProfile(s, p);
        }

        /// <summary>A player's lineup (LadderCardList), card by card in slot order, with the values the card table gives each at its level.</summary>
        void SendLadderLineup(GameSession s, long roleId)
        {
            PlayerState q = Role(roleId);
            if (q == null)
            {
                SendError(s, ErrCodeEnum.NoPlayerInRank);
                return;
            }
            List<OwnedCard> cards = new List<OwnedCard>();
            lock (q)
                foreach (long rid in q.Lineup)
                {
                    OwnedCard c = rid == 0 ? null : q.Cards.Find(x => x.Rid == rid);
                    if (c != null) cards.Add(c);
                }
            int n = cards.Count;
            LadderCardListResponseInfo r = new LadderCardListResponseInfo(q.Account.UserId, q.Nick, s.Account.Key)
            {
                nLeadCard = HeadCard(q), nRank = Ladder().IndexOf(q) + 1, nFightPower = Fight(q),
                nRoleImageID = new int[n], nRoleTroopHeadID = new int[n], nLevel = new int[n], nHp = new int[n], nSp = new int[n], nName = new string[n],
                nStar = new int[n], nMaxStarAndQuality = new int[n], nVocation = new int[n], nCountryCode = new int[n], nCardFightPower = new int[n],
                nChiefSkill = new int[n], nPartner = new int[n],
            };
            for (int i = 0; i < n; i++)
            {
                Dictionary<string, string> row = Tables.Row("NewCardInfo", "cardid", cards[i].CardId);
                Fighter f = Fighter.Of(cards[i].CardId, cards[i].Level);
                r.nTroopCurrentLeadership += Int(row, "leadership");
                r.nRoleImageID[i] = Int(row, "imageID");
                r.nRoleTroopHeadID[i] = Int(row, "headID");
                r.nLevel[i] = cards[i].Level;
                r.nHp[i] = f.MaxHp;
                r.nSp[i] = f.Speed;
                r.nName[i] = Tables.Text(row, "cardname");
                r.nStar[i] = cards[i].CardId % 10;
                // The grades C, B, A and S (reliveMax 0, 3, 6, 9) as the dialog numbers them, 1 to 4.
                r.nMaxStarAndQuality[i] = Int(row, "reliveMax") / 3 + 1;
                r.nVocation[i] = Int(row, "profession");
                r.nCountryCode[i] = Int(row, "nation");
                r.nCardFightPower[i] = f.Attack;
                r.nChiefSkill[i] = cards[i].ChiefSkill != 0 ? cards[i].ChiefSkill : Int(row, "firstSkillID");
            }
            Dictionary<byte, object> d = new Dictionary<byte, object>();
            r.ToDictionary(ref d);
            s.SendEvent((byte)OperationCode.LadderCardList, d);
        }

        /// <summary>The day's ten lucky ranks and yesterday's (LadderLuckyRank), drawn by the day among the ladder's ranks, each with its gold and who holds it (the stand-in keeps no record of yesterday's ladder, so its ranks name their holders now).</summary>
        void SendLuckyRanks(GameSession s)
        {
            List<PlayerState> ladder = Ladder();
            LadderLuckyRankRequest r = new LadderLuckyRankRequest { secretKey = s.Account.Key };
            for (int day = 0; day < 2; day++)
            {
                DateTime date = DateTime.Today.AddDays(-day);
                Random draw = new Random(date.Year * 1000 + date.DayOfYear);
                List<int> ranks = new List<int>();
                while (ranks.Count < LuckyRanks)
                {
                    int rank = draw.Next(1, Math.Max(LuckyRanks, ladder.Count) + 1);
                    if (!ranks.Contains(rank)) ranks.Add(rank);
                }
                ranks.Sort();
                long[] gold = new long[LuckyRanks];
                string[] names = new string[LuckyRanks];
                for (int i = 0; i < LuckyRanks; i++)
                {
                    gold[i] = LuckyGold;
                    names[i] = ranks[i] <= ladder.Count ? ladder[ranks[i] - 1].Nick : string.Empty;
                }
                if (day == 0) { r.nRankToday = ranks.ToArray(); r.nRewardToday = gold; r.nUserNameToday = names; }
                else { r.nRankYesterday = ranks.ToArray(); r.nRewardYesterday = gold; r.nUserNameYesterday = names; }
            }
            Dictionary<byte, object> d = new Dictionary<byte, object>();
            r.ToDictionary(ref d);
            s.SendEvent((byte)OperationCode.LadderLuckyRank, d);
        }

        /// <summary>The grab: the players who hold a treasure piece (its search and refresh), and a grab fight against one of them.</summary>
        [Op(OperationCode.CPlunderPVP)]
        void PlunderPvp(GameSession s, Dictionary<byte, object> d)
        {
            PlayerState p = Player(s);
            if (p == null) return;
            PVPRequest req = new PVPRequest(d);
            if (req.requestType == PVPRequest.RequestType.TreasureQDebris || req.requestType == PVPRequest.RequestType.GRAB_PLAYER_REFRESH)
                SendHolders(s, p, req.nIntValue);
            else if (req.requestType == PVPRequest.RequestType.TR_RUN_ROBBERY)
                Grab(s, p, req.nIntValue);
        }

        /// <summary>The holders of the piece (SPlunderPVPReply), up to GrabFoeCount of the ladder's best, each of the odds his power against the player's gives (less than four fifths: high, up to a fifth more: normal, more: low).</summary>
        void SendHolders(GameSession s, PlayerState p, int piece)
        {
            int power = Math.Max(1, Fight(p));
            List<PvpFoe> holders = new List<PvpFoe>();
            foreach (PlayerState q in Ladder())
            {
                int held;
                lock (q) held = ItemCount(q, piece);
                if (q == p || held <= 0 || holders.Count >= GrabFoeCount) continue;
                int foe = Fight(q) * 10;
                holders.Add(new PvpFoe { Player = q, Slot = (short)(foe < power * 8 ? CardGame.Enums.SlotType.HighOdds : foe <= power * 12 ? CardGame.Enums.SlotType.NormalOdds : CardGame.Enums.SlotType.LowOdds) });
            }
            PVPSystemReply reply;
            lock (p)
            {
                PvpNewDay(p);
                p.GrabPiece = piece;
                p.GrabFoes.Clear();
                p.GrabFoes.AddRange(holders);
                reply = FoeList(holders, 0, p.GrabTimes);
            }
            reply.secretKey = s.Account.Key;
            Dictionary<byte, object> r = new Dictionary<byte, object>();
            reply.ToDictionary(ref r);
            s.SendEvent((byte)OperationCode.SPlunderPVPReply, r);
        }

        /// <summary>
        /// A grab fight against the holder at that index (TreasureGrabTimesNoHave with no grab
        /// left): a win takes one of his pieces (result 2), or nothing when he holds none by then
        /// (1); a loss takes nothing (0). The result (SPlunderPVPResult) goes before the fight.
        /// </summary>
        void Grab(GameSession s, PlayerState p, int index)
        {
            PvpFoe foe;
            int piece;
            ErrCodeEnum refusal = ErrCodeEnum.NULL;
            lock (p)
            {
                PvpNewDay(p);
                foe = index >= 0 && index < p.GrabFoes.Count ? p.GrabFoes[index] : null;
                piece = p.GrabPiece;
                if (p.GrabTimes <= 0) refusal = ErrCodeEnum.TreasureGrabTimesNoHave;
                else if (foe == null) refusal = ErrCodeEnum.NoPlayerInRank;
                else p.GrabTimes--;
            }
            if (refusal != ErrCodeEnum.NULL)
            {
                RefuseBattle(s, OperationCode.CPlunderPVP, refusal);
                return;
            }
            TaskBattleRequest reply = PlayerFight(p, foe.Player, BattleReason.Battle_ForPLunder);
            PlunderPVPResult result = new PlunderPVPResult(0, string.Empty, s.Account.Key);
            Gains gains = new Gains { Profile = true };
            if (Won(reply))
            {
                bool taken;
                lock (foe.Player)
                {
                    taken = ItemCount(foe.Player, piece) > 0;
                    if (taken) foe.Player.Items[piece]--;
                }
                result.resultInt = taken ? 2 : 1;
                if (taken)
                {
                    Give(p, AwardType.RwType_TreasurePiece, piece, 1, gains);
                    JsonData award = new JsonData();
                    award["Id"] = piece; award["LevelPer"] = 0; award["Type"] = (int)AwardType.RwType_TreasurePiece; award["Value"] = 1;
                    JsonData list = new JsonData();
                    list.Add(award);
                    result.rewardStr = list.ToJson();
                    foreach (GameSession o in Online(foe.Player)) SendItems(o, foe.Player, new[] { piece });
                }
            }
            Dictionary<byte, object> r = new Dictionary<byte, object>();
            result.ToDictionary(ref r);
            s.SendEvent((byte)OperationCode.SPlunderPVPResult, r);
            SendBattle(s, OperationCode.CPlunderPVP, reply, p, foe.Player);
            SendGains(s, p, gains);
        }

        /// <summary>A treasure (cardID) composed from one of each of its pieces (LikeItem rows of ItemType_TreasurePiece whose Man it is, NeedNum of each); PieceNotEnough when one lacks.</summary>
        [Op(OperationCode.TreasureCombine)]
        void TreasureCombine(GameSession s, Dictionary<byte, object> d)
        {
            PlayerState p = Player(s);
            if (p == null) return;
            CombinePiecesCardRequestInfo req = new CombinePiecesCardRequestInfo(d);
            CombinePiecesCardRequestInfo reply = new CombinePiecesCardRequestInfo(req.cardID, req.userName, s.Account.Key);
            List<Dictionary<string, string>> pieces = Tables.Rows("LikeItem").FindAll(row => Int(row, "Type") == (int)ItemType.ItemType_TreasurePiece && Int(row, "Man") == req.cardID);
            Gains gains = new Gains();
            lock (p)
            {
                if (pieces.Count == 0 || pieces.Exists(row => ItemCount(p, Int(row, "ID")) < Math.Max(1, Int(row, "NeedNum")))) reply.errorCode = (int)ErrCodeEnum.PieceNotEnough;
                else
                {
                    foreach (Dictionary<string, string> row in pieces)
                    {
                        p.Items[Int(row, "ID")] -= Math.Max(1, Int(row, "NeedNum"));
                        gains.Items.Add(Int(row, "ID"));
                    }
                    Give(p, AwardType.Equip, req.cardID, 1, gains);
                }
            }
            SendGains(s, p, gains);
            Dictionary<byte, object> r = new Dictionary<byte, object>();
            reply.ToDictionary(ref r);
            s.SendEvent((byte)OperationCode.TreasureCombine, r);
        }
    }
}
