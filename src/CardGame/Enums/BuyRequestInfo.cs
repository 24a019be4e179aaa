namespace CardGame.Enums
{
    public class BuyRequestInfo
    {
    }
}
