// Server stand-in, equipment and treasures: a lineup place puts a piece on or takes it off
// (QueueOpration with an equipment card), equipment is strengthened by EquipGrowUp (EquipmentStrength)
// and refined by PurifyCost (EquipRefine), a treasure is strengthened with the treasures fed to it
// by the treasure exp of EquipGrowUp (Strength, kind 1), its lights are opened, locked and washed by
// BlessCost and BlessInfo (TreasureAppInfo), and equipment is melted in the stove (EquipFuse). What
// changed goes out in the card list before the answer, whose equipment fields (the place wearing
// it, level, refine level, silver spent, lights) come from here.
using System;
using System.Collections.Generic;
using System.Globalization;
using CardGame.Enums;

namespace Server
{
    public partial class OwnedCard
    {
        /// <summary>Equipment: the lineup place (1 to 6) wearing it, 0 for none.</summary>
        public int Place;
        /// <summary>Equipment: hp, attack and speed as strengthening and refining grew them; null for its table's.</summary>
        public int[] Grown;
        /// <summary>Equipment: the silver spent strengthening it (the card list's cost, which its sale gives back).</summary>
        public long Spent;
        /// <summary>A treasure's five lights: open, attribute (BlessInfo AttrID), value, locked.</summary>
        public readonly int[] LightOpen = new int[5], LightAttr = new int[5], LightLock = new int[5];
        public readonly double[] LightValue = new double[5];
    }

    public partial class GameRules
    {
        /// <summary>Stones that wash a treasure's lights (TreasureOpenTheLight counts them).</summary>
        const int WashStone = 4200005;
        static readonly string[] GrowPos = { "Weapon", "Armour", "Horse" };
        static readonly string[] PurifySkill = { "V_EQUIP_ATTACT", "V_EQUIP_MAX_HEALTH", "V_EQUIP_CURRENT_SPEED" };

        /// <summary>Equipment's hp, attack and speed: as grown, else its EquipInfo row's.</summary>
        static int[] EquipStats(OwnedCard c)
        {
            if (c.Grown != null) return (int[])c.Grown.Clone();
            Dictionary<string, string> e = Tables.Row("EquipInfo", "ID", c.CardId);
            return new[] { (int)Tables.Num(e, "HP"), (int)Tables.Num(e, "Attack"), (int)Tables.Num(e, "Speed") };
        }

        /// <summary>
        /// Equipment as RoleCardListInfo's parallel lists (GameRules.CardListInfo), with the place
        /// wearing each piece as its index, the silver spent as its cost and a treasure's lights.
        /// </summary>
        RoleCardListInfo EquipmentListInfo(PlayerState p, List<OwnedCard> pieces)
        {
            RoleCardListInfo info = CardListInfo(p, pieces);
            lock (p)
            {
                for (int i = 0; i < pieces.Count; i++)
                {
                    info.indexList[i] = (short)pieces[i].Place;
                    info.costList[i] = pieces[i].Spent;
                    info.treasureInfoList[i] = Lights(pieces[i]);
                }
            }
            return info;
        }

        /// <summary>A treasure's lights as NewBagManager reads them: "open#attribute#value#locked" joined by '|'.</summary>
        static string Lights(OwnedCard c)
        {
            if (Array.IndexOf(c.LightOpen, 1) < 0) return string.Empty;
            string[] lights = new string[c.LightOpen.Length];
            for (int i = 0; i < lights.Length; i++)
                lights[i] = c.LightOpen[i] + "#" + c.LightAttr[i] + "#" + c.LightValue[i].ToString(CultureInfo.InvariantCulture) + "#" + c.LightLock[i];
            return string.Join("|", lights);
        }

        static Dictionary<string, string> EquipRow(OwnedCard c)
        {
            return c == null || !IsEquipment(c.CardId) ? null : Tables.Row("EquipInfo", "ID", c.CardId);
        }

        /// <summary>The piece's slot: 0 weapon, 1 armour, 2 horse, 3 treasure (EquipPosition).</summary>
        static int Pos(OwnedCard c) { return (int)Tables.Num(EquipRow(c), "Pos"); }

        /// <summary>Where the stat the piece's slot grows sits in EquipStats: weapons attack (1), armour hp (0), horses speed (2).</summary>
        static int SlotStat(OwnedCard c)
        {
            int pos = Pos(c);
            return pos == 0 ? 1 : pos == 1 ? 0 : 2;
        }

        static int Quality(OwnedCard c) { return (int)Tables.Num(EquipRow(c), "Quality"); }

        /// <summary>The pieces of the player, those of the ids that he owns.</summary>
        static List<OwnedCard> OwnedPieces(PlayerState p, IEnumerable<long> rids)
        {
            List<OwnedCard> pieces = new List<OwnedCard>();
            foreach (long rid in rids)
            {
                OwnedCard c = p.Cards.Find(x => x.Rid == rid);
                if (EquipRow(c) != null && !pieces.Contains(c)) pieces.Add(c);
            }
            return pieces;
        }

        /// <summary>The player's treasure, or piece of other equipment, of that id; null for none.</summary>
        static OwnedCard Piece(PlayerState p, long rid, bool treasure)
        {
            List<OwnedCard> piece = OwnedPieces(p, new[] { rid });
            return piece.Count == 1 && (Pos(piece[0]) == 3) == treasure ? piece[0] : null;
        }

        /// <summary>
        /// Puts a piece of equipment on the lineup place of the request (operation 2) or takes it off
        /// (0): the piece of the same slot that the place wore comes off; a place without a card is
        /// refused. The changed pieces go out, then the lineup, as after the lineup's other changes.
        /// False for a card that is no piece of the player's, which is the lineup's own.
        /// </summary>
        bool DressEquipment(GameSession s, PlayerState p, TroopGridOperateRequest req)
        {
            List<OwnedCard> changed = new List<OwnedCard>();
            lock (p)
            {
                List<OwnedCard> piece = OwnedPieces(p, new[] { req.indexOfCard });
                if (piece.Count == 0) return false;
                if (req.index01 < 1 || req.index01 > p.Lineup.Length || p.Lineup[req.index01 - 1] == 0)
                {
                    SendError(s, ErrCodeEnum.CardNoFind);
                    return true;
                }
                OwnedCard on = piece[0];
                if (req.operation == 2)
                {
                    foreach (OwnedCard c in p.Cards)
                    {
                        if (c == on || c.Place != req.index01 || EquipRow(c) == null || Pos(c) != Pos(on)) continue;
                        c.Place = 0;
                        changed.Add(c);
                    }
                    on.Place = req.index01;
                }
                else if (req.operation == 0)
                {
                    on.Place = 0;
                }
                changed.Add(on);
            }
            SendCards(s, p, changed, CardListResponseInfo.DoTypeValue.CardAdd);
            SendQueue(s, p);
            return true;
        }

        /// <summary>
        /// Strengthens a piece of equipment a level for the silver of its level's EquipGrowUp row, up to
        /// twice the player's level; kind 1 (automatic) goes on while the silver lasts. Each level adds
        /// the row's growth of its slot and quality and the refine level's, raised by the refine skills
        /// it has passed, as NewCardInstanceInfo.GetEquipAddValue shows it. The answer lists the levels
        /// gained, one a step.
        /// </summary>
        [Op(OperationCode.EquipmentStrength)]
        void EquipmentStrength(GameSession s, Dictionary<byte, object> d)
        {
            PlayerState p = Player(s);
            if (p == null) return;
            EquipmentStrengthRequestInfo req = new EquipmentStrengthRequestInfo(d);
            List<int> steps = new List<int>();
            OwnedCard c;
            lock (p)
            {
                c = Piece(p, req.equipId, false);
                ErrCodeEnum refusal = ErrCodeEnum.NULL;
                if (c == null) refusal = ErrCodeEnum.CardNoFind;
                else if (c.Level >= p.Level * 2) refusal = ErrCodeEnum.CardLevelMax2;
                else if (p.Silver < LevelUpPay(c)) refusal = ErrCodeEnum.SilverLow;
                if (refusal != ErrCodeEnum.NULL)
                {
                    SendError(s, refusal);
                    return;
                }
                do
                {
                    long pay = LevelUpPay(c);
                    p.Silver -= pay;
                    c.Spent += pay;
                    c.Level++;
                    int[] stats = EquipStats(c);
                    int stat = SlotStat(c);
                    stats[stat] = (int)(stats[stat] + (LevelGrow(c, c.Level) + RefineGrow(c, c.RefineLevel)) * (1 + RefineSkills(c)));
                    c.Grown = stats;
                    steps.Add(1);
                }
                while (req.isAuto == 1 && c.Level < p.Level * 2 && p.Silver >= LevelUpPay(c));
            }
            SendCards(s, p, new[] { c }, CardListResponseInfo.DoTypeValue.CardAdd);
            SendProfile(s, p);
            Dictionary<byte, object> r = new Dictionary<byte, object>();
            new EquipmentStrengthRequestInfo(req.userName, req.equipId, req.cardMtlArray, req.isAuto, s.Account.Key) { UpLevel = steps.ToArray() }.ToDictionary(ref r);
            s.SendEvent((byte)OperationCode.EquipmentStrength, r);
        }

        static long LevelUpPay(OwnedCard c)
        {
            return (long)Tables.Num(Tables.Row("EquipGrowUp", "EquipLevel", c.Level), "LevelupPayMoney");
        }

        /// <summary>A level's growth for the piece's slot and quality (EquipGrowUpInfo.GetLevelUpGrowNumByPos: S, A, B, C).</summary>
        static double LevelGrow(OwnedCard c, int level)
        {
            int quality = Quality(c);
            string grade = quality == 9 ? string.Empty : quality == 6 ? "A" : quality == 3 ? "B" : "C";
            return Tables.Num(Tables.Row("EquipGrowUp", "EquipLevel", level), GrowPos[Pos(c)] + "LevelupGrowNum" + grade);
        }

        /// <summary>What a refine level adds to each level's growth of the piece's slot (PurifyCost); none below the first.</summary>
        static double RefineGrow(OwnedCard c, long refine)
        {
            return Tables.Num(Tables.Row("PurifyCost", "Lv", refine), GrowPos[Pos(c)] + "PurifyGrowNum");
        }

        /// <summary>The refine skills of the piece (EquipTemplateInfo.GetPurityIDInfo) of its slot's stat that its refine level has passed, as a fraction.</summary>
        static double RefineSkills(OwnedCard c)
        {
            int quality = Quality(c), purify = (int)Tables.Num(EquipRow(c), "PurifyID") / 100 * 100;
            int steps = quality > 6 ? 5 : quality > 3 ? 4 : quality > 0 ? 2 : 0;
            double add = 0;
            for (int step = 1; step <= steps; step++)
            {
                Dictionary<string, string> skill = Tables.Row("EquipPurify", "PurifyID", purify + step * 3);
                if (Tables.Text(skill, "SkillType") == PurifySkill[Pos(c)] && Tables.Num(skill, "PurifyUnlockLv") < c.RefineLevel) add += Tables.Num(skill, "Num1") / 100.0;
            }
            return add;
        }

        /// <summary>
        /// Refines a piece of equipment one level, for the items of the next level's PurifyCost row, up
        /// to its quality's cap (EquipTemplateInfo.GetStoveLevelMax); its stat grows by what the new
        /// refine level adds to each level above the first, as EquipRefining shows it.
        /// </summary>
        [Op(OperationCode.EquipRefine)]
        void EquipRefine(GameSession s, Dictionary<byte, object> d)
        {
            PlayerState p = Player(s);
            if (p == null) return;
            EquipRefineRequestInfo req = new EquipRefineRequestInfo(d);
            OwnedCard c;
            int item;
            lock (p)
            {
                c = Piece(p, req.equipId, false);
                Dictionary<string, string> cost = c == null ? null : Tables.Row("PurifyCost", "Lv", c.RefineLevel + 1);
                item = (int)Tables.Num(cost, "NeedItemID");
                int need = (int)Tables.Num(cost, "NeedNum");
                ErrCodeEnum refusal = ErrCodeEnum.NULL;
                if (c == null) refusal = ErrCodeEnum.CardNoFind;
                else if (Quality(c) == 0) refusal = ErrCodeEnum.CQualityCardCannotRefine;
                else if (c.RefineLevel >= RefineMax(Quality(c)) || cost == null) refusal = ErrCodeEnum.RefineLvInMax;
                else if (ItemCount(p, item) < need) refusal = ErrCodeEnum.NumberNotEnough;
                if (refusal != ErrCodeEnum.NULL)
                {
                    SendError(s, refusal);
                    return;
                }
                p.Items[item] -= need;
                int[] stats = EquipStats(c);
                int stat = SlotStat(c);
                stats[stat] += (int)((RefineGrow(c, c.RefineLevel + 1) - RefineGrow(c, c.RefineLevel)) * (c.Level - 1));
                c.Grown = stats;
                c.RefineLevel++;
            }
            SendItems(s, p, new[] { item });
            SendCards(s, p, new[] { c }, CardListResponseInfo.DoTypeValue.CardAdd);
            Dictionary<byte, object> r = new Dictionary<byte, object>();
            new EquipRefineRequestInfo(req.userName, req.equipId, s.Account.Key).ToDictionary(ref r);
            s.SendEvent((byte)OperationCode.EquipRefine, r);
        }

        /// <summary>The refine cap of a quality: C 0, B 6, A 12, S 15 (EquipTemplateInfo.GetStoveLevelMax).</summary>
        static int RefineMax(int quality)
        {
            return quality == 3 ? 6 : quality == 6 ? 12 : quality == 9 ? 15 : 0;
        }

        /// <summary>
        /// Strengthens a treasure with the treasures fed to it (a strengthen of kind 1, which
        /// TreasureStrength sends): their exp (the treasure exp of their levels and their own, and
        /// their EquipInfo TreasureExp), no more than the treasure's way to its top level needs, for ten
        /// silver a point; each level passed adds the next level's treasure growth to its attack, hp
        /// and speed. The fed treasures, none worn, leave the bag. Other kinds are the heroes'.
        /// </summary>
        void StrengthTreasure(GameSession s, PlayerState p, CardStrengthRequestInfo req)
        {
            List<OwnedCard> fed;
            OwnedCard c;
            lock (p)
            {
                c = Piece(p, req.indexSource, true);
                fed = OwnedPieces(p, req.indexDeath ?? new long[0]);
                int top = TreasureMax(c == null ? 0 : Quality(c));
                long exp = 0;
                foreach (OwnedCard f in fed) exp += TreasureExp(1, f.Level) + f.Exp + (long)Tables.Num(EquipRow(f), "TreasureExp");
                if (c != null) exp = Math.Min(exp, TreasureExp(c.Level, top) - c.Exp);
                ErrCodeEnum refusal = ErrCodeEnum.NULL;
                if (c == null) refusal = ErrCodeEnum.CardNoFind;
                else if (c.Level >= top) refusal = ErrCodeEnum.CurrentCardLevelMax;
                else if (fed.Count == 0) refusal = ErrCodeEnum.SelectOneCard;
                else if (fed.Contains(c)) refusal = ErrCodeEnum.StrengthNoEatMe;
                else if (fed.Exists(f => f.Place != 0 || Pos(f) != 3)) refusal = ErrCodeEnum.CardTroopNoStrength;
                else if (p.Silver < exp * 10) refusal = ErrCodeEnum.SilverLow;
                if (refusal != ErrCodeEnum.NULL)
                {
                    SendError(s, refusal);
                    return;
                }
                p.Silver -= exp * 10;
                foreach (OwnedCard f in fed) p.Cards.Remove(f);
                c.Exp += exp;
                int[] stats = EquipStats(c);
                for (long need = TreasureExp(c.Level, c.Level + 1); c.Level < top && c.Exp >= need; need = TreasureExp(c.Level, c.Level + 1))
                {
                    c.Exp -= need;
                    c.Level++;
                    Dictionary<string, string> grow = Tables.Row("EquipGrowUp", "EquipLevel", c.Level);
                    stats[0] += (int)Tables.Num(grow, "TreasuresGrowNum2");
                    stats[1] += (int)Tables.Num(grow, "TreasuresGrowNum1");
                    stats[2] += (int)Tables.Num(grow, "TreasuresGrowNum3");
                }
                if (c.Level >= top) c.Exp = 0;
                c.Grown = stats;
            }
            SendCards(s, p, fed, CardListResponseInfo.DoTypeValue.CardDel);
            SendCards(s, p, new[] { c }, CardListResponseInfo.DoTypeValue.CardAdd);
            SendProfile(s, p);
            Dictionary<byte, object> r = new Dictionary<byte, object>();
            new CardStrengthRequestInfo(req.indexSource, req.indexDeath, req.strengthType, s.Account.Key).ToDictionaryParams(ref r);
            s.SendEvent((byte)OperationCode.Strength, r);
        }

        /// <summary>The treasure exp from one level to another (EquipManager.GetNeedExpUpToMaxLevel).</summary>
        static long TreasureExp(int from, int to)
        {
            long exp = 0;
            for (int level = from; level < to; level++) exp += (long)Tables.Num(Tables.Row("EquipGrowUp", "EquipLevel", level), "TreasuresEXP");
            return exp;
        }

        /// <summary>A treasure's top level: B 10, A 20, S 30 (EquipTemplateInfo.GetMaxLevel).</summary>
        static int TreasureMax(int quality)
        {
            return quality == 3 ? 10 : quality == 6 ? 20 : quality == 9 ? 30 : 0;
        }

        /// <summary>
        /// A treasure's lights (TreasureAppInfo; action 0 open, 1 lock, 2 unlock, 3 wash, with the light
        /// counted from 1): its quality opens B 3, A 4, S 5 lights, one after the other, each for the gold
        /// (else the silver) of its BlessCost row, and rolls an attribute of BlessInfo with a value between
        /// its lowest and highest (a fraction for the attributes given in percent); all but one open light
        /// may be locked; a wash rolls every open light that is not locked again, for the wash stones and
        /// silver of the BlessCost row of as many locks.
        /// </summary>
        [Op(OperationCode.TreasureAppInfo)]
        void TreasureLights(GameSession s, Dictionary<byte, object> d)
        {
            PlayerState p = Player(s);
            if (p == null) return;
            TreasureAppInfoRequest req = new TreasureAppInfoRequest(d);
            bool profile = false, stones = false;
            OwnedCard c;
            lock (p)
            {
                c = Piece(p, req.treasureID, true);
                int quality = c == null ? 0 : Quality(c), count = quality == 3 ? 3 : quality == 6 ? 4 : quality == 9 ? 5 : 0;
                int i = req.treAttNum - 1, open = c == null ? 0 : Array.FindAll(c.LightOpen, x => x == 1).Length, locks = 0;
                for (int k = 0; c != null && k < c.LightOpen.Length; k++) if (c.LightOpen[k] == 1 && c.LightLock[k] == 1) locks++;
                Dictionary<string, string> cost = req.actionFlag == 0 ? Tables.Row("BlessCost", "SpaceID", req.treAttNum) : null;
                if (req.actionFlag == 3) foreach (Dictionary<string, string> row in Tables.Rows("BlessCost")) if (Tables.Num(row, "LockedNum") == locks) cost = row;
                long gold = (long)Tables.Num(cost, "NeedGold"), silver = req.actionFlag == 0 ? (gold > 0 ? 0 : (long)Tables.Num(cost, "SpaceNeedMoney")) : (long)Tables.Num(cost, "NeedMoney");
                int stone = req.actionFlag == 3 ? (int)Tables.Num(cost, "NeedItem") : 0;
                ErrCodeEnum refusal = ErrCodeEnum.NULL;
                if (c == null) refusal = ErrCodeEnum.CardNoFind;
                else if (req.actionFlag != 3 && (i < 0 || i >= count)) refusal = ErrCodeEnum.PleaseOpenUpperProp;
                else if (req.actionFlag == 0 && (c.LightOpen[i] == 1 || (i > 0 && c.LightOpen[i - 1] == 0))) refusal = ErrCodeEnum.PleaseOpenUpperProp;
                else if ((req.actionFlag == 1 || req.actionFlag == 2) && c.LightOpen[i] == 0) refusal = ErrCodeEnum.QingXianKaiGuangBaoWuShuXing;
                else if (req.actionFlag == 1 && (c.LightLock[i] == 1 || locks >= open - 1)) refusal = ErrCodeEnum.CannotLockAllItem;
                else if (req.actionFlag == 3 && open == 0) refusal = ErrCodeEnum.QingXianKaiGuangBaoWuShuXing;
                else if (req.actionFlag == 3 && ItemCount(p, WashStone) < stone) refusal = ErrCodeEnum.KaiGuangShiNotEnough;
                else if (p.Gold < gold) refusal = ErrCodeEnum.GoldLow;
                else if (p.Silver < silver) refusal = ErrCodeEnum.SilverLow;
                if (refusal != ErrCodeEnum.NULL)
                {
                    SendError(s, refusal);
                    return;
                }
                p.Gold -= gold;
                p.Silver -= silver;
                profile = gold > 0 || silver > 0;
                if (stone > 0)
                {
                    p.Items[WashStone] -= stone;
                    stones = true;
                }
                if (req.actionFlag == 0)
                {
                    c.LightOpen[i] = 1;
                    RollLight(c, i);
                }
                else if (req.actionFlag == 1 || req.actionFlag == 2) c.LightLock[i] = req.actionFlag == 1 ? 1 : 0;
                else for (int k = 0; k < count; k++) if (c.LightOpen[k] == 1 && c.LightLock[k] == 0) RollLight(c, k);
            }
            if (stones) SendItems(s, p, new[] { WashStone });
            if (profile) SendProfile(s, p);
            SendCards(s, p, new[] { c }, CardListResponseInfo.DoTypeValue.CardAdd);
            Dictionary<byte, object> r = new Dictionary<byte, object>();
            new TreasureAppInfoRequest(req.treasureID, req.treAtt, req.userName, req.actionFlag, req.treAttNum, s.Account.Key).ToDictionary(ref r);
            s.SendEvent((byte)OperationCode.TreasureAppInfo, r);
        }

        /// <summary>An attribute of BlessInfo (not the empty one) and its value, from its lowest (Mix3) to its highest (Max1).</summary>
        void RollLight(OwnedCard c, int i)
        {
            List<Dictionary<string, string>> attrs = Tables.Rows("BlessInfo").FindAll(row => Tables.Num(row, "AttrID") > 0);
            lock (m_Random)
            {
                Dictionary<string, string> attr = attrs[m_Random.Next(attrs.Count)];
                int value = m_Random.Next((int)Tables.Num(attr, "Mix3"), (int)Tables.Num(attr, "Max1") + 1);
                c.LightAttr[i] = (int)Tables.Num(attr, "AttrID");
                c.LightValue[i] = Tables.Num(attr, "DataType") == 0 ? value : value / 100.0;
            }
        }

        /// <summary>
        /// Melts equipment in the stove (EquipFuse): pieces of quality B, A or S that are worn by no
        /// place, never strengthened nor refined (NewBagManager.EquipSortStove); each gives the refine
        /// stones that refining takes (PurifyCost), one for each grade of its quality (B 1, A 2, S 3).
        /// </summary>
        [Op(OperationCode.EquipFuse)]
        void EquipFuse(GameSession s, Dictionary<byte, object> d)
        {
            PlayerState p = Player(s);
            if (p == null) return;
            EquipFuseRequestInfo req = new EquipFuseRequestInfo(d);
            List<OwnedCard> melted;
            Gains gains = new Gains();
            lock (p)
            {
                melted = OwnedPieces(p, req.equipIds ?? new long[0]);
                if (melted.Count == 0)
                {
                    SendError(s, ErrCodeEnum.HaveNotSelectEquip);
                    return;
                }
                if (melted.Count < req.equipIds.Length || melted.Exists(c => Pos(c) > 2 || Quality(c) < 3 || c.Place != 0 || c.Level > 1 || c.RefineLevel > 0))
                {
                    SendError(s, ErrCodeEnum.CantStove);
                    return;
                }
                int stone = (int)Tables.Num(Tables.Row("PurifyCost", "Lv", 1), "NeedItemID");
                foreach (OwnedCard c in melted)
                {
                    p.Cards.Remove(c);
                    Give(p, AwardType.Item, stone, Quality(c) / 3, gains);
                }
            }
            SendCards(s, p, melted, CardListResponseInfo.DoTypeValue.CardDel);
            SendGains(s, p, gains);
            Dictionary<byte, object> r = new Dictionary<byte, object>();
            new EquipFuseRequestInfo(req.userName, req.equipIds, s.Account.Key).ToDictionary(ref r);
            s.SendEvent((byte)OperationCode.EquipFuse, r);
        }
    }
}
