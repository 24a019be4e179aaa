using System.Net.Sockets;

namespace Bralalor.Net.Tcp
{
    /// <summary>
    /// 消息块连接: sends and reads whole MessageBlocks over its socket.
    /// </summary>
    public class MessageBlockSession : TcpSession
    {
        public MessageBlockSession(Socket socket)
            : base(socket)
        {
        }

        public void Send(MessageBlock messageBlock)
        {
            SendBytes(messageBlock.ToArray());
        }

        /// <summary>
        /// 发送应用数据
        /// </summary>
        public void Send(DataBlock dataBlock)
        {
            Send(new MessageBlock(MessageBlockType.AppData, dataBlock));
        }

        /// <summary>
        /// 阻塞读取下一个消息块; null when the other side closed the connection.
        /// </summary>
        public MessageBlock Receive()
        {
            return MessageBlock.Read(Stream);
        }
    }
}
