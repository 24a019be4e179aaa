/*
 * Keeps one shared store of chapters and levels, which UIWlvrChapter reads, and answers queries on
 * it. AddWlvrChapter and the task-level AddWlvrLevel keep an entry only when IsWlvrInfo accepts
 * its id. LoadHeroMassInfo clears the level list and adds one entry per XML record without that
 * filter. The name-list properties turn the stored lists into Resources paths for prefabs, and
 * GetTaskLevelList picks a chapter's levels by id prefix.
 */
using UnityEngine;
using System.Collections.Generic;
using System.IO;
using System;
using System.Xml;
using CardGame;
using CardGame.Enums;
using LitJson;

public class WlvrManager
{

    /// <summary>
    /// Created on the first GetInstance call and not replaced afterwards, so every caller shares
    /// the same lists.
    /// </summary>
    private static WlvrManager instance;
    private SanGuoPeer SGPeer;

    public static WlvrManager GetInstance()
    {
        if (instance == null)
        {
            instance = new WlvrManager();
        }
        return instance;
    }

    public void SetPeer(SanGuoPeer peer)
    {
        SGPeer = peer;
    }

    private List<TaskChapter> mChapterList = new List<TaskChapter>();
    public List<TaskChapter> MChapterList
    {
        get { return mChapterList; }
        set { mChapterList = value; }
    }

    private List<WlvrLevelInfo> mWlvrLevelList = new List<WlvrLevelInfo>();
    public List<WlvrLevelInfo> MTaskLevelList
    {
        get { return mWlvrLevelList; }
        set { mWlvrLevelList = value; }
    }

    public TaskChapter preBtnInfo = new TaskChapter();
    public void RequestHeroParty(int id)
    {
        // Builds the request from the stored login name and key, then sends its dictionary form
        // through the active client under request code 166.
        HeroPartyRequest request = new HeroPartyRequest(id, SanGuoLogin.UserName, SanGuoLogin.SSECRET_KEY);
        Dictionary<byte, object> val = new Dictionary<byte, object>();

        request.ToDictionary(out val);
        SanGuoClient.GetActiveInst().Request(166, val);
    }

    public string[] MChapterNameList
    {
        get
        {
            List<TaskChapter> chapterListTmp = GetInstance().MChapterList;
            int iCount = chapterListTmp.Count;
            // Paths follow MChapterList order, so index i of the array matches index i of the
            // chapter list that UIWlvrChapter binds against.
            string[] nameListTmp = new string[iCount];
            for (int i = 0; i < iCount; i++)
            {
                nameListTmp[i] = "NewUIPrefab/Task/Waizhuan/Charpter_" + chapterListTmp[i].ChapterId;
            }
            return nameListTmp;
        }
    }

    public string[] MLevelNameList
    {
        get
        {
            List<WlvrLevelInfo> levelListTmp = GetInstance().MTaskLevelList;
            // Sorts the shared MTaskLevelList in place by NNeedAP, highest first, so reading this
            // property reorders the manager's level list. For example, costs 5, 10 and 8 come out
            // as 10, 8, 5, and List.Sort may leave equal costs in any order.
            levelListTmp.Sort(delegate(WlvrLevelInfo a, WlvrLevelInfo b)
            {
                if (a.NNeedAP > b.NNeedAP) return -1;
                else if (a.NNeedAP < b.NNeedAP) return 1;
                else return 0;
            });

            int iCount = levelListTmp.Count;
            string[] nameListTmp = new string[iCount];
            for (int i = 0; i < iCount; i++)
            {
                nameListTmp[i] = "NewUIPrefab/Task/Waizhuan/Level_" + levelListTmp[i].mLevelID;
            }
            return nameListTmp;
        }
    }


    // 天降奇兵Chapter
    public void AddWlvrChapter(TaskChapter chapterInfo)
    {
        if (IsWlvrInfo(chapterInfo.ChapterId))
        {
            mChapterList.Add(chapterInfo);
        }
    }

    // 武将密室 Level
    public void AddWlvrLevel(WlvrHeroMassInfo heroLevelInfo)
    {
        // This overload applies no IsWlvrInfo filter: every record passed in is added, and
        // mTaskLevel keeps the empty record from the constructor.
        WlvrLevelInfo levelInfo = new WlvrLevelInfo();
        levelInfo.mLevelID = heroLevelInfo.mLevelID;
        levelInfo.mHeroMassLevel = heroLevelInfo;
        mWlvrLevelList.Add(levelInfo);
    }

    // 天梯 Level
    public void AddWlvrLevel(TaskLevelMonsterInfo taskLevelInfo)
    {
        if (IsWlvrInfo(taskLevelInfo.nTeamId))
        {
            WlvrLevelInfo levelInfo = new WlvrLevelInfo();
            levelInfo.mLevelID = taskLevelInfo.nTeamId;
            levelInfo.mTaskLevel = taskLevelInfo;
            mWlvrLevelList.Add(levelInfo);
        }
    }

    public bool IsWlvrInfo(int id)
    {
        // Accepts ids whose millions part is 3. For example, 3001001 / 1000000 is 3.001001, which
        // floors to 3, so ids from 3000000 to 3999999 pass, as do ids that IsWlvrHeroMass accepts.
        if(IsWlvrHeroMass(id) ||
            Mathf.FloorToInt(id / 1000000f) == 3)
        {
            return true;
        }
        return false;

    }

    public bool IsWlvrHeroMass(int id)
    {
        return false;
    }

    public void UpdateHeroMassCount(int id, int count)
    {
        List<WlvrLevelInfo> tmpTaskLevelList = WlvrManager.GetInstance().MTaskLevelList;

        // Only the first entry with the id is updated, and an id that is not in the list changes
        // nothing.
        for (int i = 0, iCount = tmpTaskLevelList.Count; i < iCount; i++)
        {
            if(tmpTaskLevelList[i].mLevelID == id)
            {
                tmpTaskLevelList[i].mHeroMassLevel.nCurClearCount = count;
                break;
            }
        }
    }

    public List<WlvrLevelInfo> GetTaskLevelList(int chapterID)
    {
        List<WlvrLevelInfo> levelList = new List<WlvrLevelInfo>();
        foreach (WlvrLevelInfo levelInfo in mWlvrLevelList)
        {
            // The chapter id decides the rule. For other chapters, levels match on id / 1000
            // floored: chapter 3001000 takes level 3001005 (3001 = 3001) but not 3002001 (3002).
            // For a chapter IsWlvrHeroMass accepts, each level it also accepts is taken.
            if (!IsWlvrHeroMass(chapterID))
            {
                if (Mathf.FloorToInt(levelInfo.mLevelID / 1000f) == Mathf.FloorToInt(chapterID / 1000f))
                {
                    levelList.Add(levelInfo);
                }
            }
            else
            {
                if (levelInfo.mHeroMassLevel != null && IsWlvrHeroMass(levelInfo.mLevelID))
                {
                    levelList.Add(levelInfo);
                }
            }

        }
        return levelList;
    }

    public void LoadHeroMassInfo(string strFileName)
    {
        // The side-story levels start again here; the task table (LoadBigTable, after this) adds its own.
        mWlvrLevelList.Clear();
        // Each sibling of the first record is one level. Every child element is matched by name,
        // unknown names are skipped, and a missing element leaves its field at 0 or null.
        for (XmlNode node = this.ReadXml(strFileName); node != null; node = node.NextSibling)
        {
            XmlNode tempNode = node.FirstChild;
            WlvrHeroMassInfo heroMassInfo = new WlvrHeroMassInfo();
            for (; tempNode != null; tempNode = tempNode.NextSibling)
            {
                switch (tempNode.Name)
                {
                    case "ID":
                        // Convert.ToInt32 throws on non-numeric or out-of-range text, which stops
                        // the load part-way while keeping the entries already added.
                        heroMassInfo.mLevelID = Convert.ToInt32(tempNode.InnerText);
                        break;
                    case "Pay":
                        heroMassInfo.mPay = Convert.ToInt32(tempNode.InnerText);
                        break;
                    case "Limit":
                        heroMassInfo.mLimit = Convert.ToInt32(tempNode.InnerText);
                        break;
                    case "SID":
                        heroMassInfo.mSID = Convert.ToString(tempNode.InnerText);
                        break;
                    case "SLevel":
                        heroMassInfo.mSLevel = Convert.ToInt32(tempNode.InnerText);
                        break;
                    case "SChance":
                        heroMassInfo.mSChance = Convert.ToInt32(tempNode.InnerText);
                        break;
                    case "AID":
                        heroMassInfo.mAID = Convert.ToString(tempNode.InnerText);
                        break;
                    case "ALevel":
                        heroMassInfo.mALevel = Convert.ToInt32(tempNode.InnerText);
                        break;
                    case "AChance":
                        heroMassInfo.mAChance = Convert.ToInt32(tempNode.InnerText);
                        break;
                    case "BID":
                        heroMassInfo.mBID = Convert.ToString(tempNode.InnerText);
                        break;
                    case "BLevel":
                        heroMassInfo.mBLevel = Convert.ToInt32(tempNode.InnerText);
                        break;
                    case "BChance":
                        heroMassInfo.mBChance = Convert.ToInt32(tempNode.InnerText);
                        break;
                }
            }

            AddWlvrLevel(heroMassInfo);

        }
    }

    private XmlNode ReadXml(string strFileName)
    {
        TextAsset asset = (TextAsset)Resources.Load(strFileName, typeof(TextAsset));
        XmlDocument doc = new XmlDocument();
        // With no XmlResolver set, external DTDs and entities referenced by the file are not
        // fetched.
        doc.XmlResolver = null;
        doc.Load(new StringReader(asset.text));
        XmlNode data = doc.DocumentElement;
        // Returns the first child of the root element, or null when the root has no children. In
        // that case LoadHeroMassInfo adds nothing after clearing.
        XmlNode record = data.FirstChild;

        return record;
    }
}
