namespace CardGame.Enums
{
    public class LadderRequest
    {
    }
}
