/*
 * Reads three platform path strings from the JSON text resource "Data/Version" and gives back the
 * one that matches the running platform. One lazily created instance holds the paths. LoadConfig
 * must run before VersionPath is read, or the property returns the fields' initial empty strings.
 */
using System;
using LitJson;
using UnityEngine;

public class CoreConfig
{
    private string szVersionPath = string.Empty;
    private string m_strAndroidPath = string.Empty;
    private string m_strIphonePath = string.Empty;
    private string m_strWindowPlayer = string.Empty;

    public string VersionPath
    {
        get
        {
            // iOS gets IphonePath. Windows and macOS, in both editor and player, share
            // WindowPlayerPath. Android gets AndroidPath, and any other platform falls back to
            // WindowPlayerPath.
            if (Application.platform == RuntimePlatform.IPhonePlayer)
                return m_strIphonePath;
            if (Application.platform == RuntimePlatform.WindowsEditor || Application.platform == RuntimePlatform.WindowsPlayer ||
                Application.platform == RuntimePlatform.OSXEditor ||
                Application.platform == RuntimePlatform.OSXPlayer)
                return m_strWindowPlayer;
            if (Application.platform == RuntimePlatform.Android)
                return m_strAndroidPath;
            return m_strWindowPlayer;
        }
       
    }

    public static string BundleFileLast
    {
        get
        {
            return ".txt";
        }
    }
    private static CoreConfig instance = null;

    /// <summary>
    /// The instance is created on the first call, and later calls return that same object. No lock
    /// guards the null check.
    /// </summary>
    public static CoreConfig GetInst()
    {
        if (instance == null)
        {
            instance = new CoreConfig();
        }
        return instance;
    }

    public void LoadConfig()
    {
        CommonToolScript.WriteLocalFile("LoadConfig read start", string.Empty);
        TextAsset versionTxt = Resources.Load("Data/Version") as TextAsset;
        // If the resource is missing, the stored paths stay as they were and the finish log line
        // is not written.
        if (versionTxt == null) return;
        
        // The text must be a JSON object with WindowPlayerPath, AndroidPath and IphonePath keys.
        JsonData buf = JsonMapper.ToObject(versionTxt.ToString());
        if (buf != null)
        {
            m_strWindowPlayer = buf["WindowPlayerPath"].ToString(); ;
            m_strAndroidPath = buf["AndroidPath"].ToString(); ;
            m_strIphonePath = buf["IphonePath"].ToString(); ;
        }
        CommonToolScript.WriteLocalFile("LoadConfig read finish", string.Empty);
    }
}
