namespace CardGame.Enums
{
    public class AllCardListRequestInfo
    {
    }
}
