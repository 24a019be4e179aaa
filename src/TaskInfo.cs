/// <summary> A task level as the old task screen uses it. </summary>
public class TaskInfo
{
    public int taskId;
    public int mCostAp;
}
