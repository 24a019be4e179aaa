namespace CardGame.Enums
{
    public class BossPaiShopRequest
    {
    }
}
