/*
 * Holds one refine level's cost, a material ID and count, plus the stat gain that refining adds
 * per position. CopyTo copies all six fields into another instance.
 */
using UnityEngine;

/// <summary>
/// 装备提炼消耗到的提炼等级对应的属性
/// </summary>
public class EquipRefineConditionInfo
{
    public int m_iEquipRefineLevel;//装备等级
    public int m_iMaterailID;//材料ID
    public int m_iMaterailNum;//材料消耗数量
    public int m_iWeaponPurifyGrowNum;//提炼增加的武器攻击力增加值
    public int m_iArmourPurifyGrowNum;//提炼增加的盔甲HP增加值
    public int m_iHorsePurifyGrowNum;//提炼增加马匹速度增加值

    public void CopyTo(EquipRefineConditionInfo info)
    {
        info.m_iEquipRefineLevel = m_iEquipRefineLevel;
        info.m_iMaterailID = m_iMaterailID;
        info.m_iMaterailNum = m_iMaterailNum;
        info.m_iWeaponPurifyGrowNum = m_iWeaponPurifyGrowNum;
        info.m_iArmourPurifyGrowNum = m_iArmourPurifyGrowNum;
        info.m_iHorsePurifyGrowNum = m_iHorsePurifyGrowNum;
    }
}
