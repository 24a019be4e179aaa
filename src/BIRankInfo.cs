/// <summary> One row of the boss point rank. </summary>
public class BIRankInfo
{
    public long m_RoleId;
    public string m_Name;
    public int m_LeadCard;
    public int m_Level;
    public long m_BossPoint;
    public int m_Rank;
}
