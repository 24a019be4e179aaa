public class OldTaskManager
{
}
