/*
 * Drives the login panel's connection to the game server through a Photon peer. InitPhoton creates
 * the peer and starts connecting, Update services it every frame and rebuilds it when Unity's
 * reachability changes, and OnStatusChanged records the connection and raises the disconnect and
 * timeout events. The role check and player login requests combine the passed values with
 * SystemInformation and are sent as custom operations, either on the panel's own peer or on a peer
 * the caller supplies. OnEvent handles the server replies: it stores IDs in SanGuoLogin and
 * SanGuoNick and raises the static events. When player info arrives, it closes both connections
 * and broadcasts the scene load.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using CardGame;
using CardGame.Enums;
using SanGuo.Common;
using ExitGames.Client.Photon;

/// <summary>
/// 摘要: Login in UI.
///       UI normaly work on the top level UICamera. 
/// name translate chinese:登陆面版
/// </summary>
public class UIPopupLogin : MonoBehaviour, IPhotonPeerListener  
{
    #region 消息委托
    /// <summary>
    /// Raised from OnStatusChanged when the connection ends by timeout; it carries no arguments.
    /// </summary>
    public delegate void Delegate_NewsTimeoutDisconnect();
    public static event Delegate_NewsTimeoutDisconnect EvnNewsTimeoutDisconnect;

    public delegate void Delegate_NewRegOK(int nStep );
    /// <summary>
    /// 如果外层登陆成功了
    /// </summary>
    public static event Delegate_NewRegOK EvnNewsRegOK;

    /// <summary>
    /// OnEvent raises EvnNewsMsgOK with the arguments (3, 0) when the server reports success and no
    /// country has to be chosen.
    /// </summary>
    public delegate void Delegate_NewMsgOK(int nStep, int nBef);
    /// <summary>
    /// 如果服务器认证成功
    /// </summary>
    public static event Delegate_NewMsgOK EvnNewsMsgOK;

    /// <summary>
    /// After OnEvent calls the country selection handlers, it clears them, so a later success reply
    /// will not call them again unless they are subscribed anew.
    /// </summary>
    public delegate void Delegate_SelectCounty();
    /// <summary>
    /// 选择国家
    /// </summary>
    public static event Delegate_SelectCounty EvnSelectCounty;

    /// <summary>
    /// EventShowStory is a plain static delegate field rather than an event, so any code can assign
    /// or invoke it. OnEvent calls it when a successful reply sets the story flag.
    /// </summary>
    public delegate void Delagate_ShowStory();
    public static Delagate_ShowStory EventShowStory;

    /// <summary>
    ///通讯连接错误时发出此事件
    /// </summary>
    public delegate void Delegate_ErrorDisconnect(int index);
    /// <summary>
    /// Raised with 2102 on a Disconnect status, unless IgonDisconnect is true.
    /// </summary>
    public static event Delegate_ErrorDisconnect EvnDisconnect;

    /// <summary>
    /// 玩家ID号错误，此名号已被使用，请换一个号名。
    /// </summary>
    /// <param name="index"></param>
    public delegate void Delegate_ErrorID(int index);
    #endregion

    #region Codes
    /// <summary>
    /// Application name that Connect passes to the peer together with SanGuoLogin.IPAddress.
    /// </summary>
    protected string serverApplication = "CardGame";

    /// <summary>
    /// 与服务器进行通讯的对象
    /// </summary>
    protected SanGuoPeer peer;

    /// <summary>
    /// 表示是否已经连接通远程服务器
    /// </summary>
    private bool IsConnected = false;

    private string mCtrlName_Input_Account = "Input_Login_UserName";
    private string mCtrlName_Input_Password = "Input_Login_Password";

    private string mCtrlName_CheckBox_Account = string.Empty;
    private string mCtrlName_CheckBox_Password = string.Empty;

    private string mUserName = string.Empty;
    private string mPassword = string.Empty;

    private UIInput mInputAccount = null;
    private UIInput mInputPassword = null;

    private UICheckbox mCheckBoxRemberAccount = null;
    private UICheckbox mCheckBoxRemberPassword = null;

    private AudioSource mAudio = null;

    private bool mInit = false;

    /// <summary>
    /// Assigned in Start and returned by GetActiveInst, so it stays null until a panel has started.
    /// </summary>
    public static UIPopupLogin inst = null;

    /// <summary>
    /// While this is true, a Disconnect status does not raise EvnDisconnect.
    /// </summary>
    public static bool IgonDisconnect = false;

    /// <summary>
    /// Reachability recorded when the peer was created. Update compares it with the live value to
    /// detect a network change.
    /// </summary>
    private NetworkReachability m_CurrentNetWork;

    /// <summary>
    /// 静态回调函数
    /// </summary>
    /// <returns></returns>
    public static UIPopupLogin GetActiveInst() { return inst; }

    /// <summary>
    /// 取得玩家的同网通讯对象
    /// </summary>
    /// <returns></returns>
    public SanGuoPeer GetPeer()
    {
        return this.peer;
    }

    /// <summary>
    /// 启动此对象时初始化
    /// </summary>
    public void InitPhoton()
    {
        // A new peer is created on every call until a Connect status has set IsConnected. Calls
        // made before that status arrives each replace the peer.
        if (!IsConnected)
        {
            // 个人大厅
            peer = new SanGuoPeer(this);
            // 改变通信超时时长为10minutes
            peer.DisconnectTimeout = 10 * 60 * 1000;
            // 连接服务器
            this.Connect();

            // Recording the reachability after connecting stops Update from treating the starting
            // state as a change.
            m_CurrentNetWork = Application.internetReachability;
        }
    }

    /// <summary>
    /// 连接服务器
    /// </summary>
    internal virtual void Connect() // setup event listener
    {
        string message = string.Empty;
        // The returned flag only says whether the attempt could be started. The connection itself
        // is confirmed later, when OnStatusChanged receives a Connect status and sets IsConnected.
        bool result = this.peer.Connect(SanGuoLogin.IPAddress, this.serverApplication);

        // Writes the target address to a local log file through CommonToolScript.
        CommonToolScript.WriteLocalFile("Connect:::" + SanGuoLogin.IPAddress, string.Empty);

        if (!result)
        {
            message = "Login ERROR !!!" + SanGuoLogin.IPAddress;
        }
    }

    /// <summary>
    /// 关闭当前连接
    /// </summary>
    public void CloseConnect()
    {
        // Only clears IsConnected and keeps the peer object, so Update goes on calling Service on
        // it.
        if (this.peer != null)
        {
            IsConnected = false;
        }
    }

    private void Start()
    {
        // Publishes this panel so that GetActiveInst can return it.
        inst = this;

        //设置默认不用UserDeviceID
        m_bUseDeviceID = false;
    }

    #region message callbacks

    public bool IsUserDeviceID
    {
        get { return m_bUseDeviceID; }
        set { m_bUseDeviceID = value; }
    }

    /// <summary>
    /// Defaults to false and is set to false again in Start.
    /// </summary>
    private bool m_bUseDeviceID = false;

    private void Update()
    {
		// Runs the login server and message manager heartbeats on every frame before servicing the
		// peer. A Photon peer only sends, receives and raises callbacks while Service is being
		// called.
		LoginServer.getInstance().HeartBeat();
		MessageMgr.getInstance().HeartBeat();

        //维持Photon通讯，必须执行Service.
        if (this.peer != null)
        {
            this.peer.Service();
        }

        //如果网络状态改变，重新连接
        if (m_CurrentNetWork != Application.internetReachability
            || (Application.internetReachability == NetworkReachability.NotReachable && this.peer == null))
        {
            // Reconnects when the reachability differs from the value recorded at the last
            // connect, or when there is no network and no peer. Example: switching from Wi-Fi to
            // carrier data changes the value, so a fresh peer is built.
            ReConnect();
        }
    }

    /// <summary>
    /// 重新连接
    /// </summary>
    private void ReConnect()
    {
        // Recording the new state first stops the next Update from triggering another reconnect.
        // The old peer is released here without an explicit disconnect call.
        m_CurrentNetWork = Application.internetReachability;

        //关闭当前连接
        IsConnected = false;
        peer = null;

        //重新连接
        InitPhoton();
    }

    /// <summary>
    /// 取得需要的控件
    /// </summary>
    private void InitControls()
    {
        // Runs only once per panel. Child controls are matched by exact name on the first call and
        // then kept, so children added later are never found.
        if (!mInit)
        {
            mInit = true;

            UIInput[] temps = base.GetComponentsInChildren<UIInput>();

            foreach (UIInput temp in temps)
            {
                if (temp != null)
                {
                    if (temp.name.CompareTo(mCtrlName_Input_Account) == 0)
                    {
                        mInputAccount = temp;
                    }

                    if (temp.name.CompareTo(mCtrlName_Input_Password) == 0)
                    {
                        mInputPassword = temp;
                    }
                }
            }

            UICheckbox[] btemps = base.GetComponentsInChildren<UICheckbox>();

            foreach (UICheckbox btemp in btemps)
            {
                if (btemp != null)
                {
                    if (btemp.name.CompareTo(mCtrlName_CheckBox_Account) == 0)
                    {
                        mCheckBoxRemberAccount = btemp;
                    }

                    if (btemp.name.CompareTo(mCtrlName_CheckBox_Password) == 0)
                    {
                        mCheckBoxRemberPassword = btemp;
                    }
                }
            }

            // Takes the first AudioSource among the children. OnEvent disables this source when
            // the player info arrives.
            mAudio = base.GetComponentInChildren<AudioSource>();
        }

    }

    /// <summary>
    /// 登陆确认按钮
    /// </summary>
    void OnLoginConfirm()
    {
        //取得控件
        InitControls();

        //设定帐号和密码
        if (mInputAccount != null)
        {
            // Copies the typed account and password into the panel's fields. RequestPlayerInfo
            // later sends the copied account name.
            this.mUserName = mInputAccount.text;
        }

        if (mInputPassword != null)
        {
            this.mPassword = mInputPassword.text;
        }
    }

    /// <summary>
    /// Sends the role check as operation 25, built from the three IDs plus device information. A
    /// supplied tempPeer is used whatever its state. Otherwise the panel's own peer is used only
    /// when Photon reports it as Connected. Returns the OpCustom result, or false when nothing was
    /// sent. With no panel peer, ReConnect first starts a fresh connection; Photon does not yet
    /// report that connection as Connected, so without tempPeer the call returns false.
    /// </summary>
    public bool SearchClientRequestInfo(string gId, string oId, string sId, SanGuoPeer tempPeer = null)
    {
        UIDebug.LogError("SearchClientRequestInfo");
        CommonToolScript.WriteLocalFile("SearchClientRequestInfo:::" + peer,string.Empty);
        if (null == peer)
        {
            ReConnect();
        }
        else
        {
            CommonToolScript.WriteLocalFile("SearchClientRequestInfo::::" + peer.PeerState, string.Empty);
        }
        
        if (tempPeer != null)
        {
            CommonToolScript.WriteLocalFile("SearchClientRequestInfo::tempPeer:::::" + tempPeer,string.Empty);
            CardGame.Enums.SearchClientRequestInfo sci = 
                new CardGame.Enums.SearchClientRequestInfo(gId, oId, sId,
                    SystemInformation.DeviceID, SystemInformation.PlatID,
                    SystemInformation.ChannelID, SystemInformation.SystemSoftware,
                    SystemInformation.DeviceModel, SystemInformation.NetWorkState,
                    SystemInformation.ScreenWidth, SystemInformation.ScreenHeight);
            Dictionary<byte, object> param = new Dictionary<byte, object>();
            sci.ToDictionary(ref param);
            // The final OpCustom argument asks Photon to deliver the operation reliably.
            bool bRint = tempPeer.OpCustom((byte)25, param, true);
			CommonToolScript.WriteLocalFile("loginInfo:::tempPeer:::success::发送角色验证消息:::::::", string.Empty);
			UIDebug.LogUI("发送角色验证消息");
            return bRint;
        }
        else if (peer != null)
        {
			if(peer.PeerState == PeerStateValue.Connected)
			{
				CommonToolScript.WriteLocalFile("SearchClientRequestInfo:::once::" + peer.PeerState, string.Empty);
				CardGame.Enums.SearchClientRequestInfo sci = 
                    new CardGame.Enums.SearchClientRequestInfo(gId, oId, sId,
                        SystemInformation.DeviceID, SystemInformation.PlatID,
                        SystemInformation.ChannelID, SystemInformation.SystemSoftware,
                        SystemInformation.DeviceModel, SystemInformation.NetWorkState,
                        SystemInformation.ScreenWidth, SystemInformation.ScreenHeight);
				Dictionary<byte, object> param = new Dictionary<byte, object>();
				sci.ToDictionary(ref param);
				bool bRint = peer.OpCustom((byte)25, param, true);
				CommonToolScript.WriteLocalFile("loginInfo:::once:::success::发送角色验证消息:::::::", string.Empty);
				UIDebug.LogUI("发送角色验证消息");
				return bRint;
			}
        }
        return false;
    }

    /// <summary>
    /// 登陆验证
    /// </summary>
    public void RequestPlayerLogin(string userName, long userId,
        string sKey , SanGuoPeer tempPeer = null)
    {
        // Sends on tempPeer when one is supplied. Otherwise it sends only when the panel has a
        // peer and a Connect status has been seen. There is no return value, so a skipped send
        // goes unreported.
        UIDebug.LogError("RequestPlayerLogin");
        if (tempPeer != null)
        {
            CardGame.Enums.PlayerLoginRequestInfo sci = 
                new CardGame.Enums.PlayerLoginRequestInfo(userName, userId, sKey,
                    SystemInformation.PlatID, SystemInformation.ChannelID,
                    SystemInformation.SystemSoftware, SystemInformation.DeviceModel,
                    SystemInformation.NetWorkState, SystemInformation.ScreenWidth,
                    SystemInformation.ScreenHeight);

            Dictionary<byte, object> param = new Dictionary<byte, object>();
            sci.ToDictionary(ref param);
            bool bRint = tempPeer.OpCustom(CardGame.Enums.PlayerLoginRequestInfo.Code, param, true);

			UIDebug.LogUI("发送角色验证消息");
			UIDebug.Log("@@@RequestPlayerLogin()发送角色验证消息", UIDebugLogType.Debug);
        }
        else if (peer != null && IsConnected)
        {
            CardGame.Enums.PlayerLoginRequestInfo sci = 
                new CardGame.Enums.PlayerLoginRequestInfo(userName, userId, sKey,
                    SystemInformation.PlatID, SystemInformation.ChannelID,
                    SystemInformation.SystemSoftware, SystemInformation.DeviceModel,
                    SystemInformation.NetWorkState, SystemInformation.ScreenWidth,
                    SystemInformation.ScreenHeight);

            Dictionary<byte, object> param = new Dictionary<byte, object>();
            sci.ToDictionary(ref param);
            bool bRint = peer.OpCustom(CardGame.Enums.PlayerLoginRequestInfo.Code, param, true);

			UIDebug.LogUI("发送角色验证消息");
			UIDebug.Log("@@@RequestPlayerLogin()发送角色验证消息", UIDebugLogType.Debug);
        }
    }

    //请求获取玩家信息
    public void RequestPlayerInfo(int userID, string userName)
    {
		// Sends operation 100 on the panel's peer, which must not be null here. The ID goes under
		// key 3 and the account name copied in OnLoginConfirm goes under key 0.
		Dictionary<byte, object> param = new Dictionary<byte, object>();

		param[(byte)3] = userID;
		param[(byte)0] = mUserName;
		bool bRint = peer.OpCustom((byte)100, param, true);
    }

    public void DebugReturn(string message)
    {
        // ignored
    }

    /// <summary>
    /// 玩家通讯跟踪标记
    /// </summary>
    /// <param name="level"></param>
    /// <param name="message"></param>
    public void DebugReturn(ExitGames.Client.Photon.DebugLevel level, string message)
    {
        // ignored
    }

    /// <summary>
    /// 返回远程通讯命令给客户端
    /// </summary>
    /// <remarks>
    /// 必须覆写，负责处理参数为OperationResponse的消息。
    /// </remarks>
    public virtual void OnOperationResponse(OperationResponse response)
    {
    }

    /// <summary>
    /// 通信状态改变
    /// </summary>
    /// <remarks>
    /// 必须覆写，负责处理参数为PhotonState状态的消息
    /// </remarks>
    /// <param name="statusCode"></param>
    public virtual void OnStatusChanged(StatusCode statusCode)
    {
        // Only Connect, Disconnect and TimeoutDisconnect have any effect; every other code is
        // ignored. IsConnected is never set back to false here; only CloseConnect and ReConnect do
        // that.
        switch (statusCode)
        {
            case StatusCode.Connect:                
                this.IsConnected = true;
                break;

            case StatusCode.Disconnect:                
                //退出所有串门
                if (EvnDisconnect != null && !IgonDisconnect)
                {
                    EvnDisconnect(2102);
                }
                break;

            case StatusCode.ExceptionOnConnect:                
                break;

            case StatusCode.SecurityExceptionOnConnect:
                break;

            case StatusCode.Exception:
                break;

            case StatusCode.TimeoutDisconnect:
                if (EvnNewsTimeoutDisconnect != null)
                {
                    EvnNewsTimeoutDisconnect();

                }

                break;
			case StatusCode.DisconnectByServer:
				break;
			case StatusCode.DisconnectByServerLogic:
				break;
			case StatusCode.DisconnectByServerUserLimit:
				break;
            default:
                break;
        }
    }


    public virtual void OnApplicationQuit()
    {
    }

    public void ResEvnSelectCounty()
    {

    }

    /// <summary>
    /// InitControls runs before every event, so the audio source is looked up before case 110
    /// disables it.
    /// </summary>
    public virtual void OnEvent(EventData photonEvent)
    {
        //初始化变量
        InitControls();
        switch (photonEvent.Code)
        {
            #region User.FirstStep 第一步初始化
            // Key 0 is a success flag (any nonzero value), key 2 the player ID, keys 5 and 6 the
            // random name list and its table ID, and keys 7 and 8 the story and country flags.
            // Keys 0, 2, 7 and 8 are cast without checks, so a missing key or a different type
            // throws.
            case 24://返回ID和Key
                {
                    IDictionary<byte, object> param = (Dictionary<byte, object>)photonEvent.Parameters;
                    bool bSuccess = ((int)param[(byte)0] != 0)
                        ? true : false;
                    bool bShowStory = (bool)param[(byte)7];
                    bool bSelectCountry = (bool)param[(byte)8];

                    long n64UserID = (long)param[(byte)2];
                    //新账号注册成功
                    if (SanGuoLogin.UserID == -1)
                    {
                        // Only a player whose ID is still -1 takes the server ID, and the name
                        // becomes the ID's decimal text; for example, 1234 gives "1234". An
                        // existing ID is left untouched.
                        SanGuoLogin.UserID = n64UserID;
                        SanGuoLogin.UserName = n64UserID.ToString() + string.Empty;
                    }

                    try
                    {
                        // A missing or mistyped name entry is logged, and the rest of the reply is
                        // still handled.
                        CharacterManager.GetInst().m_iRandomNameTableID = (int)param[(byte)6];
                        CharacterManager.GetInst().m_stringName = new List<string>((string[])param[(byte)5]);
                    }
                    catch (Exception e)
                    {
                        UIDebug.LogError(e.ToString());
                    }


                    long userid = -1;
                    try
                    {
                        userid = (long)param[(byte)2];
                    }
                    catch (Exception e)
                    {
                        UIDebug.Log(e.ToString(), UIDebugLogType.Debug);
                    }


                    if (bSuccess)
                    {
                        // On success, the story event may fire first. Then either the country
                        // handlers run once, or the success event fires and operation 110 is sent
                        // with the player ID under key 0. An exception from that send is
                        // discarded.
                        if (bShowStory && EventShowStory != null) EventShowStory();
                        if (bSelectCountry)
                        {
                            if (EvnSelectCounty != null)
                            {
                                EvnSelectCounty();
                                EvnSelectCounty = null;
                            }
                        }
                        else
                        {
                            if (EvnNewsMsgOK != null)
                            {
                                EvnNewsMsgOK(3, 0);
                            }

                            Dictionary<byte, object> dicStroy = new Dictionary<byte, object>();
                            dicStroy[(byte)0] = n64UserID;

                            try
                            {
                                bool bRint = this.peer.OpCustom((byte)110, dicStroy, true);                                
                            }
                            catch (Exception)
                            {
                            }

                        }


                    }
                    else
                    {
                        // On failure, the value from key 2 is shown as an error code.
                        SanGuoC_.GetActiveInst().ShowError((ErrCodeEnum)userid);
                    }
                    break;
                }

            // Only a result of 1 counts as success; any other value is shown as an error code.
            case 111:
                {
                    IDictionary<byte, object> param = (Dictionary<byte, object>)photonEvent.Parameters;
                    int nResult = (int)param[(byte)0];
                    if (nResult != 1)
                    {
                        SanGuoC_.GetActiveInst().ShowError((ErrCodeEnum)nResult);
                    }
                }
                break;
            case 109://返回ID和Key
                {
                    IDictionary<byte, object> param = (Dictionary<byte, object>)photonEvent.Parameters;
                    int nResult = (int)param[(byte)0];

                    if (nResult == 1)
                    {
                        // On result 1, the player ID from key 1 replaces SanGuoLogin.UserID
                        // unconditionally. A login request then goes out on the panel's own peer,
                        // and only after a Connect status has been seen.
                        long n64UserID = (long)param[(byte)1];
                        SanGuoLogin.UserID = n64UserID;
                        //true to request validation
                        RequestPlayerLogin(SanGuoLogin.UserName, SanGuoLogin.UserID,
                            SanGuoLogin.Key , null);
                    }
                    else
                    {
                        ErrCodeEnum errCode = (ErrCodeEnum)nResult;
                        SanGuoC_.GetActiveInst().ShowError(errCode);
                    }
                    break;
                }
            case 110:
                {
                    IDictionary<byte, object> param = (Dictionary<byte, object>)photonEvent.Parameters;
                    // Country and icon pass through Convert.ToString and int.Parse, so both
                    // numbers and numeric strings are accepted. The icon value is then remapped by
                    // the PlayerIconID setter.
                    SanGuoNick.UserID = (long)param[(byte)0];
                    SanGuoNick.Nickname = (string)param[(byte)2];
                    SanGuoNick.CountryID = int.Parse(Convert.ToString(param[(byte)3]));
                    SanGuoNick.PlayerIconID = int.Parse(Convert.ToString(param[(byte)4]));
                    // After the nickname data is stored, both connections are closed, the login
                    // audio is disabled and the scene load is broadcast.
                    this.CloseConnect();
                    LoginServer.getInstance().StopAutoConnect();
                    LoginServer.getInstance().CloseConnect();
                    mAudio.enabled = false;
                    SanGuoC_.GetActiveInst().DelLoadPre();

                    MsgEventCenter.GetIns().BroadCastEvent(MsgEvent.UIMsg_LoadScene, null);
                    break;
                }
            #endregion
            default:
                break;
        }
    }

    #endregion
    #endregion
}
