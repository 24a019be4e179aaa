/*
 * Models one owned card instance; equipment items returned by the bag use the same type, so one
 * class holds both hero and equipment data. Hero stat getters start from the stored Hp, Attack or
 * Speed, add unlocked talent bonuses, then second-hero, partner and equipment bonuses found
 * through the bag by this card's index. The color-string getters wrap those numbers for display.
 * Equipment methods turn Level, refineLevel and the equip template into prices and growth values.
 * Reading most actual stats calls UpdateRelative, which also writes into the team grid, and CopyTo
 * value-copies everything into an existing instance.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Assets.Script;
using LitJson;
using Assets.Script.Bag;
using Assets.Script.Strength;
using Assets.Script.CombatSystem;

public class NewCardInstanceInfo
{

    static Dictionary<string, int> jk = new Dictionary<string, int>() { { "不适用", 0 }, { "合格", 1 }, { "良好", 2 }, { "优秀", 3 }, { "完美", 4 }, { "传说", 5 } };
    /// <summary>
    /// Current stats. They are the starting point for every actual-stat getter, the base of the
    /// color strings and, for equipment, the value GetEquipAddValueBag reports.
    /// </summary>
    public int Hp;
    public int Speed;
    public int Attack;

    /// <summary>
    /// Kept alongside the current stats; in this class they are only read and written by CopyTo.
    /// </summary>
    public int baseHp;
    public int baseSpeed;
    public int baseAttack;


    public int usdStatus;

    public int templateID;
    public long relative;

    public int talent1;
    public int talent2;
    public int talent3;
    public int chiefSkillID;



    /// <summary>
    /// For equipment this level, capped at 400, selects the growth row in GetEquipAddValue and
    /// GetAddValue; for heroes it selects the sell-price row in GetCardGiveSilver.
    /// </summary>
    public int Level; // 现在等级//练度
    public long Exp; // 现在经验//用于练度计算，暂时无妨
    public long rid; //唯一ID
    /// <summary>
    /// Position in the team. Above 0 it means the item is worn (IsEquipOn), and for heroes it is
    /// the key passed to GetEquipInfoByPosition and the offset used on TeamConfigManager.TeamGrids
    /// in GetPartnerAddition.
    /// </summary>
    public int index;
    /// <summary>
    /// Drives GetEquipSmeltPay, selects the refine condition row and gates purity skills, which
    /// apply only when their unlock level is strictly below this value.
    /// </summary>
    public long refineLevel;
    public long cost;
    /// <summary>
    /// Parallel to secondStandPos: slot i holds the rid of the second hero and slot i of the other
    /// array its stand position id. The slot number is also compared with the ESecondHeroType
    /// values, so those values must be valid indexes here.
    /// </summary>
    public long[] secondHero = new long[3];
    public int[] secondStandPos = new int[3];

    public EquipTemplateInfo equipTemplate = new EquipTemplateInfo();

    /// <summary>
    /// The four arrays below are read together by slot index: GetAddValueByTreasure loops over the
    /// skill-id length and reads the open flag and value at the same index, so the open and value
    /// arrays must be at least that long.
    /// </summary>
    public int[] m_iArrayOpenLightIsOpen = new int[5];// 4种随机属性是否开启
    public int[] m_iArrayOpenLightSkillID = new int[5];// 4种随机属性
    public double[] m_iArrayOpenLightSkillValue = new double[5];// 4种随机值
    public int[] m_iArrayOpenLightIsLock = new int[5];// 4种随机是否已使用4中洗白道具锁定

    //锁定状态
    public bool mIsLock = false;
    //是否被选择（为后期分解用）
    public bool mIsSelect = false;
    //是否正在使用(为后期分解用)
    public bool mIsUse = false;

    /// <summary>
    /// Hero template: card id, profession, base rates, leadership, partners and sell money all come
    /// from here.
    /// </summary>
    public NewCardInfo tempelateInfo = new NewCardInfo();

    /// <summary>
    /// Only touched by CopyTo in this class.
    /// </summary>
    public NewEquipmentCardInfo tempelateInfo_E = new NewEquipmentCardInfo();

    public string mSecondHeroDesc = string.Empty;

    public bool mIsBest = false;

    /// <summary>
    /// Surcharge amounts by refine band; GetEquipSmeltPay returns them as plain numbers.
    /// </summary>
    public enum EEquipSellPrice
    {
        PriceLevel_1 = 0, //0-3级不加钱
        PriceLevel_2 = 10, //3-6级加10
        PriceLevel_3 = 20, //6-9级加20
        PriceLevel_4 = 40, //9-12级加40
        PriceLevel_5 = 80, //12-15及以上加80
    }

    public long GetEquipSellPrice()
    {
        // Sell price is the stored cost plus the template's fixed sell money, with no refine
        // surcharge; that surcharge is returned separately by GetEquipSmeltPay.
        return cost + equipTemplate.sellMoney;
    }

    /// <summary>
    /// Maps refineLevel onto the EEquipSellPrice bands. Examples: 3 gives 0, 4 and 6 give 10, 7
    /// gives 20, 12 gives 40, and 13 or higher gives 80. Zero and negative levels fall into the
    /// first branch and give 0.
    /// </summary>
    public long GetEquipSmeltPay()
    {
         if (refineLevel <= 3)
         {
             return 0;
         }
         else if (3 < refineLevel && refineLevel <= 6)
         {
             return ((int)NewCardInstanceInfo.EEquipSellPrice.PriceLevel_2);
         }
         else if (6 < refineLevel && refineLevel <= 9)
         {
             return ((int)NewCardInstanceInfo.EEquipSellPrice.PriceLevel_3);
         }
         else if (9 < refineLevel && refineLevel <= 12)
         {
             return ((int)NewCardInstanceInfo.EEquipSellPrice.PriceLevel_4);
         }
         else if (12 < refineLevel)
         {
             return ((int)NewCardInstanceInfo.EEquipSellPrice.PriceLevel_5);
         }

        return refineLevel * 10;
    }

    /// <summary>
    /// Returns the one stat that matches the equipment slot: Attack for weapons, Hp for armour,
    /// Speed for horses. Any other slot, treasures included, gives 0.
    /// </summary>
    public int GetEquipAddValueBag()
    {
        if (equipTemplate.pos == EquipPosition.Weapon)
        {
            return Attack;
        }
        else if (equipTemplate.pos == EquipPosition.Panzer)
        {
            return Hp;
        }
        else if (equipTemplate.pos == EquipPosition.Horse)
        {
            return Speed;
        }
        else
        {
            return 0;
        }
    }

    public bool IsEquipOn
    {
        get { return index > 0; }
    }

    /// <summary>
    /// 传入一个加的等级
    /// </summary>
    /// <param name="dLevel"></param>
    /// <returns></returns>
    public long GetEquipAddValue(int dLevel = 0)
    {
        // The growth table lookup is capped at level 400, but dLevel itself still multiplies the
        // growth below, so a request beyond the cap reuses the level-400 row.
        int level = Math.Min(400, Level+ dLevel);
        EquipGrowUpInfo growUpInfo = EquipManager.GetInst().GetEquipGrowUpInfo(level);
        // A missing growth row short-circuits to 0 rather than to the current stat.
        if (growUpInfo == null)
        {
            return 0;
        }

        long returnValue = 0;

        //这里计算提纯丹的额外属性加成
        List<int> equipRefineIDInfo = equipTemplate.GetPurityIDInfo();

        // x, y and z accumulate attack, health and speed multipliers respectively; each m_iNum1 is
        // a percent, so 25 becomes 0.25.
        Vector3 SkillAttAdd = Vector3.zero;
        for (int i = 0; i < equipRefineIDInfo.Count; i++)
        {
            var skill = EquipManager.GetInst().GetEquipRefineInfo(equipRefineIDInfo[i]);
            if (skill != null)
            {
                switch (skill.m_sSkillType)
                {
                    case "V_EQUIP_ATTACT":
                        {
                            // Strict comparison: a purity skill with unlock level 5 applies only
                            // from refineLevel 6 upward.
                            if (skill.m_iPurifyUnlockLv < refineLevel)
                            {
                                SkillAttAdd.x += (skill.m_iNum1 / 100.0F);
                            }
                            break;
                        }
                    case "V_EQUIP_MAX_HEALTH":
                        {
                            if (skill.m_iPurifyUnlockLv < refineLevel)
                            {
                                SkillAttAdd.y += (skill.m_iNum1 / 100.0F);
                            }
                            break;
                        }
                    case "V_EQUIP_CURRENT_SPEED":
                        {
                            if (skill.m_iPurifyUnlockLv < refineLevel)
                            {
                                SkillAttAdd.z += (skill.m_iNum1 / 100.0F);
                            }
                            break;
                        }
                }
            }
        }

        int addGrowNum = growUpInfo.GetLevelUpGrowNumByPos(equipTemplate.pos, equipTemplate.quality);
        // refineLevel is narrowed to int for the lookup; a missing row simply drops the refine
        // growth term in the branches below.
        EquipRefineConditionInfo conditionInfo = EquipManager.GetInst().GetEquipRefineConditionInfo((int)refineLevel);
        switch (equipTemplate.pos)
        {
            case EquipPosition.Weapon:
                {
                    if (conditionInfo != null)
                    {
                        // Cast order matters: the integer growth times dLevel becomes float when
                        // multiplied by (1 + x), the current Attack is added as float, and the
                        // long cast truncates the sum.
                        returnValue = (long)(Attack + ((addGrowNum + conditionInfo.m_iWeaponPurifyGrowNum) * dLevel) * (1 + SkillAttAdd.x));
                    }
                    else
                    {
                        returnValue = (long)(Attack + (addGrowNum * dLevel) * (1 + SkillAttAdd.x));
                    }
                    break;
                }
            case EquipPosition.Panzer:
                {
                    if (conditionInfo != null)
                    {
                        returnValue = (long)(Hp + ((addGrowNum + conditionInfo.m_iArmourPurifyGrowNum) * dLevel) * (1 + SkillAttAdd.y));
                    }
                    else
                    {
                        returnValue = (long)(Hp + (addGrowNum * dLevel) * (1 + SkillAttAdd.y));
                    }
                    break;
                }
            case EquipPosition.Horse:
                {
                    if (conditionInfo != null)
                    {
                        returnValue = (long)(Speed + ((addGrowNum + conditionInfo.m_iHorsePurifyGrowNum) * dLevel) * (1 + SkillAttAdd.z));
                    }
                    else
                    {
                        returnValue = (long)(Speed + (addGrowNum * dLevel) * (1 + SkillAttAdd.z));
                    }
                    break;
                }
            case EquipPosition.Treasure:
                // Treasures, and any position not listed, leave returnValue at 0.
                break;
        }

        return returnValue;
    }

    /// <summary>
    /// Returns the per-level increase for the next level (Level + 1, capped at 400) plus the refine
    /// growth of refine level rlv for this slot. Example: growth 8 and weapon refine growth 2 give
    /// 10.
    /// </summary>
    public long GetAddValue(int rlv)
    {
        int level = Math.Min(400, Level+1);
        EquipGrowUpInfo growUpInfo = EquipManager.GetInst().GetEquipGrowUpInfo(level);

        if (growUpInfo == null)
        {
            return 0;
        }

        int addGrowNum = growUpInfo.GetLevelUpGrowNumByPos(equipTemplate.pos, equipTemplate.quality);
        EquipRefineConditionInfo conditionInfo = EquipManager.GetInst().GetEquipRefineConditionInfo(rlv);

        // Without a refine row the plain growth is returned for every slot, treasures included,
        // while with a row a treasure gets 0 from the switch below.
        if (conditionInfo == null)
        {
            return (int)addGrowNum;
        }


        long returnValue = 0;
        switch (equipTemplate.pos)
        {
            case EquipPosition.Weapon:
                returnValue = (long)addGrowNum + conditionInfo.m_iWeaponPurifyGrowNum;
                break;
            case EquipPosition.Panzer:
                returnValue = (long)addGrowNum + conditionInfo.m_iArmourPurifyGrowNum;
                break;
            case EquipPosition.Horse:
                returnValue = (long)addGrowNum + conditionInfo.m_iHorsePurifyGrowNum;
                break;
            case EquipPosition.Treasure:
                break;
        }

        return returnValue;
    }

    /// <summary>
    /// True only when the second hero in slot Index is in the bag, its stand position exists, and
    /// the first matching relation found for this card names that same slot. Index must be within
    /// the secondStandPos and secondHero arrays.
    /// </summary>
    public bool IsBestSecondHero(int Index)
    {
        // The stand position id is narrowed to byte for the table lookup.
        CTabeStandPosistion.CStandPositionInfo posInfo = CTableManage.GetTableMng().GetTableStandPos().GetStandPositionInfo((byte)secondStandPos[Index]);
        if (posInfo != null)
        {
            NewCardInstanceInfo secondheroinfo = NewBagManager.getInstance().getCard(secondHero[Index]);
            if (secondheroinfo == null)
            {
                return false;
            }
            RelationInfo mTemp = IsSugGestSecondHero(secondheroinfo, this);

            if (mTemp != null && mTemp.mRelationPos == Index)
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// 根据武将战法计算值
    /// </summary>
    /// <Param index ></Param> 
    /// <returns></returns>
    public int UpdateRelative(int IndexTemp)
    {
        CTabeStandPosistion.CStandPositionInfo posInfo = CTableManage.GetTableMng().GetTableStandPos().GetStandPositionInfo((byte)secondStandPos[IndexTemp]);
        if (posInfo != null)
        {
            //------------计算羁绊------------

            //计算羁绊
            NewCardInstanceInfo secondheroinfo = NewBagManager.getInstance().getCard(secondHero[IndexTemp]);

            if (secondheroinfo == null)
            {
                // A missing second hero, a missing grid or an index matching none of the three
                // types returns 0 and leaves the grid value as it was.
                return 0;
            }

            RelationInfo mTemp = IsSugGestSecondHero(secondheroinfo, this);

            float add = 0;
            // The relation percent counts only when the relation is tied to this slot; the
            // position bonus below is added either way.
            if (mTemp != null && mTemp.mRelationPos == IndexTemp)
            {
                add += mTemp.mAddProperty;
            }
            //----------------------------------

            TeamConfigManager.GridInfo mGridInfo = TeamConfigManager.GetIns().GetGridInfo(rid);
            if (mGridInfo == null)
            {
                return 0;
            }

            if (IndexTemp == (int)CUISecondHero.ESecondHeroType.TypeAttack)
            {
                add += posInfo.m_iAddAttack;
                // The stored and returned values are computed identically, so the grid and the
                // caller always agree.
                mGridInfo.SetRelativeCardsValues(IndexTemp, (int)(secondheroinfo.Attack * add * 0.01f));
                return (int)(secondheroinfo.Attack * add * 0.01f);
            }
            else if (IndexTemp == (int)CUISecondHero.ESecondHeroType.TypeHP)
            {
                add += posInfo.m_iAddHP;
                mGridInfo.SetRelativeCardsValues(IndexTemp, (int)(secondheroinfo.Hp * add * 0.01f));
                return (int)(secondheroinfo.Hp * add * 0.01f);
            }
            else if (IndexTemp == (int)CUISecondHero.ESecondHeroType.TypeSpeed)
            {
                add += posInfo.m_iAddSpeed;
                mGridInfo.SetRelativeCardsValues(IndexTemp, (int)(secondheroinfo.Speed * add * 0.01f));
                return (int)(secondheroinfo.Speed * add * 0.01f);
            }
        }
        return 0;
    }

    /// <summary>
    /// Searches the relation table of the main card, after UIHelper.GetCardIdWhitchHaveFuJiang maps
    /// its card id, for an entry whose related card shares the second hero's profession and whose
    /// id, mapped through UIHelper.GetCardID, matches the second hero's. The first match in table
    /// order wins; null when none match.
    /// </summary>
    private RelationInfo IsSugGestSecondHero(NewCardInstanceInfo secondHero, NewCardInstanceInfo carMainInfo)
    {
        //在表里面找我的羁绊
        List<RelationInfo> mhero = RelationManager.GetInst().GetRelationList(UIHelper.GetCardIdWhitchHaveFuJiang(carMainInfo.tempelateInfo.mCardID));
        foreach (RelationInfo item in mhero)
        {
            NewCardInfo infoTemp = NewCardManager.GetInst().GetCard(item.mRelationID);

            //职业符合，id符合
            if (infoTemp.mProfession == secondHero.tempelateInfo.mProfession
                && UIHelper.GetCardID(secondHero.tempelateInfo.mCardID) == UIHelper.GetCardID(item.mRelationID))
            {
                return item;
            }
        }
        return null;
    }

    #region 天赋相关

    /// <summary>
    /// True only when the talent at openLevel is closed for nowCardID and open for newCardID, that
    /// is, switching cards would newly unlock it; already open or still closed both give false.
    /// </summary>
    public bool IsNewOpenTalent(int nowCardID, int newCardID, int openLevel)
    {
        if (!NewCardManager.GetInst().IsOpen(nowCardID, openLevel)
            && NewCardManager.GetInst().IsOpen(newCardID, openLevel))
        {
            return true;
        }
        return false;
    }
    #endregion

    /// <summary>
    /// 计算武力  谋略  统帅
    /// </summary>
    /// <returns></returns>
    public int GetBaseInfo(CUISecondHero.ESecondHeroType type)
    {
        if (type == CUISecondHero.ESecondHeroType.TypeAttack)
        {
            return Attack + UpdateRelative((int)type);
        }
        else if (type == CUISecondHero.ESecondHeroType.TypeSpeed)
        {
            return Speed + UpdateRelative((int)type);
        }
        else if (type == CUISecondHero.ESecondHeroType.TypeHP)
        {
            return Hp + UpdateRelative((int)type);
        }
        return 0;
    }

    /// <summary>
    /// 得到最佳属性加成
    /// </summary>
    /// <param name="propertyType"></param>
    /// <returns></returns>
    private float GetCardSixDimensionalityValue(string propertyType)
    {
        float totalValue = 0;

        List<NewCardInstanceInfo> equipments = NewBagManager.getInstance().GetEquipInfoByPosition(index);
        foreach (var item in equipments)
        {
            if (item.equipTemplate.pos == EquipPosition.Weapon)
            {
                EquipCollocationInfo infoTemp = EquipManager.GetInst().getCollocationInfo(item.equipTemplate.id, tempelateInfo.mCardID, tempelateInfo.mProfession);

                if (infoTemp != null)
                {
                    if (propertyType == infoTemp.propertyType2)
                    {
                        totalValue += infoTemp.add2;
                    }
                    if (propertyType == infoTemp.propertyType3)
                    {
                        totalValue += infoTemp.add3;
                    }
                }
            }
        }

        return totalValue;
    }

    /// <summary>
    /// 获取命中率
    /// </summary>
    /// <returns></returns>
    public float GetActualHitRate()
    {
        // The five rate getters below share one recipe: template value, then each unlocked
        // talent's flat value truncated to int, then school-field, partner (isMultiply false, so
        // the raw number), treasure and best-match additions. Talent slots 1, 2 and 3 unlock at
        // levels Three, Five and Nine respectively.
        float actualValue = tempelateInfo.mHitRate;
        // 天赋
        if (NewCardManager.GetInst().IsTalentIsExistAndUnlock(tempelateInfo, talent1, E_CardTalentUnlockLv.Three))
        {
            actualValue += (int)TalentManager.getInstance().getTalent(talent1).GetTalentProperty(TalentType.V_AIM, TalentType.V_NONO, false);
        }
        if (NewCardManager.GetInst().IsTalentIsExistAndUnlock(tempelateInfo, talent2, E_CardTalentUnlockLv.Five))
        {
            actualValue += (int)TalentManager.getInstance().getTalent(talent2).GetTalentProperty(TalentType.V_AIM, TalentType.V_NONO, false);
        }
        if (NewCardManager.GetInst().IsTalentIsExistAndUnlock(tempelateInfo, talent3, E_CardTalentUnlockLv.Nine))
        {
            actualValue += (int)TalentManager.getInstance().getTalent(talent3).GetTalentProperty(TalentType.V_AIM, TalentType.V_NONO, false);
        }
        // The school-field helpers return 0 for every argument, so these three lines add nothing
        // today.
        actualValue += GetSchoolFieldAdditionByNation(GameSchoolFieldInfo.E_SchoolFieldInfoType.V_NONO, GameSchoolFieldInfo.E_SchoolFieldInfoType.V_AIM, 0);
        actualValue += GetSchoolFieldAdditionByArm(GameSchoolFieldInfo.E_SchoolFieldInfoType.V_NONO, GameSchoolFieldInfo.E_SchoolFieldInfoType.V_AIM, 0);
        actualValue += GetSchoolFieldAdditionByZhenwei(GameSchoolFieldInfo.E_SchoolFieldInfoType.V_NONO, GameSchoolFieldInfo.E_SchoolFieldInfoType.V_AIM, 0);
        actualValue += (int)GetPartnerAddition(TalentType.V_AIM.ToString(), false);
        actualValue += GetAddValueByTreasure(TalentType.V_AIM, EquipPosition.Treasure);
        //最佳属性
        actualValue += GetCardSixDimensionalityValue("V_HIT_TARGET_LV");

        return actualValue;
    }
    /// <summary>
    /// 获取闪避率
    /// </summary>
    /// <returns></returns>
    public float GetActualDodgeRate()
    {
        float actualValue = tempelateInfo.mDodgeRate;
        // 天赋
        if (NewCardManager.GetInst().IsTalentIsExistAndUnlock(tempelateInfo, talent1, E_CardTalentUnlockLv.Three))
        {
            actualValue += (int)TalentManager.getInstance().getTalent(talent1).GetTalentProperty(TalentType.V_ESCAPE, TalentType.V_NONO, false);
        }
        if (NewCardManager.GetInst().IsTalentIsExistAndUnlock(tempelateInfo, talent2, E_CardTalentUnlockLv.Five))
        {
            actualValue += (int)TalentManager.getInstance().getTalent(talent2).GetTalentProperty(TalentType.V_ESCAPE, TalentType.V_NONO, false);
        }
        if (NewCardManager.GetInst().IsTalentIsExistAndUnlock(tempelateInfo, talent3, E_CardTalentUnlockLv.Nine))
        {
            actualValue += (int)TalentManager.getInstance().getTalent(talent3).GetTalentProperty(TalentType.V_ESCAPE, TalentType.V_NONO, false);
        }
        actualValue += GetSchoolFieldAdditionByNation(GameSchoolFieldInfo.E_SchoolFieldInfoType.V_NONO, GameSchoolFieldInfo.E_SchoolFieldInfoType.V_ESCAPE, 0);
        actualValue += GetSchoolFieldAdditionByArm(GameSchoolFieldInfo.E_SchoolFieldInfoType.V_NONO, GameSchoolFieldInfo.E_SchoolFieldInfoType.V_ESCAPE, 0);
        actualValue += GetSchoolFieldAdditionByZhenwei(GameSchoolFieldInfo.E_SchoolFieldInfoType.V_NONO, GameSchoolFieldInfo.E_SchoolFieldInfoType.V_ESCAPE, 0);
        actualValue += (int)GetPartnerAddition(TalentType.V_ESCAPE.ToString(), false);
        actualValue += GetAddValueByTreasure(TalentType.V_ESCAPE, EquipPosition.Treasure);
        //最佳属性
        actualValue += GetCardSixDimensionalityValue("V_DODGE_LV");

        return actualValue;
    }
    /// <summary>
    /// 获取暴击率
    /// </summary>
    /// <returns></returns>
    public float GetActualCriticaleRate()
    {
        float actualValue = tempelateInfo.mCriticaleRate;
        // 天赋
        if (NewCardManager.GetInst().IsTalentIsExistAndUnlock(tempelateInfo, talent1, E_CardTalentUnlockLv.Three))
        {
            actualValue += (int)TalentManager.getInstance().getTalent(talent1).GetTalentProperty(TalentType.V_BEATSTORM, TalentType.V_NONO, false);
        }
        if (NewCardManager.GetInst().IsTalentIsExistAndUnlock(tempelateInfo, talent2, E_CardTalentUnlockLv.Five))
        {
            actualValue += (int)TalentManager.getInstance().getTalent(talent2).GetTalentProperty(TalentType.V_BEATSTORM, TalentType.V_NONO, false);
        }
        if (NewCardManager.GetInst().IsTalentIsExistAndUnlock(tempelateInfo, talent3, E_CardTalentUnlockLv.Nine))
        {
            actualValue += (int)TalentManager.getInstance().getTalent(talent3).GetTalentProperty(TalentType.V_BEATSTORM, TalentType.V_NONO, false);
        }
        actualValue += GetSchoolFieldAdditionByNation(GameSchoolFieldInfo.E_SchoolFieldInfoType.V_NONO, GameSchoolFieldInfo.E_SchoolFieldInfoType.V_BEATSTORM, 0);
        actualValue += GetSchoolFieldAdditionByArm(GameSchoolFieldInfo.E_SchoolFieldInfoType.V_NONO, GameSchoolFieldInfo.E_SchoolFieldInfoType.V_BEATSTORM, 0);
        actualValue += GetSchoolFieldAdditionByZhenwei(GameSchoolFieldInfo.E_SchoolFieldInfoType.V_NONO, GameSchoolFieldInfo.E_SchoolFieldInfoType.V_BEATSTORM, 0);
        actualValue += (int)GetPartnerAddition(TalentType.V_BEATSTORM.ToString(), false);
        actualValue += GetAddValueByTreasure(TalentType.V_BEATSTORM, EquipPosition.Treasure);
        //最佳属性
        actualValue += GetCardSixDimensionalityValue("V_STRONG_HIT_LV");

        return actualValue;
    }
    /// <summary>
    /// 获取护甲
    /// </summary>
    /// <returns></returns>
    public float GetActualArmor()
    {
        float actualValue = tempelateInfo.mArmor;
        // 天赋
        if (NewCardManager.GetInst().IsTalentIsExistAndUnlock(tempelateInfo, talent1, E_CardTalentUnlockLv.Three))
        {
            actualValue += (int)TalentManager.getInstance().getTalent(talent1).GetTalentProperty(TalentType.V_ARMOR, TalentType.V_NONO, false);
        }
        if (NewCardManager.GetInst().IsTalentIsExistAndUnlock(tempelateInfo, talent2, E_CardTalentUnlockLv.Five))
        {
            actualValue += (int)TalentManager.getInstance().getTalent(talent2).GetTalentProperty(TalentType.V_ARMOR, TalentType.V_NONO, false);
        }
        if (NewCardManager.GetInst().IsTalentIsExistAndUnlock(tempelateInfo, talent3, E_CardTalentUnlockLv.Nine))
        {
            actualValue += (int)TalentManager.getInstance().getTalent(talent3).GetTalentProperty(TalentType.V_ARMOR, TalentType.V_NONO, false);
        }
        actualValue += GetSchoolFieldAdditionByNation(GameSchoolFieldInfo.E_SchoolFieldInfoType.V_NONO, GameSchoolFieldInfo.E_SchoolFieldInfoType.V_ARMOR, 0);
        actualValue += GetSchoolFieldAdditionByArm(GameSchoolFieldInfo.E_SchoolFieldInfoType.V_NONO, GameSchoolFieldInfo.E_SchoolFieldInfoType.V_ARMOR, 0);
        actualValue += GetSchoolFieldAdditionByZhenwei(GameSchoolFieldInfo.E_SchoolFieldInfoType.V_NONO, GameSchoolFieldInfo.E_SchoolFieldInfoType.V_ARMOR, 0);
        actualValue += (int)GetPartnerAddition(TalentType.V_ARMOR.ToString(), false);
        actualValue += GetAddValueByTreasure(TalentType.V_ARMOR, EquipPosition.Treasure);
        //最佳属性
        actualValue += GetCardSixDimensionalityValue("V_ARMOUR_LV");

        return actualValue;
    }
    /// <summary>
    /// 获取韧性
    /// </summary>
    /// <returns></returns>
    public float GetActualToughness()
    {
        float actualValue = (float)tempelateInfo.mToughness;
        // 天赋
        if (NewCardManager.GetInst().IsTalentIsExistAndUnlock(tempelateInfo, talent1, E_CardTalentUnlockLv.Three))
        {
            actualValue += (int)TalentManager.getInstance().getTalent(talent1).GetTalentProperty(TalentType.V_TOUCHNESS, TalentType.V_NONO, false);
        }
        if (NewCardManager.GetInst().IsTalentIsExistAndUnlock(tempelateInfo, talent2, E_CardTalentUnlockLv.Five))
        {
            actualValue += (int)TalentManager.getInstance().getTalent(talent2).GetTalentProperty(TalentType.V_TOUCHNESS, TalentType.V_NONO, false);
        }
        if (NewCardManager.GetInst().IsTalentIsExistAndUnlock(tempelateInfo, talent3, E_CardTalentUnlockLv.Nine))
        {
            actualValue += (int)TalentManager.getInstance().getTalent(talent3).GetTalentProperty(TalentType.V_TOUCHNESS, TalentType.V_NONO, false);
        }
        actualValue += GetSchoolFieldAdditionByNation(GameSchoolFieldInfo.E_SchoolFieldInfoType.V_NONO, GameSchoolFieldInfo.E_SchoolFieldInfoType.V_TOUCHNESS, 0);
        actualValue += GetSchoolFieldAdditionByArm(GameSchoolFieldInfo.E_SchoolFieldInfoType.V_NONO, GameSchoolFieldInfo.E_SchoolFieldInfoType.V_TOUCHNESS, 0);
        actualValue += GetSchoolFieldAdditionByZhenwei(GameSchoolFieldInfo.E_SchoolFieldInfoType.V_NONO, GameSchoolFieldInfo.E_SchoolFieldInfoType.V_TOUCHNESS, 0);
        actualValue += (int)GetPartnerAddition(TalentType.V_TOUCHNESS.ToString(), false);
        actualValue += GetAddValueByTreasure(TalentType.V_TOUCHNESS, EquipPosition.Treasure);
        //最佳属性
        actualValue += GetCardSixDimensionalityValue("V_DUCTILITY_LV");

        return actualValue;
    }
    /// <summary>
    /// 获取伤害加成
    /// </summary>
    /// <returns></returns>
    public float GetActualDamageValue()
    {
        // 天赋
        float actualValue = 0;
        if (NewCardManager.GetInst().IsTalentIsExistAndUnlock(tempelateInfo, talent1, E_CardTalentUnlockLv.Three))
        {
            actualValue += (int)(1.5f * Attack * TalentManager.getInstance().getTalent(talent1).GetTalentProperty(TalentType.V_STORMDAM, TalentType.V_NONO, true));
        }
        if (NewCardManager.GetInst().IsTalentIsExistAndUnlock(tempelateInfo, talent2, E_CardTalentUnlockLv.Five))
        {
            actualValue += (int)(1.5f * Attack * TalentManager.getInstance().getTalent(talent2).GetTalentProperty(TalentType.V_STORMDAM, TalentType.V_NONO, true));
        }
        if (NewCardManager.GetInst().IsTalentIsExistAndUnlock(tempelateInfo, talent3, E_CardTalentUnlockLv.Nine))
        {
            actualValue += (int)(1.5f * Attack * TalentManager.getInstance().getTalent(talent3).GetTalentProperty(TalentType.V_STORMDAM, TalentType.V_NONO, true));
        }
        actualValue += GetSchoolFieldAdditionByNation(GameSchoolFieldInfo.E_SchoolFieldInfoType.V_NONO, GameSchoolFieldInfo.E_SchoolFieldInfoType.V_STORMDAM, 0);
        actualValue += GetSchoolFieldAdditionByArm(GameSchoolFieldInfo.E_SchoolFieldInfoType.V_NONO, GameSchoolFieldInfo.E_SchoolFieldInfoType.V_STORMDAM, 0);
        actualValue += GetSchoolFieldAdditionByZhenwei(GameSchoolFieldInfo.E_SchoolFieldInfoType.V_NONO, GameSchoolFieldInfo.E_SchoolFieldInfoType.V_STORMDAM, 0);
        // isMultiply true makes GetPartnerAddition return the partner number times 0.01.
        actualValue += (int)(1.5f * Attack * GetPartnerAddition(TalentType.V_STORMDAM.ToString(), true));
        actualValue += GetAddValueByTreasure(TalentType.V_STORMDAM, EquipPosition.Treasure);
        //最佳属性
        actualValue += GetCardSixDimensionalityValue("V_STRONG_DAMAGE");

        return actualValue;
    }

    /// <summary>
    /// 根据宝物技能类型找到对应的属性值
    /// </summary>
    /// <param name="type"></param>
    /// <returns></returns>
    private int GetAddValueByTreasure(TalentType type, EquipPosition pos)
    {
        int value = 0;
        List<NewCardInstanceInfo> equipment = NewBagManager.getInstance().GetEquipInfoByPosition(index);
        foreach (var item in equipment)
        {
            if (item.equipTemplate.pos == pos)
            {
                for (int i = 0; i < item.m_iArrayOpenLightSkillID.Length; i++)
                {
                    // Unopened slots and skill IDs missing from the table are skipped, so neither
                    // adds a value.
                    if (item.m_iArrayOpenLightIsOpen[i] != 1
                        || !TreasureManager.GetInst().DictRandomSkillAndValue.ContainsKey(item.m_iArrayOpenLightSkillID[i]))
                    {
                        continue;
                    }
                    var skill = TreasureManager.GetInst().DictRandomSkillAndValue[item.m_iArrayOpenLightSkillID[i]];
                    // Matching is by enum name string, so the table's type text must spell the
                    // TalentType member exactly.
                    if (skill.m_sType == type.ToString())
                    {
                        value += (int)item.m_iArrayOpenLightSkillValue[i];
                    }
                }
            }
        }
        return value;
    }
    #region  最终属性值

    /// <summary>
    /// Green with the actual value when bonuses raise Hp above the stored value, otherwise white
    /// with the stored value; the bracketed hex tag and closing [-] are color markup for the UI
    /// text. The first assignment to ret is always overwritten.
    /// </summary>
    public string GetCardInstanceActualHpWithColor(bool isOnlyAddByTalent = false)
    {
        string ret = this.Hp.ToString();

        int actualHp = GetCardInstanceActualHp(isOnlyAddByTalent);

        if (actualHp > this.Hp)
        {
            ret = "[00ff00]" + actualHp + "[-]";
        }
        else
        {
            ret = "[ffffff]" + this.Hp + "[-]";
        }

        return ret;
    }

    public string GetCardInstanceActualATKWithColor(bool isOnlyAddByTalent = false)
    {
        string ret = this.Attack.ToString();

        int actualAtk = GetCardInstanceActualATK(isOnlyAddByTalent);

        if (actualAtk > this.Attack)
        {
            ret = "[00ff00]" + actualAtk + "[-]";
        }
        else
        {
            ret = "[ffffff]" + this.Attack + "[-]";
        }

        return ret;
    }

    public string GetCardInstanceActualSpeedWithColor(bool isOnlyAddByTalent = false)
    {
        string ret = this.Speed.ToString();

        int actualSpeed = GetCardInstanceActualSpeed(isOnlyAddByTalent);

        if (actualSpeed > this.Speed)
        {
            ret = "[00ff00]" + actualSpeed + "[-]";
        }
        else
        {
            ret = "[ffffff]" + this.Speed + "[-]";
        }

        return ret;
    }

    /// <summary>
    /// Base fighting is Speed + Attack + Hp / 4, truncated. Example: Speed 100, Attack 200, Hp 1000
    /// gives 550, and the actual value is shown in green only when it beats that.
    /// </summary>
    public string GetCardInstanceActualFightingWithColor(bool isOnlyAddByTalent = false)
    {
        string ret = ((int)(this.Speed + this.Attack + this.Hp / 4f)).ToString();

        int actualFighting = GetCardInstanceActualFighting(isOnlyAddByTalent);

        if (actualFighting > (int)(this.Speed + this.Attack + this.Hp / 4f))
        {
            ret = "[00ff00]" + actualFighting + "[-]";
        }
        else
        {
            ret = "[ffffff]" + ret + "[-]";
        }

        return ret;
    }

    public string GetCardInstanceActualLeadWithColor(bool isOnlyAddByTalent = false)
    {
        try
        {
            string ret = this.tempelateInfo.mLeaderShip.ToString();

            int actualLead = GetCardInstanceActualLead(isOnlyAddByTalent);

            // The branch is taken when talents lower leadership: base leadership is shown in white
            // followed by the difference, which is then negative, in green. Otherwise the base is
            // shown in white. Any exception is logged with this card's rid and "0" returned.
            if (actualLead < this.tempelateInfo.mLeaderShip)
            {
                ret = "[ffffff]" + this.tempelateInfo.mLeaderShip + "[-]" + " " + "[00ff00]" + (actualLead - this.tempelateInfo.mLeaderShip) + "[-]";
            }
            else
            {
                ret = "[ffffff]" + ret + "[-]";
            }

            return ret;
        }
        catch (Exception e)
        {
            CommonToolScript.WriteLocalFile(e.ToString() + "::::card rid == " + rid, "");
            return "0";
        }
    }

    //======================================================================================================================================

    public int GetCardInstanceActualLead(bool isOnlyAddByTalent = false)
    {
        try
        {
            int value = this.tempelateInfo.mLeaderShip;

            if (NewCardManager.GetInst().IsTalentIsExistAndUnlock(tempelateInfo, talent1, E_CardTalentUnlockLv.Three))
            {
                value += (int)TalentManager.getInstance().getTalent(talent1).GetTalentProperty(TalentType.V_CARD_COST, TalentType.V_NONO, false);
            }

            if (NewCardManager.GetInst().IsTalentIsExistAndUnlock(tempelateInfo, talent2, E_CardTalentUnlockLv.Five))
            {
                value += (int)TalentManager.getInstance().getTalent(talent2).GetTalentProperty(TalentType.V_CARD_COST, TalentType.V_NONO, false);
            }

            if (NewCardManager.GetInst().IsTalentIsExistAndUnlock(tempelateInfo, talent3, E_CardTalentUnlockLv.Nine))
            {
                value += (int)TalentManager.getInstance().getTalent(talent3).GetTalentProperty(TalentType.V_CARD_COST, TalentType.V_NONO, false);
            }

            return value;
        }
        catch (Exception e)
        {
            CommonToolScript.WriteLocalFile(e.ToString() + "::::card rid == " + rid, "");
            return 0;
        }
    }

    /// <summary>
    /// Builds actual Hp in a fixed order: talent percentages of the stored Hp, then second-hero
    /// bonus, school fields, worn armour and treasure percentages. isOnlyAddByTalent stops after
    /// the talent step. An exception anywhere is logged and the whole result becomes 0, not a
    /// partial sum.
    /// </summary>
    public int GetCardInstanceActualHp(bool isOnlyAddByTalent = false)
    {
        try
        {
            int actualHp = this.Hp;

            //天赋连带提升
            if (NewCardManager.GetInst().IsTalentIsExistAndUnlock(tempelateInfo, talent1, E_CardTalentUnlockLv.Three))
            {
                // Each talent term is the stored Hp times the talent property, truncated
                // separately, so three 0.5% talents on Hp 150 each add 0.
                actualHp += (int)(Hp * TalentManager.getInstance().getTalent(talent1).GetTalentProperty(TalentType.V_MAX_HEALTH, TalentType.V_ATTCKCHANGEHP, true));
            }

            if (NewCardManager.GetInst().IsTalentIsExistAndUnlock(tempelateInfo, talent2, E_CardTalentUnlockLv.Five))
            {
                actualHp += (int)(this.Hp * TalentManager.getInstance().getTalent(talent2).GetTalentProperty(TalentType.V_MAX_HEALTH, TalentType.V_ATTCKCHANGEHP, true));
            }

            if (NewCardManager.GetInst().IsTalentIsExistAndUnlock(tempelateInfo, talent3, E_CardTalentUnlockLv.Nine))
            {
                actualHp += (int)(this.Hp * TalentManager.getInstance().getTalent(talent3).GetTalentProperty(TalentType.V_MAX_HEALTH, TalentType.V_ATTCKCHANGEHP, true));
            }

            // Returning here skips UpdateRelative, so talent-only reads do not touch the team
            // grid.
            if (isOnlyAddByTalent)
            {
                return actualHp;
            }

            //战法附加
            actualHp += UpdateRelative((int)CUISecondHero.ESecondHeroType.TypeHP);

            actualHp += GetSchoolFieldAdditionByNation(GameSchoolFieldInfo.E_SchoolFieldInfoType.V_MAX_HEALTH, GameSchoolFieldInfo.E_SchoolFieldInfoType.V_MAX_HEALTH_ABS, this.Hp);

            actualHp += GetSchoolFieldAdditionByArm(GameSchoolFieldInfo.E_SchoolFieldInfoType.V_MAX_HEALTH, GameSchoolFieldInfo.E_SchoolFieldInfoType.V_MAX_HEALTH_ABS, this.Hp);

            actualHp += GetSchoolFieldAdditionByZhenwei(GameSchoolFieldInfo.E_SchoolFieldInfoType.V_MAX_HEALTH, GameSchoolFieldInfo.E_SchoolFieldInfoType.V_MAX_HEALTH_ABS, this.Hp);

            //装备加成
            List<NewCardInstanceInfo> equipments = NewBagManager.getInstance().GetEquipInfoByPosition(index);
            foreach (var item in equipments)
            {
                // Armour adds its own Hp plus the best-match bonus from getPropAdd; a treasure
                // adds equipTemplate.hp percent of the stored Hp, e.g. 5 on Hp 1000 adds 50.
                if (item.equipTemplate.pos == EquipPosition.Panzer)
                {
                    actualHp += item.Hp;

                    //最佳属性
                    EquipCollocationInfo infoTemp = EquipManager.GetInst().getCollocationInfo(item.equipTemplate.id, tempelateInfo.mCardID, tempelateInfo.mProfession);

                    actualHp += EquipManager.GetInst().getPropAdd(this, infoTemp);
                }
                else if (item.equipTemplate.pos == EquipPosition.Treasure)
                {
                    actualHp += (int)(item.equipTemplate.hp * Hp * 0.01f);
                }
            }
            return actualHp;
        }
        catch (Exception e)
        {
            CommonToolScript.WriteLocalFile(e.ToString() + "::::card rid == " + rid, "");
            return 0;
        }
    }

    /// <summary>
    /// Same order as GetCardInstanceActualHp, with two extra steps: a partner percentage and, for
    /// weapons, a lucky-treasure percentage. Any exception is logged and gives 0.
    /// </summary>
    public int GetCardInstanceActualATK(bool isOnlyAddByTalent = false)
    {
        try
        {
            int actualATK = this.Attack;

            //天赋连带提升
            if (NewCardManager.GetInst().IsTalentIsExistAndUnlock(tempelateInfo, talent1, E_CardTalentUnlockLv.Three))
            {
                actualATK += (int)(Attack * TalentManager.getInstance().getTalent(talent1).GetTalentProperty(TalentType.V_ATTACT, TalentType.V_SPEEDCHANGEATTACK, true));
            }

            if (NewCardManager.GetInst().IsTalentIsExistAndUnlock(tempelateInfo, talent2, E_CardTalentUnlockLv.Five))
            {
                actualATK += (int)(Attack * TalentManager.getInstance().getTalent(talent2).GetTalentProperty(TalentType.V_ATTACT, TalentType.V_SPEEDCHANGEATTACK, true));
            }

            if (NewCardManager.GetInst().IsTalentIsExistAndUnlock(tempelateInfo, talent3, E_CardTalentUnlockLv.Nine))
            {
                actualATK += (int)(Attack * TalentManager.getInstance().getTalent(talent3).GetTalentProperty(TalentType.V_ATTACT, TalentType.V_SPEEDCHANGEATTACK, true));
            }

            if (isOnlyAddByTalent)
            {
                return actualATK;
            }

            //战法附加
            actualATK += UpdateRelative((int)CUISecondHero.ESecondHeroType.TypeAttack);

            //羁绊附加
            actualATK += (int)(Attack * GetPartnerAddition("V_ATTACT_SPEED", true));


            actualATK += GetSchoolFieldAdditionByNation(GameSchoolFieldInfo.E_SchoolFieldInfoType.V_ATTACT, GameSchoolFieldInfo.E_SchoolFieldInfoType.V_ATTACT_ABS, this.Attack);

            actualATK += GetSchoolFieldAdditionByArm(GameSchoolFieldInfo.E_SchoolFieldInfoType.V_ATTACT, GameSchoolFieldInfo.E_SchoolFieldInfoType.V_ATTACT_ABS, this.Attack);

            actualATK += GetSchoolFieldAdditionByZhenwei(GameSchoolFieldInfo.E_SchoolFieldInfoType.V_ATTACT, GameSchoolFieldInfo.E_SchoolFieldInfoType.V_ATTACT_ABS, this.Attack);

            //装备加成
            List<NewCardInstanceInfo> equipments = NewBagManager.getInstance().GetEquipInfoByPosition(index);
            foreach (var item in equipments)
            {
                if (item.equipTemplate.pos == EquipPosition.Weapon)
                {
                    actualATK += item.Attack;

                    //最佳属性
                    EquipCollocationInfo infoTemp = EquipManager.GetInst().getCollocationInfo(item.equipTemplate.id, tempelateInfo.mCardID, tempelateInfo.mProfession);

                    actualATK += EquipManager.GetInst().getPropAdd(this, infoTemp);

                    float add = 0.0f;

                    // add is filled through ref when a lucky treasure applies, as a percent of the
                    // stored Attack: add 10 on Attack 300 gives 30.
                    if (EquipManager.GetInst().IsWeaponWithLuckTreasure(index, ref add))
                    {
                        //指定好运宝物
                        actualATK += (int)(add * Attack * 0.01f);
                    }
                }
                //宝物加成
                else if (item.equipTemplate.pos == EquipPosition.Treasure)
                {
                    // Treasure attack is a percentage of the card's stored Attack, not of the
                    // running total.
                    actualATK += (int)(item.equipTemplate.attack * Attack * 0.01f);
                }
            }
            return actualATK;
        }
        catch (Exception e)
        {
            CommonToolScript.WriteLocalFile(e.ToString() + "::::card rid == " + rid, "");
            return 0;
        }
    }

    /// <summary>
    /// Mirrors GetCardInstanceActualATK with horses as the slot item and treasure speed as a
    /// percentage of the stored Speed; exceptions are logged and give 0.
    /// </summary>
    public int GetCardInstanceActualSpeed(bool isOnlyAddByTalent = false)
    {
        try
        {
            int actualSpeed = this.Speed;

            //天赋连带提升
            if (NewCardManager.GetInst().IsTalentIsExistAndUnlock(tempelateInfo, talent1, E_CardTalentUnlockLv.Three))
            {
                actualSpeed += (int)(Speed * TalentManager.getInstance().getTalent(talent1).GetTalentProperty(TalentType.V_CURRENT_SPEED, TalentType.V_HPCHANGESPEED, true));
            }

            if (NewCardManager.GetInst().IsTalentIsExistAndUnlock(tempelateInfo, talent2, E_CardTalentUnlockLv.Five))
            {
                actualSpeed += (int)(Speed * TalentManager.getInstance().getTalent(talent2).GetTalentProperty(TalentType.V_CURRENT_SPEED, TalentType.V_HPCHANGESPEED, true));
            }

            if (NewCardManager.GetInst().IsTalentIsExistAndUnlock(tempelateInfo, talent3, E_CardTalentUnlockLv.Nine))
            {
                actualSpeed += (int)(Speed * TalentManager.getInstance().getTalent(talent3).GetTalentProperty(TalentType.V_CURRENT_SPEED, TalentType.V_HPCHANGESPEED, true));
            }

            if (isOnlyAddByTalent)
            {
                return actualSpeed;
            }

            //战法附加
            actualSpeed += UpdateRelative((int)CUISecondHero.ESecondHeroType.TypeSpeed);

            // 羁绊附加
            actualSpeed += (int)(Speed * GetPartnerAddition("V_ATTACT_SPEED", true));

            actualSpeed += GetSchoolFieldAdditionByNation(GameSchoolFieldInfo.E_SchoolFieldInfoType.V_CURRENT_SPEED, GameSchoolFieldInfo.E_SchoolFieldInfoType.V_CURRENT_SPEED_ABS, this.Speed);

            actualSpeed += GetSchoolFieldAdditionByArm(GameSchoolFieldInfo.E_SchoolFieldInfoType.V_CURRENT_SPEED, GameSchoolFieldInfo.E_SchoolFieldInfoType.V_CURRENT_SPEED_ABS, this.Speed);

            actualSpeed += GetSchoolFieldAdditionByZhenwei(GameSchoolFieldInfo.E_SchoolFieldInfoType.V_CURRENT_SPEED, GameSchoolFieldInfo.E_SchoolFieldInfoType.V_CURRENT_SPEED_ABS, this.Speed);

            //装备加成
            List<NewCardInstanceInfo> equipments = NewBagManager.getInstance().GetEquipInfoByPosition(index);
            foreach (var item in equipments)
            {
                if (item.equipTemplate.pos == EquipPosition.Horse)
                {
                    actualSpeed += item.Speed;

                    //最佳属性
                    EquipCollocationInfo infoTemp = EquipManager.GetInst().getCollocationInfo(item.equipTemplate.id, tempelateInfo.mCardID, tempelateInfo.mProfession);

                    actualSpeed += EquipManager.GetInst().getPropAdd(this, infoTemp);
                }
                else if (item.equipTemplate.pos == EquipPosition.Treasure)
                {
                    actualSpeed += (int)(item.equipTemplate.speed * Speed * 0.01f);
                }
            }

            return actualSpeed;
        }
        catch (Exception e)
        {
            CommonToolScript.WriteLocalFile(e.ToString() + "::::card rid == " + rid, "");
            return 0;
        }
    }

    /// <summary>
    /// Uses the same Speed + Attack + Hp / 4 formula as the fighting color string, over actual
    /// values; a full read calls UpdateRelative three times, once per stat.
    /// </summary>
    public int GetCardInstanceActualFighting(bool isOnlyAddByTalent = false)
    {
        //这里用和计算战力的方法直接计算
        return (int)(GetCardInstanceActualSpeed(isOnlyAddByTalent) + GetCardInstanceActualATK(isOnlyAddByTalent) + GetCardInstanceActualHp(isOnlyAddByTalent) / 4f);
    }

    #endregion

    //学堂====================================================================================================================================

    private int GetSchoolFieldAdditionByNation(GameSchoolFieldInfo.E_SchoolFieldInfoType type, GameSchoolFieldInfo.E_SchoolFieldInfoType type_abs,int value)
    {
        return 0;
    }

    private int GetSchoolFieldAdditionByArm(GameSchoolFieldInfo.E_SchoolFieldInfoType type, GameSchoolFieldInfo.E_SchoolFieldInfoType type_abs, int value)
    {
        return 0;
    }

    private int GetSchoolFieldAdditionByZhenwei(GameSchoolFieldInfo.E_SchoolFieldInfoType type, GameSchoolFieldInfo.E_SchoolFieldInfoType type_abs, int value)
    {
        return 0;
    }

    /// <summary>
    ///根据羁绊加上属性值
    /// </summary>
    /// <param name="type"></param>
    /// <returns></returns>
    float GetPartnerAddition(string type, bool isMultiply)
    {
        try
        {
            // Cards outside the army get no partner bonus.
            if (NewCardManager.GetInst().GetArmyState(this) == ArmyGrid.EArmyState.V_NOT_IN_ARMY)
            {
                return 0;
            }

            float actualValue = 0;
            List<int> partners = this.tempelateInfo.GetAllPartnerID();

            #region "计算羁绊好感度"
            if (partners == null)
            {
                return 0;
            }
            float lManage = 1;
            if (isMultiply == true)
                lManage = 0.01f;
            for (int i=0; i<partners.Count; i ++ )
            {
                CardPartnerInfoItem tmp = NewCardManager.GetInst().GetPartnerInfoItem(partners[i]);
                if (tmp != null)
                {
                    bool ret = false;

                    // An even index below 2 reaches a negative slot; any exception in this method
                    // ends in the catch, which logs and returns 0.
                    if (index % 2 == 0)
                    {
                        //获取对面武将查找提升属性信息
                        NewCardInstanceInfo opp = NewBagManager.getInstance().getCard(
                            TeamConfigManager.GetIns().TeamGrids[index - 2].MajorCardID);
                        if (opp != null)
                            ret = tmp.IsBestPartner(tempelateInfo.mCardID, opp.tempelateInfo.mCardID);

                    }
                    else if (index % 2 == 1)
                    {
                        //获取对面武将查找提升属性信息
                        NewCardInstanceInfo opp = NewBagManager.getInstance().getCard(
                            TeamConfigManager.GetIns().TeamGrids[index].MajorCardID);
                        if (opp != null)
                            ret = tmp.IsBestPartner(tempelateInfo.mCardID, opp.tempelateInfo.mCardID);

                    }
                    if (ret)
                    {
                        // Being the major card of its own grid selects the hero-1 fields,
                        // otherwise the hero-2 fields; only the first type and number pair of each
                        // partner entry is read.
                        if (this.rid == TeamConfigManager.GetIns().
                                        TeamGrids[index - 1].MajorCardID)
                        {
                            if (tmp.m_sHero1Type1 == type)
                            {
                                actualValue += tmp.m_iHero1Num1 *
                                        lManage;
                            }
                        }
                        else
                        {
                            if (tmp.m_sHero2Type1 == type)
                            {
                                actualValue += tmp.m_iHero2Num1 *
                                            lManage;
                            }
                        }
                    }
                }
            }
            #endregion

            return actualValue;
        }
        catch (Exception e)
        {
            CommonToolScript.WriteLocalFile(e.ToString() + "::::card rid == " + rid, "");
            return 0;
        }
    }

    /// <summary>
    /// 获取武将出售能卖多少钱
    /// </summary>
    /// <returns></returns>
    public long GetCardGiveSilver()
    {
        if (this.tempelateInfo.mSpecialMoney > 0)
        {
            return tempelateInfo.mSpecialMoney;
        }
        else
        {
            CardLevelInfo mLevelInfo = NewCardManager.GetInst().GetCardLevelInfo(Level);
            return mLevelInfo.StarSell(UIHelper.GetCardStar(this.tempelateInfo.mCardID, false));
        }
    }

    /// <summary>
    /// Writes this card's state into an existing instance. Plain fields are assigned; each array is
    /// copied into a fresh array so the two cards never share one; nested templates are copied
    /// through their own CopyTo into the target's existing objects, which must not be null. When a
    /// source array or template is null the target keeps its own.
    /// </summary>
    public void CopyTo(NewCardInstanceInfo info)
    {
        info.Hp =      this.Hp;
        info.Speed =      this.Speed;
        info.Attack =      this.Attack;

        info.baseHp =      this.baseHp;
        info.baseSpeed =      this.baseSpeed;
        info.baseAttack =      this.baseAttack;


        info.usdStatus =      this.usdStatus;
        info.templateID =      this.templateID;
        info.relative =      this.relative;

        info.talent1 =      this.talent1;
        info.talent2 =      this.talent2;
        info.talent3 =      this.talent3;
        info.chiefSkillID =        this.chiefSkillID;



        info.Level =       this.Level; // 现在等级//练度
        info.Exp =       this.Exp; // 现在经验//用于练度计算，暂时无妨
        info.rid =      this.rid; //唯一ID
        info.index =   this.index;
        info.refineLevel =      this.refineLevel;
        info.cost =      this.cost;

        //锁定状态
        info.mIsLock =       this.mIsLock;
        //是否被选择（为后期分解用）
        info.mIsSelect =       this.mIsSelect;
        //是否正在使用(为后期分解用)
        info.mIsUse =       this.mIsUse;

        // The description is copied only when the target's description is not null; a target
        // holding null keeps null.
        if (info.mSecondHeroDesc != null)
        {
            info.mSecondHeroDesc = this.mSecondHeroDesc;
        }
        
        info.mIsBest = this.mIsBest;

        if (secondHero != null)
        {
            // A fresh array keeps later edits to either card's second-hero slots from leaking into
            // the other.
            long[] tmp = new long[secondHero.Length];
            for (int i = 0; i < secondHero.Length; i++)
            {
                tmp[i] = secondHero[i];
            }
            info.secondHero = tmp;
        }

        if (secondStandPos != null)
        {
            int[] tmp1 = new int[secondStandPos.Length];
            for (int i = 0; i < secondStandPos.Length; i++)
            {
                tmp1[i] = secondStandPos[i];
            }
            info.secondStandPos = tmp1;
        }

        if (this.m_iArrayOpenLightIsOpen != null)
        {
            int[] tmp = new int[this.m_iArrayOpenLightIsOpen.Length];
            for(int i=0 ;i < m_iArrayOpenLightIsOpen.Length ;i++)
            {
                tmp[i] = this.m_iArrayOpenLightIsOpen[i];
            }
            info.m_iArrayOpenLightIsOpen = tmp;
        }

        if (this.m_iArrayOpenLightSkillID != null)
        {
            int[] tmp = new int[this.m_iArrayOpenLightSkillID.Length];
            for (int i = 0; i < m_iArrayOpenLightSkillID.Length; i++)
            {
                tmp[i] = this.m_iArrayOpenLightSkillID[i];
            }
            info.m_iArrayOpenLightSkillID = tmp;
        }

        if (this.m_iArrayOpenLightSkillValue != null)
        {
            // Rolled values are doubles, so this copy keeps their fractional part; truncation
            // happens only when GetAddValueByTreasure sums them.
            double[] tmp = new double[this.m_iArrayOpenLightSkillValue.Length];
            for (int i = 0; i < m_iArrayOpenLightSkillValue.Length; i++)
            {
                tmp[i] = this.m_iArrayOpenLightSkillValue[i];
            }
            info.m_iArrayOpenLightSkillValue = tmp;
        }

        if (this.m_iArrayOpenLightIsLock != null)
        {
            int[] tmp = new int[this.m_iArrayOpenLightIsLock.Length];

            for (int i = 0; i < m_iArrayOpenLightIsLock.Length; i++)
            {
                tmp[i] = this.m_iArrayOpenLightIsLock[i];
            }

            info.m_iArrayOpenLightIsLock = tmp;
        }


        if (this.tempelateInfo != null)
        {
            // Copies into the target's existing template object instead of sharing this one.
            this.tempelateInfo.CopyTo(info.tempelateInfo);
        }

        if(this.equipTemplate!=null)
        {
             this.equipTemplate.CopyTo(info.equipTemplate);
        }


        if (this.tempelateInfo_E != null)
        {
            this.tempelateInfo_E.CopyTo(info.tempelateInfo_E);
        }
    }
}
