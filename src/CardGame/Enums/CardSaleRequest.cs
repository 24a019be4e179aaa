namespace CardGame.Enums
{
    public class CardSaleRequest
    {
    }
}
