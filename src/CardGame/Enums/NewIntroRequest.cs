namespace CardGame.Enums
{
    public class NewIntroRequest
    {
    }
}
