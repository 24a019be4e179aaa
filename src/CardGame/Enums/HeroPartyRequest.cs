namespace CardGame.Enums
{
    public class HeroPartyRequest
    {
    }
}
