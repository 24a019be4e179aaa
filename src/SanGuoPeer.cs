using UnityEngine;
using ExitGames.Client.Photon.Lite;
using ExitGames.Client.Photon;

/// <summary>
/// Photon peer for the skirmish scene, fixed to TCP through the base constructor; callbacks go to
/// the supplied listener.
/// </summary>
public class SanGuoPeer : LitePeer 
{
    /// <summary>
    /// 构造的时候  选择了 TCP 通信方式 
    /// </summary>
    public SanGuoPeer(IPhotonPeerListener listener)
        : base(listener, ConnectionProtocol.Tcp)
	{
	}
}
