/// <summary>
/// Carries one award's data for display: its type, id and count, an optional level, day,
/// description and unique-id value, a completion callback and two flags. The two constructors fill
/// different subsets of these fields. Any field the chosen constructor skips keeps its default
/// value.
/// </summary>
public class DialogAwardInfo
{
    public delegate void EventHandleFinish();

    public AwardType mType;
    public long mID;
    public int m_bIsWeiyiID;
    public long mCount;
    public int mLevelPer;
    public int mDay;

    public bool m_bEliteTask = false;
    public string m_StrDescription = string.Empty;
    public string m_strDialogBoxDescript = string.Empty;

    public EventHandleFinish Finish;
    public bool m_bComeFromGifPack;

    public DialogAwardInfo()
    { 
    }

    public DialogAwardInfo(AwardType type, long id, long count, int level,int day = 0, string description="",int weiYiID = 0)
    {
        mType = type;
        mID = id;
        mCount = count;
        mLevelPer = level;
        mDay = day;
        m_StrDescription = description;
        m_bIsWeiyiID = weiYiID;
    }

    /// <summary>
    /// 构造函数
    /// </summary>
    /// <param name="type">类型</param>
    /// <param name="id">id</param>
    /// <param name="count">数量</param>
    /// <param name="bEliteTask">是否精英任务奖励</param>
    public DialogAwardInfo(AwardType type, long id, long count,bool bEliteTask = false)
    {
        // mLevelPer, mDay and m_bIsWeiyiID stay 0 here, and m_StrDescription stays empty.
        mType = type;
        mID = id;
        mCount = count;
        m_bEliteTask = bEliteTask;
    }

}
