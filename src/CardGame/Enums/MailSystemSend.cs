namespace CardGame.Enums
{
    public class MailSystemSend
    {
    }
}
