// Server stand-in, the bags: the player's cards reach the client in the card list that
// NewBagManager.receiveBagMsg reads (CardList; equipment travels in it too, told apart by the
// millions digit of its id) and his items in the list ItemManager.receiveMsg reads (LikePropInfo),
// in full on entering the game and as changes after each answer. Cards are sold for the silver of
// the sale table (SaleCards), items used as ItemTable and ItemOdds say (UsePropInfo); a refusal goes
// out as the client's error notice (ErrorTishi).
using System;
using System.Collections.Generic;
using Assets.Script.Item;
using SanGuo.Common;
using CardGame.Enums;

namespace Server
{
    public partial class GameRules
    {
        /// <summary>What an answer gave the player, for SendGains: new cards, items whose count changed, a changed profile.</summary>
        public class Gains
        {
            public readonly List<OwnedCard> Cards = new List<OwnedCard>();
            public readonly HashSet<int> Items = new HashSet<int>();
            public bool Profile;
        }

        static readonly string[] StarSell = { "OneStarSell", "TwoStarSell", "ThreeStarSell", "FourStarSell", "FiveStarSell", "SixStarSell", "SevenStarSell", "EightStarSell", "NineStarSell", "TenStarSell" };
        static readonly Random s_TalentRandom = new Random();

        /// <summary>Equipment ids have 2 in their millions digit, hero ids 1 (NewBagManager.GetCardType).</summary>
        public static bool IsEquipment(int cardId)
        {
            return (cardId / 1000000) % 10 == 2;
        }

        /// <summary>
        /// Three different talents drawn from TalentInfo for a common hero card that is not a
        /// strategist (profession 4, which has none); none for the others and for equipment.
        /// </summary>
        public static int[] NewTalents(int cardId)
        {
            int[] talents = new int[3];
            Dictionary<string, string> card = Tables.Row("NewCardInfo", "cardid", cardId);
            List<Dictionary<string, string>> rows = new List<Dictionary<string, string>>(Tables.Rows("TalentInfo"));
            if (card == null || Tables.Num(card, "CardType") != (int)E_CardFunctionType.Common || Tables.Num(card, "profession") == 4) return talents;
            lock (s_TalentRandom)
            {
                for (int i = 0; i < talents.Length && rows.Count > 0; i++)
                {
                    int drawn = s_TalentRandom.Next(rows.Count);
                    talents[i] = (int)Tables.Num(rows[drawn], "TalentID");
                    rows.RemoveAt(drawn);
                }
            }
            return talents;
        }

        /// <summary>How many hero cards the player may hold: HeroBagMax of his level in PlayerInfo and the space he bought, as CharacterInfo.HeroBagCount counts it.</summary>
        public static int HeroBagMax(PlayerState p)
        {
            return (int)Tables.Num(Tables.Row("PlayerInfo", "level", p.Level), "HeroBagMax") + p.BagBought * GameCommonData.BUYBAGCOUNT;
        }

        public static int HeroCount(PlayerState p)
        {
            lock (p) return p.Cards.FindAll(c => !IsEquipment(c.CardId)).Count;
        }

        /// <summary>The cards, the equipment and the items of the player as full lists, as on entering the game.</summary>
        public void SendBags(GameSession s, PlayerState p)
        {
            List<OwnedCard> cards;
            lock (p) cards = new List<OwnedCard>(p.Cards);
            SendCards(s, p, cards, CardListResponseInfo.DoTypeValue.CardOver);
            SendAllItems(s, p);
        }

        /// <summary>The card list again, when the client asks for it.</summary>
        [Op(OperationCode.AllCardList)]
        void AllCardList(GameSession s, Dictionary<byte, object> d)
        {
            PlayerState p = Player(s);
            if (p == null) return;
            List<OwnedCard> cards;
            lock (p) cards = new List<OwnedCard>(p.Cards);
            SendCards(s, p, cards, CardListResponseInfo.DoTypeValue.CardOver);
        }

        /// <summary>
        /// Pushes cards (CardList): kind CardOver replaces the client's heroes, or equipment, with
        /// these; CardAdd adds them or updates the ones it has; CardDel removes them. Heroes and
        /// equipment go in separate lists, as the client clears a full list's kind by its first card.
        /// </summary>
        public void SendCards(GameSession s, PlayerState p, IList<OwnedCard> cards, CardListResponseInfo.DoTypeValue kind)
        {
            foreach (bool equipment in new[] { false, true })
            {
                List<OwnedCard> part = new List<OwnedCard>();
                foreach (OwnedCard c in cards) if (IsEquipment(c.CardId) == equipment) part.Add(c);
                if (part.Count == 0) continue;
                Dictionary<byte, object> r = new Dictionary<byte, object>();
                new CardListResponseInfo(0, (byte)kind, equipment ? EquipmentListInfo(p, part) : CardListInfo(p, part), s.Account.Key).ToDictionary(r);
                s.SendEvent((byte)OperationCode.CardList, r);
            }
        }

        /// <summary>
        /// The cards as RoleCardListInfo's parallel lists, with their places in the lineup
        /// (LineupFields); the talents travel in the basic hp, speed and attack lists, where the
        /// client reads them.
        /// </summary>
        RoleCardListInfo CardListInfo(PlayerState p, List<OwnedCard> cards)
        {
            int n = cards.Count;
            RoleCardListInfo info = new RoleCardListInfo
            {
                ridlist = new long[n], idlist = new int[n], usedlist = new byte[n], indexList = new short[n],
                levelList = new int[n], expList = new long[n], hpList = new int[n], speedList = new int[n], attackList = new int[n],
                basicHPList = new int[n], basicSpeedList = new int[n], basicAttackList = new int[n], chiefSkilllist = new int[n],
                relativeIDList = new long[n], relativeID1List = new long[n], relativeID2List = new long[n], relativeID3List = new long[n],
                relativeLoc1List = new int[n], relativeLoc2List = new int[n], relativeLoc3List = new int[n],
                refineLevelList = new long[n], costList = new long[n], treasureInfoList = new string[n],
            };
            lock (p)
            {
                for (int i = 0; i < n; i++)
                {
                    OwnedCard c = cards[i];
                    int[] stats = CardStats(c);
                    info.ridlist[i] = c.Rid;
                    info.idlist[i] = c.CardId;
                    LineupFields(p, c, info, i);
                    info.levelList[i] = c.Level;
                    info.expList[i] = c.Exp;
                    info.hpList[i] = stats[0];
                    info.attackList[i] = stats[1];
                    info.speedList[i] = stats[2];
                    info.basicHPList[i] = c.Talents[0];
                    info.basicSpeedList[i] = c.Talents[1];
                    info.basicAttackList[i] = c.Talents[2];
                    info.chiefSkilllist[i] = c.ChiefSkill;
                    info.refineLevelList[i] = c.RefineLevel;
                    info.treasureInfoList[i] = string.Empty;
                }
            }
            return info;
        }

        /// <summary>Hp, attack and speed: a hero's table minimum grown by its scale for each level above 1 (NewCardManager.GetNewCardHp), equipment's as it grew (GameRules.Equip.cs).</summary>
        static int[] CardStats(OwnedCard c)
        {
            if (IsEquipment(c.CardId)) return EquipStats(c);
            Dictionary<string, string> r = Tables.Row("NewCardInfo", "cardid", c.CardId);
            return new[] { (int)Grow(r, "minHP", "hpScale", c.Level), (int)Grow(r, "minAtk", "atkScale", c.Level), (int)Grow(r, "minSpeed", "speedScale", c.Level) };
        }

        static double Grow(Dictionary<string, string> row, string min, string scale, int level)
        {
            return Math.Pow(Tables.Num(row, scale), level - 1) * Tables.Num(row, min);
        }

        /// <summary>
        /// Pushes the counts of these items (LikePropInfo): used-up ones as removals, then held ones
        /// as count updates, grouped by kind so the warcraft screens hear of theirs (and redraw
        /// without the removed ones).
        /// </summary>
        public void SendItems(GameSession s, PlayerState p, IEnumerable<int> ids)
        {
            SortedDictionary<int, List<int>> held = new SortedDictionary<int, List<int>>();
            List<int> gone = new List<int>();
            lock (p)
            {
                foreach (int id in ids)
                {
                    int kind = ItemKind(id);
                    if (ItemCount(p, id) <= 0) gone.Add(id);
                    else if (held.ContainsKey(kind)) held[kind].Add(id);
                    else held[kind] = new List<int> { id };
                }
                if (gone.Count > 0) SendItemList(s, gone, gone.ConvertAll(id => 0), 0, LikePropListResponseInfo.DoTypeValue.CardDel);
                foreach (KeyValuePair<int, List<int>> group in held)
                    SendItemList(s, group.Value, group.Value.ConvertAll(id => p.Items[id]), group.Key, LikePropListResponseInfo.DoTypeValue.CardUp);
            }
        }

        /// <summary>All the player's items, replacing the client's (propType LPALL).</summary>
        public void SendAllItems(GameSession s, PlayerState p)
        {
            List<int> ids = new List<int>(), counts = new List<int>();
            lock (p)
            {
                foreach (KeyValuePair<int, int> item in p.Items)
                {
                    if (item.Value <= 0) continue;
                    ids.Add(item.Key);
                    counts.Add(item.Value);
                }
            }
            SendItemList(s, ids, counts, 0, LikePropListResponseInfo.DoTypeValue.CardOver);
        }

        void SendItemList(GameSession s, List<int> ids, List<int> counts, int kind, LikePropListResponseInfo.DoTypeValue doType)
        {
            LikePropListResponseInfo msg = new LikePropListResponseInfo { idlist = ids.ToArray(), numlist = counts.ToArray(), doType = (byte)doType, secretKey = s.Account.Key };
            // The list kinds (propType) are the item kinds of ItemType up to the warcraft pieces.
            msg.propType = (byte)(kind <= (int)LikePropListResponseInfo.PropTypeValue.LPWarPiece ? kind : 0);
            Dictionary<byte, object> r = new Dictionary<byte, object>();
            msg.ToDictionary(r);
            s.SendEvent((byte)OperationCode.LikePropInfo, r);
        }

        /// <summary>The ItemType an item is filed under: LikeItem's Type, else a usable prop of ItemTable.</summary>
        static int ItemKind(int id)
        {
            Dictionary<string, string> like = Tables.Row("LikeItem", "ID", id);
            if (like != null) return (int)Tables.Num(like, "Type");
            return Tables.Row("ItemTable", "goodsID", id) != null ? (int)ItemType.Like_UseProp : (int)ItemType.ItemType_Unknown;
        }

        static int ItemCount(PlayerState p, int id)
        {
            int count;
            return p.Items.TryGetValue(id, out count) ? count : 0;
        }

        /// <summary>The client's error notice (ErrorTishi): its error dialog with the text of that code.</summary>
        public void SendError(GameSession s, ErrCodeEnum code)
        {
            Dictionary<byte, object> r = new Dictionary<byte, object>();
            new ErrorTishiRequest((int)code, s.Account.Key).ToDictionary(ref r);
            s.SendEvent((byte)OperationCode.ErrorTishi, r);
        }

        /// <summary>
        /// Gives the player one award (AwardType, id, count), noting what changed in gains: cards
        /// and equipment as new cards, silver, gold, stamina (Ap) and energy (Hp) in the profile,
        /// pieces, props and war arts as items. Other kinds are not kept here.
        /// </summary>
        public void Give(PlayerState p, AwardType type, long id, long count, Gains gains)
        {
            lock (p)
            {
                switch (type)
                {
                    case AwardType.Card:
                    case AwardType.Equip:
                        for (long i = 0; i < count; i++) gains.Cards.Add(m_Players.AddCard(p, (int)id));
                        break;
                    case AwardType.Money: p.Silver += count; gains.Profile = true; break;
                    case AwardType.Gold: p.Gold += count; gains.Profile = true; break;
                    case AwardType.Ap: p.Ap += (int)count; gains.Profile = true; break;
                    case AwardType.Hp: p.Hp += (int)count; gains.Profile = true; break;
                    case AwardType.CardChip:
                    case AwardType.Item:
                    case AwardType.Warcraft:
                    case AwardType.EquipChip:
                    case AwardType.UsedProp:
                    case AwardType.RwType_WarPiece:
                    case AwardType.RwType_TreasurePiece:
                        p.Items[(int)id] = ItemCount(p, (int)id) + (int)count;
                        gains.Items.Add((int)id);
                        break;
                }
            }
        }

        /// <summary>Pushes what gains noted: the new cards, the item counts, the profile.</summary>
        public void SendGains(GameSession s, PlayerState p, Gains gains)
        {
            if (gains.Cards.Count > 0) SendCards(s, p, gains.Cards, CardListResponseInfo.DoTypeValue.CardAdd);
            if (gains.Items.Count > 0) SendItems(s, p, gains.Items);
            if (gains.Profile) SendProfile(s, p);
        }

        /// <summary>
        /// Sells the player's cards for the silver the bag shows: a hero's special price, else the
        /// sale table's price for its level and star (NewCardInstanceInfo.GetCardGiveSilver);
        /// equipment for its SellMoney and the silver spent strengthening it. A card in the lineup, or a
        /// second hero under one, refuses the whole sale (CardTroopNoSale); a card that is not the
        /// player's is left out.
        /// </summary>
        [Op(OperationCode.SaleCards)]
        void SaleCards(GameSession s, Dictionary<byte, object> d)
        {
            PlayerState p = Player(s);
            CardSaleRequest req = new CardSaleRequest(d);
            if (p == null || req.nCardIds == null) return;
            List<OwnedCard> sold = new List<OwnedCard>();
            lock (p)
            {
                foreach (long rid in req.nCardIds)
                {
                    if (Array.IndexOf(p.Lineup, rid) >= 0 || IsSecond(p, rid))
                    {
                        SendError(s, ErrCodeEnum.CardTroopNoSale);
                        return;
                    }
                    OwnedCard c = p.Cards.Find(x => x.Rid == rid);
                    if (c != null && !sold.Contains(c)) sold.Add(c);
                }
                foreach (OwnedCard c in sold)
                {
                    p.Silver += SellPrice(c);
                    p.Cards.Remove(c);
                }
            }
            SendCards(s, p, sold, CardListResponseInfo.DoTypeValue.CardDel);
            SendProfile(s, p);
        }

        static long SellPrice(OwnedCard c)
        {
            if (IsEquipment(c.CardId)) return (long)Tables.Num(Tables.Row("EquipInfo", "ID", c.CardId), "SellMoney") + c.Spent;
            long special = (long)Tables.Num(Tables.Row("NewCardInfo", "cardid", c.CardId), "specialmoney");
            return special > 0 ? special : (long)Tables.Num(Tables.Row("CardSellInfo", "Level", c.Level), StarSell[c.CardId % 10]);
        }

        /// <summary>
        /// Uses one of the player's items: it must be a usable prop of ItemTable that he holds, with
        /// the items its cost names (costID, count and id); it gives its ItemOdds row (randomRange),
        /// every award of an independent row, else one drawn (a boss order calls a boss instead,
        /// GameRules.Boss.cs). An item without a row is refused
        /// (HaveNoThisTYpeItem), as is a card award with the hero bag full (BagMaxFull). The counts
        /// and gains go out before the reply, which lists the awards for the client's award dialog.
        /// </summary>
        [Op(OperationCode.UsePropInfo)]
        void UseProp(GameSession s, Dictionary<byte, object> d)
        {
            PlayerState p = Player(s);
            if (p == null) return;
            UsePropRequestInfo req = new UsePropRequestInfo(d);
            Dictionary<string, string> item = Tables.Row("ItemTable", "goodsID", req.UsePropID);
            if (Tables.Text(item, "itemType") == GoodsType.DP_BossOrder.ToString())
            {
                UseBossOrder(s, p, req);
                return;
            }
            List<int[]> costs = new List<int[]> { new[] { 1, req.UsePropID } };
            foreach (string cost in Tables.Text(item, "costID").Split('|'))
            {
                string[] f = cost.Split(',');
                if (f.Length == 2) costs.Add(new[] { int.Parse(f[0]), int.Parse(f[1]) });
            }
            List<long[]> awards = ItemAwards(item);
            Gains gains = new Gains();
            lock (p)
            {
                ErrCodeEnum refusal = ErrCodeEnum.NULL;
                if (item == null || Tables.Num(item, "useType") != 1 || awards.Count == 0) refusal = ErrCodeEnum.HaveNoThisTYpeItem;
                foreach (int[] cost in costs) if (ItemCount(p, cost[1]) < cost[0]) refusal = ErrCodeEnum.ItemNoFull;
                if (awards.Exists(a => a[0] == (long)AwardType.Card) && HeroCount(p) >= HeroBagMax(p)) refusal = ErrCodeEnum.BagMaxFull;
                if (refusal != ErrCodeEnum.NULL)
                {
                    SendError(s, refusal);
                    return;
                }
                foreach (int[] cost in costs)
                {
                    p.Items[cost[1]] -= cost[0];
                    gains.Items.Add(cost[1]);
                }
                foreach (long[] a in awards) Give(p, (AwardType)a[0], a[1], a[2], gains);
            }
            SendGains(s, p, gains);
            UsePropRequestInfo reply = new UsePropRequestInfo(req.UsePropID, req.userName, s.Account.Key);
            reply.GetType = Array.ConvertAll(awards.ToArray(), a => (int)a[0]);
            reply.GetID = Array.ConvertAll(awards.ToArray(), a => a[1]);
            reply.GetNum = Array.ConvertAll(awards.ToArray(), a => (int)a[2]);
            Dictionary<byte, object> r = new Dictionary<byte, object>();
            reply.ToDictionary(ref r);
            s.SendEvent((byte)OperationCode.UsePropInfo, r);
        }

        /// <summary>The awards of an item's ItemOdds row (randomRange); none without an item.</summary>
        List<long[]> ItemAwards(Dictionary<string, string> item)
        {
            return item == null ? new List<long[]>() : OddsAwards((long)Tables.Num(item, "randomRange"));
        }

        /// <summary>The awards (type, id, count) of an ItemOdds row: all of an independent row, else one drawn; none without a row.</summary>
        public List<long[]> OddsAwards(long oddsId)
        {
            List<long[]> awards = new List<long[]>();
            Dictionary<string, string> row = Tables.Row("ItemOdds", "ID", oddsId);
            if (row == null) return awards;
            for (int k = 1; k <= 8; k++)
            {
                // "kind,id,count", as ItemManager.LoadItemRandomTable reads it, with Typek the award type.
                string[] f = Tables.Text(row, "ItemID" + k).Split(',');
                if (f.Length == 3) awards.Add(new[] { (long)Tables.Num(row, "Type" + k), long.Parse(f[1]), long.Parse(f[2]) });
            }
            if (Tables.Num(row, "IsIndependence") == 1 || awards.Count == 0) return awards;
            lock (m_Random) return new List<long[]> { awards[m_Random.Next(awards.Count)] };
        }
    }
}
