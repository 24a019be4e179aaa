/*
 * Runs one client connection per Start on a background thread and guards it with a generation
 * counter. Start and Stop both bump the counter. A thread keeps the value it began with, so once
 * Stop or a newer Start has happened, it neither installs its session nor raises callbacks. Run
 * connects, builds the session by reflection, registers it and a heartbeat under mLock, then
 * Receive loops until the line ends. Stop detaches session and heartbeat under the lock and closes
 * them outside it.
 */
using System;
using System.IO;
using System.Net.Sockets;
using System.Threading;
using Bralalor.Utility;

namespace Bralalor.Net.Tcp
{
    /// <summary>
    /// 消息块客户端: Start connects to Host:Port on a thread of its own, then reads blocks until the line drops,
    /// sending a HeartBeat block every HeartBeatPeriod ms. The On... callbacks run on that thread.
    /// </summary>
    public class MessageBlockClient<TSession> : DisposableAndStartableBase where TSession : MessageBlockSession
    {
        private string mHost = string.Empty;
        private int mPort = 0;
        private int mHeartBeatPeriod = 0;
        private TSession mSession;
        private HeartBeatTask mHeartBeat;
        private object mLock = new object();
        /// <summary>
        /// Changed only under mLock; compared by IsCurrent and by Run before it installs a session.
        /// </summary>
        private int mGeneration = 0;

        public string Host
        {
            get { return mHost; }
            set { mHost = value; }
        }

        public int Port
        {
            get { return mPort; }
            set { mPort = value; }
        }

        /// <summary>
        /// 心跳间隔(毫秒), 0 for none
        /// </summary>
        public int HeartBeatPeriod
        {
            get { return mHeartBeatPeriod; }
            set { mHeartBeatPeriod = value; }
        }

        public TSession Session
        {
            get { lock (mLock) { return mSession; } }
        }

        public bool IsConnected
        {
            get
            {
                TSession session = Session;
                return session != null && session.IsConnected;
            }
        }

        /// <summary>
        /// 发送应用数据
        /// </summary>
        public void Send(DataBlock dataBlock)
        {
            TSession session = Session;
            if (session == null)
            {
                throw new TcpException("尚未连接服务器");
            }
            session.Send(dataBlock);
        }

        protected override void OnStart()
        {
            // Copied before the thread starts, so later changes to Host or Port don't affect this
            // attempt.
            string host = mHost;
            int port = mPort;
            int generation;
            lock (mLock)
            {
                generation = ++mGeneration;
            }
            Thread thread = new Thread(delegate() { Run(host, port, generation); });
            // A background thread won't keep the process alive.
            thread.IsBackground = true;
            thread.Name = "MessageBlockClient";
            thread.Start();
        }

        protected override void OnStop()
        {
            TSession session;
            lock (mLock)
            {
                // Bumped first so the running thread's IsCurrent fails and this deliberate close
                // raises no OnNetError or OnDropLine.
                mGeneration++;
                session = mSession;
                mSession = null;
                if (mHeartBeat != null)
                {
                    mHeartBeat.Stop();
                    mHeartBeat = null;
                }
            }
            // Done outside the lock so socket I/O never holds mLock. A failed CloseNotify is
            // ignored, and Close always runs.
            if (session != null)
            {
                try
                {
                    if (session.IsConnected)
                    {
                        session.Send(new MessageBlock(MessageBlockType.CloseNotify, null));
                    }
                }
                catch (Exception)
                {
                }
                session.Close();
            }
        }

        private void Run(string host, int port, int generation)
        {
            // IPv4 only.
            Socket socket = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp);
            try
            {
                socket.Connect(host, port);
            }
            catch (Exception e)
            {
                socket.Close();
                if (IsCurrent(generation))
                {
                    OnConnectServerFail(e);
                }
                return;
            }

            // TSession needs a public constructor taking a Socket, or Activator throws on this
            // thread.
            TSession session = (TSession)Activator.CreateInstance(typeof(TSession), socket);
            lock (mLock)
            {
                // A Stop or newer Start came during the connect, so the new connection is closed
                // silently.
                if (generation != mGeneration)
                {
                    session.Close();
                    return;
                }
                mSession = session;
                if (mHeartBeatPeriod > 0)
                {
                    mHeartBeat = new HeartBeatTask(session, mHeartBeatPeriod);
                    mHeartBeat.Start();
                }
            }
            // Callbacks and the read loop run on this thread, outside the lock.
            OnBuildDataConnection();
            Receive(session, generation);
        }

        private void Receive(TSession session, int generation)
        {
            try
            {
                while (true)
                {
                    MessageBlock block = session.Receive();
                    // null means the peer closed between blocks; CloseNotify is its goodbye. Both
                    // end the loop normally, and HeartBeat or other types are skipped.
                    if (block == null || block.Type == MessageBlockType.CloseNotify)
                    {
                        break;
                    }
                    if (block.Type == MessageBlockType.AppData)
                    {
                        OnReceivedData(block.DataBlock);
                    }
                }
            }
            catch (SocketException e)
            {
                if (IsCurrent(generation))
                {
                    OnNetError(e);
                }
            }
            catch (IOException e)
            {
                // Socket errors during a read arrive wrapped in IOException; only those with a
                // SocketException inside are reported.
                SocketException se = e.InnerException as SocketException;
                if (se != null && IsCurrent(generation))
                {
                    OnNetError(se);
                }
            }
            catch (ObjectDisposedException)
            {
            }
            catch (TcpException e)
            {
                // Bad length, bad type or a cut-off block is only logged, then falls through to
                // the drop handling below.
                NetDebuger.PrintErrorMessage(session, e.Message);
            }

            // Only the current generation closes and reports the drop. After Stop, Stop has
            // already closed the session. An OnNetError call always comes before this OnDropLine.
            if (IsCurrent(generation))
            {
                session.Close();
                OnDropLine();
            }
        }

        /// <summary>
        /// A session or attempt that Stop already let go reports nothing more.
        /// </summary>
        private bool IsCurrent(int generation)
        {
            lock (mLock)
            {
                return mGeneration == generation;
            }
        }

        /// <summary>
        /// 连接建立
        /// </summary>
        protected virtual void OnBuildDataConnection()
        {
        }

        /// <summary>
        /// 收到应用数据
        /// </summary>
        protected virtual void OnReceivedData(DataBlock dataBlock)
        {
        }

        /// <summary>
        /// 无法连接服务器
        /// </summary>
        protected virtual void OnConnectServerFail(Exception e)
        {
            NetDebuger.PrintErrorMessage("无法连接服务器 " + mHost + ":" + mPort + " " + e.Message);
        }

        /// <summary>
        /// 网络错误; the line is reported dropped after it.
        /// </summary>
        protected virtual void OnNetError(SocketException e)
        {
            NetDebuger.PrintErrorMessage(Session, e.Message);
        }

        /// <summary>
        /// 断线
        /// </summary>
        protected virtual void OnDropLine()
        {
        }

        protected override void Free(bool dispodedByUser)
        {
            // Disposing goes through the same Stop path.
            Stop();
        }

        /// <summary>
        /// 心跳任务: keeps the line alive with an empty HeartBeat block.
        /// </summary>
        private class HeartBeatTask : Task
        {
            private TSession mSession;

            public HeartBeatTask(TSession session, int period)
                : base(new CycExecution(DateTime.Now.AddMilliseconds(period), TimeSpan.FromMilliseconds(period)))
            {
                mSession = session;
            }

            public override void Execute(object state)
            {
                try
                {
                    // Skipped when the session is no longer connected; send failures are only
                    // logged.
                    if (mSession.IsConnected)
                    {
                        mSession.Send(new MessageBlock(MessageBlockType.HeartBeat, null));
                    }
                }
                catch (Exception e)
                {
                    NetDebuger.PrintErrorMessage(mSession, e.Message);
                }
            }
        }
    }
}
