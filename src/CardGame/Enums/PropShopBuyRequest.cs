namespace CardGame.Enums
{
    public class PropShopBuyRequest
    {
    }
}
