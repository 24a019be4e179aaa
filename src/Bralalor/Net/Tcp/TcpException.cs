/*
 * Exception raised for TCP errors; it adds nothing beyond passing its message to NetException.
 */
using SanGuo.Common;
using Bralalor.Net;

namespace Bralalor.Net.Tcp
{
    public class TcpException : NetException
    {
        public TcpException(string message)
            : base(message)
        {
        }
    }
}
