namespace CardGame.Enums
{
    public class MailSystemSendFriend
    {
    }
}
