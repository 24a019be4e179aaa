using System;

/// <summary> Point award row of Data/BossInvadeAward, with its claimed flag. </summary>
public class BIBossAwardInfo
{
    public int m_Id;
    public int m_NeedPoint;
    public int m_AddPoint;
    public int m_AwardType1;
    /// <summary> The awardID1 cell as written in the table. </summary>
    public string m_strAwardIDInfo;
    public int m_AwardNum1;
    public int m_AwardImg;
    public string m_AwardDesc;
    public bool m_HasReceive;

    /// <summary> The first id of the awardID1 cell. </summary>
    public long m_AwardID1
    {
        get
        {
            if (string.IsNullOrEmpty(m_strAwardIDInfo))
            {
                return 0;
            }
            return Convert.ToInt64(m_strAwardIDInfo.Split(new char[] { ',', '|' })[0]);
        }
    }
}
