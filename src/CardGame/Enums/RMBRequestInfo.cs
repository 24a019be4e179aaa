namespace CardGame.Enums
{
    public class RMBRequestInfo
    {
    }
}
