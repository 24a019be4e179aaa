namespace CardGame.Enums
{
    public class RelativeLevelUpRequestInfo
    {
    }
}
