public class TaskInfo
{
}
