namespace CardGame.Enums
{
    public class MailSystemRequest
    {
    }
}
