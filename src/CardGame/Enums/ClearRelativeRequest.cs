namespace CardGame.Enums
{
    public class ClearRelativeRequest
    {
    }
}
