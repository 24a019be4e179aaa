/*
 * Lists sort orders, numbered from zero in declaration order. Most come as Down and Up pairs over
 * one attribute, and the equipment orders carry an Equip prefix.
 */
namespace assets.script.bag {

    /// <summary>
    /// 排序类型
    /// </summary>
    public enum SortType {
        /// <summary>
        /// Its value is 0, so it is the default of an unset SortType.
        /// </summary>
        SortType_Nono,
        SortType_LevelDown,
        SortType_LevelUp,
        SortType_TanlentDown,
        SortType_TanlentUp,
        SortType_StarDown,
        SortType_StarUp,
        SortType_AttackDown,
        SortType_AttackUp,
        SortType_SpeedDown,
        SortType_SpeedUp,
        SortType_HpDown,
        SortType_HpUp,
        SortType_BingZhongDown,
        SortType_BingZhongUp,
        SortType_CountyDown,
        SortType_CountyUp,
        SortType_LeadDown,
        SortType_LeadUp,
        SortType_StatusDown,
        SortType_StatusUp,
        SortType_HeroPosDown,
        SortType_HeroPosUp,
        SortType_IDDown,
        SortType_IDUp,
        /// <summary>
        /// The orders without a Down or Up partner begin here. Adding or removing a member above
        /// one renumbers it; for example, SortType_Select is now 25 and SortType_HeroStoveOutput is
        /// 50.
        /// </summary>
        SortType_Select,
        SortType_ISUse,
        SortType_ABCSDown,
        SortType_ABCSUp,
        SortType_ExpDown,
        SortType_ExpUp,
        SortType_CommonInHead,
        SortType_SpecialInTail,
        SortType_EquipABCSDown,
        SortType_EquipABCSUp,
        SortType_EquipExpDown,
        SortType_EquipExpUp,
        SortType_EquipTypeDown,
        SortType_EquipTypeUp,
        SortType_EquipLevelDown,
        SortType_EquipLevelUp,
        SortType_EquipLevelStoveDown,
        SortType_EquipLevelStoveUp,
        SortType_EquipAddDown,
        SortType_EquipAddUp,
        SortType_EquipTypeMiddle,
        SortType_EquipIDDown,
        SortType_EquipIDUp,
        SortType_HeroSellingPriceUpToDown,
        SortType_EquipSellingPriceUpToDown,
        SortType_HeroStoveOutput
    }
}
