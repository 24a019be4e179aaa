namespace CardGame.Enums
{
    public class TaskInfoTodayRequest
    {
    }
}
