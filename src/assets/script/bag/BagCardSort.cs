/*
 * Compares bag cards for sorting by a list of sort keys that callers fill with addSortParam and
 * empty with clearSortParam. Compare walks the keys in list order and returns the first non-zero
 * result from CompareBy. With no keys, or when every key ties, two cards compare equal. CompareBy
 * maps each SortType to one value per card and hands the pair, as longs, to Up or Down. Some keys
 * read manager state (army state, stove output, card star), so the order can change when that
 * state does.
 */
using System.Collections.Generic;

namespace assets.script.bag
{
    /// <summary>
    /// Orders bag cards by the sort keys in the order they were added; a later key only breaks
    /// ties of the earlier ones. Down is high to low, Up low to high.
    /// </summary>
    public class BagCardSort : IComparer<NewCardInstanceInfo>
    {
        /// <summary>
        /// Keys persist across sorts until clearSortParam is called, so a caller that adds keys
        /// without clearing extends the previous order.
        /// </summary>
        private List<SortType> mSortParams = new List<SortType>();

        public void addSortParam(SortType sortType)
        {
            mSortParams.Add(sortType);
        }

        public void clearSortParam()
        {
            mSortParams.Clear();
        }

        public int Compare(NewCardInstanceInfo a, NewCardInstanceInfo b)
        {
            // Example: keys StarDown then LevelDown; two 5-star cards of levels 30 and 40 tie on
            // star, so the level-40 card comes first.
            foreach (SortType sortType in mSortParams)
            {
                int result = CompareBy(sortType, a, b);
                if (result != 0)
                {
                    return result;
                }
            }
            // Zero lets List.Sort place equal cards in any order, since its sort is not stable.
            return 0;
        }

        private static int CompareBy(SortType sortType, NewCardInstanceInfo a, NewCardInstanceInfo b)
        {
            switch (sortType)
            {
                // Level keys for cards and equipment read the same Level field, as do the two Exp
                // and two rid pairs, so each pair orders the same way.
                case SortType.SortType_LevelDown: return Down(a.Level, b.Level);
                case SortType.SortType_LevelUp: return Up(a.Level, b.Level);
                case SortType.SortType_TanlentDown: return Down(Talent(a), Talent(b));
                case SortType.SortType_TanlentUp: return Up(Talent(a), Talent(b));
                case SortType.SortType_StarDown: return Down(Star(a), Star(b));
                case SortType.SortType_StarUp: return Up(Star(a), Star(b));
                case SortType.SortType_AttackDown: return Down(a.Attack, b.Attack);
                case SortType.SortType_AttackUp: return Up(a.Attack, b.Attack);
                case SortType.SortType_SpeedDown: return Down(a.Speed, b.Speed);
                case SortType.SortType_SpeedUp: return Up(a.Speed, b.Speed);
                case SortType.SortType_HpDown: return Down(a.Hp, b.Hp);
                case SortType.SortType_HpUp: return Up(a.Hp, b.Hp);
                case SortType.SortType_BingZhongDown: return Down(a.tempelateInfo.mProfession, b.tempelateInfo.mProfession);
                case SortType.SortType_BingZhongUp: return Up(a.tempelateInfo.mProfession, b.tempelateInfo.mProfession);
                case SortType.SortType_CountyDown: return Down(a.tempelateInfo.mNation, b.tempelateInfo.mNation);
                case SortType.SortType_CountyUp: return Up(a.tempelateInfo.mNation, b.tempelateInfo.mNation);
                case SortType.SortType_LeadDown: return Down(a.tempelateInfo.mLeaderShip, b.tempelateInfo.mLeaderShip);
                case SortType.SortType_LeadUp: return Up(a.tempelateInfo.mLeaderShip, b.tempelateInfo.mLeaderShip);
                case SortType.SortType_StatusDown: return Down(Status(a), Status(b));
                case SortType.SortType_StatusUp: return Up(Status(a), Status(b));
                case SortType.SortType_HeroPosDown: return Down(a.index, b.index);
                case SortType.SortType_HeroPosUp: return Up(a.index, b.index);
                case SortType.SortType_IDDown: return Down(a.rid, b.rid);
                case SortType.SortType_IDUp: return Up(a.rid, b.rid);
                // Selected cards (1) come before unselected ones (0), and in-use cards likewise
                // come before the rest.
                case SortType.SortType_Select: return Down(a.mIsSelect ? 1 : 0, b.mIsSelect ? 1 : 0);
                case SortType.SortType_ISUse: return Down(a.mIsUse ? 1 : 0, b.mIsUse ? 1 : 0);
                case SortType.SortType_ABCSDown: return Down(a.tempelateInfo.mReliveMax, b.tempelateInfo.mReliveMax);
                case SortType.SortType_ABCSUp: return Up(a.tempelateInfo.mReliveMax, b.tempelateInfo.mReliveMax);
                case SortType.SortType_ExpDown: return Down(a.Exp, b.Exp);
                case SortType.SortType_ExpUp: return Up(a.Exp, b.Exp);
                // CommonInHead puts common cards first; SpecialInTail sorts by IsSpecial
                // ascending, so cards that are neither common nor NONO go last.
                case SortType.SortType_CommonInHead: return Down(IsCommon(a), IsCommon(b));
                case SortType.SortType_SpecialInTail: return Up(IsSpecial(a), IsSpecial(b));
                case SortType.SortType_EquipABCSDown: return Down(a.equipTemplate.quality, b.equipTemplate.quality);
                case SortType.SortType_EquipABCSUp: return Up(a.equipTemplate.quality, b.equipTemplate.quality);
                case SortType.SortType_EquipExpDown: return Down(a.Exp, b.Exp);
                case SortType.SortType_EquipExpUp: return Up(a.Exp, b.Exp);
                // pos is cast to int so it can be passed as long.
                case SortType.SortType_EquipTypeDown: return Down((int)a.equipTemplate.pos, (int)b.equipTemplate.pos);
                case SortType.SortType_EquipTypeUp: return Up((int)a.equipTemplate.pos, (int)b.equipTemplate.pos);
                case SortType.SortType_EquipLevelDown: return Down(a.Level, b.Level);
                case SortType.SortType_EquipLevelUp: return Up(a.Level, b.Level);
                case SortType.SortType_EquipLevelStoveDown: return Down(a.refineLevel, b.refineLevel);
                case SortType.SortType_EquipLevelStoveUp: return Up(a.refineLevel, b.refineLevel);
                case SortType.SortType_EquipAddDown: return Down(a.GetEquipAddValueBag(), b.GetEquipAddValueBag());
                case SortType.SortType_EquipAddUp: return Up(a.GetEquipAddValueBag(), b.GetEquipAddValueBag());
                case SortType.SortType_EquipIDDown: return Down(a.rid, b.rid);
                case SortType.SortType_EquipIDUp: return Up(a.rid, b.rid);
                // The price and stove-output keys have no ascending form; higher values always
                // come first.
                case SortType.SortType_HeroSellingPriceUpToDown: return Down(a.GetCardGiveSilver(), b.GetCardGiveSilver());
                case SortType.SortType_EquipSellingPriceUpToDown: return Down(a.GetEquipSellPrice(), b.GetEquipSellPrice());
                case SortType.SortType_HeroStoveOutput:
                    return Down(StoveManager.GetInst().GetStoveOutput(a), StoveManager.GetInst().GetStoveOutput(b));
            }
            // Key values that no case handles count as a tie, so the next key decides.
            return 0;
        }

        private static int Up(long a, long b)
        {
            // CompareTo on long avoids the overflow that subtracting two values could cause.
            return a.CompareTo(b);
        }

        private static int Down(long a, long b)
        {
            return b.CompareTo(a);
        }

        private static int Talent(NewCardInstanceInfo card)
        {
            // Example: talents 3, 4 and 5 give 12.
            return card.talent1 + card.talent2 + card.talent3;
        }

        private static int Star(NewCardInstanceInfo card)
        {
            return UIHelper.GetCardStar(card.tempelateInfo.mCardID, false);
        }

        /// <summary> Army state; the team's states come first in ascending order. </summary>
        private static int Status(NewCardInstanceInfo card)
        {
            return (int)NewCardManager.GetInst().GetArmyState(card);
        }

        private static int IsCommon(NewCardInstanceInfo card)
        {
            return card.tempelateInfo.mCardType == (int)E_CardFunctionType.Common ? 1 : 0;
        }

        private static int IsSpecial(NewCardInstanceInfo card)
        {
            int type = card.tempelateInfo.mCardType;
            return type != (int)E_CardFunctionType.Common && type != (int)E_CardFunctionType.NONO ? 1 : 0;
        }
    }
}
