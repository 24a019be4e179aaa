/// <summary> Boss template row of Data/BossInvadeInitInfo. </summary>
public class BIBossInitInfo
{
    public int m_Id;
    /// <summary> 1 normal, otherwise difficult. </summary>
    public int m_Type;
    public int m_Level;
    public int m_NeedVim;
    public int m_NormalPoint;
    public int m_DuoblePoint;
    public int m_NormaSoul;
    public int m_DuobleSoul;
    public int m_MaxHp;
}
