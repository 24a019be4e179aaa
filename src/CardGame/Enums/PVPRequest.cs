namespace CardGame.Enums
{
    public class PVPRequest
    {
    }
}
