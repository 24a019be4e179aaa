namespace CardGame.Enums
{
    public class warCardComInfRequest
    {
    }
}
