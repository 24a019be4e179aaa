namespace CardGame.Enums
{
    public class GoldShopRequestInfo
    {
    }
}
