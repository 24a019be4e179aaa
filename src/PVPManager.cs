/*
 * Keeps client-side opponent lists, a grab list and a PVP list, and sends PVP requests to the
 * server. Init clears the state and subscribes to three message events. Server replies arrive
 * through those events, are unpacked into PVPRoleInfo objects, and a UI refresh event announces
 * the new list. Every request uses the same operation code and differs only in its request type
 * and integer argument.
 */
using Assets.Script.Common;
using CardGame.Enums;
using System.Collections.Generic;
using System.Runtime.CompilerServices;

public class PVPManager
{
	public List<PVPRoleInfo> m_pvpRoleList = new List<PVPRoleInfo>();

	private List<PVPRoleInfo> m_ListGrabPlayer = new List<PVPRoleInfo>();

	public static PVPManager mInstatns;

	private SanGuoPeer SGPeer;

	private long m_nNextRefreshTime;

	private int m_iCurrentTreasuerPieceID;

	private bool wuDouCanAdd;

	private int m_DefaultClip;

	public long NextRefreshTime
	{
		get
		{
			return this.m_nNextRefreshTime;
		}
		set
		{
			this.m_nNextRefreshTime = value;
		}
	}

	public int CurrentTreasuerPieceID
	{
		get
		{
			return this.m_iCurrentTreasuerPieceID;
		}
		set
		{
			this.m_iCurrentTreasuerPieceID = value;
		}
	}

	/// <summary>
	/// Returns the inverse of the stored flag: true when the last robot-list update had no
	/// challengeable entry, or before any update.
	/// </summary>
	public bool WuDouCanAdd
	{
		get
		{
			return !this.wuDouCanAdd;
		}
	}

	public PVPManager()
	{
	}

	public static PVPManager GetIns()
	{
		if (PVPManager.mInstatns == null)
		{
			PVPManager.mInstatns = new PVPManager();
		}
		return PVPManager.mInstatns;
	}

	public void SetPeer(SanGuoPeer peer)
	{
		this.SGPeer = peer;
	}

	/// <summary>
	/// Must run before replies can be handled, since list updates only arrive through the handlers
	/// registered here.
	/// </summary>
	public void Init()
	{
		this.m_nNextRefreshTime = 0L;
		this.m_pvpRoleList.Clear();
		this.m_ListGrabPlayer.Clear();
		MsgEventCenter.GetIns().RegisterEvent(MsgEvent.UIMsg_RefreshGrabPlayerList, new EventMsg.OnEvent(this.UpdateGrabList));
		MsgEventCenter.GetIns().RegisterEvent(MsgEvent.UIMsg_RefreshPVPList, new EventMsg.OnEvent(this.UpdateRobotList));
		MsgEventCenter.GetIns().RegisterEvent(MsgEvent.UIMsg_SetTreasurePieceID, new EventMsg.OnEvent(this.SetTreasurePieceInfo));
	}

	/// <summary>
	/// The event payload must be a boxed int, otherwise the cast throws.
	/// </summary>
	private void SetTreasurePieceInfo(MsgEventParam param)
	{
		this.m_iCurrentTreasuerPieceID = (int)param.objParam;
	}

	public List<PVPRoleInfo> GetGrabPlayers()
	{
		return this.m_ListGrabPlayer;
	}

	/// <summary>
	/// The reply holds parallel arrays indexed by role. The role count comes from nLeadCard, and
	/// the other arrays must be at least that long. A fresh list replaces the old one, so a list
	/// returned earlier by GetGrabPlayers keeps its old contents.
	/// </summary>
	private void UpdateGrabList(MsgEventParam param)
	{
		this.m_ListGrabPlayer = new List<PVPRoleInfo>();
		PVPSystemReply pVPSystemReply = (PVPSystemReply)param.objParam;
		this.m_nNextRefreshTime = pVPSystemReply.mCoolDown;
		for (int i = 0; i < pVPSystemReply.nLeadCard.Length; i++)
		{
			PVPRoleInfo pVPRoleInfo = new PVPRoleInfo();
			pVPRoleInfo.nLeadCard = pVPSystemReply.nLeadCard[i];
			pVPRoleInfo.nRoleId = pVPSystemReply.nRoleId[i];
			pVPRoleInfo.nFightPower = pVPSystemReply.nFightPower[i];
			pVPRoleInfo.nLevel = pVPSystemReply.nLevel[i];
			pVPRoleInfo.nSlotType = pVPSystemReply.nSlotType[i];
			pVPRoleInfo.sName = pVPSystemReply.sName[i];
			pVPRoleInfo.nIdx = pVPSystemReply.nIndex[i];
			pVPRoleInfo.bFightable = pVPSystemReply.bCanChallenge[i];
			// nTroop is flat, with six slots per role: role 2, slot 3 reads nTroop[3 + 2 * 6],
			// which is nTroop[15].
			for (int j = 0; j < pVPRoleInfo.m_iArrayTroop.Length; j++)
			{
				pVPRoleInfo.m_iArrayTroop[j] = pVPSystemReply.nTroop[j + i * pVPRoleInfo.m_iArrayTroop.Length];
			}
			this.m_ListGrabPlayer.Add(pVPRoleInfo);
		}
		MsgEventCenter.GetIns().BroadCastEvent(MsgEvent.UIMsg_RefreshUIPlayerList, new MsgEventParam(this.m_ListGrabPlayer));
	}

	/// <summary>
	/// Unlike the grab list, this one is cleared in place, so references held by other code see the
	/// new entries; it also copies each role's fight count from bFightTimes.
	/// </summary>
	private void UpdateRobotList(MsgEventParam param)
	{
		this.m_pvpRoleList.Clear();
		PVPSystemReply pVPSystemReply = (PVPSystemReply)param.objParam;
		this.m_nNextRefreshTime = pVPSystemReply.mCoolDown;
		for (int i = 0; i < pVPSystemReply.nLeadCard.Length; i++)
		{
			PVPRoleInfo pVPRoleInfo = new PVPRoleInfo();
			pVPRoleInfo.nLeadCard = pVPSystemReply.nLeadCard[i];
			pVPRoleInfo.nRoleId = pVPSystemReply.nRoleId[i];
			pVPRoleInfo.nFightPower = pVPSystemReply.nFightPower[i];
			pVPRoleInfo.nLevel = pVPSystemReply.nLevel[i];
			pVPRoleInfo.nSlotType = pVPSystemReply.nSlotType[i];
			pVPRoleInfo.sName = pVPSystemReply.sName[i];
			pVPRoleInfo.nIdx = pVPSystemReply.nIndex[i];
			pVPRoleInfo.bFightable = pVPSystemReply.bCanChallenge[i];
			pVPRoleInfo.byFightableTimes = pVPSystemReply.bFightTimes[i];
			for (int j = 0; j < pVPRoleInfo.m_iArrayTroop.Length; j++)
			{
				pVPRoleInfo.m_iArrayTroop[j] = pVPSystemReply.nTroop[j + i * pVPRoleInfo.m_iArrayTroop.Length];
			}
			this.m_pvpRoleList.Add(pVPRoleInfo);
		}
		// The broadcast goes out before the flag below is recomputed, so handlers that read
		// WuDouCanAdd during it see the previous value.
		MsgEventCenter.GetIns().BroadCastEvent(MsgEvent.UIMsg_RefreshPVPUI, null);
		this.wuDouCanAdd = false;
		// The flag becomes true if any role in the reply can be challenged.
		for (int k = 0; k < pVPSystemReply.bCanChallenge.Length; k++)
		{
			if (pVPSystemReply.bCanChallenge[k])
			{
				this.wuDouCanAdd = true;
			}
		}
	}

	public bool IsListEmpty()
	{
		return this.m_pvpRoleList.Count == 0;
	}

	/// <summary>
	/// The integer argument carries the fight index here, the count in RequestFightCount and the
	/// item id in RequestBuy. Only RequestBuy passes something other than 0 as the fourth argument,
	/// its nCount.
	/// </summary>
	public void RequestFight(int nFightIdx, long[] cardIds)
	{
		Dictionary<byte, object> parameters = new Dictionary<byte, object>();
		PVPRequest pVPRequest = new PVPRequest(SanGuoLogin.UserName, nFightIdx, PVPRequest.RequestType.Fight, 0, cardIds, SanGuoLogin.SSECRET_KEY);
		pVPRequest.ToDictionary(ref parameters);
		SanGuoClient.GetActiveInst().Request(161, parameters, true, 0, false, false);
	}

	public void RequestFightCount(int count)
	{
		Dictionary<byte, object> parameters = new Dictionary<byte, object>();
		PVPRequest pVPRequest = new PVPRequest(SanGuoLogin.UserName, count, PVPRequest.RequestType.FightCount, 0, null, SanGuoLogin.SSECRET_KEY);
		pVPRequest.ToDictionary(ref parameters);
		SanGuoClient.GetActiveInst().Request(161, parameters, true, 0, false, false);
	}

	/// <summary>
	/// Does nothing until SetPeer has supplied a peer, although the request itself goes through the
	/// active client rather than that peer.
	/// </summary>
	public void RequestPVPList()
	{
		if (this.SGPeer == null)
		{
			return;
		}
		Dictionary<byte, object> parameters = new Dictionary<byte, object>();
		PVPRequest pVPRequest = new PVPRequest(SanGuoLogin.UserName, 0, PVPRequest.RequestType.GetList, 0, null, SanGuoLogin.SSECRET_KEY);
		pVPRequest.ToDictionary(ref parameters);
		bool flag = SanGuoClient.GetActiveInst().Request(161, parameters, true, 0, false, false);
	}

	public void RequestRefreshPVPList()
	{
		if (this.SGPeer == null)
		{
			return;
		}
		Dictionary<byte, object> parameters = new Dictionary<byte, object>();
		PVPRequest pVPRequest = new PVPRequest(SanGuoLogin.UserName, 0, PVPRequest.RequestType.Refresh, 0, null, SanGuoLogin.SSECRET_KEY);
		pVPRequest.ToDictionary(ref parameters);
		// Differs from the list request only in the request type and the final argument of
		// Request.
		bool flag = SanGuoClient.GetActiveInst().Request(161, parameters, true, 0, false, true);
	}

	public void RequestBuy(int nItemId, int nCount)
	{
		Dictionary<byte, object> parameters = new Dictionary<byte, object>();
		PVPRequest pVPRequest = new PVPRequest(SanGuoLogin.UserName, nItemId, PVPRequest.RequestType.Buy, nCount, null, SanGuoLogin.SSECRET_KEY);
		pVPRequest.ToDictionary(ref parameters);
		bool flag = SanGuoClient.GetActiveInst().Request(161, parameters, true, 0, false, false);
	}
}
