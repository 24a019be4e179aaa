namespace CardGame.Enums
{
    public class TreasureAppInfoRequest
    {
    }
}
