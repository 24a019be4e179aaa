/*
 * Static entry points for printing debug and error messages, either as plain text or tied to a
 * specific TcpSession, with a shared mutex field.
 */
using System.Threading;
using Bralalor.Net.Tcp;

namespace Bralalor.Net
{
    public static class NetDebuger
    {
        private static Mutex sync = new Mutex();

        public static void PrintDebugMessage(string message)
        {
        }

        public static void PrintDebugMessage(TcpSession session, string message)
        {
        }

        public static void PrintErrorMessage(TcpSession session, string message)
        {
        }

        public static void PrintErrorMessage(string message)
        {
        }
    }
}
