/*
 * Singleton that owns the login connection and the data around it: the login endpoints read from
 * an XML resource, the server list sent by the server, and the reconnect logic. Init starts the
 * LoginNet. After that, HeartBeat must be called repeatedly: it lets LoginNet report connects and
 * drops, and it restarts the connection when it is down and auto-connect is on. Login, register
 * and server-list requests are built as message objects and go through MessageMgr's send queue,
 * not straight to the socket.
 */
using System;
using System.IO;
using System.Xml;
using System.Collections.Generic;
using UnityEngine;

public class LoginServer
{
	/// <summary>
	/// Starts at 0; AssignLoginConfig resets it to 0 when it falls outside mLoginConfigs.
	/// </summary>
	private int nLoginIndex;
	/// <summary>
	/// Marks that a connection attempt is running or established; HeartBeat restarts the connection
	/// only while this is false.
	/// </summary>
	private bool bConnected = false;
	private string sIp = string.Empty;
    private string _noticeIP = string.Empty;
	private int nPort = 0;
	/// <summary>
	/// Set by Init and cleared by StopAutoConnect; HeartBeat reconnects only while it is true.
	/// </summary>
	private bool bAutoConnect = false;
	private bool bIosLogin;
	
	private LoginNet mNet = new LoginNet();
	/// <summary>
	/// mServerMap and mServerList hold the same entries: the map serves lookups by nId and the list
	/// keeps arrival order. AddServerInfo and ClearServerInfo always update both.
	/// </summary>
	public Dictionary<int, MTReplyServerInfo.Info> mServerMap = new Dictionary<int, MTReplyServerInfo.Info>();
	public List<MTReplyServerInfo.Info> mServerList = new List<MTReplyServerInfo.Info>();
	public List<LoginConfigInfo> mLoginConfigs = new List<LoginConfigInfo>();
	
	public LoginServer()
	{
	}
	
	protected static LoginServer sLoginServer = new LoginServer();
	
	public static LoginServer getInstance()
	{
		return sLoginServer;
	}
	
	public bool Connected
	{
		get{ return bConnected ;}
		set{ bConnected = value ;}
	}
	
	public string IP
	{
		get{ return sIp ;}
		set{ sIp = value ;}
	}
	
	public int Port
	{
		get{ return nPort ;}
		set{ nPort = value ;}
	}
    /// <summary>
    /// 公告IP
    /// </summary>
    public string noticeIP
    {
        get 
        {
            return _noticeIP;
        }
        set 
        {
            _noticeIP = value;
        }
    }
	
	/// <summary>
	/// 获取当前登录服务器连接实例
	/// </summary>
	/// <returns>当前登录服务器连接实例</returns>
	public LoginNet GetNet()
	{
		return mNet;
	}
	
	public int ID
	{
		get{ return mNet.Session.ID ;}
	}
	
	/// <summary>
	/// 是否Ios登录标识
	/// </summary>
	public bool IsIosLogin
	{
		get{ return bIosLogin;}
		set{ bIosLogin = value;}
	}
	
	/// <summary>
	/// 初始化
	/// </summary>
	public void Init()
	{
		mNet.Host = sIp;
		mNet.Port = Port;
		mNet.HeartBeatPeriod = 10000;
		
		//测试
		if(sIp == null) sIp = "192.168.0.106";
		
		// Connected is set before Start so that HeartBeat does not launch a second attempt while
		// this one is pending; ConnectFail clears it.
		bAutoConnect = true;
		bConnected = true;
		// Start To Connect Login Server
		mNet.Start();
	}
	
	/// <summary>
	/// 发送消息
	/// </summary>
	/// <param name="msgObj">消息</param>
	public void SendMessage(MessageObject msgObj)
	{
		MessageMgr.getInstance().SendMessage(mNet, msgObj);
	}
	
	/// <summary>
	/// 心跳
	/// </summary>
	public void HeartBeat()
	{
		mNet.HeartBeat();
		// mNet.HeartBeat runs first, so a drop reported in this tick can clear Connected through
		// ConnectFail before this check, and the restart happens in the same call.
		if(!bConnected && !mNet.IsRun && bAutoConnect)
		{
				bConnected = true;
				// Start To Connect Login Server
				mNet.Start();
		}
	}
	
	/// <summary>
	/// On success the account is bound at once by queueing an MT_AttachPlayer message.
	/// </summary>
	public void ConnectSuc(LoginNet mNet)
	{
		Connected = true;
		AttachPlayer();
	}
	
	/// <summary>
	/// Stops the network, clears Connected and re-reads IP and Port from the current login config
	/// entry.
	/// </summary>
	public void ConnectFail(LoginNet mNet)
	{
		GetNet().Stop();
		Connected = false;
		AssignLoginConfig();
	}
	
	/// <summary>
	/// 绑定账号
	/// </summary>
	protected void AttachPlayer()
	{
		MTAttachPlayer mMTAttachPlayer = new MTAttachPlayer();
		mMTAttachPlayer.SetMsgType(Net.MessageType.MT_AttachPlayer);
		SendMessage(mMTAttachPlayer);
	}
	
	public void AddServerInfo(MTReplyServerInfo.Info mInfo)
	{
		// Dictionary.Add throws ArgumentException for a repeated nId before the list is touched,
		// so the two collections stay in step.
		mServerMap.Add(mInfo.nId, mInfo);
		mServerList.Add(mInfo);
	}
	
	public void ClearServerInfo()
	{
		mServerMap.Clear();
		mServerList.Clear();
	}
	
	public int GetServerInfoCount()
	{
		return mServerList.Count;
	}
	
	public MTReplyServerInfo.Info GetServerInfo(int nIndex)
	{
		// An out-of-range index returns null instead of throwing.
		if(nIndex < 0 || nIndex>= mServerList.Count)
			return null;
		
		return mServerList[nIndex];
	}
	
	public MTReplyServerInfo.Info GetServerInfoById(int nId)
	{
		if(!mServerMap.ContainsKey(nId))
			return null;
		
		return mServerMap[nId];
	}
	
	/// <summary>
	/// 游戏登录请求
	/// </summary>
	/// <param name="sName">账户</param>
	/// <param name="sPassword">账户密码</param>
    /// <param name="strIsNewUser">0,正常登录 10.手机游客登录登录</param>
	public void DoLogin(String sName, String sPassword ,string strIsNewUser = "0")
	{
		// The message is only queued here; it reaches the socket on the next MessageMgr.HeartBeat.
		MTLogin mMTLogin = new MTLogin();
		mMTLogin.SetMsgType(Net.MessageType.MT_Login);
		mMTLogin.sName = sName;
		mMTLogin.sPassword = sPassword;
        mMTLogin.strIsNewUser = strIsNewUser;
        // Logs the account name and the login mode, not the password.
        UIDebug.Log("sName::::" + sName + "::::::::::strIsNewUser:::::::::::::" + strIsNewUser, UIDebugLogType.Debug);
		SendMessage(mMTLogin);
	}
	
	/// <summary>
	/// 游戏注册请求
	/// </summary>
	/// <param name="sName">账户</param>
	/// <param name="sPassword">账户密码</param>
	/// <param name="sDeviceId">账户设备ID</param>
	/// <param name="sEmail">账户邮件</param>
	public void DoRegister(String sName, String sPassword, String sDeviceId, String sEmail)
	{
		MTRegister mMTRegister = new MTRegister();
		mMTRegister.SetMsgType(Net.MessageType.MT_Regieter);
		mMTRegister.sName = sName;
		mMTRegister.sPassword = sPassword;
		mMTRegister.sDeviceId = sDeviceId;
		mMTRegister.sEmail = sEmail;
        // Guest credentials are filled in only in guest state. Otherwise the two fields keep their
        // empty-string defaults, which are still written.
        if (SanGuoC_.loginConfig.IsGetGuestState())
        {
            mMTRegister.sGuestUserName = SanGuoC_.loginConfig.userName_Rem;
            mMTRegister.sGuestPassword = SanGuoC_.loginConfig.passWord_Rem;
        }
		SendMessage(mMTRegister);
	}
	
	public void RequestServerList()
	{
		MTRequestServerList mMTRequestServerList = new MTRequestServerList();
		mMTRequestServerList.SetMsgType(Net.MessageType.MT_ServerInfo);
		// Sent under MT_ServerInfo, the same type that MessageFactory maps to MTReplyServerInfo
		// for the reply.
		LoginServer.getInstance().SendMessage(mMTRequestServerList);
	}
	
	/// <summary>
	/// 断开连接
	/// </summary>
	public void CloseConnect()
	{
		// Only stops the current connection. bAutoConnect is left as it is, so HeartBeat may start
		// a new connection unless StopAutoConnect was called.
		mNet.Stop();
		Connected = false;
	}
	
	public void StopAutoConnect()
	{
		bAutoConnect = false;
	}
	
	/// <summary>
	/// 指定登录IP和端口
	/// </summary>
	public void AssignLoginConfig()
	{
		// An out-of-range index falls back to the first entry, and with no entries IP and Port are
		// left unchanged. Example: with three configs and nLoginIndex 5, entry 0 is used.
		if(nLoginIndex < 0 || nLoginIndex >= mLoginConfigs.Count)
		{
			if(mLoginConfigs.Count == 0) return;
			nLoginIndex = 0;
		}
		
		IP = mLoginConfigs[nLoginIndex].sIp;
		Port = mLoginConfigs[nLoginIndex].nPort;
		UIDebug.Log("登录服务器Ip:" + IP + "::Port:" + Port,UIDebugLogType.Debug);
	}
	
	/// <summary>
	/// 登录配置文件解析
	/// </summary>
	/// <param name="strFileName">登录URI</param>
	public void LoadLoginConfig(String strFileName)
	{
		// Resources.Load returns null when no TextAsset exists at that path, and f.text then
		// throws NullReferenceException.
		TextAsset f = (TextAsset)Resources.Load(strFileName, typeof(TextAsset));
        XmlDocument doc = new XmlDocument();
        doc.Load(new StringReader(f.text));
        XmlNode root = doc.DocumentElement;
        XmlNode var = root.FirstChild;
        // The list is cleared only after the XML has parsed, so a malformed file throws and leaves
        // the old configs in place.
        mLoginConfigs.Clear();
        while (var != null)
        {
            // Only direct children of the root element named GameIP count. Each one yields an
            // entry filled from its own Ip and Port child elements; other children are ignored.
            if (var.Name.CompareTo("GameIP") == 0) 
            {
                XmlNode propety = var.FirstChild;
                LoginConfigInfo mLoginConfigInfo = new LoginConfigInfo();
                while (propety != null)
                {
                    if (propety.Name.CompareTo("Ip") == 0)
                    {
                        mLoginConfigInfo.sIp = propety.InnerText;
                    }
                    if (propety.Name.CompareTo("Port") == 0)
                    {
                        // Convert.ToInt32 throws FormatException on non-numeric text. A missing
                        // Port element leaves 0 and a missing Ip element leaves null.
                        mLoginConfigInfo.nPort = Convert.ToInt32(propety.InnerText);
                    }
                    propety = propety.NextSibling;
                }
                mLoginConfigs.Add(mLoginConfigInfo);
            }
            var = var.NextSibling;
        }
    }
	
}

/// <summary>
/// One login endpoint parsed from a GameIP element.
/// </summary>
public class LoginConfigInfo
{
	public string sIp;
	public int nPort;
}
