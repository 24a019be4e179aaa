// Server stand-in, the boss invasion: a boss (a row of Data/103BossInfo: its card, level and hp, with
// the kind of Data/BossInvadeInitInfo of the same id: energy a time, points, soul and top hp) comes
// to a player who uses a boss order; he and, once he shares it, his friends attack it with their
// lineups (GameRules.Fight, the boss standing in each formation) until it falls or its time runs
// out. Each attack costs energy (Hp) and gives its points: boss points (the rank and the point
// awards of Data/BossInvadeAward) and as many boss tokens (the hero shop, Data/BossChangeShop).
// Every request of the invasion comes as GhostRequest; its lists go out as the pushes the client
// reads (SBossList, SBossRank, SBossReward, ...), an attack's fight as GhostRequest's own answer.
using System;
using System.Collections.Generic;
using Assets.Script.Common;
using CardGame.Enums;
using SanGuo.Common;

namespace Server
{
    /// <summary>An invading boss: who it came to, what it is, its hp and time, and who hit it how hard.</summary>
    public class Boss
    {
        public string Id;
        public PlayerState Owner;
        public int CardId, InitId, Level, Hp, MaxHp;
        public DateTime Escapes;
        public bool Shared;
        /// <summary>Damage and attacks by role id.</summary>
        public readonly Dictionary<long, int> Damage = new Dictionary<long, int>(), Attacks = new Dictionary<long, int>();
    }

    public partial class PlayerState
    {
        /// <summary>Boss points, for the rank and the point awards; boss tokens, spent in the hero shop; boss soul.</summary>
        public long BossPoint;
        public int BossPai, BossSoul;
        /// <summary>The point awards (BossInvadeAward ids) taken.</summary>
        public readonly HashSet<int> BossAwards = new HashSet<int>();
    }

    public partial class GameRules
    {
        /// <summary>How long a boss stays before it escapes.</summary>
        public int BossSeconds = 2 * 3600;

        readonly Dictionary<string, Boss> m_Bosses = new Dictionary<string, Boss>();
        readonly List<PlayerState> m_BossPlayers = new List<PlayerState>();
        long m_NextBoss = 1;

        /// <summary>Calls the boss of a 103BossInfo row to the player.</summary>
        public Boss CallBoss(PlayerState p, int row)
        {
            Dictionary<string, string> boss = Tables.Row("103BossInfo", "ID", row);
            Dictionary<string, string> kind = Tables.Row("BossInvadeInitInfo", "id", row);
            lock (m_Bosses)
            {
                Boss b = new Boss { Id = (m_NextBoss++).ToString(), Owner = p, CardId = Int(boss, "CardID"), InitId = row, Level = Int(boss, "Level"), Hp = Int(boss, "Hp"), MaxHp = Int(kind, "maxHp") };
                b.Escapes = DateTime.UtcNow.AddSeconds(BossSeconds);
                m_Bosses[b.Id] = b;
                return b;
            }
        }

        /// <summary>
        /// A boss order: one is used up and the boss of a 103BossInfo row drawn at random comes; the
        /// player hears of the boss (SSendBossInfo) before the answer, whose first id is the boss's.
        /// </summary>
        void UseBossOrder(GameSession s, PlayerState p, UsePropRequestInfo req)
        {
            Boss b;
            lock (p)
            {
                if (ItemCount(p, req.UsePropID) < 1)
                {
                    SendError(s, ErrCodeEnum.ItemNoFull);
                    return;
                }
                p.Items[req.UsePropID]--;
            }
            List<Dictionary<string, string>> rows = Tables.Rows("103BossInfo");
            int row;
            lock (m_Random) row = Int(rows[m_Random.Next(rows.Count)], "ID");
            b = CallBoss(p, row);
            SendItems(s, p, new[] { req.UsePropID });
            SendBosses(s, p, OperationCode.SSendBossInfo, new List<Boss> { b }, VisibleBosses(p).Count);
            UsePropRequestInfo reply = new UsePropRequestInfo(req.UsePropID, req.userName, s.Account.Key) { GetType = new[] { 0 }, GetID = new[] { long.Parse(b.Id) }, GetNum = new[] { 1 } };
            Dictionary<byte, object> r = new Dictionary<byte, object>();
            reply.ToDictionary(ref r);
            s.SendEvent((byte)OperationCode.UsePropInfo, r);
        }

        /// <summary>The bosses the player sees: his own and those his friends shared, that have not escaped (escaped ones go).</summary>
        List<Boss> VisibleBosses(PlayerState p)
        {
            List<long> friends;
            lock (p) friends = new List<long>(p.Friends);
            lock (m_Bosses)
            {
                List<Boss> seen = new List<Boss>();
                foreach (Boss b in new List<Boss>(m_Bosses.Values))
                {
                    if (b.Escapes <= DateTime.UtcNow) m_Bosses.Remove(b.Id);
                    else if (b.Owner == p || (b.Shared && friends.Contains(b.Owner.Account.UserId))) seen.Add(b);
                }
                seen.Sort((a, c) => long.Parse(a.Id).CompareTo(long.Parse(c.Id)));
                return seen;
            }
        }

        /// <summary>Bosses as the player sees them (GhostBossReply), sent as code: his attacks on each, their time left, count bosses in all.</summary>
        void SendBosses(GameSession s, PlayerState p, OperationCode code, List<Boss> bosses, int count, int page = 1)
        {
            int n = bosses.Count;
            GhostBossReply reply = new GhostBossReply
            {
                nPage = page, nCount = count, sBossId = new string[n], nRoleId = new long[n], nExcelId = new int[n], nBossId = new int[n], nLevel = new short[n],
                nCreateTime = new long[n], nHp = new int[n], nAttackCount = new int[n], nKillRole = new long[n], bShared = new bool[n], pointNum = new int[n], secretKey = s.Account.Key,
            };
            lock (m_Bosses)
            {
                for (int i = 0; i < n; i++)
                {
                    Boss b = bosses[i];
                    int attacks;
                    b.Attacks.TryGetValue(p.Account.UserId, out attacks);
                    reply.sBossId[i] = b.Id;
                    reply.nRoleId[i] = b.Owner.Account.UserId;
                    reply.nExcelId[i] = b.CardId;
                    reply.nBossId[i] = b.InitId;
                    reply.nLevel[i] = (short)b.Level;
                    reply.nCreateTime[i] = Math.Max(0, (long)(b.Escapes - DateTime.UtcNow).TotalSeconds);
                    reply.nHp[i] = b.Hp;
                    reply.nAttackCount[i] = attacks;
                    reply.bShared[i] = b.Shared;
                }
            }
            Dictionary<byte, object> r = new Dictionary<byte, object>();
            reply.ToDictionary(ref r);
            s.SendEvent((byte)code, r);
        }

        /// <summary>The players with boss points, most first.</summary>
        List<PlayerState> BossRank()
        {
            lock (m_BossPlayers)
            {
                List<PlayerState> rank = new List<PlayerState>(m_BossPlayers);
                rank.Sort((a, b) => b.BossPoint.CompareTo(a.BossPoint));
                return rank;
            }
        }

        /// <summary>The player's boss points and place in the rank (0 without points).</summary>
        void SendBossPoints(GameSession s, PlayerState p)
        {
            Dictionary<byte, object> r = new Dictionary<byte, object>();
            new GhostSysSend { nBossPoint = p.BossPoint, nRank = (short)(BossRank().IndexOf(p) + 1), secretKey = s.Account.Key }.ToDictionary(ref r);
            s.SendEvent((byte)OperationCode.SSendGhost, r);
        }

        /// <summary>On entering: the player's points and rank and the first page of his bosses.</summary>
        public void SendBossInvade(GameSession s, PlayerState p)
        {
            SendBossPoints(s, p);
            SendBossPage(s, p, 1);
        }

        void SendBossPage(GameSession s, PlayerState p, int page)
        {
            List<Boss> seen = VisibleBosses(p);
            int per = GameCommonData.ITEMCOUNT_PERPAGE, first = Math.Max(0, (page - 1) * per);
            SendBosses(s, p, OperationCode.SBossList, seen.GetRange(Math.Min(first, seen.Count), Math.Max(0, Math.Min(per, seen.Count - first))), seen.Count, page);
        }

        /// <summary>The invasion's requests, by their type.</summary>
        [Op(OperationCode.GhostRequest)]
        void Ghost(GameSession s, Dictionary<byte, object> d)
        {
            PlayerState p = Player(s);
            if (p == null) return;
            GhostRequest req = new GhostRequest(d);
            switch (req.requestType)
            {
                case GhostRequest.RequestType.RequestType_BossList: SendBossPage(s, p, req.nPage); break;
                case GhostRequest.RequestType.RequestType_Rank: SendRankPage(s, p, req.nPage); break;
                case GhostRequest.RequestType.RequestType_Reward: SendBossAwards(s, p, req.nPage); break;
                case GhostRequest.RequestType.RequestType_ReceiveReward: TakeBossAward(s, p, req.nPage); break;
                case GhostRequest.RequestType.RequestType_FriendAttack: SendAttackers(s, p, req.sBossId); break;
                case GhostRequest.RequestType.RequestType_FriendInfo: SendRoleLineup(s, req.nPage); break;
                case GhostRequest.RequestType.RequestType_ShareBoss: ShareBoss(p, req.sBossId); break;
                case GhostRequest.RequestType.RequestType_AttackBoss: AttackBoss(s, p, req.sBossId, req.nPage == (int)SweepType.DuobleCom); break;
            }
        }

        void SendRankPage(GameSession s, PlayerState p, int page)
        {
            List<PlayerState> rank = BossRank();
            int per = GameCommonData.ITEMCOUNT_PERPAGE, first = Math.Max(0, (page - 1) * per);
            List<PlayerState> part = rank.GetRange(Math.Min(first, rank.Count), Math.Max(0, Math.Min(per, rank.Count - first)));
            GhostRankReply reply = new GhostRankReply
            {
                nPage = page, nCount = rank.Count, nRoleId = part.ConvertAll(r => r.Account.UserId).ToArray(), sName = part.ConvertAll(r => r.Nick).ToArray(),
                nLeadCard = part.ConvertAll(HeadCard).ToArray(), nLevel = part.ConvertAll(r => (short)r.Level).ToArray(),
                nBossPoint = part.ConvertAll(r => r.BossPoint).ToArray(), nRank = part.ConvertAll(r => (short)(rank.IndexOf(r) + 1)).ToArray(), secretKey = s.Account.Key,
            };
            Dictionary<byte, object> r2 = new Dictionary<byte, object>();
            reply.ToDictionary(ref r2);
            s.SendEvent((byte)OperationCode.SBossRank, r2);
        }

        /// <summary>Every point award of BossInvadeAward, marked taken or not.</summary>
        void SendBossAwards(GameSession s, PlayerState p, int page)
        {
            List<Dictionary<string, string>> rows = Tables.Rows("BossInvadeAward");
            GhostRewardReply reply = new GhostRewardReply { nPage = page, nCount = rows.Count, nIndex = rows.ConvertAll(a => Int(a, "id")).ToArray(), secretKey = s.Account.Key };
            lock (p) reply.bHasReceive = rows.ConvertAll(a => p.BossAwards.Contains(Int(a, "id"))).ToArray();
            Dictionary<byte, object> r = new Dictionary<byte, object>();
            reply.ToDictionary(ref r);
            s.SendEvent((byte)OperationCode.SBossReward, r);
        }

        /// <summary>A point award, once, with the boss points it needs (needPoint); else nResult 1, which the client shows as an error.</summary>
        void TakeBossAward(GameSession s, PlayerState p, int id)
        {
            Dictionary<string, string> row = Tables.Row("BossInvadeAward", "id", id);
            ReceiveRewardReply reply = new ReceiveRewardReply { nIndex = id, nResult = 1, secretKey = s.Account.Key };
            Gains gains = new Gains();
            lock (p)
            {
                if (row != null && !p.BossAwards.Contains(id) && p.BossPoint >= Int(row, "needPoint"))
                {
                    p.BossAwards.Add(id);
                    AwardType type = (AwardType)Int(row, "awardType1");
                    long awardId = (long)Tables.Num(row, "awardID1");
                    Give(p, type, awardId, Int(row, "awardNum1"), gains);
                    reply.nResult = 0;
                    reply.nTypeList = new[] { (int)type };
                    reply.nIDList = new[] { awardId };
                    reply.nValueList = new[] { Int(row, "awardNum1") };
                }
            }
            SendGains(s, p, gains);
            Dictionary<byte, object> r = new Dictionary<byte, object>();
            reply.ToDictionary(ref r);
            s.SendEvent((byte)OperationCode.SReceiveRewardSuc, r);
        }

        /// <summary>Who else hit the player's boss: name, level, head, damage and attacks of each.</summary>
        void SendAttackers(GameSession s, PlayerState p, string bossId)
        {
            List<long> ids = new List<long>();
            List<int> damage = new List<int>(), attacks = new List<int>();
            lock (m_Bosses)
            {
                Boss b;
                if (m_Bosses.TryGetValue(bossId ?? string.Empty, out b) && b.Owner == p)
                    foreach (KeyValuePair<long, int> kv in b.Damage)
                    {
                        if (kv.Key == p.Account.UserId) continue;
                        ids.Add(kv.Key);
                        damage.Add(kv.Value);
                        attacks.Add(b.Attacks[kv.Key]);
                    }
            }
            List<PlayerState> roles = ids.ConvertAll(Role);
            GhostFriendAttackReply reply = new GhostFriendAttackReply
            {
                sBossId = bossId, nRoleId = ids.ToArray(), sName = roles.ConvertAll(r => r.Nick).ToArray(), nLevel = roles.ConvertAll(r => (short)r.Level).ToArray(),
                nLeadCard = roles.ConvertAll(HeadCard).ToArray(), nHp = damage.ToArray(), nAttackCount = attacks.ToArray(), secretKey = s.Account.Key,
            };
            Dictionary<byte, object> r2 = new Dictionary<byte, object>();
            reply.ToDictionary(ref r2);
            s.SendEvent((byte)OperationCode.SFriendAttack, r2);
        }

        /// <summary>A role's name, fighting power and the cards of his lineup with their level, hp, attack and speed.</summary>
        void SendRoleLineup(GameSession s, long roleId)
        {
            PlayerState role = Role(roleId);
            if (role == null) return;
            List<OwnedCard> cards = new List<OwnedCard>();
            lock (role)
                foreach (long rid in role.Lineup)
                {
                    OwnedCard c = role.Cards.Find(x => x.Rid == rid);
                    if (rid != 0 && c != null) cards.Add(c);
                }
            List<int[]> stats = cards.ConvertAll(CardStats);
            FiendInfoReply reply = new FiendInfoReply
            {
                nRoleId = roleId, sName = role.Nick, nFightPower = Fight(role), nLevel = cards.ConvertAll(c => (short)c.Level).ToArray(), nCardID = cards.ConvertAll(c => c.CardId).ToArray(),
                nHp = stats.ConvertAll(x => x[0]).ToArray(), nAttack = stats.ConvertAll(x => x[1]).ToArray(), nSpeed = stats.ConvertAll(x => x[2]).ToArray(), secretKey = s.Account.Key,
            };
            Dictionary<byte, object> r = new Dictionary<byte, object>();
            reply.ToDictionary(ref r);
            s.SendEvent((byte)OperationCode.SFriendInfo, r);
        }

        /// <summary>The player's boss, shown to his friends from now on; those in the game hear of it.</summary>
        void ShareBoss(PlayerState p, string bossId)
        {
            Boss b;
            lock (m_Bosses)
            {
                if (!m_Bosses.TryGetValue(bossId ?? string.Empty, out b) || b.Owner != p) return;
                b.Shared = true;
            }
            TellViewers(b, p, OperationCode.SSendBossInfo);
        }

        /// <summary>The boss's other viewers in the game (owner and friends of a shared one, but the player) get it anew (SSendBossInfo) or its end (SDelBoss).</summary>
        void TellViewers(Boss b, PlayerState p, OperationCode code)
        {
            List<long> viewers;
            lock (b.Owner) viewers = new List<long>(b.Shared ? b.Owner.Friends : new List<long>());
            viewers.Add(b.Owner.Account.UserId);
            viewers.Remove(p.Account.UserId);
            foreach (long id in viewers)
            {
                PlayerState viewer = Role(id);
                if (viewer == null) continue;
                foreach (GameSession o in Online(viewer))
                {
                    if (code == OperationCode.SSendBossInfo)
                    {
                        SendBosses(o, viewer, code, new List<Boss> { b }, VisibleBosses(viewer).Count);
                        continue;
                    }
                    Dictionary<byte, object> r = new Dictionary<byte, object>();
                    new GhostDelBossReply { sBossId = b.Id, secretKey = o.Account.Key }.ToDictionary(ref r);
                    o.SendEvent((byte)code, r);
                }
            }
        }

        /// <summary>
        /// An attack on a boss the player sees, alive and not escaped, with the energy its kind
        /// needs (needVim, twice that for a double attack): his lineup fights it, the boss losing
        /// the hp it lost in the fight; he gets the attack's points (normalPoint or duoblePoint) in
        /// boss points and tokens, and its soul. Refusals: BossRun, CantFindAttackObj (a fallen boss
        /// is gone), HPLow. The boss as it is now reaches him first; a fallen boss goes from the others'
        /// lists (SDelBoss).
        /// </summary>
        void AttackBoss(GameSession s, PlayerState p, string bossId, bool twice)
        {
            Recover(p);
            Boss b;
            lock (m_Bosses) m_Bosses.TryGetValue(bossId ?? string.Empty, out b);
            Dictionary<string, string> kind = b == null ? null : Tables.Row("BossInvadeInitInfo", "id", b.InitId);
            int cost = (int)(Int(kind, "needVim") * (twice ? BossInvadeManager.DuobleAttackConst : 1));
            TaskBattleRequest reply = new TaskBattleRequest();
            lock (p)
            {
                if (b != null && b.Escapes <= DateTime.UtcNow) reply.errorCode = (int)ErrCodeEnum.BossRun;
                else if (b == null || !VisibleBosses(p).Contains(b)) reply.errorCode = (int)ErrCodeEnum.CantFindAttackObj;
                else if (p.Hp < cost) reply.errorCode = (int)ErrCodeEnum.HPLow;
            }
            Dictionary<byte, object> r = new Dictionary<byte, object>();
            if (reply.errorCode != 0)
            {
                r[0] = reply.errorCode;
                s.SendEvent((byte)OperationCode.GhostRequest, r);
                return;
            }

            int points = Int(kind, twice ? "duoblePoint" : "normalPoint"), soul = Int(kind, twice ? "duobleSoul" : "normaSoul"), damage;
            lock (m_Bosses)
            {
                // One boss stands in each formation: what it loses in one it has lost in the next.
                Fighter boss = Fighter.Of(b.CardId, b.Level);
                boss.Hp = b.Hp;
                boss.MaxHp = b.MaxHp;
                reply.result = Fight(LineupFighters(p), new[] { boss, null, boss, null, boss, null });
                damage = b.Hp - boss.Hp;
                b.Hp = boss.Hp;
                long id = p.Account.UserId;
                b.Damage[id] = (b.Damage.ContainsKey(id) ? b.Damage[id] : 0) + damage;
                b.Attacks[id] = (b.Attacks.ContainsKey(id) ? b.Attacks[id] : 0) + 1;
                if (b.Hp <= 0) m_Bosses.Remove(b.Id);
            }
            lock (p)
            {
                p.Hp -= cost;
                p.BossPoint += points;
                p.BossPai += points;
                p.BossSoul += soul;
            }
            lock (m_BossPlayers) if (!m_BossPlayers.Contains(p)) m_BossPlayers.Add(p);

            reply.fightType = (byte)BattleReason.Battle_ForBoss;
            reply.bossID = b.Id;
            reply.redID = p.Account.UserId;
            reply.redPlayerName = p.Nick;
            reply.redPlayerLevel = (short)p.Level;
            reply.redTotalFightingAbility = Sum(reply.result.redAttacks);
            reply.blueID = b.Owner.Account.UserId;
            reply.bluePlayerName = string.Empty;
            reply.bluePlayerLevel = (short)b.Level;
            reply.levelupResult = null;
            reply.rewardResult = new FightRewardResult { rwBossPoint = points, rwBossSoul = soul, fightBossHP = damage, rwRole = new int[0], rwEquip = new int[0], strReward = string.Empty, strTreasureBefall = string.Empty, strFirstKillWithThreeStar = string.Empty };
            SendBosses(s, p, OperationCode.SSendBossInfo, new List<Boss> { b }, VisibleBosses(p).Count);
            SendBossPoints(s, p);
            SendProfile(s, p);
            SendTimers(s, p);
            reply.ToDictionary(ref r);
            s.SendEvent((byte)OperationCode.GhostRequest, r);
            TellViewers(b, p, b.Hp <= 0 ? OperationCode.SDelBoss : OperationCode.SSendBossInfo);
        }

        /// <summary>A hero of the boss shop (BossChangeShop) for its price in boss tokens: BossPaiLow without them, BagMaxFull with the hero bag full.</summary>
        [Op(OperationCode.BossPaiShop)]
        void BossShop(GameSession s, Dictionary<byte, object> d)
        {
            PlayerState p = Player(s);
            if (p == null) return;
            BossPaiShopRequest req = new BossPaiShopRequest(d);
            Dictionary<string, string> row = Tables.Rows("BossChangeShop").Find(x => Int(x, "CardID") == req.heroID);
            OwnedCard card;
            lock (p)
            {
                ErrCodeEnum refusal = ErrCodeEnum.NULL;
                if (row == null || p.BossPai < Int(row, "Pay")) refusal = ErrCodeEnum.BossPaiLow;
                else if (HeroCount(p) >= HeroBagMax(p)) refusal = ErrCodeEnum.BagMaxFull;
                if (refusal != ErrCodeEnum.NULL)
                {
                    SendError(s, refusal);
                    return;
                }
                p.BossPai -= Int(row, "Pay");
                card = m_Players.AddCard(p, req.heroID);
            }
            SendCards(s, p, new[] { card }, CardListResponseInfo.DoTypeValue.CardAdd);
            SendProfile(s, p);
            Dictionary<byte, object> r = new Dictionary<byte, object>();
            new BossPaiShopRequest(req.heroID, req.userName, s.Account.Key).ToDictionary(ref r);
            s.SendEvent((byte)OperationCode.BossPaiShop, r);
        }
    }
}
