namespace CardGame.Enums
{
    public class TalentTransRequestInfo
    {
    }
}
