namespace Bralalor.Net.Tcp
{
    public class TcpSession
    {
    }
}
