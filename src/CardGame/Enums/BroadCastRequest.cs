namespace CardGame.Enums
{
    public class BroadCastRequest
    {
    }
}
