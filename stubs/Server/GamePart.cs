// Server stand-in, the game part: the Photon stand-in's wire (ExitGames.Client.Photon.Protocol).
// Each connection is a session; each operation the client sends is answered by the handler of its
// code with the reply the client's handler reads, computed from the request and the player.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using ExitGames.Client.Photon;

namespace Server
{
    public class GameSession
    {
        readonly NetworkStream m_Stream;
        readonly object m_Lock = new object();

        public GameSession(NetworkStream stream) { m_Stream = stream; }

        public Account Account;

        public void Respond(byte opCode, short returnCode, Dictionary<byte, object> parameters)
        {
            Send(Protocol.EncodeResponse(new OperationResponse { OperationCode = opCode, ReturnCode = returnCode, Parameters = parameters }));
        }

        public void SendEvent(byte code, Dictionary<byte, object> parameters)
        {
            Send(Protocol.EncodeEvent(new EventData { Code = code, Parameters = parameters }));
        }

        void Send(byte[] frame)
        {
            lock (m_Lock) m_Stream.Write(frame, 0, frame.Length);
        }
    }

    public class GamePart
    {
        readonly TcpListener m_Listener;
        volatile bool m_Running = true;

        public readonly Accounts Accounts;
        /// <summary>The operations the stand-in answers, by operation code.</summary>
        public readonly Dictionary<byte, Action<GameSession, Dictionary<byte, object>>> Handlers = new Dictionary<byte, Action<GameSession, Dictionary<byte, object>>>();
        /// <summary>Operation codes received, in order (for the host's log and the tests).</summary>
        public readonly List<byte> Received = new List<byte>();

        public GamePart(int port, Accounts accounts)
        {
            Accounts = accounts;
            m_Listener = new TcpListener(IPAddress.Loopback, port);
            m_Listener.Start();
            new Thread(Accept) { IsBackground = true, Name = "GamePart" }.Start();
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
                new Thread(() => Serve(client)) { IsBackground = true, Name = "GameClient" }.Start();
            }
        }

        void Serve(TcpClient client)
        {
            using (client)
            {
                NetworkStream stream = client.GetStream();
                GameSession session = new GameSession(stream);
                try
                {
                    byte[] frame;
                    while ((frame = Protocol.ReadFrame(stream)) != null)
                    {
                        OperationRequest request = Protocol.DecodeRequest(frame);
                        lock (Received) Received.Add(request.OperationCode);
                        Action<GameSession, Dictionary<byte, object>> handler;
                        lock (Handlers) Handlers.TryGetValue(request.OperationCode, out handler);
                        try
                        {
                            if (handler != null) handler(session, request.Parameters ?? new Dictionary<byte, object>());
                        }
                        catch (Exception e)
                        {
                            // A request the stand-in cannot read is dropped, as a server would drop it.
                            Console.WriteLine("game server stand-in: operation " + request.OperationCode + " failed: " + e.Message);
                        }
                    }
                }
                catch (IOException) { }
            }
        }
    }
}
