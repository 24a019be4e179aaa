using System.Collections.Generic;
using CardGame.Enums;
using ExitGames.Client.Photon;
using Server;

/// <summary>
/// A second player in the game at once with the one the game's classes play: the client's classes
/// are singletons of the one game scene, so he is a bare connection to the in-process server (the
/// Photon stand-in's peer) that logs in and enters as the client does and sends the client's own
/// requests; what the server sends him is kept by operation code.
/// </summary>
class RawPlayer : IPhotonPeerListener
{
    readonly PhotonPeer m_Peer;
    readonly List<EventData> m_Events = new List<EventData>();
    public readonly PlayerState State;

    public RawPlayer(string name, string nick)
    {
        State = Harness.Returning(name, nick);
        m_Peer = new PhotonPeer(this, ConnectionProtocol.Tcp);
        m_Peer.Connect("127.0.0.1:" + Harness.Server.Game.Port, "CardGame");
        Xunit.Assert.True(Harness.RunUntil(() => { m_Peer.Service(); return m_Peer.PeerState == PeerStateValue.Connected; }));
        Dictionary<byte, object> login = new Dictionary<byte, object>();
        new PlayerLoginRequestInfo(name, Id, State.Account.Key, 0, string.Empty, string.Empty, string.Empty, string.Empty, 0, 0).ToDictionary(ref login);
        Send(OperationCode.PlayerLogin, login);
        Next(OperationCode.PlayerLogin);
        Send(OperationCode.PlayerInfo, new Dictionary<byte, object> { { 3, (int)Id }, { 0, name } });
        Next(OperationCode.NEWBIE_STEP);
    }

    public long Id { get { return State.Account.UserId; } }

    public void Send(OperationCode code, Dictionary<byte, object> parameters)
    {
        m_Peer.OpCustom((byte)code, parameters, true);
        m_Peer.Service();
    }

    /// <summary>The first event of that code not taken yet, waited for; null when none comes.</summary>
    public Dictionary<byte, object> Next(OperationCode code, float seconds = 5f)
    {
        EventData found = null;
        Harness.RunUntil(() => { m_Peer.Service(); return (found = m_Events.Find(e => e.Code == (byte)code)) != null; }, seconds);
        if (found != null) m_Events.Remove(found);
        return found == null ? null : found.Parameters;
    }

    public void Leave() { m_Peer.Disconnect(); }

    public void DebugReturn(DebugLevel level, string message) { }
    public void OnStatusChanged(StatusCode statusCode) { }
    public void OnOperationResponse(OperationResponse operationResponse) { }
    public void OnEvent(EventData eventData) { m_Events.Add(eventData); }
}
