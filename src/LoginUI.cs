/*
 * Runs a Unity login screen. Awake loads the login and server-state configuration, the first
 * Update registers the network reply handlers, and Start wires the buttons and static events.
 * Saved credentials arrive through the settings-loaded event, which also rebuilds the server list
 * from a cache file on disk. A server list that arrives from the network is turned into grid
 * entries and written back to that cache. Building the list refreshes the recent-server slots and
 * connects to one server through the shared SanGuoLogin fields. Login and registration each send a
 * request, show a loading overlay and start a five-second coroutine, and the reply handlers either
 * store the session or show an error.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using System.Xml;
using System.IO;
using UnityEngine;

/// <summary>
/// One entry of the server-state configuration, filled field by field in LoadServerState. sImage
/// starts empty, so an entry without an ImgName element keeps an empty image name.
/// </summary>
public class ServerStateInfo
{
    public int nId;
    public String sLabel;
    public float fColorR;
    public float fColorG;
    public float fColorB;
    public bool bUseImage;
    public String sImage = String.Empty;
}
public class LoginUI : MonoBehaviour
{
    /// <summary>
    /// Screen phase. Awake sets Reboot, and OnClickLoginLogo moves it to GuessLogin.
    /// </summary>
    private enum ELoginState
    {
        Reboot,
        GuessLogin,
        SelectServer,
        UserLogin,
        UserReg,
    }

    /// <summary>
    /// Values compared against Info.nState. Only Full (1) and Well (16) are tested, so any other
    /// state falls to the grey maintenance label, for example 256. A new server is recognised by
    /// bNewServer, not by 4096.
    /// </summary>
    private enum EmServerState
    {
        ServerState_UnKnown = 0,
        ServerState_Full = 1,
        ServerState_Well = 16,
        ServerState_Maintenance = 256,
        ServerState_New = 4096,
    }

    /// <summary>
    /// Recent-server slots assigned in the inspector. ClearServerInfo indexes [0] and [1], so at
    /// least two are needed, and Start registers SelectServer on each of them.
    /// </summary>
    public List<UIServerInfo> mLastTwoServers = new List<UIServerInfo>();
    public Transform LoadingPra;
    public Transform ErrorPrefab;
    public Transform ErrorParent;
    public GameObject m_objectShowStory;
    public GameObject mRebootLogo;
    public GameObject mLoginPart;
    public GameObject mLoginPanel;
    public GameObject mChooseServerPanel;
    public GameObject mLoginBtn;

    public UILabel mInputCtrl_UserName_First;
    public UILabel mInputCtrl_Area;
    public GameObject mUIGrid;

    public GameObject mRegPart;
    public GameObject mBtnRegAndBinding;
    public GameObject mBtnRegBack;
    public UILabel mLbUserName;
    public UILabel mLbPassword;
    public UILabel m_labelPasswordTwo;
    public UILabel mInputCtrl_UserName;
    public UILabel mInputCtrl_PassWord;

    public GameObject m_ComplateLoginUI;
    public GameObject m_btnLogin;
    public GameObject m_btnReg;
    public GameObject m_btnLoginBack;

    public GameObject mSelectCountryAndHero;
	/// 背景点击控制
	public GameObject mPressParticle;
    /// 背景音乐控制
    public AudioSource sourceBackground;
    /// <summary>
    /// Last id passed to SelectServer.
    /// </summary>
    protected int nSelectServerId = 0;
    bool m_bOnceFirst = false;
    ELoginState m_LoginState = ELoginState.Reboot;
    /// <summary>
    /// Flag string from the settings event, passed unchanged to DoLogin.
    /// </summary>
    private string m_IsNewUser = String.Empty;
    /// <summary>
    /// Grid entries built by CreateServerInfo and emptied by ClearServerInfo.
    /// </summary>
    List<UIServerInfo> m_ListServerInfo = new List<UIServerInfo>();
    GameObject loadObj;
    /// <summary>
    /// Entries read from the cache file, replaced by a new list on each read.
    /// </summary>
    List<MTReplyServerInfo.Info> mInfoList = new List<MTReplyServerInfo.Info>();
    /// <summary>
    /// Keyed by the ID element. When an ID repeats, the first entry read is kept.
    /// </summary>
    public IDictionary<int, ServerStateInfo> mServerStateMap = new Dictionary<int, ServerStateInfo>();
    /// <summary>
    /// 第一次可刷新
    /// </summary>
    bool bFirstUpdate = true;
    // Use this for initialization
    void Awake()
    {
        // Login config is loaded before it is assigned. The state file is read in between and
        // needs the Resources asset to exist.
        LoginServer.getInstance().LoadLoginConfig("Data/LoginConfig");
        LoadServerState("Data/ServerState");
        AssignLoginConfig();
        m_LoginState = ELoginState.Reboot;
        m_ComplateLoginUI.SetActive(false);
        mRegPart.SetActive(false);
        // The sender is ignored, so passing null switches straight from the reboot logo to the
        // quick-login part.
        OnClickLoginLogo(null);
    }

    void AssignLoginConfig()
    {
        LoginServer.getInstance().AssignLoginConfig();
    }

    /// <summary>
    /// The handlers are registered before LoginServer.Init, so they are already in place whatever
    /// Init starts.
    /// </summary>
    void InitLogin()
    {
        // 注册事件
        MessageMgr.getInstance().RegisterMessage(Net.MessageType.MT_ServerInfo, ReplayServerInfo);
        MessageMgr.getInstance().RegisterMessage(Net.MessageType.MT_LoginReply, OnLoginReply);
        MessageMgr.getInstance().RegisterMessage(Net.MessageType.MT_RegisterReply, OnRegisterReply);
        LoginServer.getInstance().Init();
    }

    void Update()
    {
        // The flag makes InitLogin run once, on the first frame, rather than in Awake or Start.
        if (bFirstUpdate)
        {
            bFirstUpdate = false;
            InitLogin();
        }
    }

    // Use this for initialization
    void Start()
    {
        Input.multiTouchEnabled = false;
        // These four static subscriptions match the four removals in OnDestroy. The
        // UIEventListener lines below assign onClick with =, which replaces any earlier handler.
        SanGuoC_.EvnLoadLoginSettingDone += OnLoadSettingDone;

        NickInfoController.EvnStartLoading += ShowWaitingForm;

        UIPopupLogin.EvnSelectCounty += OnSelectCounty;
        UIPopupLogin.EventShowStory += OnShowStory;
        UIEventListener.Get(mRebootLogo).onClick = OnClickLoginLogo;
        UIEventListener.Get(mLoginBtn).onClick = OnClickLogin;
        UIEventListener.Get(mInputCtrl_UserName_First.gameObject).onClick = OnClickUserName;
        UIEventListener.Get(mInputCtrl_Area.gameObject).onClick = OnClickServers;

        // The full-form login button shares OnClickLogin with the quick-login button, and both
        // back buttons share OnClickBack.
        UIEventListener.Get(m_btnLogin).onClick = OnClickLogin;
        UIEventListener.Get(m_btnReg).onClick = OnClickReg;
        UIEventListener.Get(m_btnLoginBack).onClick = OnClickBack;
        UIEventListener.Get(mBtnRegAndBinding).onClick = OnRegAndBinding;
        UIEventListener.Get(mBtnRegBack).onClick = OnClickBack;

        //服务器详情
        foreach (UIServerInfo info in mLastTwoServers)
        {
            // Each recent slot calls SelectServer with its own server id.
            info.RegisterEvent(SelectServer);
        }

        // 判断播放背景音乐
        SystemManager.GetInstance().RefreshMusic(sourceBackground);
        UIDebug.Log("是否播放登录场景的背景音乐：" + SystemManager.GetInstance().IsPlayBgMusic, UIDebugLogType.Debug);
    }

    /// <summary>The static events of the login flow outlive the scene: a login scene loaded again must not reach this one.</summary>
    void OnDestroy()
    {
        SanGuoC_.EvnLoadLoginSettingDone -= OnLoadSettingDone;
        NickInfoController.EvnStartLoading -= ShowWaitingForm;
        UIPopupLogin.EvnSelectCounty -= OnSelectCounty;
        UIPopupLogin.EventShowStory -= OnShowStory;
    }

    private void OnClickLoginLogo(GameObject sender)
    {
        m_LoginState = ELoginState.GuessLogin;
        mRebootLogo.SetActive(false);
        mLoginPart.SetActive(true);
        m_ComplateLoginUI.SetActive(false);
        mRegPart.SetActive(false);
    }

    private void OnClickLogin(GameObject sender)
    {
        // When the SDK handles direct login and returns true, the local login is skipped.
        // Otherwise the credentials come from the full-form fields, even for the quick-login
        // button, because OnLoadSettingDone fills those fields with the saved name and password.
        if (CSDKManager.GetSDKInstance().GetSDKContent(new CSDKManager.CSDKBaseInfo(CSDKManager.EContentType.TypeLoginDirect, string.Empty)))
        {
            return;
        }
        LoginServer.getInstance().DoLogin(mInputCtrl_UserName.text, mInputCtrl_PassWord.text, m_IsNewUser);
        WaitForStart();
    }

    /// <summary>
    /// Keeps the overlay in loadObj and starts the timer.
    /// </summary>
    void WaitForStart()
    {
        loadObj = ShowWaitingFormNow().gameObject;
        // After five seconds DelLoadPre is called, whether or not a reply has arrived.
        StartCoroutine(WaitForEnd(5));
    }

    IEnumerator WaitForEnd(float sec)
    {
        UIDebug.LogWarning(sec.ToString());
        yield return new WaitForSeconds(sec);
        UIDebug.LogWarning(sec.ToString());
        SanGuoC_.GetActiveInst().DelLoadPre();
    }

    /// <summary>
    /// Disables the button's collider for one second and then enables it again, so that clicks
    /// cannot repeat in that time.
    /// </summary>
    IEnumerator WaitForCollider(GameObject btn)
    {
        btn.collider.enabled = false;
        yield return new WaitForSeconds(1);
        btn.collider.enabled = true;
    }

    #region Account
    void OnLoginReply(MessageObject msgObj)
    {
        UIDebug.LogError("@@@OnLoginReply()登录消息返回");
        // This is a direct cast. A null message reaches the return below, and a message of another
        // type throws.
        MTLoginReply replyMsg = (MTLoginReply)msgObj;
        if (replyMsg == null)
        {
            return;
        }
        long nUserId = replyMsg.nUserId;
        // A state of 1 counts as success here. Any other value is cast to ErrCodeEnum and shown as
        // the error.
        if (replyMsg.mLoginState == 1)
        {
            // An exception from RequestPlayerLogin is logged and swallowed, so the session fields
            // below are still stored and saved.
            try
            {
                UIPopupLogin.GetActiveInst().RequestPlayerLogin(replyMsg.sUserName, replyMsg.nUserId, replyMsg.sKey, null);
            }
            catch (Exception e)
            {
                UIDebug.Log(e.ToString(), UIDebugLogType.Debug);
            }

            SanGuoLogin.UserID = nUserId;
            // The user name becomes the numeric id as text, for example id 10023 gives "10023",
            // and not the account name.
            SanGuoLogin.UserName = nUserId + String.Empty;
            SanGuoLogin.Key = replyMsg.sKey;
            SanGuoC_.loginConfig.IsNewUser = replyMsg.IsNewUser.ToString();
            SanGuoC_.GetActiveInst().SaveSanGuoLoginConfig();
            UIDebug.LogUI("登录成功Old");
            UIDebug.Log("@@@登录成功Old", UIDebugLogType.Debug);
        }
        else
        {
            UIDebug.LogUI("登录失败Old");
            UIDebug.Log("@@@登录失败Old", UIDebugLogType.Debug);

            // On failure the user id is still stored, and DelLoadPre is called without waiting for
            // the five-second coroutine.
            SanGuoLogin.UserID = nUserId;
            ErrCodeEnum err = (ErrCodeEnum) replyMsg.mLoginState;
            UIDebug.LogUI(err.ToString());
			SanGuoC_.GetActiveInst().ShowError(err);
            SanGuoC_.GetActiveInst().DelLoadPre();
        }
    }

    void OnClickUserName(GameObject sender)
    {
        // The SDK may take over account switching. Otherwise the quick part is swapped for the
        // full form.
        if (CSDKManager.GetSDKInstance().GetSDKContent(new CSDKManager.CSDKBaseInfo(CSDKManager.EContentType.TypeLoginSwitchAcccount, string.Empty)))
        {
            return;
        }
        mLoginPart.SetActive(false);
        m_ComplateLoginUI.SetActive(true);
    }

    #endregion

    #region ChooseServer
    /// <summary>
    /// Any existing TweenPosition is replaced by a new one that slides the panel from y -280 to y
    /// 253, keeping x and z. The list is then requested, and its reply reaches ReplayServerInfo.
    /// </summary>
    void OnClickServers(GameObject sender)
    {
        mLoginPanel.SetActive(false);
        if (mChooseServerPanel.GetComponent<TweenPosition>() != null)
        {
            Destroy(mChooseServerPanel.GetComponent<TweenPosition>());
        }
        TweenPosition vIndex = mChooseServerPanel.AddComponent<TweenPosition>();
        vIndex.from = new Vector3(mChooseServerPanel.transform.localPosition.x, -280, mChooseServerPanel.transform.localPosition.z);
        vIndex.to = new Vector3(mChooseServerPanel.transform.localPosition.x, 253, mChooseServerPanel.transform.localPosition.z);

        mChooseServerPanel.SetActive(true);
        LoginServer.getInstance().RequestServerList();

        UIDebug.Log("OnClickServers:::::::", UIDebugLogType.Debug);
    }

    #region 服务器列表
    void ReplayServerInfo(MessageObject msgObj)
    {
        UIDebug.LogError("@@@@@@@@@@@@@@@@收到登录服务器消息！！！！！！！！！！！！！！");
        // The grid reference is looked up again by name on every reply, overriding the inspector
        // value. GameObject.Find returns null when no active object has this name.
        mUIGrid = GameObject.Find("UIGrid");
        MTReplyServerInfo replyMsg = (MTReplyServerInfo)msgObj;
        if (replyMsg == null)
        {
            return;
        }
        // The list is sorted before it is copied, so LoginServer's list, the grid and the cache
        // file all keep this order. SelectAndConnect's fallback takes the last entry in it.
        replyMsg.SortServer();
        LoginServer.getInstance().ClearServerInfo();
        foreach (MTReplyServerInfo.Info s in replyMsg.mInfoList)
        {
            LoginServer.getInstance().AddServerInfo(s);
        }

        // The UI is built and a server connected before the cache is written.
        InitAllServerAndConnect();
        SaveServerList();
    }

    /// <summary>
    /// 保存服务器列表到本地
    /// </summary>
    void SaveServerList()
    {
        // The whole file is replaced by Document.Save below. oldDocument only loads and clears an
        // in-memory copy, and that load throws if the existing file is not valid XML.
        String vPath = Application.persistentDataPath + "/LastServerList";
        XmlDocument oldDocument = new XmlDocument();
        // With a null resolver, no external resources named in the XML are fetched.
        oldDocument.XmlResolver = null;
        if (File.Exists(vPath))
        {
            oldDocument.Load(vPath);
            oldDocument.RemoveAll();
        }
        XmlDocument Document = new XmlDocument();
        XmlDeclaration vDeclaration = Document.CreateXmlDeclaration("1.0", "UTF-8", "yes");
        XmlNode RootNode = Document.CreateElement("LastServerList");
        for (int i = 0; i < LoginServer.getInstance().mServerList.Count; i++)
        {
            MTReplyServerInfo.Info vInfo = LoginServer.getInstance().mServerList[i];
            // The six attribute names must match the ones InitShowLastServer reads.
            // Convert.ToString writes the boolean as "True" or "False", and Convert.ToBoolean
            // reads that text back.
            XmlNode RoleNode = Document.CreateElement("ServerNode");
            ((XmlElement)RoleNode).SetAttribute("ServerName", vInfo.sName);
            ((XmlElement)RoleNode).SetAttribute("ServerState", Convert.ToString(vInfo.nState));
            ((XmlElement)RoleNode).SetAttribute("ServerId", Convert.ToString(vInfo.nId));
            ((XmlElement)RoleNode).SetAttribute("ServerIp", Convert.ToString(vInfo.sIp));
            ((XmlElement)RoleNode).SetAttribute("ServerPort", Convert.ToString(vInfo.nPort));
            ((XmlElement)RoleNode).SetAttribute("IsNewServer", Convert.ToString(vInfo.bNewServer));
            RootNode.AppendChild(RoleNode);
        }
        // The declaration is appended before the root element so that it comes first in the file.
        Document.AppendChild(vDeclaration);
        Document.AppendChild(RootNode);
        Document.Save(vPath);
    }

    void InitShowLastServer()
    {
        String vPath = Application.persistentDataPath + "/LastServerList";
        // Without a cache file nothing changes, and the list waits for the network reply.
        if (File.Exists(vPath))
        {
            mInfoList = new List<MTReplyServerInfo.Info>();
            XmlDocument Document = new XmlDocument();
            Document.XmlResolver = null;
            Document.Load(vPath);
            XmlNode RootNode = Document.DocumentElement;
            // Every child of the root is cast to XmlElement, so a non-element child throws. A
            // missing attribute reads as an empty string, and Convert.ToInt32 or Convert.ToBoolean
            // then throws FormatException.
            XmlNode RoleNode = RootNode.FirstChild; // <ServerNode>
            while (RoleNode != null)
            {
                MTReplyServerInfo.Info vInfo = new MTReplyServerInfo.Info();
                vInfo.sName = Convert.ToString(((XmlElement)RoleNode).GetAttribute("ServerName"));
                vInfo.nState = Convert.ToInt32(((XmlElement)RoleNode).GetAttribute("ServerState"));
                vInfo.nId = Convert.ToInt32(((XmlElement)RoleNode).GetAttribute("ServerId"));
                vInfo.sIp = Convert.ToString(((XmlElement)RoleNode).GetAttribute("ServerIp"));
                vInfo.nPort = Convert.ToInt32(((XmlElement)RoleNode).GetAttribute("ServerPort"));
                vInfo.bNewServer = Convert.ToBoolean(((XmlElement)RoleNode).GetAttribute("IsNewServer"));
                mInfoList.Add(vInfo);
                RoleNode = RoleNode.NextSibling;  // 下一个角色信息
            }
            // The cached entries replace LoginServer's list and lead to the same build-and-connect
            // step as a network reply, but without saving.
            LoginServer.getInstance().ClearServerInfo();
            foreach (MTReplyServerInfo.Info s in mInfoList)
            {
                LoginServer.getInstance().AddServerInfo(s);
            }

            InitAllServerAndConnect();
        }

    }

    /// <summary>
    /// 动态清除之前的服务器列表
    /// </summary>
    private void ClearServerInfo()
    {
        // Any exception, such as fewer than two slots or a null grid, is logged and swallowed, and
        // the steps after the failing one are skipped.
        try
        {
            mInputCtrl_Area.text = String.Empty;
            mLastTwoServers[0].mServerMark.text = String.Empty;
            mLastTwoServers[0].mServerName.text = String.Empty;
            mLastTwoServers[1].mServerMark.text = String.Empty;
            mLastTwoServers[1].mServerName.text = String.Empty;
            m_ListServerInfo.Clear();
            UIHelper.DestroyChildren(mUIGrid);
            UIHelper.DetachChildren(mUIGrid);
        }
        catch (Exception e)
        {
            UIDebug.LogUI("异常了");
            UIDebug.LogUI(e.ToString());
        }
    }

    private void CreateServerInfo(bool bAutoSlecect = true)
    {
        // One prefab instance is made per non-null entry and named after its index, for example
        // the third entry becomes Login_ServerInfo2. An instance without UIServerInfo stays in the
        // grid but gets no click handler and is not listed.
        ClearServerInfo();
        for (int i = 0; i < LoginServer.getInstance().GetServerInfoCount(); i++)
        {
            MTReplyServerInfo.Info mInfo = LoginServer.getInstance().GetServerInfo(i);
            if (mInfo == null)
            {
                continue;
            }
            GameObject tempObj = (GameObject)GameObject.Instantiate(Resources.Load("NewUIPrefab/Login/Login_ServerInfo"));
            tempObj.name = "Login_ServerInfo" + i;
            tempObj.transform.parent = mUIGrid.transform;
            tempObj.transform.localPosition = new Vector3(0, 0, 0);
            tempObj.transform.localScale = new Vector3(1, 1, 1);
            tempObj.SetActive(true);
            UIServerInfo mServerInfo = tempObj.GetComponent<UIServerInfo>();
            if (mServerInfo == null)
            {
                continue;
            }
            RefServerInfo(mInfo, mServerInfo);
            mServerInfo.RegisterEvent(SelectServer);
            m_ListServerInfo.Add(mServerInfo);
        }
        // Asks the NGUI grid to lay out the new children.
        mUIGrid.GetComponent<UIGrid>().repositionNow = true;
    }

    private void RefLastOneServer(MTReplyServerInfo.Info mInfo)
    {
        // The state label and image are looked up by name under the area label's parent, so those
        // children must exist or GetComponent is called on null.
        GameObject serveState = UIHelper.GetChildByName(mInputCtrl_Area.transform.parent.gameObject, "StateLabel");
        UILabel mState = serveState.GetComponent<UILabel>();
        GameObject stateImage = UIHelper.GetChildByName(mInputCtrl_Area.transform.parent.gameObject, "StateImage");
        UITexture mStateImage = stateImage.GetComponent<UITexture>();

        SanGuoLogin.ServerID = mInfo.nId;
        SanGuoLogin.ServerName = mInfo.sName;

        #region 服务器状态判断
        Debug.LogError("ConnectServer::::" + mInfo.nId + ":::Name:::" + mInfo.sName);
        // This uses the same order of cases as RefServerInfo: new, then full, then well, then
        // grey. Here, though, Well is green rather than black.
        if (mInfo.bNewServer)
        {
            mState.color = new Color(0f, 1f, 0f);
            mState.text = "[" + UIHelper.GetString(ErrCodeEnum.ServerState_New) + "]";
        }
        else if (mInfo.nState == (int)EmServerState.ServerState_Full)
        {
            mState.color = new Color(1f, 0f, 0f);
            mState.text = "[" + UIHelper.GetString(ErrCodeEnum.ServerStateBaoMan) + "]";
        }
        else if (mInfo.nState == (int)EmServerState.ServerState_Well)
        {
            mState.color = new Color(0f, 1f, 0f);
            mState.text = "[" + UIHelper.GetString(ErrCodeEnum.ServerStateKongXian) + "]";
        }
        else
        {
            mState.color = new Color(0.65f, 0.65f, 0.65f);
            mState.text = "[" + UIHelper.GetString(ErrCodeEnum.ServerStateWeiHu) + "]";
        }
        #endregion
        serveState.gameObject.SetActive(true);
        stateImage.gameObject.SetActive(false);

        // For example id 7 and name N give "7", the ServerArea text, then the NGUI colour tag
        // [ffffff] that shows N in white.
        mInputCtrl_Area.text = mInfo.nId + UIHelper.GetString(ErrCodeEnum.ServerArea) + "[ffffff]" + mInfo.sName;
    }

    private void ConnectServer(MTReplyServerInfo.Info mInfo)
    {
        SanGuoLogin.ServerID = mInfo.nId;
        SanGuoLogin.ServerName = mInfo.sName;
        RefLastOneServer(mInfo);
        // For example host "h" and port 5055 give "h:5055". The old connection is closed before
        // InitPhoton starts a new one.
        SanGuoLogin.IPAddress = mInfo.sIp + ":" + mInfo.nPort;
        UIPopupLogin.GetActiveInst().CloseConnect();
        UIPopupLogin.GetActiveInst().InitPhoton();
    }

    void SelectServer(int nServerId)
    {
        nSelectServerId = nServerId;
        MTReplyServerInfo.Info mInfo = LoginServer.getInstance().GetServerInfoById(nSelectServerId);
        // An id that is not in the list does not connect, but it still sets ServerID, swaps the
        // panels and is passed to ModifyLastTwoLoginServers.
        if (mInfo != null)
        {
            ConnectServer(mInfo);
        }

        SanGuoLogin.ServerID = nServerId;
        if (mInfo != null)
        {
            SanGuoLogin.ServerName = mInfo.sName;
        }
        mLoginPanel.SetActive(true);
        mChooseServerPanel.SetActive(false);
        SanGuoC_.GetActiveInst().ModifyLastTwoLoginServers(nSelectServerId);
    }
#endregion
#region 服务器列表
    /// <summary>
    /// 初始化服务器列表
    /// </summary>
    private void InitAllServerAndConnect()
    {
        // The order matters. ClearServerInfo inside CreateServerInfo empties the recent slots and
        // the area label, so the slots are refilled next and the connect step, which writes the
        // area label, comes last.
        CreateServerInfo(true);
        RefLastTwoLoginServers();
        SelectAndConnect();
    }

    /// <summary>
    /// 刷新最近两个服务器列表
    /// </summary>
    private void RefLastTwoLoginServers()
    {
        // nIndex advances only when a slot is filled. With recent ids [5, 9] and 5 unknown, slot 0
        // is hidden, then filled with 9 and shown again, and slot 1 is left untouched. The slot
        // list needs an entry for each id that is found.
        int nIndex = 0;
        for (int i = 0; i < SanGuoC_.GetActiveInst().mLoginServerId.Count; i++)
        {
            UIServerInfo mServerInfo = mLastTwoServers[nIndex];
            // A null slot is skipped without advancing nIndex.
            if (mServerInfo == null)
            {
                UIDebug.LogError("@@@@@@mServerInfo is null");
                continue;
            }
            MTReplyServerInfo.Info mInfo = LoginServer.getInstance().GetServerInfoById(SanGuoC_.GetActiveInst().mLoginServerId[i]);
            if (mInfo == null)
            {
                mServerInfo.gameObject.SetActive(false);
                continue;
            }
            UnityEngine.Debug.LogError(mInfo.sName);
            RefServerInfo(mInfo, mServerInfo);
            mServerInfo.gameObject.SetActive(true);
            ++nIndex;
        }
    }

    protected void RefServerInfo(MTReplyServerInfo.Info mInfo, UIServerInfo mServerInfo)
    {
        // Sets the id that the slot's registered event passes to SelectServer. The mark reads as
        // the id followed by the ServerArea text.
        mServerInfo.nServerId = mInfo.nId;
        mServerInfo.mServerMark.text = mInfo.nId + UIHelper.GetString(ErrCodeEnum.ServerArea);
        mServerInfo.mServerName.text = mInfo.sName;

        #region 服务器状态判断
        if (mInfo.bNewServer)
        {
            mServerInfo.mServerState.color = new Color(0f, 1f, 0f);
            mServerInfo.mServerState.text = "[" + UIHelper.GetString(ErrCodeEnum.ServerState_New) + "]";
        }
        else if (mInfo.nState == (int)EmServerState.ServerState_Full)
        {
            mServerInfo.mServerState.color = new Color(1f, 0f, 0f);
            mServerInfo.mServerState.text = "[" + UIHelper.GetString(ErrCodeEnum.ServerStateBaoMan) + "]";
        }
        else if (mInfo.nState == (int)EmServerState.ServerState_Well)
        {
            // In this method a Well server is labelled in black, unlike the green used in
            // RefLastOneServer.
            mServerInfo.mServerState.color = new Color(0f, 0f, 0f);
            mServerInfo.mServerState.text = "[" + UIHelper.GetString(ErrCodeEnum.ServerStateKongXian) + "]";
        }
        else
        {
            mServerInfo.mServerState.color = new Color(0.65f, 0.65f, 0.65f);
            mServerInfo.mServerState.text = "[" + UIHelper.GetString(ErrCodeEnum.ServerStateWeiHu) + "]";
        }
        #endregion
        // The state label is always shown and the image always hidden, so mServerStateMap images
        // are not used here.
        mServerInfo.mServerState.gameObject.SetActive(true);
        mServerInfo.mImage.gameObject.SetActive(false);
    }

    private void ChangeImage(UITexture mTexture, string sImagePath)
    {
        // 动态创建新材质，否则在编辑器下会报错，因为找不到初始的路径
        Texture2D srcTex = UIHelper.LoadTextureByName(sImagePath, ResUse.EmNormal);
        if (srcTex != null)
        {
            // The copy is changed rather than the material in use. If the texture fails to load,
            // the material is left alone.
            Material mMaterial = new Material(mTexture.material);
            mMaterial.mainTexture = srcTex;
            mTexture.material = mMaterial;
        }
    }

    private void SelectAndConnect()
    {
        MTReplyServerInfo.Info mInfo = null;
        // With no recent ids, the last server in the sorted list is used. Otherwise the first
        // recent id is used, and if it is not in the list, the last server again. For example,
        // list ids [1, 2, 3] with recent [9] connect to 3.
        if (SanGuoC_.GetActiveInst().mLoginServerId.Count <= 0)
        {
            if (LoginServer.getInstance().GetServerInfoCount() <= 0)
            {
                return;
            }
            mInfo = LoginServer.getInstance().GetServerInfo(LoginServer.getInstance().GetServerInfoCount() - 1);
        }
        else
        {
            mInfo = LoginServer.getInstance().GetServerInfoById(SanGuoC_.GetActiveInst().mLoginServerId[0]);//最后一个登录服务器
        }
        if (mInfo == null)
        {
            mInfo = LoginServer.getInstance().GetServerInfo(LoginServer.getInstance().GetServerInfoCount() - 1);
        }
        if (mInfo == null)
        {
            return;
        }
        ConnectServer(mInfo);
    }

#endregion
    #endregion Servers

    public void ShowWaitingForm()
    {
        UIDebug.LogError("ShowWaitingForm");
        // The name LoadPre(Clone) lets OnSelectCounty find the overlay by name. The local z of
        // -600 places it under LoadingPra. This method is called through NickInfoController's
        // loading event.
        GameObject tempObj = (GameObject)GameObject.Instantiate(Resources.Load("NewUIPrefab/Loading"));
        tempObj.name = "LoadPre(Clone)";
        tempObj.transform.parent = LoadingPra.transform;
        tempObj.transform.localScale = new Vector3(1f, 1f, 1f);
        tempObj.transform.localPosition = new Vector3(0, 0, -600);
    }

    /// <summary>
    /// Same as ShowWaitingForm, but returns the instance for WaitForStart.
    /// </summary>
    public GameObject ShowWaitingFormNow()
    {
        GameObject tempObj = (GameObject)GameObject.Instantiate(Resources.Load("NewUIPrefab/Loading"));
        tempObj.name = "LoadPre(Clone)";
        tempObj.transform.parent = LoadingPra.transform;
        tempObj.transform.localScale = new Vector3(1f, 1f, 1f);
        tempObj.transform.localPosition = new Vector3(0, 0, -600);
        return tempObj;
    }

    /// <summary>
    /// The first-name label shows the saved name, or the new-user text when there is none. The saved
    /// name and password go into the full login form. The server list is loaded last, because it
    /// connects at once.
    /// </summary>
    void OnLoadSettingDone(string userName, string passWord, string szServerName,string IsNewUser)
    {
        if (mInputCtrl_UserName_First != null)
        {
            mInputCtrl_UserName_First.text = string.IsNullOrEmpty(userName) ? UIHelper.GetString(ErrCodeEnum.NewUserName) : userName;
        }
        if (mInputCtrl_UserName != null)
        {
            mInputCtrl_UserName.text = userName;
            mInputCtrl_UserName.color = Color.white;
        }
        if (mInputCtrl_PassWord != null)
        {
            mInputCtrl_PassWord.text = passWord;
            mInputCtrl_PassWord.color = Color.white;
        }
        // Kept for the next DoLogin call. The cache is read last because reading it connects at
        // once.
        m_IsNewUser = IsNewUser;
        InitShowLastServer();
    }

    /// <summary>
    /// Returns to the quick-login part from either the full form or registration.
    /// </summary>
    private void OnClickBack(GameObject sender)
    {
        mLoginPart.SetActive(true);
        m_ComplateLoginUI.SetActive(false);
        mRegPart.SetActive(false);
    }
    #region MyRegion
    private void OnRegAndBinding(GameObject sender)
    {
        UIDebug.LogUI("开始注册");

        // Nothing is sent unless every check passes. The third argument is empty and the fourth is
        // a fixed string.
        if (!CheckRegInfo())
        {
            return;
        }
        LoginServer.getInstance().DoRegister(mLbUserName.text, mLbPassword.text, String.Empty, "user@mail.example");
        WaitForStart();
    }

    /// <summary>
    /// The checks run in order and stop at the first failure, which shows its error. A name
    /// starting with "guest" in any case, such as "Guest01", is rejected. A name that fails the
    /// character check shows the length error code.
    /// </summary>
    private bool CheckRegInfo()
    {
        string strTest = mLbUserName.text.ToLower();
        if (strTest.StartsWith("guest"))
        {
            UIPopupErrorManager.GetInst().ShowClientError(ErrCodeEnum.RegisterUserNameNoUseWord, DialogType.Error, null, ErrCodeEnum.NULL, null);
            return false;
        }

        if (!UIHelper.StringDetection(mLbUserName.text, "[a-zA-Z0-9]"))
        {
            UIPopupErrorManager.GetInst().ShowClientError(ErrCodeEnum.RegisterUserNameLengthError, DialogType.Error, null, ErrCodeEnum.NULL, null);
            return false;
        }

        // Lengths from 6 to 18 inclusive pass, so "abc12" (5) fails. The lowercased copy has the
        // same length as the input.
        if (strTest.Length < 6 || strTest.Length > 18)
        {
            UIPopupErrorManager.GetInst().ShowClientError(ErrCodeEnum.RegisterUserNameLengthError, DialogType.Error, null, ErrCodeEnum.NULL, null);
            return false;
        }

        if (!UIHelper.StringDetection(mLbPassword.text, "[a-zA-Z0-9]"))
        {
            UIPopupErrorManager.GetInst().ShowClientError(ErrCodeEnum.RegisterPasswordLengthError, DialogType.Error, null, ErrCodeEnum.NULL, null);
            return false;
        }

        if (mLbPassword.text.Length < 6 || mLbPassword.text.Length > 18)
        {
            UIPopupErrorManager.GetInst().ShowClientError(ErrCodeEnum.RegisterPasswordLengthError, DialogType.Error, null, ErrCodeEnum.NULL, null);
            return false;
        }

        // The confirmation field must match exactly, including case.
        if (mLbPassword.text != m_labelPasswordTwo.text)
        {
            UIPopupErrorManager.GetInst().ShowClientError(ErrCodeEnum.RegisterPasswordTwoError, DialogType.Error, null, ErrCodeEnum.NULL, null);
            return false;
        }

        return true;
    }


    private void OnClickReg(GameObject sender)
    {
        mLoginPart.SetActive(false);
        m_ComplateLoginUI.SetActive(false);
        mRegPart.SetActive(true);

    }

    /// <summary>
    /// On success the session is stored, the returned name and password are remembered in
    /// loginConfig and saved, and player login is requested. Here, unlike in OnLoginReply, that
    /// request is not wrapped in try.
    /// </summary>
    private void OnRegisterReply(MessageObject msgObj)
    {
        UIDebug.LogUI("注册返回");
        MTRegisterReply replyMsg = (MTRegisterReply)msgObj;
        if (replyMsg == null)
        {
            return;
        }
        // Success is tested as ErrCodeEnum.Succeed, whereas OnLoginReply tests for the value 1.
        ErrCodeEnum err = (ErrCodeEnum)replyMsg.mLoginState;
        if (err == ErrCodeEnum.Succeed)
        {
            SanGuoLogin.UserID = replyMsg.nUserId;
            SanGuoLogin.UserName = replyMsg.nUserId + String.Empty;
            SanGuoLogin.Key = replyMsg.sKey;

            SanGuoC_.loginConfig.userName_Rem = replyMsg.sUserName;
            SanGuoC_.loginConfig.passWord_Rem = replyMsg.sPassword;
            SanGuoC_.loginConfig.IsNewUser = replyMsg.IsNewUser.ToString();
            SanGuoC_.GetActiveInst().SaveSanGuoLoginConfig();

            UIPopupLogin.GetActiveInst().RequestPlayerLogin(replyMsg.sUserName, replyMsg.nUserId, replyMsg.sKey, null);

            UIDebug.LogUI("注册成功, 进行角色验证");
        }
        else
        {
            UIDebug.LogUI("注册失败了......");

            SanGuoC_.GetActiveInst().ShowError(err);
            SanGuoC_.GetActiveInst().DelLoadPre();
        }

    }
#endregion
    /// <summary>
    /// 选国家回调
    /// </summary>
    void OnSelectCounty()
    {
        UIDebug.LogUI("开始选国家");
        // Any TweenColor is removed first. The loading overlay is then hidden by broadcast, and
        // this object is deactivated, which also stops Update.
        if (mSelectCountryAndHero.GetComponent<TweenColor>() != null)
        {
            Destroy(mSelectCountryAndHero.GetComponent<TweenColor>());
        }
        MsgEventCenter.GetIns().BroadCastEvent(MsgEvent.UIMsg_HideLoading);
		//显示选择英雄的界面
        mSelectCountryAndHero.SetActive(true);
		//隐藏登陆界面
        gameObject.SetActive(false);

        // GameObject.Find returns a single match, so only one LoadPre(Clone) is destroyed per
        // call.
        GameObject tempObj = GameObject.Find("LoadPre(Clone)");
        if (tempObj != null)
            Destroy(tempObj);
    }
    /// <summary>
    /// 显示故事界面
    /// </summary>
    void OnShowStory()
    {
        // Swaps to the story object and deactivates this login object.
        m_objectShowStory.SetActive(true);
        gameObject.SetActive(false);

    }
    /// <summary>
    /// 读取服务器状态配置文件
    /// </summary>
    /// <param name="strFileName"></param>
    public void LoadServerState(string strFileName)
    {
        // A missing Resources asset leaves mText null, and reading .text then throws.
        TextAsset mText = (TextAsset)Resources.Load(strFileName, typeof(TextAsset));
        XmlDocument mDoc = new XmlDocument();
        mDoc.XmlResolver = null;
        mDoc.Load(new StringReader(mText.text));

        XmlNode RootNode = mDoc.DocumentElement;
        XmlNode mNode01 = RootNode.FirstChild;
        mServerStateMap.Clear();
        // Each child of the root is one entry, and its children are matched by exact element name.
        // Unknown names are ignored, and an entry without ID keeps nId 0. Convert.ToSingle parses
        // with the current culture.
        while (mNode01 != null)
        {
            XmlNode mNode = mNode01.FirstChild;
            ServerStateInfo mStateInfo = new ServerStateInfo();
            while (mNode != null)
            {
                if (mNode.Name.CompareTo("ID") == 0)
                {
                    mStateInfo.nId = Convert.ToInt32(mNode.InnerText);
                }
                else if (mNode.Name.CompareTo("Label") == 0)
                {
                    mStateInfo.sLabel = mNode.InnerText;
                }
                else if (mNode.Name.CompareTo("ColorR") == 0)
                {
                    mStateInfo.fColorR = Convert.ToSingle(mNode.InnerText);
                }
                else if (mNode.Name.CompareTo("ColorG") == 0)
                {
                    mStateInfo.fColorG = Convert.ToSingle(mNode.InnerText);
                }
                else if (mNode.Name.CompareTo("ColorB") == 0)
                {
                    mStateInfo.fColorB = Convert.ToSingle(mNode.InnerText);
                }
                else if (mNode.Name.CompareTo("ImgName") == 0)
                {
                    mStateInfo.sImage = mNode.InnerText;
                }
                else if (mNode.Name.CompareTo("ImgTF") == 0)
                {
                    // The flag is set only when the value parses to exactly 1. For example "1" and
                    // "1.0" give true, and "2" gives false.
                    mStateInfo.bUseImage = (Convert.ToSingle(mNode.InnerText)==1) ? true : false;
                }
                mNode = mNode.NextSibling;
            }

            // Duplicate IDs keep the first entry, and later ones are dropped.
            if (!mServerStateMap.ContainsKey(mStateInfo.nId))
            {
                mServerStateMap.Add(mStateInfo.nId, mStateInfo);
            }

            mNode01 = mNode01.NextSibling;
        }
    }
}
