// Server stand-in: one player per account, made on the first login as a new user with a starting
// set of cards, equipment, items, gold and stamina whose ids are in the data tables. What an area of
// the game keeps for the player is added in that area's part of PlayerState (GameRules.*.cs).
using System;
using System.Collections.Generic;

namespace Server
{
    public partial class OwnedCard
    {
        public long Rid;
        public int CardId;
        public int Level = 1;
        public long Exp;
        /// <summary>The card's three talents: TalentInfo ids, 0 for none.</summary>
        public int[] Talents = new int[3];
        /// <summary>The card's lead skill (NewSkillInfo id, 0 for none).</summary>
        public int ChiefSkill;
        /// <summary>The client's refineLevel: equipment's refine level, the lead skill a hero has rolled to learn (UILeadSkill).</summary>
        public long RefineLevel;
    }

    public partial class PlayerState
    {
        public Account Account;
        public string Nick = string.Empty;
        public int Country;
        public int Icon;
        public int Level = 1;
        public long Exp;
        public long MaxExp = 100;
        public long Gold = 200;
        public long Silver = 10000;
        public int Ap = 60, MaxAp = 60, Hp = 20, MaxHp = 20;
        /// <summary>The story and the elite level to fight next (Data/TaskInfo): a new player starts at the first of each.</summary>
        public int TaskProgress1 = 1010101, TaskProgress2 = 2010101;
        /// <summary>When the last point of stamina and force came back (or they were last full).</summary>
        public DateTime RecoverSince = DateTime.UtcNow;
        /// <summary>The new-hand lead step the player is at (NEWBIE_STEP); 100000 (the lead's stop step): no lead to run.</summary>
        public int LeadStep = 100000;
        public readonly List<OwnedCard> Cards = new List<OwnedCard>();
        public readonly Dictionary<int, int> Items = new Dictionary<int, int>();
        /// <summary>The lineup: card instance ids by slot, 0 for an empty slot.</summary>
        public readonly long[] Lineup = new long[6];
    }

    public class Players
    {
        // Cards (Data/NewCardInfo), equipment (Data/EquipInfo) and items (Data/ItemTable) a new player owns.
        static readonly int[] StartCards = { 1410010, 1320010, 1210010, 1260010 };
        static readonly int[] StartEquipment = { 2010003, 2020003, 2030003 };
        static readonly int[,] StartItems = { { 4200001, 5 }, { 4200004, 10 }, { 5400032, 2 }, { 5400005, 1 } };
        /// <summary>The chief card of each country (1 Wei, 2 Shu, 3 Wu), given when the country is chosen.</summary>
        public static readonly int[] ChiefCards = { 1510080, 1520080, 1530070 };

        readonly Dictionary<long, PlayerState> m_Players = new Dictionary<long, PlayerState>();
        long m_NextRid = 1000001;

        public PlayerState Get(Account account)
        {
            lock (m_Players)
            {
                PlayerState p;
                if (m_Players.TryGetValue(account.UserId, out p)) return p;
                p = new PlayerState { Account = account };
                foreach (int id in StartCards) AddCard(p, id);
                foreach (int id in StartEquipment) AddCard(p, id);
                for (int i = 0; i < StartItems.GetLength(0); i++) p.Items[StartItems[i, 0]] = StartItems[i, 1];
                p.Lineup[0] = p.Cards[0].Rid;
                p.Lineup[1] = p.Cards[1].Rid;
                m_Players[account.UserId] = p;
                return p;
            }
        }

        public OwnedCard AddCard(PlayerState p, int cardId)
        {
            OwnedCard c = new OwnedCard { Rid = m_NextRid++, CardId = cardId, Talents = GameRules.NewTalents(cardId), ChiefSkill = GameRules.NewChiefSkill(cardId) };
            p.Cards.Add(c);
            return c;
        }

        /// <summary>Every player the stand-in holds.</summary>
        public List<PlayerState> All()
        {
            lock (m_Players) return new List<PlayerState>(m_Players.Values);
        }

        public bool NickTaken(string nick)
        {
            lock (m_Players)
            {
                foreach (PlayerState p in m_Players.Values) if (p.Nick == nick) return true;
                return false;
            }
        }
    }
}
