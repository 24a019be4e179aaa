namespace CardGame.Enums
{
    public class PlayerLoginRequestInfo
    {
    }
}
