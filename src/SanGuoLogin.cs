/*
 * Holds the login state of the current player in static fields, so any code can read or set it
 * without an instance. This covers the account name, device ID, server address, message key,
 * player ID, chosen server and tutorial player info. The UserName getter falls back to a name
 * built from the device ID until a name is set. IsAndroidNetwork uses the platform and the login
 * server address to decide whether the device counts as being on a mobile network.
 */
using UnityEngine;
using System;
using System.Security.Cryptography;
using CardGame.Enums;
using SanGuo.Common;

/// <summary>
/// 摘要：登陆相关的玩家信息
/// </summary>
public class SanGuoLogin
{
    private static string mUserName = string.Empty;
    private static string mPassword = string.Empty;

    private static string mIPAddress = string.Empty;

    private static string mDeviceID = string.Empty; //机器码
    private static string mKey = string.Empty;     //后台消息校验码
    /// <summary>
    /// -1 means no ID has been assigned yet. The login panel checks for this value to decide
    /// whether an incoming ID belongs to a new account and should be stored.
    /// </summary>
    private static long mUserID = -1;            //玩家自动生成的ID	

    private static ChiefPlayerInfo mChiefPlayerInfo = new ChiefPlayerInfo();

    private static string m_sSECRET_KEY = string.Empty;

    public static string Password = string.Empty;//密码

    private static int m_iServerID = 0;
    private static string m_strServerName = string.Empty;


    /// <summary>
    /// Returns the value held in mKey, which is the same value that Key exposes.
    /// </summary>
    public static string SSECRET_KEY { get { return SanGuoLogin.mKey; } } //为了客户端登陆验证

    //客户段设置机器码
    public static string DeviceID { get { return mDeviceID; } set { mDeviceID = value; } }

    public static string UserName
    {
        get
        {
            // Example: with no name set and DeviceID "abc", this returns "playerabc". Once a name
            // is set, or while the device ID is empty, the stored name is returned as it is.
            if (string.IsNullOrEmpty(mUserName) && !string.IsNullOrEmpty(mDeviceID))
            {
                return "player" + mDeviceID;
            }

            return SanGuoLogin.mUserName;
        }
        set { SanGuoLogin.mUserName = value; }
    }

    //玩家自动生成的ID	
    public static long UserID
    {
        get { return SanGuoLogin.mUserID; }
        set { SanGuoLogin.mUserID = value; }
    }

    //客户段设置IP地址
    public static string IPAddress { get { return mIPAddress; } set { mIPAddress = value; } }

    //后台消息校验码
    public static string Key { get { return mKey; } set { mKey = value; } }

    #region 服务器tableid和名称

    public static int ServerID { get { return m_iServerID; } set { m_iServerID = value; } }
    public static string ServerName { get { return m_strServerName; } set { m_strServerName = value; } }

    #endregion

    #region 服务器返回的教程主角主将武将表ID


    public static ChiefPlayerInfo PlayerInfo
    {
        get { return SanGuoLogin.mChiefPlayerInfo; }
        set { SanGuoLogin.mChiefPlayerInfo = value; }
    }
    #endregion

    public static bool IsAndroidNetwork()
    {
        // Off Android there is no sign-in SDK. On Android, addresses in the 192.168 private range are
        // treated as a local network; every other address, including an empty one, counts as
        // mobile network.
        if (Application.platform != RuntimePlatform.Android || LoginServer.getInstance().IP.StartsWith("192.168"))
        {
            return false;
        }

        return true;
    }
}
