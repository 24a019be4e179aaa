/*
 * Holds the growth figures for one equipment level: for weapons, armour and horses, a per-step
 * increase for each of the quality grades S, A, B and C, plus a silver cost, an EXP figure and
 * three treasure values. GetLevelUpGrowNumByPos is the public lookup. It first picks the slot's
 * private helper by equipment position. That helper then picks the grade by casting the quality
 * int to E_CardReliveMax. Any position or grade outside the listed cases gives 0. CopyTo copies
 * all eighteen fields into another instance.
 */
using UnityEngine;
using ProtoBuf;

public class EquipGrowUpInfo
{
    public int m_iEquipLevel;//装备等级
    public int m_iWeaponLevelupGrowNum;//武器每次提升增加的攻击力S
    public int m_iArmourLevelupGrowNum;//防具每次提升增加的HPS
    public int m_iHorseLevelupGrowNum;//坐骑每次提升增加的速度S
    public int m_iWeaponLevelupGrowNumA;//武器每次提升增加的攻击力A
    public int m_iArmourLevelupGrowNumA;//防具每次提升增加的HPA
    public int m_iHorseLevelupGrowNumA;//坐骑每次提升增加的速度A
    public int m_iWeaponLevelupGrowNumB;//武器每次提升增加的攻击力B
    public int m_iArmourLevelupGrowNumB;//防具每次提升增加的HPB
    public int m_iHorseLevelupGrowNumB;//坐骑每次提升增加的速度B
    public int m_iWeaponLevelupGrowNumC;//武器每次提升增加的攻击力C
    public int m_iArmourLevelupGrowNumC;//防具每次提升增加的HPC
    public int m_iHorseLevelupGrowNumC;//坐骑每次提升增加的速度C
    public int m_iLevelupPayMoney;//升级所需的开销银币数量
    public int m_iTreasuresEXP; //到这些等级所需要的EXP
    public int m_iTreasuresGrowNum1; //宝物到这些等级提升的攻击力
    public int m_iTreasuresGrowNum2;
    public int m_iTreasuresGrowNum3;

    /// <summary>
    /// 根据品质、部位得到升级后提升的属性
    /// </summary>
    private int GetWeaponLevelUpNum(int qua)
    {
        // Starting at 0 means a quality int that casts to none of S, A, B or C returns 0; casting
        // an int to an enum never throws.
        int value = 0;
        switch ((E_CardReliveMax)qua)
        {
            case E_CardReliveMax.S:
                // Grade S reads the field with no letter suffix, while grades A, B and C read the
                // fields ending in that letter.
                value = m_iWeaponLevelupGrowNum;
                break;
            case E_CardReliveMax.A:
                value = m_iWeaponLevelupGrowNumA;
                break;
            case E_CardReliveMax.B:
                value = m_iWeaponLevelupGrowNumB;
                break;
            case E_CardReliveMax.C:
                value = m_iWeaponLevelupGrowNumC;
                break;
        }
        return value;
    }

    /// <summary>
    /// Uses the same grade-to-field mapping as the weapon lookup, over the horse speed fields.
    /// </summary>
    private int GetHorseLevelUpNum(int qua)
    {
        int value = 0;
        switch ((E_CardReliveMax)qua)
        {
            case E_CardReliveMax.S:
                value = m_iHorseLevelupGrowNum;
                break;
            case E_CardReliveMax.A:
                value = m_iHorseLevelupGrowNumA;
                break;
            case E_CardReliveMax.B:
                value = m_iHorseLevelupGrowNumB;
                break;
            case E_CardReliveMax.C:
                value = m_iHorseLevelupGrowNumC;
                break;
        }
        return value;
    }

    /// <summary>
    /// Uses the same grade-to-field mapping again, over the armour HP fields.
    /// </summary>
    private int GetArmourLevelUpNum(int qua)
    {
        int value = 0;
        switch ((E_CardReliveMax)qua)
        {
            case E_CardReliveMax.S:
                value = m_iArmourLevelupGrowNum;
                break;
            case E_CardReliveMax.A:
                value = m_iArmourLevelupGrowNumA;
                break;
            case E_CardReliveMax.B:
                value = m_iArmourLevelupGrowNumB;
                break;
            case E_CardReliveMax.C:
                value = m_iArmourLevelupGrowNumC;
                break;
        }
        return value;
    }

    /// <summary>
    /// Example: pos Weapon with qua casting to A returns m_iWeaponLevelupGrowNumA. Panzer reads the
    /// armour fields, and any other position returns 0 without calling a helper.
    /// </summary>
    public int GetLevelUpGrowNumByPos(EquipPosition pos, int qua)
    {
        int value = 0;
        switch (pos)
        {
            case EquipPosition.Weapon:
                value = GetWeaponLevelUpNum(qua);
                break;
            case EquipPosition.Panzer:
                value = GetArmourLevelUpNum(qua);
                break;
            case EquipPosition.Horse:
                value = GetHorseLevelUpNum(qua);
                break;
        }
        return value;
    }

    /// <summary>
    /// Overwrites every field of info. All fields are ints, so the copy shares nothing with the
    /// source afterwards. info must not be null.
    /// </summary>
    public void CopyTo(EquipGrowUpInfo info)
    {
        info.m_iEquipLevel = m_iEquipLevel;

        info.m_iWeaponLevelupGrowNum = m_iWeaponLevelupGrowNum;
        info.m_iWeaponLevelupGrowNumA = m_iWeaponLevelupGrowNumA;
        info.m_iWeaponLevelupGrowNumB = m_iWeaponLevelupGrowNumB;
        info.m_iWeaponLevelupGrowNumC = m_iWeaponLevelupGrowNumC;

        info.m_iArmourLevelupGrowNum = m_iArmourLevelupGrowNum;
        info.m_iArmourLevelupGrowNumA = m_iArmourLevelupGrowNumA;
        info.m_iArmourLevelupGrowNumB = m_iArmourLevelupGrowNumB;
        info.m_iArmourLevelupGrowNumC = m_iArmourLevelupGrowNumC;

        info.m_iHorseLevelupGrowNum = m_iHorseLevelupGrowNum;
        info.m_iHorseLevelupGrowNumA = m_iHorseLevelupGrowNumA;
        info.m_iHorseLevelupGrowNumB = m_iHorseLevelupGrowNumB;
        info.m_iHorseLevelupGrowNumC = m_iHorseLevelupGrowNumC;

        info.m_iLevelupPayMoney = m_iLevelupPayMoney;
        info.m_iTreasuresEXP = m_iTreasuresEXP;

        info.m_iTreasuresGrowNum1 = m_iTreasuresGrowNum1;
        info.m_iTreasuresGrowNum2 = m_iTreasuresGrowNum2;
        info.m_iTreasuresGrowNum3 = m_iTreasuresGrowNum3;
    }
}
