public class NewTaskManager
{
}
