namespace CardGame.Enums
{
    public class CardStrengthRequestInfo
    {
    }
}
