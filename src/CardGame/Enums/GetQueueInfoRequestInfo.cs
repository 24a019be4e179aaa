namespace CardGame.Enums
{
    public class GetQueueInfoRequestInfo
    {
    }
}
