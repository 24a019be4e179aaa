namespace Bralalor.Net.Tcp
{
    public class MessageBlock
    {
    }
}
