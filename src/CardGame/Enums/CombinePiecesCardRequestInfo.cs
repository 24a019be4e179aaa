namespace CardGame.Enums
{
    public class CombinePiecesCardRequestInfo
    {
    }
}
