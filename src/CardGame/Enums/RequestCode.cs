namespace CardGame.Enums
{
    public class RequestCode
    {
    }
}
