using System.Collections.Generic;

/// <summary> A friend's lineup shown after a boss attack. </summary>
public class BIFriendInfo
{
    public long m_RoleId;
    public string m_Name;
    public int m_FightPower;
    public List<BICardInfo> m_CardList = new List<BICardInfo>();
}
