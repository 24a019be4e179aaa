/*
 * Bridges the game to a native Android activity through Unity's Java interop, so that login,
 * account switching, payment, exit, channel lookup and device info go to the activity's Java
 * methods. GetSDKContent is the single dispatcher: each CSDKBaseInfo carries a request type and a
 * string that either feeds the Java call or receives its result. Start resolves the current
 * activity and then asks the channel SDK to initialise. The string-taking handlers track pause and
 * resume times to force a relogin after a long absence, and parse a pipe-separated login string
 * into the login popup.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Sdk插件管理类
/// </summary>
public class CSDKManager : MonoBehaviour
{
	private static CSDKManager m_SDKManager = null;
		
	private int res;
    private AndroidJavaClass m_MainJC;
    private AndroidJavaObject m_MainActivity;

    /// <summary>
    /// Pause timestamp parsed from OnRunInPause's string; it stays 0 until the first pause, which
    /// is why m_bRunInPause also gates the relogin check.
    /// </summary>
    private long m_iDateTime = 0;
    private bool m_bRunInPause = false;
	void Start () 
    {
        // Init must run first so that InitSDK's call can reach the activity object.
        Init();

        InitSDK();
    }

    /// <summary>
    /// 初始化渠道SDK
    /// </summary>
    void InitSDK()
    {
        GetSDKContent(new CSDKBaseInfo(EContentType.TypeInitUC, string.Empty));
    }

    /// <summary>
    /// 初始化
    /// </summary>
    void Init()
    {
        // Off Android both Java handles stay null, and GetSDKContent returns before using them.
        if (IsAndroidNetwork())
        {
            m_MainJC = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
            m_MainActivity = m_MainJC.GetStatic<AndroidJavaObject>("currentActivity");
        }
    }

    //退出游戏回调
    void OnExitGame(string strInfo)
    {
        CommonToolScript.WriteLocalFile("OnExitGame::::::::::" + strInfo);
        Application.Quit();
    }

    /// <summary>
    /// Returns false without calling Java when SanGuoLogin says the network is not Android, and
    /// also for TypeNone or any unlisted type. Handled types return true. For TypeChannelID and
    /// TypeDeviceBaseInfo the caller reads the Java result back from baseInfo.ReturnInfo after the
    /// call.
    /// </summary>
    public bool GetSDKContent(CSDKBaseInfo baseInfo)
    {
        UIDebug.LogError("GetSDKContent:::::" + baseInfo.EBaseType);
        bool isRunIfAndroidSdk = false;
        if (IsAndroidNetwork())
        {
            // Covers callers that use a component just added by GetSDKInstance, whose Start has
            // not run yet in that frame.
            if (null == m_MainActivity)
            {
                Init();
            }
        }
        else
        {
            return isRunIfAndroidSdk;
        }

        switch (baseInfo.EBaseType)
        {
             #region
            case EContentType.TypeLoginDirect:
                isRunIfAndroidSdk = true;
                m_MainActivity.Call("OnLogin");
                // The loading UI is broadcast right after the login request, without waiting for
                // any result from Java.
                MsgEventCenter.GetIns().BroadCastEvent(MsgEvent.UIMsg_Loading, null);
                break;
                #endregion

             #region
            case EContentType.TypeLoginSwitchAcccount:
                isRunIfAndroidSdk = true;
                m_MainActivity.Call("OnSwitchAccount");            //切换账号
                break;
    	        #endregion

             #region
            case EContentType.TypeChannelID:
                isRunIfAndroidSdk = true;
                baseInfo.ReturnInfo = m_MainActivity.Call<string>("GetChannelID");
                break;
                #endregion

            #region
            case EContentType.TypePay:
                isRunIfAndroidSdk = true;
                // For payment, ReturnInfo is the input: its string goes to Java's Pay as the only
                // argument.
                m_MainActivity.Call("Pay", new object[] { baseInfo.ReturnInfo });
                CommonToolScript.WriteLocalFile("TypePay::::::::::" + baseInfo.ReturnInfo);
                UIDebug.LogError("TypePay:::::" + baseInfo.EBaseType);
                break;
                #endregion

            #region
            case EContentType.TypeExit:
                isRunIfAndroidSdk = true;
                m_MainActivity.Call("OnExit");            //退出游戏
                CommonToolScript.WriteLocalFile("OnExit::::::::::" + baseInfo.ReturnInfo);
                UIDebug.LogError("OnExit:::::" + baseInfo.EBaseType);
                break;
                #endregion

            #region
            case EContentType.TypeReLogin:
                isRunIfAndroidSdk = true;
                m_MainActivity.Call("OnReLogin");            //重新登录
                CommonToolScript.WriteLocalFile("OnReLogin::::::::::" + baseInfo.ReturnInfo);
                UIDebug.LogError("OnReLogin:::::" + baseInfo.EBaseType);
                break;
                #endregion

            #region
            case EContentType.TypeDeviceBaseInfo:
                isRunIfAndroidSdk = true;
                baseInfo.ReturnInfo = m_MainActivity.Call<string>("getBasicInfo");           //设备基本信息获取
                CommonToolScript.WriteLocalFile("TypeDeviceBaseInfo::::::::::" + baseInfo.ReturnInfo);
                UIDebug.LogError("TypeDeviceBaseInfo:::::" + baseInfo.EBaseType);
                break;
                #endregion

            #region
            case EContentType.TypeInitUC:
                isRunIfAndroidSdk = true;
                m_MainActivity.Call("InitSDK");            //初始化渠道SDK
                CommonToolScript.WriteLocalFile("TypeInit::::::::::" + baseInfo.ReturnInfo);
                UIDebug.LogError("TypeInit:::::" + baseInfo.EBaseType);
                break;
                #endregion

            #region
            case EContentType.TypeUCSumbitExtendData:
                CommonToolScript.WriteLocalFile("SubmitExtendData::::::::::" + EContentType.TypeUCSumbitExtendData);
                isRunIfAndroidSdk = true;
                // Five strings in a fixed order: user ID, nickname, character level, server ID and
                // server name. This relies on CharacterManager already holding character info to
                // read the level.
                m_MainActivity.Call("SubmitExtendData", new object[] { SanGuoLogin.UserID.ToString(), SanGuoNick.Nickname,
                    CharacterManager.GetInst().GetCharacterInfo().mLevel.ToString(), SanGuoLogin.ServerID, SanGuoLogin.ServerName });            //发送角色信息给sdk，用于展示用户中心
                CommonToolScript.WriteLocalFile("SubmitExtendData::::::::::" + SanGuoLogin.UserID);
                UIDebug.LogError("SumbitExtendData:::::" + baseInfo.EBaseType);
                break;
                #endregion

            default:
                break;
        }

        return isRunIfAndroidSdk;
    }

    /// <summary>
    /// 应用进入后台
    /// </summary>
    /// <param name="strTime"></param>
    void OnRunInPause(string strTime)
    {
        // A null string leaves the previous timestamp. A non-numeric one makes long.Parse throw,
        // so the disconnect and the flag below are skipped.
        if (null != strTime)
        {
            m_iDateTime = long.Parse(strTime);
        }

        if (null != SanGuoClient.GetActiveInst())
        {
            SanGuoClient.GetActiveInst().DisConnect();
        }

        // Set only after the disconnect, so OnRunInResume relogs in only when a pause was
        // recorded.
        m_bRunInPause = true;

    }

    /// <summary>
    /// 应用恢复前台
    /// </summary>
    /// <param name="strTime"></param>
    void OnRunInResume(string strTime)
    {
        if (strTime != null)
        {
            // Example: paused at 1000 and resumed at 181001 gives 180000, which is not greater
            // than the 180000 limit (three minutes if the stamps are milliseconds), so there is no
            // relogin. Resuming at 181002 triggers one.
            long m_iAbortTime = long.Parse(strTime) - m_iDateTime;
            if (m_iAbortTime > 3 * 60 * 1000 && m_bRunInPause == true)
            {
                GetSDKContent(new CSDKBaseInfo(EContentType.TypeReLogin, string.Empty));
            }

            // Cleared only when a time string arrives, so a null resume leaves the pause flag set
            // for the next one.
            m_bRunInPause = false;
        }
    }

    public static CSDKManager GetSDKInstance()
    {
        // Uses an instance already in the scene if there is one, otherwise adds the component to
        // a new GameObject, so the Start, Init and coroutine paths apply to it.
        if (null == m_SDKManager)
        {
            m_SDKManager = FindObjectOfType<CSDKManager>();
            if (null == m_SDKManager)
            {
                m_SDKManager = new GameObject("CSDKManager").AddComponent<CSDKManager>();
            }
        }
        return m_SDKManager;		
    }

    /// <summary>
    /// Expects more than ten characters split by '|' into exactly three parts: game account, user
    /// ID and token, e.g. "acct|12345|tok". Every path returns false, and the outcome is reported
    /// only through LoginServer's IsIosLogin flag.
    /// </summary>
    bool SendLoginInfo(string strAccount)
    {
        if (strAccount != null && strAccount.Length > 10)
        {
            CommonToolScript.WriteLocalFile("loginInfo::::::SendLoginInfo:::::::::" + strAccount.Length);
            
            string[] strInfoList = strAccount.Split('|');
            if (strInfoList != null && strInfoList.Length == 3)
            {
                string GameAccount = strInfoList[0];
                string userID = strInfoList[1];
                string token = strInfoList[2];

                CommonToolScript.WriteLocalFile("loginInfo::::::success:::::::::" + strInfoList);
                
                if (null != SanGuoClient.GetActiveInst())	
                {
                    // The popup gets a fresh peer from the active client when one exists, and null
                    // otherwise.
                    UIPopupLogin.GetActiveInst().SearchClientRequestInfo(GameAccount, userID, token, SanGuoClient.GetActiveInst().CreateNewPeer());
                }
                else
                {
                    UIPopupLogin.GetActiveInst().SearchClientRequestInfo(GameAccount, userID, token, null);
                }

                // The flag stays true for only three seconds. ResetLoginValue clears it
                // afterwards, so later checks see a login in progress only during that window.
                LoginServer.getInstance().IsIosLogin = true;
                SanGuoC_.loginConfig.IsNewUser = "0";
                SanGuoC_.GetActiveInst().SaveSanGuoLoginConfig();
                CommonToolScript.WriteLocalFile("loginInfo::::::SaveSanGuoLoginConfig:::::::::");
                StartCoroutine(ResetLoginValue());
            }
            else
            {
                CommonToolScript.WriteLocalFile("loginInfo:::::::fail::::::::" + strInfoList);
                LoginServer.getInstance().IsIosLogin = false;
            }
        }
        else
        {
            LoginServer.getInstance().IsIosLogin = false; ;
        }

        return false;
    }

    IEnumerator ResetLoginValue()
    {
        yield return new WaitForSeconds(3f);
        LoginServer.getInstance().IsIosLogin = false;
    }

    /// <summary>
    /// Plain pass-through to SanGuoLogin. Every Java path in this class is gated on it.
    /// </summary>
    public bool IsAndroidNetwork()
    {
        if (SanGuoLogin.IsAndroidNetwork())
        {
            return true;
        }

        return false;
    }

	/// <summary>
    /// SDK类型
	/// </summary>
	public enum EContentType
	{
		/// <summary>
		/// TypeNone has no case in GetSDKContent, so it reaches the default branch and makes the
		/// call return false.
		/// </summary>
		TypeNone,				//0
		TypeLoginDirect,		//1
		TypeLoginSwitchAcccount,//2
		TypeChannelID,          //3
		TypePay,                //4
		TypeExit,               //5
        TypeInitUC,             //6
        TypeUCSumbitExtendData, //7
        TypeReLogin,            //8 
        TypeDeviceBaseInfo,     //9 
	};


    /// <summary>
    /// Request and response holder for GetSDKContent. ReturnInfo is overwritten by the query types
    /// and read as input by TypePay. ListParameters is not read by GetSDKContent.
    /// </summary>
    public class CSDKBaseInfo
    {
        private EContentType m_EBaseType;
        private string m_strParaInfo = string.Empty;            //返回值,包括登录成功返回的账号密码

        private List<object> m_listParameters = new List<object>();            //参数内容

        /// <summary>
        /// The type is fixed at construction but can be changed later through EBaseType before the
        /// object is passed on.
        /// </summary>
        public CSDKBaseInfo(EContentType type, string strReturn = "")
        {
            m_EBaseType = type;
            m_strParaInfo = strReturn;
        }

        public EContentType EBaseType
        {
            get { return m_EBaseType; }
            set { m_EBaseType = value; }
        }

        public string ReturnInfo
        {
            get { return m_strParaInfo; }
            set { m_strParaInfo = value; }
        }

        public List<object> ListParameters
        {
            get { return m_listParameters; }
            set { m_listParameters = value; }
        }

        /// <summary>
        /// Splits ReturnInfo on '|'. "a|b|c" yields three items and "a||" yields "a" plus two empty
        /// strings. A null or empty ReturnInfo gives a new empty list rather than null.
        /// </summary>
        public List<string> GetListPara()
        {
            if (null != m_strParaInfo && m_strParaInfo != string.Empty)
            {
                List<string> listPara = new List<string>(m_strParaInfo.Split('|'));
                return listPara;
            }
            return new List<string>();
        }
    }
}
