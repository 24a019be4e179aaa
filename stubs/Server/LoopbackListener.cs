// Server stand-in: a listener on loopback that serves each accepted client on its own thread, as
// the login part and the game part both do.
using System;
using System.Net;
using System.Net.Sockets;
using System.Threading;

namespace Server
{
    public class LoopbackListener
    {
        readonly TcpListener m_Listener;
        readonly string m_Name;
        readonly Action<TcpClient> m_Serve;
        volatile bool m_Running = true;

        /// <summary>Starts listening on the port (0 takes a free one); threads are named name + "Part" and name + "Client".</summary>
        public LoopbackListener(int port, string name, Action<TcpClient> serve)
        {
            m_Name = name;
            m_Serve = serve;
            m_Listener = new TcpListener(IPAddress.Loopback, port);
            m_Listener.Start();
            new Thread(Accept) { IsBackground = true, Name = name + "Part" }.Start();
        }

        public int Port { get { return ((IPEndPoint)m_Listener.LocalEndpoint).Port; } }

        public void Stop()
        {
            m_Running = false;
            m_Listener.Stop();
        }

        void Accept()
        {
            while (m_Running)
            {
                TcpClient client;
                try { client = m_Listener.AcceptTcpClient(); }
                catch (SocketException) { return; }
                catch (ObjectDisposedException) { return; }
                new Thread(() => m_Serve(client)) { IsBackground = true, Name = m_Name + "Client" }.Start();
            }
        }
    }
}
