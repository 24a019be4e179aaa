/*
 * Keeps the remembered login settings in an XML file under the app's persistent data path and
 * exposes the game's shared popup forms. On Start it registers the first instance as inst, finds
 * the child popups, loads error texts, then reads the config file, creating a default one first if
 * needed. Loading fills the static loginConfig and the two-entry recent server list, then raises
 * EvnLoadLoginSettingDone. SaveSanGuoLoginConfig writes the values back to the same file, so it
 * relies on a load having run first.
 */
using UnityEngine;
using System.IO;
using System.Xml;
using System;
using System.Collections.Generic;

/// <summary>
/// Holds the values read from the LoginConfig element; one shared instance lives in
/// SanGuoC_.loginConfig.
/// </summary>
public class SanGuoLoginConfig
{
    public string userName_Rem = string.Empty;
    public string passWord_Rem = string.Empty;
    public string IPAddress = string.Empty;
    public string DeviceID = string.Empty;
    /// <summary>
    /// Starts as "1", but loading overwrites it with the stored attribute, which is empty in a
    /// newly created file.
    /// </summary>
    public string IsNewUser = "1";

    /// <summary>
    /// 判断是否为游客登录
    /// </summary>
    /// <returns></returns>
    public bool IsGetGuestState()
    {
        // Lowercasing makes the prefix check ignore case, so "Guest01" and "GUEST" both count as
        // guest logins, while an empty name returns false.
        string strUserName = userName_Rem.ToLower();
        if (strUserName.StartsWith("guest"))
        {
            return true;
        }
        return false;
    }
}

public class SanGuoC_ : MonoBehaviour
{
    public UIPopupErrorConfirm mPopupErrorConfirm;
    UIPopupSaleForm mUIPopupSaleConfirm;
    UIPopupBattleWaitTime mPopupBattleWaitTimeForm;
    /// <summary>
    /// Set only by the first instance whose Start runs; later instances leave it unchanged.
    /// </summary>
    public static SanGuoC_ inst = null;

    string mSanGuoLoginConfigFileName = string.Empty;
    public static SanGuoLoginConfig loginConfig = new SanGuoLoginConfig();

    /// <summary>
    /// Most recent server first, holding at most two ids; entry 0 supplies the server name passed
    /// to EvnLoadLoginSettingDone.
    /// </summary>
    public List<int> mLoginServerId = new List<int>();	// 以前登陆过的服务器
    
    public static SanGuoC_ GetActiveInst()
    {
        return inst;
    }

    public UIPopupSaleForm GetSaleConfirmForm()
    {
        return mUIPopupSaleConfirm;
    }

    public UIPopupErrorConfirm GetErrorConfirmForm()
    {
        return mPopupErrorConfirm;
    }

    /// <summary>
    /// 获取战斗等待窗口
    /// </summary>
    public UIPopupBattleWaitTime GetBattleWaitTimeForm()
    {
        return mPopupBattleWaitTimeForm;
    }

    public delegate void Delegate_LoadLoginSetting(string userName, string passWord, string ipAddress,string isNewUser);
    /// <summary>
    /// Fired only at the end of LoadSanGuoLoginConfig, so handlers must be added before Start runs;
    /// the ipAddress argument receives the server name.
    /// </summary>
    public static event Delegate_LoadLoginSetting EvnLoadLoginSettingDone = null;

    // Use this for initialization
    void Start()
    {
        Localization.instance.currentLanguage = "SimpleChinese";
        if (inst == null)
        {
            inst = this;
        }
        mUIPopupSaleConfirm = GetComponentInChildren<UIPopupSaleForm>();
        mPopupBattleWaitTimeForm = GetComponentInChildren<UIPopupBattleWaitTime>();
        StringManager.GetInst().LoadErrorInfoTextString("Data/ErrorText");
        LoadSanGuoLoginConfig("SanGuoLoginConfig.xml");
    }

    // Update is called once per frame
    void Update()
    {

    }

    public void ShowError(ErrCodeEnum iErrorID)
    {
        // Removes any loading prefab instance before the error dialog is shown.
        DelLoadPre();
        UIPopupErrorManager.GetInst().ShowClientError(iErrorID, DialogType.Error);
    }

    public void DelLoadPre()
    {
        // Find returns only one match, and unused assets are unloaded only when an instance was
        // actually destroyed.
        GameObject loadPre = GameObject.Find("LoadPre(Clone)");
        if (loadPre != null)
        {
            GameObject.Destroy(loadPre);
            Resources.UnloadUnusedAssets();
        }
    }

    /// <summary>
    /// 登陆配置
    /// </summary>
    public void LoadSanGuoLoginConfig(string strFileName)
    {
        // 离线配置
        string pBasePathString = Application.persistentDataPath + "/" + strFileName;    // 最终路径
        // 如果游戏文档目录下没有配置文件,则在文档目录创建

        if (!File.Exists(pBasePathString))
        {
            #region 输出xml

            // The default file has one LoginConfig element with empty values except DeviceID, so
            // the read-back below finds every attribute.
            XmlDocument xmlDoc = new XmlDocument();
            XmlDeclaration xmldecl = xmlDoc.CreateXmlDeclaration("1.0", "UTF-8", "yes");

            XmlNode xmlNodeRoot = xmlDoc.CreateElement("SanGuoLoginConfig");	// 配置文件的根据点

            XmlNode xmlNodeServer = xmlDoc.CreateElement("LoginConfig");
            ((XmlElement)xmlNodeServer).SetAttribute("UserName_Rem", string.Empty);
            ((XmlElement)xmlNodeServer).SetAttribute("PassWord_Rem", string.Empty);
            ((XmlElement)xmlNodeServer).SetAttribute("IPAddress", string.Empty);
            ((XmlElement)xmlNodeServer).SetAttribute("DeviceID", UnityEngine.SystemInfo.deviceName);
            ((XmlElement)xmlNodeServer).SetAttribute("IsNewUser", string.Empty);
            
            xmlNodeRoot.AppendChild(xmlNodeServer);

            xmlDoc.AppendChild(xmldecl);
            xmlDoc.AppendChild(xmlNodeRoot);
            xmlDoc.Save(pBasePathString);

            #endregion
        }

        // Stored so SaveSanGuoLoginConfig can write back to this same path.
        mSanGuoLoginConfigFileName = pBasePathString;
        XmlDocument xmlDoc1 = new XmlDocument();
        xmlDoc1.Load(pBasePathString);

        XmlNode xmlNode = xmlDoc1.DocumentElement;	// 当前根

        // Only the root's first child is read, and it is cast to an element.
        XmlNode xmlNodeChild = xmlNode.FirstChild;
        loginConfig.userName_Rem = Convert.ToString(((XmlElement)xmlNodeChild).GetAttribute("UserName_Rem"));
        loginConfig.passWord_Rem = Convert.ToString(((XmlElement)xmlNodeChild).GetAttribute("PassWord_Rem"));
        loginConfig.IPAddress = Convert.ToString(((XmlElement)xmlNodeChild).GetAttribute("IPAddress"));
        loginConfig.DeviceID = Convert.ToString(((XmlElement)xmlNodeChild).GetAttribute("DeviceID"));
        loginConfig.IsNewUser = Convert.ToString(((XmlElement)xmlNodeChild).GetAttribute("IsNewUser"));
        if (((XmlElement)xmlNodeChild).HasAttribute("ServerCount"))
        {
            int nCount = int.Parse(Convert.ToString(((XmlElement)xmlNodeChild).GetAttribute("ServerCount")));
            // Walking from the highest index down and inserting each id at the front rebuilds the
            // saved order, e.g. Server0=7, Server1=3 gives [3] then [7,3].
            for (int i = nCount-1; i >= 0; i--)
            {
                if (((XmlElement)xmlNodeChild).HasAttribute("Server" + i.ToString()))
                {
                    int nServerId = int.Parse(((XmlElement)xmlNodeChild).GetAttribute("Server" + i.ToString()));
                    ModifyLastTwoLoginServers(nServerId);
                }
            }
        }

        // 如果取到密码 那么就说明没有注销过 赋值为0
        if (loginConfig.passWord_Rem != string.Empty && loginConfig.userName_Rem != string.Empty)
        {
            // Both a remembered name and password override the stored flag.
            loginConfig.IsNewUser = "0";
        }

        XmlNode xmlNodeConfig = xmlNodeChild.FirstChild;

        // 跳转登陆
        SanGuoLogin.IPAddress = loginConfig.IPAddress;
        string strServerName = string.Empty;
        // The server name stays empty when no server is remembered or the id has no server info.
        if (mLoginServerId.Count > 0)
        {
            int nServerId = mLoginServerId[0];
            MTReplyServerInfo.Info serverInfo = LoginServer.getInstance().GetServerInfoById(nServerId);
            if (serverInfo != null)
            {
                strServerName = serverInfo.sName;
            }
        }
        if (EvnLoadLoginSettingDone != null)
        {
            EvnLoadLoginSettingDone(loginConfig.userName_Rem, loginConfig.passWord_Rem, strServerName, loginConfig.IsNewUser);
        }

        UIDebug.Log("创建SanGuoLoginConfig.xml", UIDebugLogType.Debug);
    }

    /// <summary>
    /// 修改最近登录过的两个服务器ID
    /// </summary>
    /// <param name="nServerId"></param>
    public void ModifyLastTwoLoginServers(int nServerId)
    {
        // Moves a known id to the front instead of adding it twice, then trims to two, e.g. [5,9]
        // plus 2 gives [2,5,9] and then [2,5]; [5,9] plus 9 gives [9,5].
        if (mLoginServerId.Contains(nServerId))
        {
            mLoginServerId.Remove(nServerId);
        }
        mLoginServerId.Insert(0, nServerId);
        if (mLoginServerId.Count > 2)
        {
            mLoginServerId.RemoveAt(2);
        }
    }

    /// <summary>
    /// 保存登陆配置
    /// </summary>
    public void SaveSanGuoLoginConfig()
    {
        XmlDocument xmlDoc1 = new XmlDocument();
        xmlDoc1.Load(mSanGuoLoginConfigFileName);

        XmlNode xmlNode = xmlDoc1.DocumentElement;	// 当前根

        // The file is reloaded and only attributes are overwritten, so the rest of it is kept;
        // IPAddress and DeviceID come from SanGuoLogin, not loginConfig.
        XmlNode xmlNodeChild = xmlNode.FirstChild;

        #region 输出xml

        ((XmlElement)xmlNodeChild).SetAttribute("UserName_Rem", loginConfig.userName_Rem);
        ((XmlElement)xmlNodeChild).SetAttribute("PassWord_Rem", loginConfig.passWord_Rem);
        ((XmlElement)xmlNodeChild).SetAttribute("IPAddress", SanGuoLogin.IPAddress);
        ((XmlElement)xmlNodeChild).SetAttribute("DeviceID", SanGuoLogin.DeviceID);
        ((XmlElement)xmlNodeChild).SetAttribute("IsNewUser", loginConfig.IsNewUser);
        ((XmlElement)xmlNodeChild).SetAttribute("ServerCount", mLoginServerId.Count.ToString());
        string strTemp = string.Empty;
        // Server attributes with an index at or above the new ServerCount stay in the file, but
        // loading ignores them because it reads only up to ServerCount.
        for (int i = 0; i < mLoginServerId.Count; i++)
        {
            ((XmlElement)xmlNodeChild).SetAttribute("Server" + i.ToString(), mLoginServerId[i].ToString());
            strTemp += " " + LoginServer.getInstance().mServerMap[mLoginServerId[i]].sName;
        }
        xmlDoc1.Save(mSanGuoLoginConfigFileName);

        #endregion

        UIDebug.Log("保存SanGuoLoginConfig.xml", UIDebugLogType.Debug);
    }
}
