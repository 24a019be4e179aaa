/// <summary> The task chapter list: the chapter picked, and moving the list to it. </summary>
public class NewTaskManager
{
    public delegate void Delegate_SetTaskTrans(int type);
    public static event Delegate_SetTaskTrans EvnSetTaskTrans;

    private static NewTaskManager instance = new NewTaskManager();
    private int m_iSelChapter = 1;

    public static NewTaskManager GetInst()
    {
        return instance;
    }

    /// <summary> Picks a chapter and scrolls the task list to it. </summary>
    public void SetSelChaperItem(int chapter)
    {
        m_iSelChapter = chapter;
        if (EvnSetTaskTrans != null)
        {
            EvnSetTaskTrans(m_iSelChapter);
        }
    }
}
