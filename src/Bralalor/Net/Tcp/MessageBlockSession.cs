namespace Bralalor.Net.Tcp
{
    public class MessageBlockSession
    {
    }
}
