/*
 * Keeps downloaded asset bundles in step with a server list of file versions. Start reads the
 * local VersionNum XML from the persistent Version folder. A coroutine then fetches the server
 * list, and CompareVersionFiles picks every file whose number is missing or different locally.
 * DownloadRes fetches those files one by one, writes each through ReplaceLocalRes and saves the
 * local list after each file. The static maps filled along the way (real name to version, real
 * name to stored file name) are what ResLoader reads to find downloaded bundles, and a progress
 * bar tracks the work until its panel is destroyed at 100%.
 */
using System;
using System.IO;
using System.Xml;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class DLCManager : MonoBehaviour
{
    /// <summary>
    /// Progress label and bar; SetSlider writes the percentage text to the label and the fraction
    /// to the slider.
    /// </summary>
    public UILabel m_LabelSlider;
    public UISlider m_Slider;

    private string mLocalVersionPath = string.Empty;

    /// <summary>
    /// Stored file name to version number, as read from the local VersionNum file and updated after
    /// each successful download.
    /// </summary>
    private Dictionary<string, int> mLocalVersionFileInfo = new Dictionary<string, int>();
    /// <summary>
    /// Stored file name to version number from the server list; only the first entry for each file
    /// name is kept.
    /// </summary>
    private Dictionary<string, int> mServerVersionFileInfo = new Dictionary<string, int>();
    /// <summary>
    /// Files whose server number is absent or different locally, paired with the server number;
    /// rebuilt by every CompareVersionFiles call.
    /// </summary>
    private Dictionary<string, int> mNeedUpdateFiles = new Dictionary<string, int>();
    /// <summary>
    /// Static, so it outlives this component: real name to version of every bundle recorded as on
    /// disk, filled from the local file at start and by each download; ResLoader checks it through
    /// DownloadList.
    /// </summary>
    private static Dictionary<string, int> mDownloadFinishFiles = new Dictionary<string, int>();

    /// <summary>
    /// Stored file name to real name, from the server list; used to label saved entries and
    /// downloaded files.
    /// </summary>
    public Dictionary<string, string> mMRFileNameList = new Dictionary<string, string>();
    /// <summary>
    /// The reverse map, real name to stored file name, read by GetMD5FileName; a later server entry
    /// with the same real name overwrites the earlier one.
    /// </summary>
    public static Dictionary<string, string> mRMFileNameList = new Dictionary<string, string>();// Real - Md5

    /// <summary>
    /// Update panel, shown when comparison finishes, hidden on a download error and destroyed once
    /// progress reaches 1.
    /// </summary>
    public GameObject m_objectVersion;

    /// <summary>
    /// A name is added before its request and removed only on success, so after a failed download
    /// the failing file stays in it.
    /// </summary>
    private Dictionary<string, int> mDownloadingFiles = new Dictionary<string, int>();

    /// <summary>
    /// Set in Start, so GetInstance returns null until this component has started.
    /// </summary>
    static private DLCManager ins = null;
    //Version
    private int mLocalVersion;
    private int mServerVersion;

    public static Dictionary<string, int> DownloadList
    {
        get
        {
            return DLCManager.mDownloadFinishFiles;
        }
    }

    public static DLCManager GetInstance() { return ins; }
    // Use this for initialization
    void Start()
    {
        ins = this;
        // Static maps keep their content across instances, so they are emptied before the local
        // file refills them.
        DLCManager.mDownloadFinishFiles.Clear();
        DLCManager.mRMFileNameList.Clear();
        // Config is loaded first because every server URL is built from CoreConfig's VersionPath.
        CoreConfig.GetInst().LoadConfig();

        // Reading the local list is synchronous and CheckForUpdate runs straight after it, so
        // local data is always in place before the server list is compared.
        LoadLocalVersionFile(CheckForUpdate);
    }

    public string LocalVersionPathRead
    {
        get
        {
            string szLocalPath = "file://" + Application.persistentDataPath + "/Version/";
            return szLocalPath;
        }
    }
    public string LocalVersionPathWrite
    {
        get
        {
            string szLocalPath = Application.persistentDataPath + "/Version/";
            // Creates the folder on first access, so file writes and the XML save never meet a
            // missing directory.
            if (!Directory.Exists(szLocalPath))
            {
                Directory.CreateDirectory(szLocalPath);
            }

            return szLocalPath;
        }
    }


    private void TestLoad()
    {
        string strPath = LocalVersionPathRead + "d4-c5-10-0a-8e-d3-0a-b5-9e-ec-73-c9-e1-f4-86-97.txt";
        CommonToolScript.WriteLocalFile("LoadLocalRes::::loadresource assetBundle Fail111111111!!!!" + strPath);
        WWW www = new WWW(strPath);
        if (string.IsNullOrEmpty(www.error))
        {
            AssetBundle main = www.assetBundle;
            CommonToolScript.WriteLocalFile("LoadLocalRes::::loadresource assetBundle Success11111!!!!" + (main == null ? "null," : "not null," + www.isDone));

            UnityEngine.Object[] obj = main.LoadAll();
            CommonToolScript.WriteLocalFile("LoadAll count is:" + obj.Length);
            strPath = "黄巾军_b";
            UnityEngine.Object obj1111 = main.mainAsset;
            main.Unload(false);
            main = null;
            CommonToolScript.WriteLocalFile("LoadLocalRes::::loadresource assetBundle Success11111----------!!!!" + www.isDone.ToString());
        }
        else
            CommonToolScript.WriteLocalFile("LoadLocalRes::::loadresource assetBundle Fail111111111!!!!" + www.error);

    }

    /// <summary>
    /// Coroutine check of one bundle: LoadFromCacheOrDownload with version 1 goes through Unity's
    /// bundle cache, and the request is awaited before its error is read.
    /// </summary>
    IEnumerator _TestLoad()
    {
        string strPath = LocalVersionPathRead + "d4-c5-10-0a-8e-d3-0a-b5-9e-ec-73-c9-e1-f4-86-97.txt";
        CommonToolScript.WriteLocalFile("LoadLocalRes::::loadresource assetBundle Fail222222!!!!" + strPath);
        WWW www = WWW.LoadFromCacheOrDownload(strPath, 1);
        yield return www;
        if (string.IsNullOrEmpty(www.error))
        {
            AssetBundle main = www.assetBundle;
			CommonToolScript.WriteLocalFile("LoadLocalRes::::loadresource assetBundle Success22222!!!!" + www.isDone.ToString());
            UnityEngine.Object obj = main.mainAsset;
            CommonToolScript.WriteLocalFile(obj.name);
            main.Unload(false);
            main = null;
            CommonToolScript.WriteLocalFile("LoadLocalRes::::loadresource assetBundle Success22222!!!!--------------!!!" + www.isDone.ToString());
        }
        else
			CommonToolScript.WriteLocalFile("LoadLocalRes::::loadresource assetBundle Fail22222!!!!" + www.error);
	}

    public void CheckForUpdate()
    {
        // The server list is fetched by a coroutine; CompareVersionFiles runs only if that fetch
        // and its parse succeed.
        StartCoroutine(LoadServerVersionFile(CompareVersionFiles));
    }

    void CompareVersionFiles()
    {
        mNeedUpdateFiles.Clear();

        // Only server entries are walked, so local files absent from the server list are kept and
        // never deleted.
        foreach (KeyValuePair<string, int> pair in mServerVersionFileInfo)
        {
            string key = pair.Key;
            int szValue = pair.Value;
            if (!mLocalVersionFileInfo.ContainsKey(key))
            {
                mNeedUpdateFiles.Add(key, szValue);

                CommonToolScript.WriteLocalFile("need update files add:" + key);
            }
            else
            {
                int szVersion = 0;
                mLocalVersionFileInfo.TryGetValue(key, out szVersion);
                // Any difference counts, not only a higher number: local 5 against server 4 still
                // downloads version 4.
                if (szVersion != szValue)
                {
                    mNeedUpdateFiles.Add(key, szValue);
                    CommonToolScript.WriteLocalFile("need update files add:::::" + key);
                }
            }
        }
        CommonToolScript.WriteLocalFile("CompareVersionFiles::update num ::" + mNeedUpdateFiles.Count);
        // The panel is shown in both branches; it is removed when SetSlider reaches 1.
        m_objectVersion.SetActive(true);
        if (mNeedUpdateFiles.Count > 0)
        {
            CommonToolScript.WriteLocalFile("Need Update Files Count is:" + mNeedUpdateFiles.Count);
            StartCoroutine(DownloadRes(ReplaceLocalRes));
        }
        else
        {
            CommonToolScript.WriteLocalFile("Need Update Files Count is zero");
            // With nothing to download the bar still runs to 100%, so the panel closes the same
            // way.
            StartCoroutine(SetLoadProgress());
        }
    }

    IEnumerator SetLoadProgress()
    {
        // Integer Range excludes the upper bound, so 5 to 9 steps; with 7 steps the bar shows 0,
        // 0.1 … 0.6, then jumps to 0.95 and 1.
        int iNum = UnityEngine.Random.Range(5, 10);
        for (int Index = 0; Index < iNum; Index++)
        {            
            SetSlider(Index * 0.1f);
            yield return new WaitForSeconds(0.1f);
        }
        SetSlider(0.95f);
        yield return new WaitForSeconds(0.1f);
        // Reaching 1 makes SetSlider destroy the update panel.
        SetSlider(1.0f);
    }
    
    void ReplaceLocalRes(string fileName, byte[] data)
    {
        // fileName is the server's stored name, so the file lands under that name in the Version
        // folder, where ResLoader later reads it.
        string szFilePath = LocalVersionPathWrite + fileName;
        // A name that resolves outside the Version folder, such as one with '..', is logged and
        // not written.
        if (!IsInsideVersionFolder(szFilePath))
        {
            CommonToolScript.WriteLocalFile(szFilePath + "::invalid path::");
            return;
        }
        CommonToolScript.WriteLocalFile(szFilePath + "::start write:");
        UIDebug.Log("ReplaceLocal Res:" + szFilePath, UIDebugLogType.Debug);
        // FileMode.Create truncates any older copy, so a new version replaces the previous bytes
        // entirely.
        FileStream file = new FileStream((szFilePath), FileMode.Create);
        file.Write(data, 0, data.Length);
        file.Close();
        UIDebug.Log("WriteFile finish", UIDebugLogType.Debug);
        CommonToolScript.WriteLocalFile(szFilePath + "::finish::write::");
    }

    private bool IsInsideVersionFolder(string szFilePath)
    {
        // Both paths are made absolute before the ordinal prefix test, so relative segments are
        // resolved first; the base ends with a slash, so a sibling such as VersionX does not
        // match.
        string szBase = Path.GetFullPath(LocalVersionPathWrite);
        string szFull = Path.GetFullPath(szFilePath);
        return szFull.StartsWith(szBase, StringComparison.Ordinal);
    }

    /// <summary>
    /// Files are fetched strictly one after another from VersionPath plus the stored name.
    /// </summary>
    private IEnumerator DownloadRes(HandleDownloadFile func)
    {
        var i = 0;
        foreach (KeyValuePair<string, int> pair in mNeedUpdateFiles)
        {
            string szFile = pair.Key;
            mDownloadingFiles.Add(szFile, 1);
            i++;
            string strPath = CoreConfig.GetInst().VersionPath + szFile;
            CommonToolScript.WriteLocalFile("DownloadRes ing:" + strPath);
            WWW www = new WWW(strPath);
            yield return www;
            // The first failed request shows an error, hides the panel and ends the loop; files
            // finished before it are already saved as current, so a later run fetches only the
            // rest.
            if (www.error != null)
            {
                CommonToolScript.WriteLocalFile(www.error);
                UIPopupErrorManager.GetInst().ShowClientError("Download fail!Can't connect server", DialogType.Error);
                m_objectVersion.SetActive(false);
                yield break;
            }
            if (www.isDone && www.error == null)
            {
                CommonToolScript.WriteLocalFile("DownloadRes Success!:" + strPath);
                mDownloadingFiles.Remove(szFile);
                int nServerVersionNum = 0;
                mServerVersionFileInfo.TryGetValue(szFile, out nServerVersionNum);

                string szRealName = string.Empty;
                mMRFileNameList.TryGetValue(szFile, out szRealName);

                // Keyed by real name, so ResLoader can look a bundle up from its resource path.
                if (mDownloadFinishFiles.ContainsKey(szRealName))
                {
                    mDownloadFinishFiles[szRealName] = nServerVersionNum;
                }
                else
                {
                    mDownloadFinishFiles.Add(szRealName, nServerVersionNum);
                }

                if (func != null)
                {
                    // The write callback runs before the local version entry is updated, so the
                    // list never records a version whose bytes were not handed over.
                    func(szFile, www.bytes);
                }
                // Reading assetBundle needs the download to be a bundle; unloading with false
                // frees the bundle while keeping any assets already loaded from it.
                www.assetBundle.Unload(false);
                www = null;
                // The local number becomes the server number and the whole list is rewritten after
                // each file, so progress survives an interrupted update.
                mLocalVersionFileInfo[szFile] = pair.Value;
                SaveVersionNumFile(mLocalVersionFileInfo, LocalVersionPathWrite + "VersionNum");
                string strInfo = string.Format("downlown file {0},num::{1}/{2}:::::path:::{3}", szFile, i, mNeedUpdateFiles.Keys.Count, CoreConfig.GetInst().VersionPath + szFile);
                CommonToolScript.WriteLocalFile(strInfo);
                UIDebug.Log(strInfo, UIDebugLogType.Debug);


                if (this.m_LabelSlider != null && this.m_Slider != null)
                {
                    // Fraction of files done: the third of four gives 0.75, shown as 75.0%; the
                    // last file gives 1 and closes the panel.
                    float iSlider = (float)i / (float)mNeedUpdateFiles.Keys.Count;
                    SetSlider(iSlider);

                }

            }
        }
    }

    void SetSlider(float iSlider)
    {
        // Shown with one decimal, e.g. 0.756 becomes 75.6%.
        this.m_LabelSlider.text = (iSlider * 100).ToString("0.0") + "%";
        this.m_Slider.sliderValue = iSlider;

        // Values at or above 1 destroy the panel; the null check skips this when no panel is
        // assigned.
        if (iSlider >= 1.0f && m_objectVersion != null)
        {
            UnityEngine.Object.Destroy(m_objectVersion);
        }
    }

    public string GetMD5FileName(string szRealName)
    {
        string szFileName = string.Empty;
        // On a miss TryGetValue sets the result to null, so callers get null, not an empty string,
        // for an unknown real name.
        DLCManager.mRMFileNameList.TryGetValue(szRealName, out szFileName);
        return szFileName;
    }


    void UpdateVersionFile()
    {
        // Writes the server's whole list as the local one, but only when at least one file needed
        // an update.
        if (mNeedUpdateFiles.Count > 0)
        {
            CommonToolScript.WriteLocalFile("UpdateVersionFile");
            SaveVersionNumFile(mServerVersionFileInfo, LocalVersionPathWrite + "VersionNum");
        }
    }


    private IEnumerator LoadServerVersionFile(HandleDownloadFinish func)
    {
        // The server list is itself an asset bundle that holds a text asset of XML.
        string strPath = CoreConfig.GetInst().VersionPath + "VersionNum/VersionNum.txt";
        CommonToolScript.WriteLocalFile("LoadServerVersionFile::::" + strPath);

        UIDebug.LogError(strPath);
        WWW bundle = new WWW(strPath);
        yield return bundle;

        string strReadPath = "VersionNum";

        if (string.IsNullOrEmpty(bundle.error) && bundle.isDone)
        {
            UIDebug.Log("ServerVersionFile下载成功", UIDebugLogType.Debug);
            CommonToolScript.WriteLocalFile("LoadServerVersionFile::bundle::下载成功");

            AssetBundle bundleMain = bundle.assetBundle;
            CommonToolScript.WriteLocalFile("bundle.assetBundle::::");

            TextAsset downLoad = null;
            // On Android the text asset is loaded by the name VersionNum; on other platforms the
            // bundle's main asset is used.
            if (Application.platform == RuntimePlatform.Android)
                downLoad = (TextAsset)bundleMain.Load(strReadPath, typeof(TextAsset));
            else
                downLoad = (TextAsset)bundleMain.mainAsset;

            XmlDocument XmlDoc = new XmlDocument();
            // A null resolver stops the parser from fetching external DTDs or entities.
            XmlDoc.XmlResolver = null;
            XmlDoc.Load(new StringReader(downLoad.text));
            XmlElement XmlRoot = XmlDoc.DocumentElement;

            // Expected shape, as SaveVersionNumFile writes it: a root whose File elements carry
            // FileName, RealName and Num; non-element nodes such as comments are skipped.
            foreach (XmlNode xn in XmlRoot.ChildNodes)
            {

                if (!(xn is XmlElement))
                    continue;

                string file = (xn as XmlElement).GetAttribute("FileName");
                string szRealName = (xn as XmlElement).GetAttribute("RealName");
                // XmlConvert.ToInt32 throws on a missing or non-integer Num, which ends the
                // coroutine without calling the callback.
                int num = XmlConvert.ToInt32((xn as XmlElement).GetAttribute("Num"));

                // The first entry for a FileName wins and later duplicates are ignored; this guard
                // also keeps the Add on mMRFileNameList from throwing.
                if (!mServerVersionFileInfo.ContainsKey(file))
                {
                    mServerVersionFileInfo.Add(file, num);
                    CommonToolScript.WriteLocalFile("mServerVersionFileInfo-" + szRealName);
                    if (!mRMFileNameList.ContainsKey(szRealName))
                        mRMFileNameList.Add(szRealName, file);
                    else
                        mRMFileNameList[szRealName] = file;
                    mMRFileNameList.Add(file, szRealName);
                }
            }
            XmlRoot = null;
            XmlDoc = null;
            bundle.assetBundle.Unload(false);
            CommonToolScript.WriteLocalFile("读取server Version 文件完成");

            // Only a successful parse continues to the comparison.
            if (func != null)
            {
                func();
            }
        }
        else
        {
            // On a failed request the chain stops here after the error popup; no comparison or
            // download happens.
            string Error = bundle.error;
            UIPopupErrorManager.GetInst().ShowClientError("Download fail!Can't connect server", DialogType.Error);

            m_objectVersion.SetActive(false);

        }
    }

    void LoadLocalVersionFile(HandleDownloadFinish func)
    {
        // Replaces the local map wholesale; ReadVersionNumFile also refills the static maps as a
        // side effect.
        mLocalVersionFileInfo = ReadVersionNumFile(LocalVersionPathWrite + "VersionNum");
        if (func != null)
        {
            func();
        }

    }


    static Dictionary<string, int> ReadVersionNumFile(string fileName)
    {
        CommonToolScript.WriteLocalFile("ReadVersionNumFile::::start");
        Dictionary<string, int> data = new Dictionary<string, int>();
        // No local file yet means an empty map, so every server file counts as needing download.
        if (!File.Exists(fileName))
        {
            return data;
        }
        XmlDocument XmlDoc = new XmlDocument();
        XmlDoc.XmlResolver = null;
        XmlDoc.Load(fileName);
        XmlElement XmlRoot = XmlDoc.DocumentElement;

        foreach (XmlNode xn in XmlRoot.ChildNodes)
        {
            if (!(xn is XmlElement))
                continue;
            string file = (xn as XmlElement).GetAttribute("FileName");
            string szRealName = (xn as XmlElement).GetAttribute("RealName");
            int num = XmlConvert.ToInt32((xn as XmlElement).GetAttribute("Num"));

            if (!data.ContainsKey(file))
            {
                data.Add(file, num);
                // The static maps are filled by indexer, so entries repeated in the file or
                // already present overwrite instead of throwing.
                mDownloadFinishFiles[szRealName] = num;
                DLCManager.mRMFileNameList[szRealName] = file;
            }
        }
        UIDebug.Log("mDownloadFinishFiles count is:" + mDownloadFinishFiles.Count + ".path:" + fileName, UIDebugLogType.Debug);
        XmlRoot = null;
        XmlDoc = null;
        CommonToolScript.WriteLocalFile("ReadVersionNumFile::::finish");
        return data;
    }

    /// <summary>
    /// Writes the same XML layout that ReadVersionNumFile and the server list use, overwriting
    /// savePath.
    /// </summary>
    void SaveVersionNumFile(Dictionary<string, int> data, string savePath)
    {
        XmlDocument XmlDoc = new XmlDocument();
        XmlElement XmlRoot = XmlDoc.CreateElement("VersionNum");
        XmlDoc.AppendChild(XmlRoot);
        foreach (KeyValuePair<string, int> pair in data)
        {
            XmlElement XmlEle = XmlDoc.CreateElement("File");
            XmlRoot.AppendChild(XmlEle);
            XmlEle.SetAttribute("FileName", pair.Key);
            string szRealName = string.Empty;
            // RealName comes from the server-derived map, so it is only known for files seen in
            // this run's server list.
            mMRFileNameList.TryGetValue(pair.Key, out szRealName);
            XmlEle.SetAttribute("RealName", szRealName);
            XmlEle.SetAttribute("Num", XmlConvert.ToString(pair.Value));
        }
        UIDebug.Log("savePath is:" + savePath, UIDebugLogType.Debug);
        XmlDoc.Save(savePath);
        XmlRoot = null;
        XmlDoc = null;
        CommonToolScript.WriteLocalFile("version:::::finish");
    }



    /// <summary>
    /// Called with the stored file name and the downloaded bytes.
    /// </summary>
    delegate void HandleDownloadFile(string szFile, byte[] data);

    /// <summary>
    /// Called with no arguments once a stage finishes, chaining the update steps.
    /// </summary>
    delegate void HandleDownloadFinish();
    event HandleDownloadFinish handleDownload;
    event HandleDownloadFile handleFile;

   
}
