using System;
using SanGuo.Common;

/// <summary> One invading boss from the server's boss list page. </summary>
public class BIBossInfo
{
    public string m_BossId;
    public long m_RoleId;
    public int m_ExcelId;
    public int m_InitId;
    public int m_Level;
    /// <summary> Seconds the boss has left before it escapes, as of m_ResTime. </summary>
    public long m_CreateTime;
    public int m_Hp;
    public int m_AttackCount;
    /// <summary> Server-time ticks when this snapshot was received. </summary>
    public long m_ResTime;
    public long m_KillRole;
    public bool m_IsShare;
    public int m_pointNum;

    /// <summary> Seconds left before the boss escapes, counted down from the snapshot. </summary>
    public long SurplusTime
    {
        get { return m_CreateTime - (TimeManager.GetIns().GetTime() - m_ResTime) / TimeSpan.TicksPerSecond; }
        set
        {
            m_CreateTime = value;
            m_ResTime = TimeManager.GetIns().GetTime();
        }
    }

    public void Copy(BIBossInfo info)
    {
        m_BossId = info.m_BossId;
        m_RoleId = info.m_RoleId;
        m_ExcelId = info.m_ExcelId;
        m_InitId = info.m_InitId;
        m_Level = info.m_Level;
        m_CreateTime = info.m_CreateTime;
        m_Hp = info.m_Hp;
        m_AttackCount = info.m_AttackCount;
        m_ResTime = info.m_ResTime;
        m_KillRole = info.m_KillRole;
        m_IsShare = info.m_IsShare;
        m_pointNum = info.m_pointNum;
    }
}
