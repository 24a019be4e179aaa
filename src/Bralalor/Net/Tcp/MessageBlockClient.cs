using System;
using System.Net.Sockets;

namespace Bralalor.Net.Tcp
{
    public class MessageBlockClient<TSession> where TSession : MessageBlockSession
    {
        protected virtual void OnBuildDataConnection() { }
        protected virtual void OnReceivedData(DataBlock dataBlock) { }
        protected virtual void OnConnectServerFail(Exception e) { }
        protected virtual void OnNetError(SocketException e) { }
        protected virtual void OnDropLine() { }
    }
}
