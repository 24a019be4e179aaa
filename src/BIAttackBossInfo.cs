/// <summary> Result of one attack on a boss. </summary>
public class BIAttackBossInfo
{
    public string m_BossId;
    public int m_ExcelId;
    public int m_InitId;
    public int m_AttackHp;
    public int m_SurHp;
    public int m_AttackSoul;
    public int m_AttackPoint;
    public bool m_IsKill;
}
