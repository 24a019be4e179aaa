using System.Collections.Generic;

/// <summary>
/// One row of Data/ActivitiesConfig: an activity (or side-story chapter) and its daily time slots,
/// each as hour*100+minute.
/// </summary>
public class AConfigInfo
{
    public string ID = string.Empty;
    public List<int> m_OpenTimes = new List<int>();
    public List<int> m_EndTimes = new List<int>();

    /// <summary> Start of slot index, as hour*100+minute. </summary>
    public int OpenTime(int index)
    {
        return m_OpenTimes[index];
    }

    /// <summary> End of slot index, as hour*100+minute. </summary>
    public int EndTime(int index)
    {
        return m_EndTimes[index];
    }

    /// <summary> Bit of slot index in the joined-slots mask (ActivitiesManager.MJoinCount). </summary>
    public int JoinByte(int index)
    {
        return 1 << index;
    }
}
