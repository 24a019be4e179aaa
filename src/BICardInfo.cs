/// <summary> One card of a friend's lineup. </summary>
public class BICardInfo
{
    public int m_CardID;
    public int m_Level;
    public int m_Hp;
    public int m_Attack;
    public int m_Speed;
}
