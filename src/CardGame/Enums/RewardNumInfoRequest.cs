namespace CardGame.Enums
{
    public class RewardNumInfoRequest
    {
    }
}
