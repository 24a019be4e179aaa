namespace CardGame.Enums
{
    public class ChangePiecesCardRequestInfo
    {
    }
}
