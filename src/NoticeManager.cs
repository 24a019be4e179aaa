/*
 * Singleton that holds the notice list and the state for resuming the new-hand lead. receiveBagMsg
 * skips any broadcast that has an entry of type 2. Otherwise it rewrites Notice.xml under
 * persistentDataPath with one task element for each entry whose UIPos is nonzero, and LoadNotice
 * parses that file into infos, which NoticeUI reads through GetNoticeInfo. ShowNotice opens the
 * notice UI only once. ContinueLead forwards the stored lead step only once, until SetState(true)
 * re-arms it.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml;
using UnityEngine;
using CardGame.Enums;


public class NoticeManager
{
    private static NoticeManager instance;
    private static Dictionary<string, int> li;

    private bool m_bIsFirstShowNoticePane = true;             //第一次打开主界面
    public bool IsFirstShowNoticePanel                         //是否是第一次打开主界面
    {
        set { m_bIsFirstShowNoticePane = value; }
        get { return m_bIsFirstShowNoticePane; }
    }
    
    /// <summary>
    /// LoadNotice assigns a new list rather than clearing this one, so a list fetched earlier
    /// through GetNoticeInfo does not see later loads.
    /// </summary>
    private List<NoticeInfo> infos = new List<NoticeInfo>();

    private NoticeManager()
    {
        
    }

    /// <summary>
    /// Created on the first call and shared after that.
    /// </summary>
    public static NoticeManager GetInstance()
    {
        if (null == instance)
            instance = new NoticeManager();
        return instance;
    }

    public List<NoticeInfo> GetNoticeInfo()
    {
        return infos;
    }

    private int CurrLeadStep
    {
        set;
        get;
    }
    private bool CurrLeadReturn
    {
        set;
        get;
    }

    /// <summary>
    /// Stores the step and return flag that ContinueLead later passes to NewhandLeadManager.
    /// </summary>
    public void InitNewHandStep(int currStep, bool isReturn)
    {
        CurrLeadStep = currStep;
        CurrLeadReturn = isReturn;
    }

    private bool m_bFirstLead = true;
    /// <summary>
    /// Only the first call after construction or after SetState(true) forwards the step; later
    /// calls do nothing.
    /// </summary>
    public void ContinueLead()
    {
        if (m_bFirstLead)
        {
            m_bFirstLead = false;
            NewhandLeadManager.GetInstance().SetNextStep(CurrLeadStep, true, CurrLeadReturn);
        }
    }

    public void SetState(bool bState)
    {
        m_bFirstLead = bState;
    }

    public void receiveBagMsg(BroadCastRequest info)
    {
        if (info == null)
            return;

        // Reloads the existing file first, so infos is current even when this broadcast is
        // skipped; the fileName argument is not used by LoadNotice.
        NoticeManager.GetInstance().LoadNotice("Data/Notice");
        bool flag = true;
        int lenth = 0;
        // A null ID gives a length of 0, which writes an empty items root and so clears all
        // notices.
        if (info.ID != null)
        {
            lenth = info.ID.Length;
        }
        // A single entry of type 2 aborts the whole broadcast and leaves the file untouched.
        for (int i = 0; i < lenth; ++i)
        {
            if (info.Type != null && info.Type[i] == 2)
            {
                flag = false;
                break;
            }
        }
        if (!flag)
        {
            return;
        }
        string strPath = Application.persistentDataPath + "/Notice.xml";
        // FileMode.Create creates or truncates the file before the writer reopens it.
        FileStream fs = new FileStream(strPath, FileMode.Create);
        fs.Close();
        // With a null encoding, XmlTextWriter writes UTF-8.
        XmlTextWriter writer = new XmlTextWriter(strPath, null);
        writer.WriteStartElement("items");
        for (int i = 0; i < lenth; ++i)
        {
            // Entries with UIPos 0 are skipped; the other arrays are indexed as though they were
            // as long as ID.
            if (info.UIPos != null && info.UIPos[i] != 0)
            {
                writer.WriteStartElement("task");
                // title
                if (info.Title != null)
                {
                    writer.WriteElementString("title", info.Title[i]);
                }
                // date
                if (info.Time != null)
                {
                    writer.WriteElementString("date", info.Time[i]);
                }
                // reward
                if (info.Intro != null)
                {
                    // Intro is stored under "reward", which LoadNotice reads back into title1.
                    writer.WriteElementString("reward", info.Intro[i]);
                }
                // content
                if (info.Content != null)
                {
                    writer.WriteElementString("content", info.Content[i]);
                }
                // button
                if (info.Button != null)
                {
                    writer.WriteElementString("button", info.Button[i]);
                }

                writer.WriteEndElement();
            }
        }
        writer.WriteEndElement();
        writer.Close();
        NoticeManager.GetInstance().LoadNotice("Data/Notice");
    }

    public void ShowNotice()
    {
        // Opens the notice UI only once, until IsFirstShowNoticePanel is set back to true.
        if (m_bIsFirstShowNoticePane)
        {
            m_bIsFirstShowNoticePane = false;
            UIManager.GetIns().ShowUI(SanGuo.Common.GameUIType.Notice,null);
        }
    }

    // 加载公告
    public void LoadNotice(string fileName)
    {
        // Replaced first, so a missing file or an empty root leaves an empty list.
        infos = new List<NoticeInfo>();
        string strPath = Application.persistentDataPath + "/Notice.xml";
        XmlDocument doc = new XmlDocument();
        // With no resolver, external DTDs and entities are not fetched.
        doc.XmlResolver = null;
        if (!File.Exists(strPath))
        {
            return;
        }
        doc.Load(strPath);
        XmlNode root = doc.DocumentElement;
        if (root == null)
        {
            return;
        }
        // Each child of the root becomes one NoticeInfo whatever its element name; unknown fields
        // are ignored and missing ones stay null, and "time" is never written by receiveBagMsg.
        for (XmlNode node = root.FirstChild; node != null; node = node.NextSibling)
        {
            XmlNode nodeF = node.FirstChild;
            NoticeInfo info = new NoticeInfo();
            for (; nodeF != null; nodeF = nodeF.NextSibling)
            {
                switch (nodeF.Name)
                {
                    case "title":
                        info.title = nodeF.InnerText;
                        break;
                    case "date":
                        info.date = nodeF.InnerText;
                        break;
                    case "reward":
                        info.title1 = nodeF.InnerText;
                        break;
                    case "content":
                        info.content = nodeF.InnerText;
                        break;
                    case "button":
                        info.button = nodeF.InnerText;
                        break;
                    case "time":
                        info.time = nodeF.InnerText;
                        break;
                }
            }
            infos.Add(info);
        }
    }

    /// <summary>
    /// Returns the text between the first and second '=', so "a=b=c" gives "b"; an input with no
    /// '=' throws IndexOutOfRangeException.
    /// </summary>
    public string SplitInfo(string info)
    {
        string[] strs = info.Split('=');
        return strs[1];
    }

}

/// <summary>
/// Plain data for one notice; title1 holds the "reward" text.
/// </summary>
public class NoticeInfo
{
    public string title;
    public string date;
    public string title1;
    public string content;
    public string button;

    public string time;

    public NoticeInfo()
    {
    }

    public void ResetInfo()
    {
        this.title = null;
        this.date = null;
        this.title1 = null;
        this.content = null;
        this.button = null;
        this.time = null;
    }

    public override string ToString()
    {
        return "标题：" + this.title + ",日期：" + this.date + ",奖励：" + this.title1 + ",规则：" + this.content + ",场景：" + this.button + ",时间：" + this.time;
    }
}
