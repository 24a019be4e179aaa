namespace CardGame.Enums
{
    public class VIPGiftBuyRequest
    {
    }
}
