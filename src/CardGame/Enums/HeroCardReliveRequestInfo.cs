namespace CardGame.Enums
{
    public class HeroCardReliveRequestInfo
    {
    }
}
