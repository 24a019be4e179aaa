// Server stand-in, the game part: the Photon stand-in's wire (ExitGames.Client.Photon.Protocol).
// Each connection is a session; each operation the client sends is answered by the handler of its
// code with the reply the client's handler reads, computed from the request and the player.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Sockets;
using ExitGames.Client.Photon;

namespace Server
{
    public class GameSession
    {
        readonly NetworkStream m_Stream;
        readonly object m_Lock = new object();

        public GameSession(NetworkStream stream) { m_Stream = stream; }

        public Account Account;
        /// <summary>Set once the game scene has asked for the profile: the pushes of entering the game went out.</summary>
        public bool Entered;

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
        readonly LoopbackListener m_Listener;

        public readonly Accounts Accounts;
        /// <summary>The operations the stand-in answers, by operation code.</summary>
        public readonly Dictionary<byte, Action<GameSession, Dictionary<byte, object>>> Handlers = new Dictionary<byte, Action<GameSession, Dictionary<byte, object>>>();
        /// <summary>The open connections, for pushes that no request asked for.</summary>
        public readonly List<GameSession> Sessions = new List<GameSession>();

        public GamePart(int port, Accounts accounts)
        {
            Accounts = accounts;
            m_Listener = new LoopbackListener(port, "Game", Serve);
        }

        public int Port { get { return m_Listener.Port; } }

        public void Stop() { m_Listener.Stop(); }

        void Serve(TcpClient client)
        {
            using (client)
            {
                NetworkStream stream = client.GetStream();
                GameSession session = new GameSession(stream);
                lock (Sessions) Sessions.Add(session);
                try
                {
                    byte[] frame;
                    while ((frame = Protocol.ReadFrame(stream)) != null)
                    {
                        OperationRequest request = Protocol.DecodeRequest(frame);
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
                lock (Sessions) Sessions.Remove(session);
            }
        }
    }
}
