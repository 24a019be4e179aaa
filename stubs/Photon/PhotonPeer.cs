// Stand-in for the Photon client library: PhotonPeer and LitePeer connect over TCP to "host:port",
// send operations as length-prefixed frames (see Protocol), and deliver status changes, operation
// responses and events to the listener only inside Service(), on the caller's thread, as Photon does.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Net.Sockets;
using System.Threading;

namespace ExitGames.Client.Photon
{
    public enum ConnectionProtocol : byte { Udp = 0, Tcp = 1 }

    public enum DebugLevel : byte { OFF = 0, ERROR = 1, WARNING = 2, INFO = 3, ALL = 5 }

    public enum PeerStateValue : byte { Disconnected = 0, Connecting = 1, Connected = 3, Disconnecting = 4, InitializingApplication = 10 }

    public enum StatusCode
    {
        SecurityExceptionOnConnect = 1022,
        ExceptionOnConnect = 1023,
        Connect = 1024,
        Disconnect = 1025,
        Exception = 1026,
        QueueOutgoingReliableWarning = 1027,
        QueueOutgoingUnreliableWarning = 1029,
        SendError = 1030,
        QueueOutgoingAcksWarning = 1031,
        QueueIncomingReliableWarning = 1033,
        QueueIncomingUnreliableWarning = 1035,
        QueueSentWarning = 1037,
        ExceptionOnReceive = 1039,
        InternalReceiveException = 1039,
        TimeoutDisconnect = 1040,
        DisconnectByServer = 1041,
        DisconnectByServerUserLimit = 1042,
        DisconnectByServerLogic = 1043,
        EncryptionEstablished = 1048,
        EncryptionFailedToEstablish = 1049
    }

    public interface IPhotonPeerListener
    {
        void DebugReturn(DebugLevel level, string message);
        void OnOperationResponse(OperationResponse operationResponse);
        void OnStatusChanged(StatusCode statusCode);
        void OnEvent(EventData eventData);
    }

    public class OperationRequest
    {
        public byte OperationCode;
        public Dictionary<byte, object> Parameters;
    }

    public class OperationResponse
    {
        public byte OperationCode;
        public short ReturnCode;
        public string DebugMessage;
        public Dictionary<byte, object> Parameters;

        public object this[byte parameterCode]
        {
            get { object v; return Parameters != null && Parameters.TryGetValue(parameterCode, out v) ? v : null; }
            set { if (Parameters == null) Parameters = new Dictionary<byte, object>(); Parameters[parameterCode] = value; }
        }

        public override string ToString() { return string.Format("OperationResponse {0}: ReturnCode: {1}.", OperationCode, ReturnCode); }
    }

    public class EventData
    {
        public byte Code;
        public Dictionary<byte, object> Parameters;

        public object this[byte key]
        {
            get { object v; return Parameters != null && Parameters.TryGetValue(key, out v) ? v : null; }
            set { if (Parameters == null) Parameters = new Dictionary<byte, object>(); Parameters[key] = value; }
        }

        public override string ToString() { return string.Format("Event {0}.", Code); }
    }

    public class PhotonPeer
    {
        readonly Queue<Action> m_Incoming = new Queue<Action>();
        readonly Queue<byte[]> m_Outgoing = new Queue<byte[]>();
        readonly object m_Lock = new object();
        TcpClient m_Client;
        NetworkStream m_Stream;
        int m_Generation;

        /// <summary>
        /// The protocol argument is ignored, so this stub always connects over TCP. In Photon, this
        /// argument picks UDP or TCP.
        /// </summary>
        public PhotonPeer(IPhotonPeerListener listener, ConnectionProtocol protocolType)
        {
            Listener = listener;
        }

        public IPhotonPeerListener Listener { get; protected set; }
        public PeerStateValue PeerState { get; private set; }
        public DebugLevel DebugOut { get; set; } = DebugLevel.ERROR;
        /// <summary>
        /// DisconnectTimeout is never read, so this stub never reports TimeoutDisconnect. Photon
        /// disconnects a peer after this many milliseconds without acknowledgement.
        /// </summary>
        public int DisconnectTimeout { get; set; } = 10000;

        /// <summary>Starts connecting to "host:port"; the result comes as OnStatusChanged in Service().</summary>
        public virtual bool Connect(string serverAddress, string applicationName)
        {
            // The stub ignores applicationName and sends nothing at connect time. Photon passes
            // the name to the server so it can choose the application.
            if (PeerState != PeerStateValue.Disconnected) return false;
            string host = serverAddress;
            int port = 5055;
            int colon = serverAddress == null ? -1 : serverAddress.LastIndexOf(':');
            if (colon > 0)
            {
                host = serverAddress.Substring(0, colon);
                if (!int.TryParse(serverAddress.Substring(colon + 1), out port)) return false;
            }
            if (string.IsNullOrEmpty(host)) return false;
            PeerState = PeerStateValue.Connecting;
            int generation = ++m_Generation;
            Thread t = new Thread(() => Run(host, port, generation)) { IsBackground = true, Name = "PhotonPeer" };
            t.Start();
            return true;
        }

        void Run(string host, int port, int generation)
        {
            TcpClient client = new TcpClient();
            try
            {
                client.Connect(host, port);
            }
            catch (Exception e)
            {
                Enqueue(generation, () => { PeerState = PeerStateValue.Disconnected; Listener.DebugReturn(DebugLevel.ERROR, e.Message); Listener.OnStatusChanged(StatusCode.ExceptionOnConnect); });
                client.Dispose();
                return;
            }
            NetworkStream stream = client.GetStream();
            lock (m_Lock)
            {
                if (generation != m_Generation) { client.Dispose(); return; }
                m_Client = client;
                m_Stream = stream;
            }
            Enqueue(generation, () => { PeerState = PeerStateValue.Connected; Listener.OnStatusChanged(StatusCode.Connect); });
            try
            {
                while (true)
                {
                    byte[] frame = Protocol.ReadFrame(stream);
                    if (frame == null) break;
                    Action dispatch = Protocol.DecodeServerMessage(frame, Listener);
                    if (dispatch != null) Enqueue(generation, dispatch);
                }
                Enqueue(generation, () => Dropped(StatusCode.DisconnectByServer));
            }
            catch (IOException)
            {
                Enqueue(generation, () => Dropped(StatusCode.DisconnectByServer));
            }
            catch (ObjectDisposedException)
            {
            }
        }

        void Dropped(StatusCode code)
        {
            Close();
            PeerState = PeerStateValue.Disconnected;
            Listener.OnStatusChanged(code);
        }

        void Enqueue(int generation, Action a)
        {
            lock (m_Lock)
            {
                if (generation == m_Generation) m_Incoming.Enqueue(a);
            }
        }

        void Close()
        {
            lock (m_Lock)
            {
                m_Generation++;
                if (m_Client != null) m_Client.Dispose();
                m_Client = null;
                m_Stream = null;
                m_Outgoing.Clear();
                m_Incoming.Clear();
            }
        }

        public virtual void Disconnect()
        {
            if (PeerState == PeerStateValue.Disconnected) return;
            Close();
            PeerState = PeerStateValue.Disconnected;
            lock (m_Lock) m_Incoming.Enqueue(() => Listener.OnStatusChanged(StatusCode.Disconnect));
        }

        /// <summary>Queues an operation; it is sent by SendOutgoingCommands (or Service).</summary>
        public virtual bool OpCustom(byte customOpCode, Dictionary<byte, object> customOpParameters, bool sendReliable)
        {
            return OpCustom(customOpCode, customOpParameters, sendReliable, 0, false);
        }

        public virtual bool OpCustom(byte customOpCode, Dictionary<byte, object> customOpParameters, bool sendReliable, byte channelId, bool encrypt)
        {
            // The stub ignores sendReliable, channelId and encrypt, and writes every operation in
            // order on the one TCP stream. Photon uses these to choose reliability, channel and
            // encryption for each operation.
            if (PeerState != PeerStateValue.Connected)
            {
                if ((int)DebugOut >= (int)DebugLevel.ERROR) Listener.DebugReturn(DebugLevel.ERROR, "Cannot send op: " + customOpCode + " Not connected. PeerState: " + PeerState);
                return false;
            }
            byte[] frame = Protocol.EncodeRequest(new OperationRequest { OperationCode = customOpCode, Parameters = customOpParameters });
            lock (m_Lock) m_Outgoing.Enqueue(frame);
            return true;
        }

        public virtual bool SendOutgoingCommands()
        {
            NetworkStream stream;
            byte[][] frames;
            lock (m_Lock)
            {
                stream = m_Stream;
                frames = m_Outgoing.ToArray();
                m_Outgoing.Clear();
            }
            if (stream == null) return false;
            try
            {
                foreach (byte[] f in frames) stream.Write(f, 0, f.Length);
            }
            catch (Exception)
            {
                Dropped(StatusCode.SendError);
                return false;
            }
            // This stub always returns false, even after writing frames. Photon returns true while
            // more commands are still waiting to be sent.
            return false;
        }

        /// <summary>Dispatches one queued callback; returns whether more are waiting.</summary>
        public virtual bool DispatchIncomingCommands()
        {
            Action a = null;
            lock (m_Lock)
            {
                if (m_Incoming.Count > 0) a = m_Incoming.Dequeue();
            }
            if (a == null) return false;
            a();
            lock (m_Lock) return m_Incoming.Count > 0;
        }

        /// <summary>Sends what is queued and dispatches every callback waiting, on this thread.</summary>
        public virtual void Service()
        {
            while (DispatchIncomingCommands()) { }
            SendOutgoingCommands();
        }
    }
}

namespace ExitGames.Client.Photon.Lite
{
    public class LitePeer : PhotonPeer
    {
        public LitePeer(IPhotonPeerListener listener, ConnectionProtocol protocolType) : base(listener, protocolType) { }
    }
}
