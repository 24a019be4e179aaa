/// <summary>
/// The old task screen: the level picked in the current chapter, its AP cost from TaskManager's
/// level table, and doing it. The events tell the old task effects what the task result gave.
/// </summary>
public class OldTaskManager
{
    public delegate void DelegateEffectMoney();
    public delegate void Delegate_GetRollNum(int rollNum);
    public delegate void Delegate_PlayAudio();

    public static event DelegateEffectMoney EvnEffectMoney;
    public static event Delegate_GetRollNum EvnGetRollNum;
    public static event Delegate_PlayAudio EvnPlayCardAudio;
    public static event Delegate_PlayAudio EvnPlayLevelUpAudio;

    private static OldTaskManager instance = new OldTaskManager();
    /// <summary> Id of the task the player does next. </summary>
    private int m_iCurrentTaskID = 0;

    public static OldTaskManager GetInst()
    {
        return instance;
    }

    /// <summary> Takes the next task from the player's normal task progress. </summary>
    public void UpdateLevels()
    {
        m_iCurrentTaskID = TaskManager.GetInst().GetCurrentDoingTeamId((int)E_TeamType.Normal);
    }

    /// <summary> A level item was pressed: index is its 1-based number in the current chapter part. </summary>
    public void OnLevelSelected(int index)
    {
        if (m_iCurrentTaskID < TaskManager.TASK_DIGIT)
        {
            UpdateLevels();
        }
        m_iCurrentTaskID = m_iCurrentTaskID / TaskManager.TASKLEVEL_DIGIT * TaskManager.TASKLEVEL_DIGIT + index;
    }

    public TaskInfo GetCurrentTaskInfo()
    {
        if (m_iCurrentTaskID < TaskManager.TASK_DIGIT)
        {
            UpdateLevels();
        }
        TaskInfo info = new TaskInfo();
        info.taskId = m_iCurrentTaskID;
        TaskLevelMonsterInfo level = TaskManager.GetInst().GetMonsterInfo(m_iCurrentTaskID);
        if (level != null)
        {
            info.mCostAp = level.nPower;
        }
        return info;
    }

    public void DoTask()
    {
        TaskManager.GetInst().DoTask(GetCurrentTaskInfo().taskId);
    }
}
