/*
 * Loads task configuration from XML text assets under Resources into lookup tables, and answers
 * questions about the player's task progress, star ratings and battle requests. The Load methods
 * parse chapter and team records and pass each one to WlvrManager and to the static hashtables
 * here; AddLevelMonsterInfo also files each team ID by difficulty, chapter and section in
 * MonsterList. Task and team IDs pack fields as decimal digits: difficulty times 1000000, plus
 * chapter times 10000, plus section times 100, plus team. The helpers split IDs with those
 * divisors. DoTask sends a battle request and blocks repeat sends with m_bIsSecondAttack until a
 * wait effect finishes, and star ratings are kept per chapter as bit masks written by UpTaskStar
 * and read by GetTaskStarState.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Xml;
using UnityEngine;
using Assets.Script.Common;

public class TaskManager
{
    /// <summary>
    /// 当前发起战斗的任务ID
    /// </summary>
    public int m_iCurrentTaskID;
    /// <summary>
    /// 解决重复打怪的问题（相同的战斗场景，上一次被销毁，加载的时候，下一次攻击请求被反复发送）
    /// </summary>
    private bool m_bIsSecondAttack = false;

    /// <summary>
    /// Set to false by both DoTask overloads when a battle request goes out; nothing in this class
    /// sets it back to true.
    /// </summary>
    public bool canRefreshPlayer = true;

    /// <summary>
    /// Created eagerly when the type is initialised; GetInst always returns this one object.
    /// </summary>
    private static TaskManager instance = new TaskManager();                //单例
    /// <summary>
    /// Keyed by chapter ID with TaskChapter values; AddChapterInfo keeps the first record stored
    /// for an ID.
    /// </summary>
    private static Hashtable mHtblTaskChapter = new Hashtable();             //存储关卡
    /// <summary>
    /// Keyed by team ID with TaskLevelMonsterInfo values; AddLevelMonsterInfo keeps the first
    /// record for an ID and ignores later ones.
    /// </summary>
    private static Hashtable mHtblTaskLevMonsterInfo = new Hashtable();       //存储关卡怪物队伍需要的相关信息

    /// <summary>
    /// 每个副本的Key:副本序号 详解：
    /// 每个副本关卡数量不一样，那么怪物列表的长宽也不一样（高是不变的），所以用Dictionary保存
    /// </summary>
    private Dictionary<int, Dictionary<int, List<List<int>>>> m_nMonsterList = new Dictionary<int, Dictionary<int, List<List<int>>>>();

    public Dictionary<int, Dictionary<int, List<List<int>>>> MonsterList
    {
        get{ return m_nMonsterList; }
    }

    public Hashtable TaskChapterList
    {
        get { return mHtblTaskChapter; }
    }

    public Hashtable AllMonsterInfoList
    {
        get { return mHtblTaskLevMonsterInfo; }
    }

    public static TaskManager GetInst()
    {
        return instance;
    }

    /// <summary>
    /// Keyed by TaskID and filled by LoadTaskEnterLv, where a later record with the same TaskID
    /// replaces the earlier one.
    /// </summary>
    Dictionary<int, TaskEnterLv> m_DictTaskEnterLv = new Dictionary<int, TaskEnterLv>();

    /// <summary>
    /// 精英任务解锁所需要的等级
    /// </summary>
    public Dictionary<int, TaskEnterLv> DictTaskEnterLv
    {
        get { return m_DictTaskEnterLv; }
        set { m_DictTaskEnterLv = value; }
    }

    /// <summary>
    /// 加载精英任务开启所需要的等级
    /// </summary>
    /// <param name="strFileName"></param>
    public void LoadTaskEnterLv(string strFileName)
    {
        // Each child of the root element is one record, and only its TaskID and EnterLV children
        // are read; a record without TaskID is stored under the default 0.
        TextAsset lv = (TextAsset)Resources.Load(strFileName, typeof(TextAsset));
        XmlDocument a = new XmlDocument();
        a.Load(new StringReader(lv.text));
        XmlNode b = a.DocumentElement;
        for (XmlNode c = b.FirstChild; c != null; c = c.NextSibling)
        {
            XmlNode childNode = c.FirstChild;
            TaskEnterLv taskLv = new TaskEnterLv();
            while (childNode != null)
            {
                switch(childNode.Name)
                {
                    case "TaskID":
                        {
                            taskLv.m_iTaskID = Convert.ToInt32(childNode.InnerText);
                            break;
                        }
                    case "EnterLV":
                        {
                            taskLv.m_iEnterLv = Convert.ToInt32(childNode.InnerText);
                            break;
                        }
                }
                childNode = childNode.NextSibling;
            }
            // Duplicate TaskIDs overwrite, so the last record in the file wins.
            if (!DictTaskEnterLv.ContainsKey(taskLv.m_iTaskID))
            {
                DictTaskEnterLv.Add(taskLv.m_iTaskID, taskLv);
            }
            else
            {
                DictTaskEnterLv[taskLv.m_iTaskID] = taskLv;
            }
        }
    }

    /// <summary>
    /// 加载章节XML字段
    /// </summary>
    /// <param name="strFileName"></param>
    public void LoadTaskChapterInfo(string strFileName)
    {
        // The WlvrManager chapter list is cleared before reloading, but mHtblTaskChapter is not,
        // so on a second load an ID that is already present keeps its existing entry.
        WlvrManager.GetInstance().MChapterList.Clear();
        TextAsset lv = (TextAsset)Resources.Load(strFileName, typeof(TextAsset));
        XmlDocument a = new XmlDocument();
        a.Load(new StringReader(lv.text));

        XmlNode b = a.DocumentElement;
        for (XmlNode c = b.FirstChild; c != null; c = c.NextSibling)
        {
            XmlNode childNode = c.FirstChild;
            // Fields whose tags are absent keep the TaskChapter defaults of -1 or an empty string.
            TaskChapter info = new TaskChapter();
            while (childNode != null)
            {
                switch (childNode.Name)
                {
                    case "ID":
                        {
                            info.ChapterId = Convert.ToInt32(childNode.InnerText);
                            break;
                        }
                    case "name":
                        {
                            info.szName = Convert.ToString(childNode.InnerText);
                            break;
                        }
                    case "miaoshu":
                        {
                            info.szDescribe = Convert.ToString(childNode.InnerText);
                            break;
                        }
                    case "bigboss":
                        {
                            info.nBigBoss = Convert.ToInt32(childNode.InnerText);
                            break;
                        }
                    case "boss1":
                        {
                            info.nBoss1 = Convert.ToInt32(childNode.InnerText);
                            break;
                        }
                    case "boss2":
                        {
                            info.nBoss2 = Convert.ToInt32(childNode.InnerText);
                            break;
                        }
                    case "boss3":
                        {
                            info.nBoss3 = Convert.ToInt32(childNode.InnerText);
                            break;
                        }
                    case "ImagePath":
                        {
                            info.szPath = Convert.ToString(childNode.InnerText);
                            break;
                        }
                    case "enterlv":
                        {
                            info.nEnterLev = Convert.ToInt32(childNode.InnerText);
                            break;
                        }
                }
                childNode = childNode.NextSibling;
            }
            // WlvrManager receives every parsed record, while AddChapterInfo skips one whose ID is
            // -1 or is already stored.
            WlvrManager.GetInstance().AddWlvrChapter(info);
            AddChapterInfo(info.ChapterId, info);
        
        }
    }

    /// <summary>
    /// 添加章节信息
    /// </summary>
    /// <param name="nChapterId"></param>
    /// <param name="info"></param>
    public TaskChapter AddChapterInfo(int nChapterId, TaskChapter info)
    {
        //判断关卡编号是否正确并且是否已经存在该关卡
        if (nChapterId != -1 && !mHtblTaskChapter.Contains(nChapterId))
        {
            // Returns the stored object on success and null when rejected, so callers can tell
            // whether the ID was new; -1 is the default ChapterId of a record that had no ID tag.
            mHtblTaskChapter.Add(nChapterId, info);
            return info;
        }

        return null;
    }

    /// <summary>
    /// 任务系统初始化 - 读取怪物队伍配置表存入怪物列表
    /// </summary>
    /// <param name="strFileName"></param>
    public void LoadTaskLevelInfo(string strFileName)
    {
        // Each root child is one team record, parsed into a TaskLevelMonsterInfo and indexed by
        // its ID tag.
        TextAsset textAsset = (TextAsset)Resources.Load(strFileName, typeof(TextAsset));
        XmlDocument xmlDocument = new XmlDocument();
        xmlDocument.Load(new StringReader(textAsset.text));
        XmlNode documentElement = xmlDocument.DocumentElement;
        XmlNode firstChild = documentElement.FirstChild;

        while (firstChild != null)
        {
            XmlNode childNode = firstChild.FirstChild;
            TaskLevelMonsterInfo taskMonsterInfo = new TaskLevelMonsterInfo();

            // Six slots are created first so that placeN, levelN and dropN, for N from 1 to 6, can
            // write into slot N-1 in whatever order the tags appear. A slot with no tags keeps -1
            // in each field.
            for (int i = 0; i < 6; i++)
            {
                TaskLevelMonsterInfo.MonsterInfo monster = new TaskLevelMonsterInfo.MonsterInfo();
                taskMonsterInfo.monsterList.Add(monster);
            }

            //剥离出该队伍出战所必须的怪物信息,并且存入taskMonsterInfo
            while (childNode != null)
            {
                switch (childNode.Name)
                {
                    case "ID":
                        {
                            taskMonsterInfo.nTeamId = Convert.ToInt32(childNode.InnerText);
                            break;
                        }
                    case "name":
                        {
                            taskMonsterInfo.szLevelName = Convert.ToString(childNode.InnerText);
                            break;
                        }
                    case "power":
                        {
                            taskMonsterInfo.nPower = Convert.ToInt32(childNode.InnerText);
                            break;
                        }
                    case "iconid":
                        {
                            taskMonsterInfo.nIconId = Convert.ToInt32(childNode.InnerText);
                            break;
                        }
                    case "Halficonid":
                        {
                            taskMonsterInfo.nHalfIconId = Convert.ToInt32(childNode.InnerText);
                            break;
                        }
                    case "clearNum":
                        {
                            taskMonsterInfo.nClearNum = Convert.ToInt32(childNode.InnerText);
                            break;
                        }
                    case "anchor":
                        {
                            taskMonsterInfo.byAnchor = Convert.ToByte(childNode.InnerText);
                            break;
                        }
                    case "country":
                        {
                            taskMonsterInfo.byCountry = Convert.ToByte(childNode.InnerText);
                            break;
                        }
                    case "arm":
                        {
                            taskMonsterInfo.byArmy = Convert.ToByte(childNode.InnerText);
                            break;
                        }
                    // MonsterInfo is a class, so casting the ArrayList element yields the stored
                    // slot itself, and setting its field updates the team record in place.
                    case "place1":
                        {
                            ((TaskLevelMonsterInfo.MonsterInfo)taskMonsterInfo.monsterList[0]).nMonsterId = Convert.ToInt32(childNode.InnerText);
                            break;
                        }
                    case "level1":
                        {
                            ((TaskLevelMonsterInfo.MonsterInfo)taskMonsterInfo.monsterList[0]).nLevel = Convert.ToInt32(childNode.InnerText);
                            break;
                        }
                    case "drop1":
                        {
                            ((TaskLevelMonsterInfo.MonsterInfo)taskMonsterInfo.monsterList[0]).nDropId = Convert.ToInt32(childNode.InnerText);
                            break;
                        }
                    case "place2":
                        {
                            ((TaskLevelMonsterInfo.MonsterInfo)taskMonsterInfo.monsterList[1]).nMonsterId = Convert.ToInt32(childNode.InnerText);
                            break;
                        }
                    case "level2":
                        {
                            ((TaskLevelMonsterInfo.MonsterInfo)taskMonsterInfo.monsterList[1]).nLevel = Convert.ToInt32(childNode.InnerText);
                            break;
                        }
                    case "drop2":
                        {
                            ((TaskLevelMonsterInfo.MonsterInfo)taskMonsterInfo.monsterList[1]).nDropId = Convert.ToInt32(childNode.InnerText);
                            break;
                        }
                    case "place3":
                        {
                            ((TaskLevelMonsterInfo.MonsterInfo)taskMonsterInfo.monsterList[2]).nMonsterId = Convert.ToInt32(childNode.InnerText);
                            break;
                        }
                    case "level3":
                        {
                            ((TaskLevelMonsterInfo.MonsterInfo)taskMonsterInfo.monsterList[2]).nLevel = Convert.ToInt32(childNode.InnerText);
                            break;
                        }
                    case "drop3":
                        {
                            ((TaskLevelMonsterInfo.MonsterInfo)taskMonsterInfo.monsterList[2]).nDropId = Convert.ToInt32(childNode.InnerText);
                            break;
                        }
                    case "place4":
                        {
                            ((TaskLevelMonsterInfo.MonsterInfo)taskMonsterInfo.monsterList[3]).nMonsterId = Convert.ToInt32(childNode.InnerText);
                            break;
                        }
                    case "level4":
                        {
                            ((TaskLevelMonsterInfo.MonsterInfo)taskMonsterInfo.monsterList[3]).nLevel = Convert.ToInt32(childNode.InnerText);
                            break;
                        }
                    case "drop4":
                        {
                            ((TaskLevelMonsterInfo.MonsterInfo)taskMonsterInfo.monsterList[3]).nDropId = Convert.ToInt32(childNode.InnerText);
                            break;
                        }
                    case "place5":
                        {
                            ((TaskLevelMonsterInfo.MonsterInfo)taskMonsterInfo.monsterList[4]).nMonsterId = Convert.ToInt32(childNode.InnerText);
                            break;
                        }
                    case "level5":
                        {
                            ((TaskLevelMonsterInfo.MonsterInfo)taskMonsterInfo.monsterList[4]).nLevel = Convert.ToInt32(childNode.InnerText);
                            break;
                        }
                    case "drop5":
                        {
                            ((TaskLevelMonsterInfo.MonsterInfo)taskMonsterInfo.monsterList[4]).nDropId = Convert.ToInt32(childNode.InnerText);
                            break;
                        }

                    case "place6":
                        {
                            ((TaskLevelMonsterInfo.MonsterInfo)taskMonsterInfo.monsterList[5]).nMonsterId = Convert.ToInt32(childNode.InnerText);
                            break;
                        }
                    case "level6":
                        {
                            ((TaskLevelMonsterInfo.MonsterInfo)taskMonsterInfo.monsterList[5]).nLevel = Convert.ToInt32(childNode.InnerText);
                            break;
                        }
                    case "drop6":
                        {
                            ((TaskLevelMonsterInfo.MonsterInfo)taskMonsterInfo.monsterList[5]).nDropId = Convert.ToInt32(childNode.InnerText);
                            break;
                        }
                    case "dropGold":
                        {
                            taskMonsterInfo.nDropGold = Convert.ToInt32(childNode.InnerText);
                            break;
                        }
                    case "dropExp":
                        {
                            taskMonsterInfo.nDropExp = Convert.ToInt32(childNode.InnerText);
                            break;
                        }
                    case "dropshow1":
                        {
                            // The three dropshow tags are appended in document order rather than
                            // by their number, so dropList holds only the ones present.
                            taskMonsterInfo.dropList.Add(Convert.ToInt32(childNode.InnerText));
                            break;
                        }
                    case "dropshow2":
                        {
                            taskMonsterInfo.dropList.Add(Convert.ToInt32(childNode.InnerText));
                            break;
                        }
                    case "dropshow3":
                        {
                            taskMonsterInfo.dropList.Add(Convert.ToInt32(childNode.InnerText));
                            break;
                        }
                    case "exploit":
                        {
                            taskMonsterInfo.m_iExploit = Convert.ToInt32(childNode.InnerText);
                            break;
                        }
                    case "firstmoney":
                        {
                            taskMonsterInfo.m_iFirstMoney = Convert.ToInt32(childNode.InnerText);
                            break;
                        }
                    case "firstexploit":
                        {
                            taskMonsterInfo.m_iFirstExploit = Convert.ToInt32(childNode.InnerText);
                            break;
                        }
                }
                //遍历下一个子节点
                childNode = childNode.NextSibling;
            }
            // Every record goes to WlvrManager. A record without an ID tag is stored under -1,
            // which yields chapter 0, so it is not indexed in MonsterList.
            WlvrManager.GetInstance().AddWlvrLevel(taskMonsterInfo);
            AddLevelMonsterInfo(taskMonsterInfo.nTeamId, taskMonsterInfo);
            //遍历下一个父节点
            firstChild = firstChild.NextSibling;
        }
    }

    /// <summary>
    /// key：副本序号，value：副本中一个列表
    /// </summary>
    /// <param name="nMonsterId"></param>
    /// <param name="info"></param>
    /// <returns></returns>
    public TaskLevelMonsterInfo AddLevelMonsterInfo(int nMonsterId, TaskLevelMonsterInfo info)
    {
        // Only a new ID is stored and indexed; a duplicate returns null and leaves both tables
        // unchanged.
        if (!mHtblTaskLevMonsterInfo.Contains(nMonsterId))
        {
            mHtblTaskLevMonsterInfo.Add(nMonsterId, info);

            //怪物配置表中的怪物排列表示方法是：章节内第几节+当前副本的序列表，所以需要分开
            int nDiffcult = nMonsterId / 1000000;
			// Traced for 1030205: nDiffcult = 1, nChapterNum = 103, nCharpter = 103 % 100 = 3, and
			// nLev = 10302.
			int nChapterNum = nMonsterId / 10000;
			// Below 1000, the chapter is the last two digits of nChapterNum; from 1000 up, it is
			// the last three.
			int nCharpter = nChapterNum < 1000 ? nChapterNum % 100 : nChapterNum % 1000;
            int nLev = nMonsterId / 100;
            // IDs below 10000 give nChapterNum 0. They stay in the hashtable but are not indexed,
            // which also avoids taking a remainder by zero below.
            if (nChapterNum != 0)
            {
                // nLev equals nChapterNum * 100 plus the section digits, so the remainder is the
                // section whenever the section is smaller than nChapterNum, as it is for any ID of
                // 1000000 or more; for the example, 10302 % 103 = 2.
                int nSortId = nLev % nChapterNum;

                if (!m_nMonsterList.ContainsKey(nDiffcult))
                {
                    Dictionary<int, List<List<int>>> charpterList = new Dictionary<int, List<List<int>>>();
                    m_nMonsterList[nDiffcult] = charpterList;
                }

                if (!m_nMonsterList[nDiffcult].ContainsKey(nCharpter))
                {
                    List<List<int>> listLev = new List<List<int>>();
                    m_nMonsterList[nDiffcult][nCharpter] = listLev;
                }

                //列表不够长就加，让怪物配置表中的怪物可以按大小地图来填满这个列表
                while (m_nMonsterList[nDiffcult][nCharpter].Count < nSortId)
                {
                    // Empty section lists are appended until index nSortId - 1 exists, so sections
                    // may arrive in any order; the first ID of section 3 creates lists 0 to 2.
                    List<int> lev = new List<int>();
                    m_nMonsterList[nDiffcult][nCharpter].Add(lev);
                }
                // Section 1 maps to index 0, and IDs within a section are kept in load order.
                m_nMonsterList[nDiffcult][nCharpter][nSortId - 1].Add(nMonsterId);
            }

            return info;
        }
        return null;
    }

    /// <summary>
    /// 获得章节信息
    /// </summary>
    /// <param name="nCharpterID"></param>
    /// <returns></returns>
    public TaskChapter GetCharpterInfo(int nCharpterID)
    {
        if (mHtblTaskChapter.Contains(nCharpterID))
        {
            return (TaskChapter)mHtblTaskChapter[nCharpterID];
        }
        else
            return null;
    }

    /// <summary>
    /// 是否开启章节
    /// </summary>
    /// <param name="chapterId">章节ID</param>
    /// <returns></returns>
    public bool IsChapterCanOpen(int chapterId)
    {
        TaskChapter buff = GetCharpterInfo(chapterId);
        // An unknown chapter is never reported as open.
        if (buff == null) return false;

        int userLev = CharacterManager.GetInst().GetCharacterInfo().mLevel;
        // A chapter loaded without an enterlv tag keeps -1, so it opens for any non-negative
        // player level.
        return userLev >= buff.nEnterLev;
    }

    public TaskLevelMonsterInfo GetMonsterInfo(int nId)
    { 
        // This is the same static hashtable as mHtblTaskLevMonsterInfo, reached through the
        // singleton; an unknown team ID gives null.
        if (GetInst().AllMonsterInfoList.ContainsKey(nId))
        {
            return (TaskLevelMonsterInfo)GetInst().AllMonsterInfoList[nId];
        }
        return null;
    }

    /// <summary>
    /// 获取当前挑战的怪物队伍ID
    /// </summary>
    /// <param name="nDifficult"></param>
    /// <param name="nCharpterIdx"></param>
    /// <param name="nBigLevIdx"></param>
    /// <param name="nLevIdx"></param>
    public void GetCurTaskTeamIdx(int nDifficult, ref int nCharpterIdx, ref int nBigLevIdx, ref int nLevIdx)
    {
        CharacterManager.CharacterInfo info = CharacterManager.GetInst().GetCharacterInfo();

        int nTaskProgress = 0;
        // Difficulties 1 to 4 read TaskProgressInfo at index difficulty minus one; any other value
        // leaves progress at 0.
        if (nDifficult <= 4 && nDifficult >= 1)
        {
            nTaskProgress = info.TaskProgressInfo[nDifficult - 1];
        }

        // For progress 1030205, nChapter = 103 and nCharpterIdx = 3.
        int nChapter = nTaskProgress / 10000;
		nCharpterIdx = nChapter < 1000 ? nChapter % 100 : nChapter % 1000;
        int biglevtemp = nTaskProgress / 100;
        // Progress below 100 makes this 0. The method then returns after setting nCharpterIdx,
        // which is 0 in that case, and leaves the other two ref values as the caller passed them.
        if (biglevtemp == 0)
        {
            return;
        }
        // When nChapter is 0, nBigLevIdx keeps the value the caller passed in.
        if (nChapter != 0)
        {
            // 10302 % 103 = 2, which is the section digits.
            nBigLevIdx = biglevtemp % nChapter;
        }
        // 1030205 = 10302 * 100 + 5, so the remainder is the team digits, here 5, as long as they
        // are smaller than biglevtemp.
        nLevIdx = nTaskProgress % biglevtemp;
    }

    /// <summary>
    /// 获取当前挑战的章节ID
    /// </summary>
    /// <param name="nDifficult"></param>
    public int GetCurTaskCharpterIdx(int nDifficult)
    {
        CharacterManager.CharacterInfo info = CharacterManager.GetInst().GetCharacterInfo();
        int nTaskProgress = 0;
        if (nDifficult <= 4 && nDifficult >= 1)
        {
            nTaskProgress = info.TaskProgressInfo[nDifficult - 1];
        }

        // Zero progress, including the case of an out-of-range difficulty, reports chapter 1.
        if (nTaskProgress == 0)
        {
            return 1;
        }
        // Uses the same chapter split as GetCurTaskTeamIdx, so 1030205 gives 3.
        int nChapter = nTaskProgress / 10000;
		int nCharpterIdx = nChapter < 1000 ? nChapter % 100 : nChapter % 1000;
        return nCharpterIdx;
    }

    /// <summary>
    /// vip地图的当前怪物队伍ID
    /// </summary>
    /// <param name="nDifficult"></param>
    public int GetCurrentDoingTeamId(int nDifficult)
    {
        CharacterManager.CharacterInfo info = CharacterManager.GetInst().GetCharacterInfo();
        int nTaskProgress = 0;
        if (nDifficult <= 4 && nDifficult >= 1)
        {
            nTaskProgress = info.TaskProgressInfo[nDifficult - 1];
        }

        // Returns the raw packed progress value, or 1 when none is recorded.
        if (nTaskProgress == 0)
        {
            return 1;
        }
        return nTaskProgress;
    }

    /// <summary>
    /// 防止玩家挑战怪物队伍跳跃
    /// </summary>
    /// <param name="nDifficult"></param>
    /// <returns></returns>
    public int GetTaskTeamIdx(int nDifficult)
    {
        CharacterManager.CharacterInfo info = CharacterManager.GetInst().GetCharacterInfo();
        int nTaskProgress = 0;
        if (nDifficult <= 4 && nDifficult >= 1)
        {
            nTaskProgress = info.TaskProgressInfo[nDifficult - 1];
        }

        if (nTaskProgress == 0)
        {
            return 1;
        }
        // Splits the progress the same way as GetCurTaskTeamIdx and returns only the team digits:
        // 1030205 % 10302 = 5.
        int nChapter = nTaskProgress / 10000;
        int nBigLev = nTaskProgress / 100;
        int nSmalLev = nBigLev % nChapter;
        int nTeamIdx = nTaskProgress % nBigLev;

        return nTeamIdx;
    }

    public void DoTask(int nTaskId)
    {
        // Returns without sending anything until SendAttackRequest has cleared the flag.
        if (m_bIsSecondAttack)
            return;

        // Both flags are set before sending, so any call that arrives before the wait finishes is
        // rejected.
        canRefreshPlayer = false;
        m_bIsSecondAttack = true;

        this.m_iCurrentTaskID = nTaskId;

        // The message carries the task ID under key 21 and the user name under key 16, and goes
        // out as request code 5.
        Dictionary<byte, object> sendFightDictionary = new Dictionary<byte, object>();
        sendFightDictionary[21] = nTaskId;
        sendFightDictionary[16] = SanGuoLogin.UserName;
        UIDebug.LogError("1.-------------发送战斗请求！" + nTaskId);
        SanGuoClient.GetActiveInst().Request(5, sendFightDictionary, true, 0, false, true);

        //loading情况下会卡顿，不再发送具体等待3秒
        Dictionary<byte, object> lkx = new Dictionary<byte, object>();
        // Key 2 holds the wait length for the FET_Wait effect. Its done event runs
        // SendAttackRequest, which is the step that unblocks the next DoTask.
        lkx[2] = 3.0f;

        FightEffectBase da = FightEffectManager.GetInst().AddEffect(FightEffectManager.FightEffectType.FET_Wait, CTimeManage.GetInstance().gameObject, lkx, true, true);
        da.EvnFightEffectDone += new FightEffectBase.Delegate_FightEffectDone(this.SendAttackRequest);

        //loading显示2秒时，无法显示刷新的文本信息，最快3秒时再显示Loading
        UIManager.GetIns().ShowLoadingImmidity();
    }

    /// <summary>
    /// 雷霆之怒。 挑战副本
    /// </summary>
    /// <param name="nTaskId"></param>
    /// <param name="nQuickCount">if this request is quick sweep times</param>
    public void DoTask(int nTaskId, long friendid, long friendLeader, long[] bArray, int nQuickCount = 0)
    {
        // Shares the m_bIsSecondAttack guard with the other overload, so a pending request from
        // either overload blocks both.
        if (m_bIsSecondAttack)
            return;

        canRefreshPlayer = false;
        m_bIsSecondAttack = true;

        this.m_iCurrentTaskID = nTaskId;

        // The request object packs the user, task, friend IDs, the long array, the quick count and
        // the login key field; ToDictionary writes them into the message, which goes out as
        // request code 8.
        CardGame.Enums.BattlePVERequest battlePVERequest = new CardGame.Enums.BattlePVERequest(SanGuoLogin.UserName, nTaskId, friendid, friendLeader, bArray, nQuickCount, SanGuoLogin.SSECRET_KEY);
        Dictionary<byte, object> sendFightDictionary = new Dictionary<byte, object>();
        battlePVERequest.ToDictionary(ref sendFightDictionary);
        UIDebug.LogError("1.-------------发送战斗请求！" + nTaskId);
        SanGuoClient.GetActiveInst().Request(8, sendFightDictionary, true, 0, false, true);

        //loading情况下会卡顿，不再发送具体等待3秒
        Dictionary<byte, object> lkx = new Dictionary<byte, object>();
        lkx[2] = 3.0f;

        FightEffectBase da = FightEffectManager.GetInst().AddEffect(FightEffectManager.FightEffectType.FET_Wait, CTimeManage.GetInstance().gameObject, lkx, true, true);
        // Unlike the first overload, this one does not show the loading screen; otherwise the same
        // wait effect releases the guard.
        da.EvnFightEffectDone += new FightEffectBase.Delegate_FightEffectDone(this.SendAttackRequest);
    }

    /// <summary>
    /// Handler for the wait effect's done event. The hash argument is ignored, and only the
    /// repeat-attack guard is cleared.
    /// </summary>
    void SendAttackRequest(int hash)
    {
        m_bIsSecondAttack = false;
    }

    #region 任务关卡得星

    /// <summary>
    /// Star record for one chapter number. In each array, bit n-1 of element i marks team n for
    /// tier i+1, and GetTaskStarState reports the highest tier whose mask has the team's bit.
    /// </summary>
    public class TaskStarModel
    {
        public TaskStarModel()
        {
            Chapter = 0;
            // The array length is read from Task_Star_Max when the model is built; UpTaskStar may
            // later replace the arrays with ones of any length.
            TaskT1 = new int[Task_Star_Max];
            TaskT2 = new int[Task_Star_Max];
        }
        /// <summary>
        /// 章节
        /// </summary>
        public int Chapter
        {
            get;
            set;
        }
        /// <summary>
        /// 普通任务
        /// </summary>
        public int[] TaskT1
        {
            get;
            set;
        }
        /// <summary>
        /// 精英任务&炼狱
        /// </summary>
        public int[] TaskT2
        {
            get;
            set;
        }
    }

    /// <summary>
    /// Searched linearly by chapter; UpTaskStar appends a model the first time it sees a chapter.
    /// </summary>
    public List<TaskStarModel> mTaskStarList = new List<TaskStarModel>();
    /// <summary>
    /// 任务章节星级最大数量
    /// </summary>
    public static int Task_Star_Max = 3;
    /// <summary>
    /// Divisors for the packed IDs, used as GetTaskStarState does: ID / TASKCHAPT_DIGIT % 100 gives
    /// the chapter, and ID % TASKLEVEL_DIGIT gives the team.
    /// </summary>
    public static int TASK_DIGIT = 1000000;
    public static int TASKCHAPT_DIGIT = 10000;
    public static int TASKLEVEL_DIGIT = 100;
    /// <summary>
    /// 根据章节编号获得章节的星级数据模型
    /// </summary>
    /// <param name="nChapter"></param>
    /// <returns></returns>
    public TaskStarModel GetTaskStarModel(int nChapter)
    {
        // Rejects chapters outside 1 to 99, which matches the two-digit chapter that
        // GetTaskStarState extracts.
        if (mTaskStarList == null
            || mTaskStarList.Count <= 0
            || nChapter <= 0
            || nChapter > 99)
        {
            return null;
        }

        // Null entries are skipped, and the first model with a matching chapter is returned.
        foreach (TaskStarModel item in mTaskStarList)
        {
            if (item == null)
            {
                continue;
            }
            if (item.Chapter == nChapter)
            {
                return item;
            }
        }

        return null;
    }

    /// <summary>
    /// 重置任务星级
    /// </summary>
    /// <param name="nTaskType">任务类型 1：普通任务 2：精英任务&炼狱</param>
    /// <param name="nChapter">章节</param>
    /// <param name="nValue">任务星级，如：nStarUnit[0] == 1 表示一星为1</param>
    public bool UpTaskStar(int nTaskType, int nChapter, int[] nValue)
    {
        // Creates and appends a model when the chapter has none, so later lookups find it.
        TaskStarModel model = GetTaskStarModel(nChapter);
        if (model == null)
        {
            model = new TaskStarModel();
            model.Chapter = nChapter;
            if (mTaskStarList == null)
            {
                mTaskStarList = new List<TaskStarModel>();
            }
            mTaskStarList.Add(model);
        }

        if (model == null)
        {
            return false;
        }

        // The array reference is stored as given, not copied, so later changes the caller makes to
        // it show up here. A type other than 1 or 2 changes nothing but still returns true.
        if (nTaskType == 1)
        {
            model.TaskT1 = nValue;
        }
        else if (nTaskType == 2)
        {
            model.TaskT2 = nValue;
        }

        return true;
    }

    /// <summary>
    /// 获取指定章节的星数
    /// </summary>
    /// <param name="nCharpterId"></param>
    /// <returns></returns>
    public int GetCharpterStartAmont(int nCharpterId)
    {
        int nAmount = 0;
        // The argument is a packed task ID, not a chapter number: 2030105 gives difficulty 2 and
        // chapter 30105 / 10000 = 3.
        int nDifficult = nCharpterId / 1000000;
        int nCharpter = nCharpterId % 1000000 / 10000;
        // Only section 1 of the chapter is summed. An unknown difficulty or chapter gives an empty
        // list, so the total is 0.
        List<int> listMonster = GetSmallLevMonster(nDifficult, nCharpter, 1);
        for (int i = 0; i < listMonster.Count; i++)
        {
            int nMonsterId = listMonster[i];
            TaskLevelMonsterInfo taskLevelMonsterInfo = (TaskLevelMonsterInfo)this.AllMonsterInfoList[nMonsterId];
            int nStar = GetTaskStarState(taskLevelMonsterInfo.nTeamId);
            nAmount += nStar;
        }
        return nAmount;
    }

    /// <summary>
    /// nSmallLev is 1-based. On a hit, the list returned is the one held in MonsterList, so
    /// changing it changes the index; on a miss, a new empty list is returned.
    /// </summary>
    public List<int> GetSmallLevMonster(int nDifficult, int nCharpter, int nSmallLev)
    {
        List<int> listMonster = new List<int>();
        if (TaskManager.GetInst().MonsterList.ContainsKey(nDifficult)
           && TaskManager.GetInst().MonsterList[nDifficult].ContainsKey(nCharpter))
        {
            List<List<int>> monsIds = TaskManager.GetInst().MonsterList[nDifficult][nCharpter];
            listMonster = monsIds[nSmallLev - 1];
        }
        return listMonster;
    }

    /// <summary>
    /// 根据指定任务获取当前星级
    /// </summary>
    /// <param name="nTaskID"></param>
    /// <returns></returns>
    public int GetTaskStarState(int nTaskID)
    {
        // Takes the two chapter digits: 2030105 / 10000 = 203, and 203 % 100 = 3. The same chapter
        // model therefore serves every difficulty, and the battle reason decides which array is
        // read.
        int nChapter = nTaskID / TaskManager.TASKCHAPT_DIGIT % 100;
        TaskStarModel model = GetTaskStarModel(nChapter);
        if (model == null)
        {
            return 0;
        }

        BattleReason battleReason = BattleManager.GetInst().GetBattleReason(nTaskID);

        // The last two digits are the team number, and only 1 to 32 fit the bits of an int mask.
        int nId = nTaskID % TaskManager.TASKLEVEL_DIGIT;
        if (nId <= 0 || nId > 32)
        {
            return 0;
        }

        // Battle_ForTask reads TaskT1 and Battle_ForMasTask reads TaskT2; any other reason scores
        // 0.
        int[] value = battleReason == BattleReason.Battle_ForTask ? model.TaskT1 :
            battleReason == BattleReason.Battle_ForMasTask ? model.TaskT2 : null;

        if (value == null)
        {
            return 0;
        }

        // Team 5 tests bit 1 << 4 = 16. Tiers are scanned from the highest down and the first mask
        // with that bit wins: with masks {31, 16, 0}, team 5 gets 2 stars.
        int nUnit = (1 << (nId - 1));
        for (int i = Task_Star_Max - 1; i >= 0; i--)
        {
            // The length check lets a shorter array from UpTaskStar be read without going past its
            // end.
            if (value.Length > i
                && i >= 0
                && (value[i] & nUnit) > 0)
            {
                return i + 1;
            }
        }

        return 0;
    }
    #endregion

    #region 清除任务关卡次数计数
    /// <summary>
    /// Resets nCurClearCount on every loaded team while leaving the nClearNum limit alone, so the
    /// remaining-times value in UITaskAmla goes back to nClearNum.
    /// </summary>
    public void ClearTaskPassCount()
    {
        foreach (TaskLevelMonsterInfo item in mHtblTaskLevMonsterInfo.Values)
        {
            item.nCurClearCount = 0;
        }
    }
    #endregion
}

/// <summary>
/// 任务关卡解锁的等级
/// </summary>
public class TaskEnterLv
{
    public int m_iTaskID;
    public int m_iEnterLv;
}

/// <summary>
/// The defaults of -1 and empty string mark fields missing from the XML, and a ChapterId of -1
/// makes AddChapterInfo reject the record.
/// </summary>
public class TaskChapter
{
    //章节Id
    public int ChapterId = -1;
    //章节描述
    public string szName = string.Empty;
    public string szDescribe = string.Empty;
    public int nBigBoss = -1;
    public int nBoss1 = -1;
    public int nBoss2 = -1;
    public int nBoss3 = -1;
    public int nEnterLev = -1;
    public string szPath = string.Empty;
}

/// <summary>
/// One team record built by LoadTaskLevelInfo. The -1 defaults mark tags absent from the record,
/// and nCurClearCount starts at 0 and is reset by ClearTaskPassCount.
/// </summary>
public class TaskLevelMonsterInfo
{
    public bool bBoss;                              //根据nid关联怪物信息，判断怪物是否为boss

    //怪物队伍Id
    public int nTeamId = -1;

    public string szLevelName = string.Empty;

    public int nPower = -1;

    public int nIconId = -1;

    public int nHalfIconId = -1;

    public int nClearNum = -1;

    public int nCurClearCount;                      //当前通关次数

    /// <summary>
    /// 战斗阵型：1：前方  2：前后方  3：后方
    /// </summary>
    public byte byAnchor;

    /// <summary>
    /// 战斗阵营 1：鱼人打怪   2：巨魔打怪  3：人族打怪  7 自由搏击
    /// </summary>
    public byte byCountry;

    /// <summary>
    /// 战斗兵种  1：战士 2：游侠 3：坦克  8 自由搏击 
    /// </summary>
    public byte byArmy;

    public int nDropGold = -1;

    public int nDropExp = -1;

    public int m_iExploit = -1;

    public int m_iFirstMoney = -1;

    public int m_iFirstExploit = -1;

    //怪物战斗需要的信息列表

    public ArrayList dropList = new ArrayList();

    /// <summary>
    /// 队伍的参战怪物集合[6]
    /// </summary>
    public ArrayList monsterList = new ArrayList();

    public class MonsterInfo
    {
        //怪物Id
        public int nMonsterId = -1;

        // 怪物等级
        public int nLevel = -1;

        // 掉落物品的Id
        public int nDropId = -1;
    };

    /// <summary>
    /// Returns the section digits of the team ID: 1030205 % 10000 = 205, and 205 / 100 = 2.
    /// </summary>
    public int GetTeamIdx()
    {
        int nChapter = nTeamId % 10000;
        int nBigLev = nChapter / 100;
        return nBigLev;
    }
}
