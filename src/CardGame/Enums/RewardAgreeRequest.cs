namespace CardGame.Enums
{
    public class RewardAgreeRequest
    {
    }
}
