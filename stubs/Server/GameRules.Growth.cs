// Server stand-in, card growth: a hero is strengthened with the cards fed to it (Strength), relived
// at its top level into the card of its next stage (Relive), given the talent of another card
// (TalentTransfer) and taught the lead skill it rolled (ChiefSkillRandom, ChiefSkillStudy), by the
// rules that the client's screens (UIStrength, UIZhuanSheng, UITalent, UILeadSkill) and tables
// (NewCardInfo, CardSellInfo, TalentInfo, StageNeed, NewSkillInfo) show. The changed cards, items and
// profile are pushed before the answer; a refusal goes out as the client's error notice, the lead
// skill's in its answer.
using System;
using System.Collections.Generic;
using CardGame.Enums;

namespace Server
{
    public partial class GameRules
    {
        /// <summary>The silver for passing on the talent of each slot (UITalent.GetTalentID).</summary>
        static readonly long[] TalentCost = { 10000, 100000, 150000 };
        /// <summary>The talent index the client sends for each slot (UITalent.OnClickStudySkill).</summary>
        static readonly byte[] TalentIndex = { 1, 4, 7 };

        /// <summary>The lead skills: the skills of no hero that cost rage (NewSkillInfo heroName and skillPay).</summary>
        static List<int> LeadSkills()
        {
            List<int> ids = new List<int>();
            foreach (Dictionary<string, string> row in Tables.Rows("NewSkillInfo"))
                if (Tables.Text(row, "heroName").Length == 0 && Tables.Num(row, "skillPay") > 0) ids.Add((int)Tables.Num(row, "skillID"));
            return ids;
        }

        /// <summary>A lead skill drawn for a new common hero card (the cards the lead-skill tab lists); none for the others.</summary>
        public static int NewChiefSkill(int cardId)
        {
            Dictionary<string, string> card = Tables.Row("NewCardInfo", "cardid", cardId);
            if (card == null || Tables.Num(card, "CardType") != (int)E_CardFunctionType.Common) return 0;
            return Draw(LeadSkills(), 0);
        }

        /// <summary>One of the ids other than but; 0 when there is none.</summary>
        static int Draw(List<int> ids, int but)
        {
            ids.Remove(but);
            if (ids.Count == 0) return 0;
            lock (s_TalentRandom) return ids[s_TalentRandom.Next(ids.Count)];
        }

        /// <summary>The letter of a hero's grade (NewCardInfo reliveMax), which names its columns of CardSellInfo; null for none.</summary>
        static string Grade(Dictionary<string, string> card)
        {
            switch ((E_CardReliveMax)(int)Tables.Num(card, "reliveMax"))
            {
                case E_CardReliveMax.S: return "S";
                case E_CardReliveMax.A: return "A";
                case E_CardReliveMax.B: return "B";
                case E_CardReliveMax.C: return "C";
                default: return null;
            }
        }

        /// <summary>The exp a hero needs from level 1 to that level: its grade's LevelNeed (StrengthManager.GetCardThisLevelAllExp).</summary>
        static long LevelExp(Dictionary<string, string> card, int level)
        {
            string grade = Grade(card);
            return grade == null ? 0 : (long)Tables.Num(Tables.Row("CardSellInfo", "Level", level), grade == "S" ? "LevelNeed" : "LevelNeed" + grade);
        }

        /// <summary>The exp from a level to the next, 0 past the table (StrengthManager.GetCardLevelUpNeedExp).</summary>
        static long LevelUpExp(Dictionary<string, string> card, int level)
        {
            long next = LevelExp(card, level + 1);
            return next == 0 ? 0 : Math.Abs(next - LevelExp(card, level));
        }

        /// <summary>The exp a fed card gives: its special exp, else its grade's exp at its level (StrengthManager.GetGiveExp).</summary>
        static long FeedExp(OwnedCard c)
        {
            Dictionary<string, string> card = Tables.Row("NewCardInfo", "cardid", c.CardId);
            long special = (long)Tables.Num(card, "specialexp");
            string grade = Grade(card);
            if (special > 0 || grade == null) return special;
            return (long)Tables.Num(Tables.Row("CardSellInfo", "Level", c.Level), grade + "Exp");
        }

        /// <summary>
        /// A value changed by the card's talents of that type, in percent, a slot's talent counting
        /// from the card's third, sixth and ninth star (TalentManager.CalStrengthExp, CalStrengthCost).
        /// </summary>
        static long ByTalents(OwnedCard c, string type, long value)
        {
            float percent = 0f;
            int star = c.CardId % 10 + 1;
            for (int i = 0; i < c.Talents.Length; i++)
            {
                Dictionary<string, string> talent = Tables.Row("TalentInfo", "TalentID", c.Talents[i]);
                if (star >= 3 * (i + 1) && Tables.Text(talent, "Type") == type) percent += (float)Tables.Num(talent, "Number");
            }
            return (long)(value * (percent + 100f) / 100f);
        }

        static OwnedCard Owned(PlayerState p, long rid)
        {
            return p.Cards.Find(c => c.Rid == rid);
        }

        /// <summary>The player's cards of these rids, each once.</summary>
        static List<OwnedCard> Owned(PlayerState p, long[] rids)
        {
            List<OwnedCard> cards = new List<OwnedCard>();
            foreach (long rid in rids ?? new long[0])
            {
                OwnedCard c = Owned(p, rid);
                if (c != null && !cards.Contains(c)) cards.Add(c);
            }
            return cards;
        }

        static bool InLineup(PlayerState p, OwnedCard c)
        {
            return Array.IndexOf(p.Lineup, c.Rid) >= 0;
        }

        /// <summary>Sends the refusal's error notice; false when there is none.</summary>
        bool Refused(GameSession s, ErrCodeEnum refusal)
        {
            if (refusal == ErrCodeEnum.NULL) return false;
            SendError(s, refusal);
            return true;
        }

        /// <summary>Pushes the cards that left the bag, the changed card and the profile.</summary>
        void SendChanged(GameSession s, PlayerState p, List<OwnedCard> gone, OwnedCard card)
        {
            SendCards(s, p, gone, CardListResponseInfo.DoTypeValue.CardDel);
            SendCards(s, p, new[] { card }, CardListResponseInfo.DoTypeValue.CardAdd);
            SendProfile(s, p);
        }

        /// <summary>
        /// Strengthens a hero with the cards fed to it, as UIStrength shows: their exp, raised by the
        /// hero's exp talents, levels it by its grade's table up to its top level (a level is passed
        /// once its exp is reached), for a fifth of the exp, no more than its way to the top needs,
        /// in silver, lowered by its pay talents. The fed cards, none of the lineup, leave the bag.
        /// </summary>
        [Op(OperationCode.Strength)]
        void Strength(GameSession s, Dictionary<byte, object> d)
        {
            PlayerState p = Player(s);
            if (p == null) return;
            CardStrengthRequestInfo req = new CardStrengthRequestInfo(d);
            // Kind 1 is a treasure's strengthen (TreasureStrength), kind 0 a hero's.
            if (req.strengthType == 1) { StrengthTreasure(s, p, req); return; }
            List<OwnedCard> fed;
            OwnedCard card;
            lock (p)
            {
                card = Owned(p, req.indexSource);
                fed = Owned(p, req.indexDeath);
                Dictionary<string, string> row = card == null ? null : Tables.Row("NewCardInfo", "cardid", card.CardId);
                int top = (int)Tables.Num(row, "maxLevel");
                long exp = 0, cost = 0;
                ErrCodeEnum refusal = ErrCodeEnum.NULL;
                if (row == null) refusal = ErrCodeEnum.CardNoFind;
                else if (fed.Count == 0) refusal = ErrCodeEnum.SelectOneCard;
                else if (fed.Contains(card)) refusal = ErrCodeEnum.StrengthNoEatMe;
                else if (fed.Exists(f => InLineup(p, f))) refusal = ErrCodeEnum.CardTroopNoStrength;
                else if (card.Level >= top) refusal = ErrCodeEnum.CardLevelMax;
                else
                {
                    foreach (OwnedCard f in fed) exp += FeedExp(f);
                    cost = ByTalents(card, "V_PAY", Math.Min(exp, LevelExp(row, top) - LevelExp(row, card.Level) - card.Exp) / 5);
                    if (p.Silver < cost) refusal = ErrCodeEnum.SilverLow;
                }
                if (Refused(s, refusal)) return;
                p.Silver -= cost;
                foreach (OwnedCard f in fed) p.Cards.Remove(f);
                card.Exp += ByTalents(card, "V_CARDEXP", exp);
                for (long need = LevelUpExp(row, card.Level); card.Level < top && need > 0 && card.Exp >= need; need = LevelUpExp(row, card.Level))
                {
                    card.Exp -= need;
                    card.Level++;
                }
                if (card.Level >= top) card.Exp = 0;
            }
            SendChanged(s, p, fed, card);
            Dictionary<byte, object> r = new Dictionary<byte, object>();
            new CardStrengthRequestInfo(req.indexSource, req.indexDeath, req.strengthType, s.Account.Key).ToDictionaryParams(ref r);
            s.SendEvent((byte)OperationCode.Strength, r);
        }

        /// <summary>
        /// Relives a hero at its top level into the card of its next stage (NewCardInfo reliveTarget),
        /// back at level 1, for the gold, items and cards that its stage's StageNeed row asks (the stage
        /// is the last digit of the card id, as UIZhuanSheng reads it); the cards given must be of the
        /// row's stage and out of the lineup.
        /// </summary>
        [Op(OperationCode.Relive)]
        void Relive(GameSession s, Dictionary<byte, object> d)
        {
            PlayerState p = Player(s);
            if (p == null) return;
            HeroCardReliveRequestInfo req = new HeroCardReliveRequestInfo(d);
            List<OwnedCard> given;
            List<int> items = new List<int>();
            OwnedCard card;
            lock (p)
            {
                card = Owned(p, req.rid);
                given = Owned(p, req.materialIds);
                Dictionary<string, string> row = card == null ? null : Tables.Row("NewCardInfo", "cardid", card.CardId);
                Dictionary<string, string> need = card == null ? null : Tables.Row("StageNeed", "Stage", card.CardId % 10);
                int target = (int)Tables.Num(row, "reliveTarget");
                ErrCodeEnum refusal = ErrCodeEnum.NULL;
                if (row == null) refusal = ErrCodeEnum.CardNoFind;
                else if (card.Level != (int)Tables.Num(row, "maxLevel") || target == 0) refusal = ErrCodeEnum.ReliveCardDisable;
                else if (need == null) refusal = ErrCodeEnum.ReliveNoFind;
                else if (p.Gold < Tables.Num(need, "NeedGold")) refusal = ErrCodeEnum.GoldLow;
                else if (ItemCount(p, (int)Tables.Num(need, "NeedID1")) < Tables.Num(need, "NeedNum1") || ItemCount(p, (int)Tables.Num(need, "NeedID2")) < Tables.Num(need, "NeedNum2")) refusal = ErrCodeEnum.RelivePropLow;
                else if (given.Contains(card)) refusal = ErrCodeEnum.ReliveNoEatMe;
                else if (given.Exists(m => InLineup(p, m))) refusal = ErrCodeEnum.CardTroopNoReliveEat;
                else if (given.Count < Tables.Num(need, "NeedCardNum") || given.Exists(m => m.CardId % 10 != Tables.Num(need, "NeedCardStage"))) refusal = ErrCodeEnum.ReliveEatStarError;
                if (Refused(s, refusal)) return;
                p.Gold -= (long)Tables.Num(need, "NeedGold");
                for (int k = 1; k <= 2; k++)
                {
                    int id = (int)Tables.Num(need, "NeedID" + k), count = (int)Tables.Num(need, "NeedNum" + k);
                    if (count <= 0) continue;
                    p.Items[id] -= count;
                    items.Add(id);
                }
                foreach (OwnedCard m in given) p.Cards.Remove(m);
                card.CardId = target;
                card.Level = 1;
                card.Exp = 0;
            }
            SendItems(s, p, items);
            SendChanged(s, p, given, card);
            Dictionary<byte, object> r = new Dictionary<byte, object>();
            new HeroCardReliveRequestInfo(req.rid, given.ConvertAll(m => m.Rid), s.Account.Key).ToDictionary(ref r);
            s.SendEvent((byte)OperationCode.Relive, r);
        }

        /// <summary>
        /// Passes the talent of one slot from the giving card to the taking card, which the request
        /// names first (UITalent.OnClickStudySkill), for that slot's silver; both must have a talent
        /// there. The giving card, none of the lineup (UITalent does not offer those), leaves the bag.
        /// </summary>
        [Op(OperationCode.TalentTransfer)]
        void TalentTransfer(GameSession s, Dictionary<byte, object> d)
        {
            PlayerState p = Player(s);
            if (p == null) return;
            TalentTransRequestInfo req = new TalentTransRequestInfo(d);
            int slot = Array.IndexOf(TalentIndex, req.select);
            OwnedCard taker, giver;
            lock (p)
            {
                taker = Owned(p, req.srcRid);
                giver = Owned(p, req.desRid);
                ErrCodeEnum refusal = ErrCodeEnum.NULL;
                if (taker == null || giver == null || taker == giver || slot < 0) refusal = ErrCodeEnum.CardNoFind;
                else if (InLineup(p, giver)) refusal = ErrCodeEnum.CardTroopNoStrength;
                else if (giver.Talents[slot] == 0 || taker.Talents[slot] == 0) refusal = ErrCodeEnum.HaveNoTalent;
                else if (p.Silver < TalentCost[slot]) refusal = ErrCodeEnum.SilverLow;
                if (Refused(s, refusal)) return;
                p.Silver -= TalentCost[slot];
                taker.Talents[slot] = giver.Talents[slot];
                p.Cards.Remove(giver);
            }
            SendChanged(s, p, new List<OwnedCard> { giver }, taker);
            Dictionary<byte, object> r = new Dictionary<byte, object>();
            new TalentTransRequestInfo(req.userName, req.srcRid, req.desRid, req.select, s.Account.Key).ToDictionary(ref r);
            s.SendEvent((byte)OperationCode.TalentTransfer, r);
        }

        /// <summary>
        /// Rolls a lead skill other than the card's own for it to learn (UILeadSkill shows it as the
        /// card's refineLevel). Free: UILeadSkill charges from a study count that nothing sets.
        /// </summary>
        [Op(OperationCode.ChiefSkillRandom)]
        void ChiefSkillRandom(GameSession s, Dictionary<byte, object> d)
        {
            LeadSkill(s, d, OperationCode.ChiefSkillRandom, (req, card) =>
            {
                card.RefineLevel = Draw(LeadSkills(), card.ChiefSkill);
                return ErrCodeEnum.NULL;
            });
        }

        /// <summary>The card learns the lead skill it rolled, which the request names; none is left to learn.</summary>
        [Op(OperationCode.ChiefSkillStudy)]
        void ChiefSkillStudy(GameSession s, Dictionary<byte, object> d)
        {
            LeadSkill(s, d, OperationCode.ChiefSkillStudy, (req, card) =>
            {
                if (card.RefineLevel == 0 || card.RefineLevel != req.chiefSkillId) return ErrCodeEnum.HaveNoStudySkill;
                card.ChiefSkill = req.chiefSkillId;
                card.RefineLevel = 0;
                return ErrCodeEnum.NULL;
            });
        }

        /// <summary>
        /// Changes a card of the player that has a lead skill, pushes it and answers with the skill
        /// rolled or learnt, or with the refusal's code as the answer's ErrorCode.
        /// </summary>
        void LeadSkill(GameSession s, Dictionary<byte, object> d, OperationCode code, Func<ChiefSkillRandomRequest, OwnedCard, ErrCodeEnum> change)
        {
            PlayerState p = Player(s);
            if (p == null) return;
            ChiefSkillRandomRequest req = new ChiefSkillRandomRequest(d);
            ErrCodeEnum refusal;
            OwnedCard card;
            int skill = 0;
            lock (p)
            {
                card = Owned(p, req.addCardId);
                refusal = card == null || card.ChiefSkill == 0 ? ErrCodeEnum.CardNoFind : change(req, card);
                if (refusal == ErrCodeEnum.NULL) skill = code == OperationCode.ChiefSkillRandom ? (int)card.RefineLevel : card.ChiefSkill;
            }
            if (refusal == ErrCodeEnum.NULL) SendCards(s, p, new[] { card }, CardListResponseInfo.DoTypeValue.CardAdd);
            Dictionary<byte, object> r = new Dictionary<byte, object>();
            new ChiefSkillRandomRequest(req.addCardId, req.userName, skill, (int)refusal, s.Account.Key).ToDictionary(ref r);
            s.SendEvent((byte)code, r);
        }
    }
}
