namespace Bralalor.Utility
{
    public class Task
    {
    }
}
