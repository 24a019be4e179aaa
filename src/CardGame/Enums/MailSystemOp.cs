namespace CardGame.Enums
{
    public class MailSystemOp
    {
    }
}
