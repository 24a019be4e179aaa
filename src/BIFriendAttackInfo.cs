/// <summary> A friend's attacks on one boss. </summary>
public class BIFriendAttackInfo
{
    public long m_RoleId;
    public string m_Name;
    public int m_Level;
    public int m_LeadCard;
    public int m_Hp;
    public int m_AttackCount;
}
