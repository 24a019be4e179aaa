using System;
using System.Collections.Generic;
using System.IO;
using System.Xml;
using UnityEngine;
using CardGame.Enums;

/// <summary>
/// Activities: their time slots (Data/ActivitiesConfig), the slots the player joined today, the
/// DiaoChan rescue request, and the treasure hunt and explore tables kept as rows.
/// </summary>
public class ActivitiesManager
{
    public enum E_ActicitiesType
    {
        DiaoChan,
        PlayerGradeUp,
    }

    private static ActivitiesManager instance = null;
    private Dictionary<string, AConfigInfo> mDicConfigInfo = new Dictionary<string, AConfigInfo>();
    private List<Dictionary<string, string>> mTreasureHuntGiftList = new List<Dictionary<string, string>>();
    private List<Dictionary<string, string>> mExploreSpendList = new List<Dictionary<string, string>>();
    private List<Dictionary<string, string>> mExploreRewardList = new List<Dictionary<string, string>>();
    private int mJoinCount = 0;

    public static ActivitiesManager GetInstance()
    {
        if (instance == null)
        {
            instance = new ActivitiesManager();
        }
        return instance;
    }

    /// <summary> Slots joined today, one bit per slot (AConfigInfo.JoinByte). </summary>
    public int MJoinCount
    {
        get { return mJoinCount; }
        set { mJoinCount = value; }
    }

    /// <summary> Rows with ID, OpenTime and EndTime; the times list the slots, comma separated. </summary>
    public void LoadAConfigInfo(string strFileName)
    {
        foreach (Dictionary<string, string> row in ReadRows("ActivitiesManager", strFileName))
        {
            AConfigInfo info = new AConfigInfo();
            string value;
            if (row.TryGetValue("ID", out value))
            {
                info.ID = value;
            }
            if (row.TryGetValue("OpenTime", out value))
            {
                info.m_OpenTimes = ParseTimes(value);
            }
            if (row.TryGetValue("EndTime", out value))
            {
                info.m_EndTimes = ParseTimes(value);
            }
            mDicConfigInfo[info.ID] = info;
        }
    }

    public void LoadTreasureHuntGiftTable(string strFileName)
    {
        mTreasureHuntGiftList = ReadRows("ActivitiesManager", strFileName);
    }

    public void LoadExploreSpendTable(string strFileName)
    {
        mExploreSpendList = ReadRows("ActivitiesManager", strFileName);
    }

    public void LoadExploreRewardTable(string strFileName)
    {
        mExploreRewardList = ReadRows("ActivitiesManager", strFileName);
    }

    public AConfigInfo GetConfigInfo(string id)
    {
        AConfigInfo info;
        mDicConfigInfo.TryGetValue(id, out info);
        return info;
    }

    /// <summary> Index of the activity's slot that holds the time of day, or -1 for none. </summary>
    public int InTime(string id, DateTime time)
    {
        AConfigInfo info = GetConfigInfo(id);
        if (info == null)
        {
            return -1;
        }
        int now = time.Hour * 100 + time.Minute;
        int count = Math.Min(info.m_OpenTimes.Count, info.m_EndTimes.Count);
        for (int i = 0; i < count; i++)
        {
            if (info.OpenTime(i) <= now && now < info.EndTime(i))
            {
                return i;
            }
        }
        return -1;
    }

    /// <summary> Joins the DiaoChan rescue in the slot open now. </summary>
    public void RequestSaveGirl()
    {
        Dictionary<byte, object> dicData = new Dictionary<byte, object>();
        dicData[(byte)0] = SanGuoLogin.UserName;
        SanGuoClient.GetActiveInst().Request((int)OperationCode.SaveGirl, dicData, true, 0, false, false);
    }

    private static List<int> ParseTimes(string text)
    {
        List<int> times = new List<int>();
        foreach (string part in text.Split(','))
        {
            if (part.Trim().Length > 0)
            {
                times.Add(Convert.ToInt32(part.Trim()));
            }
        }
        return times;
    }

    /// <summary>
    /// The table's rows, each as column name to text; also read by BossManager and SchoolFieldManger.
    /// A missing table is logged under owner's name and gives no rows.
    /// </summary>
    internal static List<Dictionary<string, string>> ReadRows(string owner, string strFileName)
    {
        List<Dictionary<string, string>> rows = new List<Dictionary<string, string>>();
        TextAsset textAsset = (TextAsset)Resources.Load(strFileName, typeof(TextAsset));
        if (textAsset == null)
        {
            Debug.LogError(owner + ": no table " + strFileName);
            return rows;
        }
        XmlDocument xmlDoc = new XmlDocument();
        xmlDoc.Load(new StringReader(textAsset.text));
        for (XmlNode row = xmlDoc.DocumentElement.FirstChild; row != null; row = row.NextSibling)
        {
            Dictionary<string, string> cells = new Dictionary<string, string>();
            for (XmlNode cell = row.FirstChild; cell != null; cell = cell.NextSibling)
            {
                cells[cell.Name] = cell.InnerText;
            }
            rows.Add(cells);
        }
        return rows;
    }
}
