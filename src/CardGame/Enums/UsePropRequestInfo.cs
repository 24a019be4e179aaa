namespace CardGame.Enums
{
    public class UsePropRequestInfo
    {
    }
}
