/*
 * Wraps one connected socket with a unique id, a NetworkStream over it, and a lock that serialises
 * raw writes. Close takes the same lock, so no write starts once closing has begun.
 */
using System;
using System.Net.Sockets;
using System.Threading;

namespace Bralalor.Net.Tcp
{
    /// <summary>
    /// 一个TCP连接: the socket of one side, with a process-wide id and locked raw sends.
    /// </summary>
    public class TcpSession : DisposableBase
    {
        private static int sNextId = 0;

        private int mId;
        private Socket mSocket;
        private NetworkStream mStream;
        private object mSendLock = new object();
        private bool bClosed = false;

        public TcpSession(Socket socket)
        {
            // Interlocked keeps ids unique across threads, starting at 1.
            mId = Interlocked.Increment(ref sNextId);
            mSocket = socket;
            mSocket.NoDelay = true;
            // The stream doesn't own the socket, so Close shuts down and closes both explicitly.
            mStream = new NetworkStream(socket, false);
        }

        public int ID
        {
            get { return mId; }
        }

        public bool IsConnected
        {
            get { return !bClosed && mSocket.Connected; }
        }

        protected NetworkStream Stream
        {
            get { return mStream; }
        }

        /// <summary>
        /// 发送原始字节
        /// </summary>
        protected void SendBytes(byte[] data)
        {
            // Keeps frames from the heartbeat task and other senders from interleaving.
            lock (mSendLock)
            {
                if (bClosed)
                {
                    throw new TcpException("连接已关闭: " + mId);
                }
                mStream.Write(data, 0, data.Length);
            }
        }

        /// <summary>
        /// 关闭连接; a pending read on the other thread then ends.
        /// </summary>
        public void Close()
        {
            // The flag is set under the send lock so later sends throw; a second Close returns at
            // once.
            lock (mSendLock)
            {
                if (bClosed)
                {
                    return;
                }
                bClosed = true;
            }
            try
            {
                // Shutdown errors are ignored so the stream and socket are still closed.
                mSocket.Shutdown(SocketShutdown.Both);
            }
            catch (SocketException)
            {
            }
            catch (ObjectDisposedException)
            {
            }
            mStream.Close();
            mSocket.Close();
        }

        protected override void Free(bool dispodedByUser)
        {
            Close();
        }
    }
}
