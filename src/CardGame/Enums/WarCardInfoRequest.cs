namespace CardGame.Enums
{
    public class WarCardInfoRequest
    {
    }
}
