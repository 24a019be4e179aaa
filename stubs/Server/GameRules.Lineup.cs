// Server stand-in, the lineup: the player's six places (PlayerState.Lineup; places 1 and 2, 3 and 4,
// 5 and 6 are the front, centre and back rows), its leader, the second heroes under each main card
// and the stand positions of their places. After each change the cards whose places changed go out
// (CardList) and then the lineup as the queue info that TroopInfoRequest reads (GetQueueInfo); a
// refusal goes out as the client's error notice (ErrorTishi).
using System;
using System.Collections.Generic;
using CardGame.Enums;

namespace Server
{
    public partial class PlayerState
    {
        /// <summary>The place (index of Lineup) of the leader.</summary>
        public int LeaderPlace = 2;
        /// <summary>The most leadership the lineup's cards may add up to (TroopInfoRequest.maxLeadership).</summary>
        public int MaxLeader = 30;
        /// <summary>The second heroes under each main card of the lineup, by its rid: three card rids (attack, hp, speed), 0 for none.</summary>
        public readonly Dictionary<long, long[]> Seconds = new Dictionary<long, long[]>();
        /// <summary>The stand-position levels (Data/AideLevelUpInfo) of a card's three second-hero places, by its rid; 1 until levelled.</summary>
        public readonly Dictionary<long, int[]> StandLevels = new Dictionary<long, int[]>();
    }

    public partial class GameRules
    {
        [Op(OperationCode.GetQueueInfo)]
        void QueueInfo(GameSession s, Dictionary<byte, object> d)
        {
            PlayerState p = Player(s);
            if (p != null) SendQueue(s, p);
        }

        /// <summary>
        /// The lineup as TroopInfoRequest: the cards by place, each place's fighting power (speed +
        /// attack + hp / 4, as the card's) and leadership (its NewCardInfo row), the leadership
        /// limit, the leader, the second heroes (three a place) and what each adds to its main card.
        /// </summary>
        public void SendQueue(GameSession s, PlayerState p)
        {
            TroopInfoRequest troop;
            lock (p)
            {
                int n = p.Lineup.Length;
                troop = new TroopInfoRequest(new int[n], new int[n], p.MaxLeader, p.Lineup[p.LeaderPlace], s.Account.Key);
                for (int i = 0; i < n; i++)
                {
                    OwnedCard c = Hero(p, p.Lineup[i]);
                    if (c == null) continue;
                    int[] stats = CardStats(c);
                    troop.MajorList[i] = c.Rid;
                    troop.fightingAbility[i] = (int)(stats[2] + stats[1] + stats[0] / 4f);
                    troop.currentLeadership[i] = Leadership(c);
                    long[] seconds = SecondsOf(p, c.Rid);
                    for (int j = 0; j < seconds.Length; j++)
                    {
                        troop.RelativeList[i * seconds.Length + j] = seconds[j];
                        troop.RelativeAttEx[i * seconds.Length + j] = SecondBonus(p, c, j);
                    }
                }
            }
            Dictionary<byte, object> r = new Dictionary<byte, object>();
            troop.ToDictionary(ref r);
            s.SendEvent((byte)OperationCode.GetQueueInfo, r);
        }

        /// <summary>
        /// A card's lineup fields in the card list, as NewCardManager.GetArmyState reads them: a main
        /// card has its place (1 to 6) as index and use 1 for the leader, 2 for the others; a second
        /// hero its main card's place, use 7 to 9 for its slot and its main card as relative. Every
        /// card lists its own second heroes and stand-position levels.
        /// </summary>
        void LineupFields(PlayerState p, OwnedCard c, RoleCardListInfo info, int i)
        {
            int place = Array.IndexOf(p.Lineup, c.Rid);
            info.indexList[i] = (short)(place + 1);
            info.usedlist[i] = (byte)(place < 0 ? 0 : place == p.LeaderPlace ? 1 : 2);
            foreach (KeyValuePair<long, long[]> main in p.Seconds)
            {
                int slot = Array.IndexOf(main.Value, c.Rid);
                if (slot < 0) continue;
                info.indexList[i] = (short)(Array.IndexOf(p.Lineup, main.Key) + 1);
                info.usedlist[i] = (byte)(p.Lineup.Length + 1 + slot);
                info.relativeIDList[i] = main.Key;
            }
            long[] seconds = SecondsOf(p, c.Rid);
            info.relativeID1List[i] = seconds[0];
            info.relativeID2List[i] = seconds[1];
            info.relativeID3List[i] = seconds[2];
            int[] levels = StandOf(p, c.Rid);
            info.relativeLoc1List[i] = levels[0];
            info.relativeLoc2List[i] = levels[1];
            info.relativeLoc3List[i] = levels[2];
        }

        /// <summary>
        /// A card into a place (index01, 1 to 6) or, with index02 7 to 9, under the main card of
        /// that place as its second hero (TeamConfigManager.RequestGridOperat, RequestGridSecondHero).
        /// </summary>
        [Op(OperationCode.QueueOpration)]
        void QueueOperation(GameSession s, Dictionary<byte, object> d)
        {
            PlayerState p = Player(s);
            if (p == null) return;
            TroopGridOperateRequest req = new TroopGridOperateRequest(d);
            // A piece of equipment goes on (or off) a place instead (EquipmentBag's dressing).
            if (DressEquipment(s, p, req)) return;
            int slots = p.Lineup.Length;
            ErrCodeEnum? refusal;
            lock (p)
            {
                refusal = req.index02 > slots ? PlaceSecond(p, req.index01 - 1, req.index02 - slots - 1, req.indexOfCard)
                    : PlaceMain(p, req.index01 - 1, req.operation, req.indexOfCard);
            }
            Answer(s, p, refusal);
        }

        /// <summary>
        /// Operation 0 takes the card out of that place, or, when it stands in another place, swaps
        /// the two (the fight-start screens' drags); 2 puts a card of the bag into the first empty
        /// place; 1 puts it in place of the card there, whose second heroes go back to the bag. The
        /// lineup keeps one card at least, one card of a hero and its leadership within the limit.
        /// </summary>
        ErrCodeEnum? PlaceMain(PlayerState p, int place, int operation, long rid)
        {
            if (place < 0 || place >= p.Lineup.Length) return ErrCodeEnum.TroopGridOut;
            OwnedCard c = Hero(p, rid);
            if (c == null) return ErrCodeEnum.CardNoFind;
            int from = Array.IndexOf(p.Lineup, rid);
            if (operation == 0)
            {
                if (from < 0) return ErrCodeEnum.TroopNoFind;
                if (from != place) Swap(p, from, place);
                else if (Array.FindAll(p.Lineup, x => x != 0).Length == 1) return ErrCodeEnum.TroopSetupError;
                else Leave(p, place);
                return null;
            }
            if (from >= 0 || IsSecond(p, rid)) return ErrCodeEnum.TroopHasSame;
            if (operation == 2)
            {
                place = Array.IndexOf(p.Lineup, 0L);
                if (place < 0) return ErrCodeEnum.TroopArmyOut;
            }
            int leadership = Leadership(c);
            foreach (long other in p.Lineup)
            {
                OwnedCard o = Hero(p, other);
                if (o == null || other == p.Lineup[place]) continue;
                if (o.CardId / 10 == c.CardId / 10) return ErrCodeEnum.TroopHasSame;
                leadership += Leadership(o);
            }
            if (leadership > p.MaxLeader) return ErrCodeEnum.LeaderShipOut;
            Leave(p, place);
            p.Lineup[place] = rid;
            return null;
        }

        /// <summary>A card of the bag under the main card of a place, in its slot (attack, hp, speed); it leaves the slot it had under any main card.</summary>
        ErrCodeEnum? PlaceSecond(PlayerState p, int place, int slot, long rid)
        {
            if (place < 0 || place >= p.Lineup.Length || slot < 0 || slot > 2) return ErrCodeEnum.RelativeLocalError;
            if (p.Lineup[place] == 0) return ErrCodeEnum.TroopMajorNull;
            if (Hero(p, rid) == null) return ErrCodeEnum.CardNoFind;
            if (Array.IndexOf(p.Lineup, rid) >= 0) return ErrCodeEnum.TroopIsMajor;
            foreach (long[] seconds in p.Seconds.Values)
                for (int j = 0; j < seconds.Length; j++)
                    if (seconds[j] == rid) seconds[j] = 0;
            long[] mine;
            if (!p.Seconds.TryGetValue(p.Lineup[place], out mine)) p.Seconds[p.Lineup[place]] = mine = new long[3];
            mine[slot] = rid;
            return null;
        }

        /// <summary>Swaps two places (by 1 to 6), whose cards take their second heroes along (TeamConfigManager.RequestMajorSwip).</summary>
        [Op(OperationCode.QueueSwip)]
        void QueueSwap(GameSession s, Dictionary<byte, object> d)
        {
            PlayerState p = Player(s);
            if (p == null) return;
            TroopGridSwipRequest req = new TroopGridSwipRequest(d);
            ErrCodeEnum? refusal = null;
            lock (p)
            {
                if (req.index01 < 1 || req.index02 < 1 || req.index01 > p.Lineup.Length || req.index02 > p.Lineup.Length) refusal = ErrCodeEnum.TroopGridOut;
                else Swap(p, req.index01 - 1, req.index02 - 1);
            }
            Answer(s, p, refusal);
        }

        /// <summary>The card of a place (1 to 6) leads the lineup (TeamConfigManager.RequestLeader).</summary>
        [Op(OperationCode.TeamLeader)]
        void TeamLeader(GameSession s, Dictionary<byte, object> d)
        {
            PlayerState p = Player(s);
            if (p == null) return;
            int place = new TeamLeaderRequest(d).nLeaderId - 1;
            ErrCodeEnum? refusal = null;
            lock (p)
            {
                if (place < 0 || place >= p.Lineup.Length || p.Lineup[place] == 0) refusal = ErrCodeEnum.TroopNoMajor;
                else p.LeaderPlace = place;
            }
            Answer(s, p, refusal);
        }

        /// <summary>Clears a second hero (slot 1 to 3) of a main card (TeamConfigManager.RequestClearSecondHero).</summary>
        [Op(OperationCode.ClearRelative)]
        void ClearRelative(GameSession s, Dictionary<byte, object> d)
        {
            PlayerState p = Player(s);
            if (p == null) return;
            ClearRelativeRequest req = new ClearRelativeRequest(d);
            ErrCodeEnum? refusal = null;
            lock (p)
            {
                long[] seconds;
                if (req.nIndex < 1 || req.nIndex > 3 || !p.Seconds.TryGetValue(req.nMasterHeroId, out seconds)) refusal = ErrCodeEnum.RelativeLocalError;
                else seconds[req.nIndex - 1] = 0;
            }
            Answer(s, p, refusal);
        }

        /// <summary>
        /// Levels up the stand position of a main card's second-hero place (CUISecondHero.OnLevelUp):
        /// it costs the items its AideLevelUpInfo row names and goes up to the card's level and the
        /// table's last row.
        /// </summary>
        [Op(OperationCode.RelativeLevelUp)]
        void RelativeLevelUp(GameSession s, Dictionary<byte, object> d)
        {
            PlayerState p = Player(s);
            if (p == null) return;
            RelativeLevelUpRequestInfo req = new RelativeLevelUpRequestInfo(d);
            ErrCodeEnum? refusal = null;
            int item = 0;
            lock (p)
            {
                OwnedCard c = Hero(p, req.rid);
                int[] levels = c == null ? null : StandOf(p, c.Rid);
                Dictionary<string, string> row = levels == null || req.nType < 0 || req.nType > 2 ? null : Tables.Row("AideLevelUpInfo", "AidePosLevel", levels[req.nType]);
                if (row == null) refusal = ErrCodeEnum.CardNoFind;
                else if (levels[req.nType] >= c.Level || Tables.Row("AideLevelUpInfo", "AidePosLevel", levels[req.nType] + 1) == null) refusal = ErrCodeEnum.RelativeLocLevelFull;
                else if (ItemCount(p, item = (int)Tables.Num(row, "ItemID")) < Tables.Num(row, "NeedItemNum")) refusal = ErrCodeEnum.RelativeLocUpNoProp;
                else
                {
                    p.Items[item] -= (int)Tables.Num(row, "NeedItemNum");
                    p.StandLevels[c.Rid] = levels;
                    levels[req.nType]++;
                }
            }
            if (refusal == null) SendItems(s, p, new[] { item });
            Answer(s, p, refusal);
        }

        /// <summary>The refusal, else the heroes (their places, second heroes and stand positions) and the lineup.</summary>
        void Answer(GameSession s, PlayerState p, ErrCodeEnum? refusal)
        {
            if (refusal != null)
            {
                SendError(s, refusal.Value);
                return;
            }
            List<OwnedCard> heroes;
            lock (p) heroes = p.Cards.FindAll(c => !IsEquipment(c.CardId));
            SendCards(s, p, heroes, CardListResponseInfo.DoTypeValue.CardAdd);
            SendQueue(s, p);
        }

        /// <summary>Swaps two places; the leader goes with its card.</summary>
        static void Swap(PlayerState p, int a, int b)
        {
            long card = p.Lineup[a];
            p.Lineup[a] = p.Lineup[b];
            p.Lineup[b] = card;
            if (p.LeaderPlace == a) p.LeaderPlace = b;
            else if (p.LeaderPlace == b) p.LeaderPlace = a;
        }

        /// <summary>The card of a place leaves the lineup, its second heroes with it.</summary>
        static void Leave(PlayerState p, int place)
        {
            p.Seconds.Remove(p.Lineup[place]);
            p.Lineup[place] = 0;
        }

        /// <summary>Whether the card is a second hero of a main card.</summary>
        public static bool IsSecond(PlayerState p, long rid)
        {
            foreach (long[] seconds in p.Seconds.Values)
                if (Array.IndexOf(seconds, rid) >= 0) return true;
            return false;
        }

        static long[] SecondsOf(PlayerState p, long rid)
        {
            long[] seconds;
            return p.Seconds.TryGetValue(rid, out seconds) ? seconds : new long[3];
        }

        static int[] StandOf(PlayerState p, long rid)
        {
            int[] levels;
            return p.StandLevels.TryGetValue(rid, out levels) ? levels : new[] { 1, 1, 1 };
        }

        static OwnedCard Hero(PlayerState p, long rid)
        {
            return rid == 0 ? null : p.Cards.Find(c => c.Rid == rid && !IsEquipment(c.CardId));
        }

        static int Leadership(OwnedCard c)
        {
            return (int)Tables.Num(Tables.Row("NewCardInfo", "cardid", c.CardId), "leadership");
        }

        /// <summary>
        /// What a second hero adds to its main card (NewCardInstanceInfo.UpdateRelative): its attack,
        /// hp or speed (by slot) times the percent of the place's stand-position level, and of the
        /// main card's relation (Data/RelationInfo) when the relation names that hero for that slot.
        /// </summary>
        static int SecondBonus(PlayerState p, OwnedCard main, int slot)
        {
            OwnedCard second = Hero(p, SecondsOf(p, main.Rid)[slot]);
            if (second == null) return 0;
            string[] stands = { "AttAddition", "HPAddition", "SpdAddition" };
            double percent = Tables.Num(Tables.Row("AideLevelUpInfo", "AidePosLevel", StandOf(p, main.Rid)[slot]), stands[slot]);
            foreach (Dictionary<string, string> row in Tables.Rows("RelationInfo"))
                if (Tables.Num(row, "MainID") == main.CardId / 10 * 10 && Tables.Num(row, "AssistantType") == slot && (int)Tables.Num(row, "AssistantID") / 10 == second.CardId / 10)
                    percent += Tables.Num(row, "Number");
            int[] stats = CardStats(second);
            int stat = slot == 0 ? stats[1] : slot == 1 ? stats[0] : stats[2];
            return (int)(stat * percent * 0.01);
        }
    }
}
