namespace CardGame.Enums
{
    public class MailSystemReply
    {
    }
}
