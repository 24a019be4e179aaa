namespace CardGame.Enums
{
    public class SearchCardRequestInfo
    {
    }
}
