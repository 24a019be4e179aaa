/*
 * Holds the game's reward and task tables in memory as one shared instance, answers queries over
 * them, and sends reward and box requests once a peer is set. LoadRewardTable parses XML rows into
 * GameRewardInfo records, and LoadJiangShopReward parses rows into CGameFindJiang records. The
 * Save methods first apply a HotUpTableRequest's packed integers onto the loaded records, then
 * rewrite the whole table as XML, so the matching Load must run first or nothing is updated or
 * written. The list queries filter the loaded records by page, group, task type or state, and skip
 * task-type-28 rows whose card nation differs from the character's country.
 * GameRewardInfo.GetState finds its step's previous task through the singleton; RewardModel is a
 * separate holder of a type, id, value and LevelPer.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using System.IO;
using CardGame.Enums;

public class RewardManager
{
    #region value
    /// <summary>
    /// Set only by SetPeer; the request methods check it only for null and return early while it is
    /// unset.
    /// </summary>
    private SanGuoPeer SGPeer;
    /// <summary>
    /// Master task table keyed by m_nId; AddRewardInfo drops repeated ids, so the first row with a
    /// given id wins.
    /// </summary>
    private Dictionary<int, GameRewardInfo> m_dicRewardList = new Dictionary<int, GameRewardInfo>();
    /// <summary>
    /// Holds the same GameRewardInfo objects as m_dicRewardList for PlayerGradeUp-page rows, so
    /// progress changed through either dictionary shows in both.
    /// </summary>
    private Dictionary<int, GameRewardInfo> m_DictPlayerGradeUp = new Dictionary<int, GameRewardInfo>();

    /// <summary>
    /// AddRewardInfo adds through this property, so a dictionary assigned here receives every later
    /// grade-up row.
    /// </summary>
    public Dictionary<int, GameRewardInfo> DictPlayerGradeUp
    {
        get { return m_DictPlayerGradeUp; }
        set { m_DictPlayerGradeUp = value; }
    }
    //寻将类型，各类型价格
    public enum EJiangType
    {
        TypeNone = 0,
        TypeGold = 8,//金币
        TypeChiHun = 12,//赤魂
        TypeFriend = 18,//友情
    }
    /// <summary>
    /// Each value equals its draw count, so the Times column is cast straight to this enum.
    /// </summary>
    public enum EJiangNum
    {
        TypeNone = 0,
        Type_1 = 1,
        Type_10 = 10,
    }
    //寻将数据
    public class CGameFindJiang
    {
        public int m_nId = 0;
        public EJiangType m_TypeJiang = EJiangType.TypeNone;
        public EJiangNum m_TypeNum = EJiangNum.TypeNone; 
        //寻将所需消耗
        public int m_iCostNum = 0;
    }
    /// <summary>
    /// Keyed by row ID; LoadJiangShopReward assigns through the indexer, so a later row with the
    /// same ID replaces the earlier one.
    /// </summary>
    private Dictionary<int, CGameFindJiang> m_DicRewardFindJiang = new Dictionary<int, CGameFindJiang>();
    public Dictionary<int, CGameFindJiang> DicRewardFindJiang
    {
        get { return m_DicRewardFindJiang; }
        set { m_DicRewardFindJiang = value; }
    }
    /// <summary>
    /// Created eagerly and returned by getInstance; GameRewardInfo.GetState reads predecessor tasks
    /// through it.
    /// </summary>
    private static RewardManager rm = new RewardManager();
    /// <summary>
    /// Any progress at or above this makes GetState report Done. It is static and writable, so
    /// changing it changes which records count as Done.
    /// </summary>
    public static int AWARD_END = 10000000;
    
    /// <summary>
    /// True when any entry returned by GetNoDoneRewardList for PlayerGradeUp has a Rate at or below
    /// the character's level. Example: at level 12, an entry with Rate 10 gives true. GroupNoDone
    /// and Done entries are never checked because that list leaves them out.
    /// </summary>
    public bool HaveNotGetedLevelReward
    {
        get
        {
            int curLevel = CharacterManager.GetInst().GetCharacterInfo().mLevel;
            List<GameRewardInfo> listLevelReward = GetNoDoneRewardList(RewardType.PlayerGradeUp);
            foreach (GameRewardInfo levelInfo in listLevelReward)
            {
                if (curLevel >= levelInfo.m_nTotalProgress)
                {
                    return true;
                }
            }
            return false;
        }
    }
    private static Dictionary<string, int> ll;
    private static Dictionary<string, int> lm;
    #endregion

    #region method
    //获取任务管理器
    public static RewardManager getInstance()
    {
        return rm;
    }

    public void SetPeer(SanGuoPeer peer)
    {
        SGPeer = peer;
    }
    //请求奖励
    public void RequestReward(int rewardId)
    {
        // Without a peer the request is silently not sent.
        if (SGPeer == null)
        {
            return;
        }

        // The reward id travels with the login name and key, flattened into a byte-keyed
        // dictionary for the GSS_OPT_TASK_AWORD_AGREE call.
        RewardAgreeRequest pRequest = new RewardAgreeRequest(rewardId, SanGuoLogin.UserName, SanGuoLogin.SSECRET_KEY);
        Dictionary<byte, object> dic = new Dictionary<byte, object>();
        pRequest.ToDictionary(ref dic);

        bool sendFlag = SanGuoClient.GetActiveInst().Request(GSSOpt.GSS_OPT_TASK_AWORD_AGREE, dic);
    }

    public Dictionary<int, bool> InitGeted
    {
        get { return m_initGeted; }
        set { m_initGeted = value; }
    }
    private Dictionary<int, bool> m_initGeted = new Dictionary<int, bool>();
    //参数boxId， 若type=OperationType.LookDetail，则表示6种宝箱类型
    public void RequestBox(int boxId, OperationType type)
    {
        if (SGPeer == null)
        {
            return;
        }

         //查询宝箱是否领取
        TaskInfoTodayRequest pRequest1 = new TaskInfoTodayRequest(boxId, SanGuoLogin.UserName, (int)type, 0, SanGuoLogin.SSECRET_KEY);
        Dictionary<byte, object> dic1 = new Dictionary<byte, object>();
        pRequest1.ToDictionary(ref dic1);
        bool sendFlag = SanGuoClient.GetActiveInst().Request(GSSOpt.GSSOpt_LotteryTask_Get, dic1);
    }

    public bool GetRewardDayIsGeted(int boxId)
    {
        // A box id with no entry counts as not taken instead of throwing.
        bool isGeted = false;
        if (InitGeted.ContainsKey(boxId))
        {
            isGeted = InitGeted[boxId];
        }
        return isGeted;
    }

    /// <summary>
    /// vValue is read as flat groups of four ints: id, GiftNum, GiftNum2, GiftNum3. Example: {101,
    /// 5, 0, 2} sets reward 101's three amounts to 5, 0 and 2. Ids not already loaded are skipped,
    /// so no new rows are added. When vValue is non-empty, vTime must hold at least one entry.
    /// </summary>
    private void UpdateDataRewardTable(HotUpTableRequest info, XmlTextWriter writer)
    {
        if (null != info && info.vValue != null && info.vValue.Length > 0)
        {
            // An attribute can only be written while the start tag is still open, so this must run
            // before any child element of items.
            writer.WriteAttributeString("Time", info.vTime[0].ToString());
            for (int i = 0; i < info.vValue.Length; i=i+4)
            {
                if (this.m_dicRewardList.ContainsKey(info.vValue[i]))
                {
                    GameRewardInfo gri = this.m_dicRewardList[info.vValue[i]];
                    if (gri != null)
                    {
                        gri.m_nRewardItemNum = info.vValue[i + 1];
                        gri.m_nRewardItemNum2 = info.vValue[i + 2];
                        gri.m_nRewardItemNum3 = info.vValue[i + 3];
                    }
                }
            }
        }
    }
    //保存任务数据表
    public void SaveRewardTable(string strFileName, HotUpTableRequest infoRequest)
    {
        string strFilePath = CTableManage.GetTableMng().GetNewDataPath(strFileName);
        // FileMode.Create creates or truncates the file before the writer reopens it by path.
        FileStream stream = new FileStream(strFilePath, FileMode.Create);
        stream.Close();
        // A null encoding makes XmlTextWriter write UTF-8, and no XML declaration is emitted
        // because WriteStartDocument is never called.
        XmlTextWriter writer = new XmlTextWriter(strFilePath, null);

        //写入头和页面信息
        writer.WriteStartElement("items");

        // Runs right after the root start so Time lands on items. It also changes the in-memory
        // records, so the rows written below already carry the new amounts.
        UpdateDataRewardTable(infoRequest, writer);

        // Keys are copied first, and rows are written in dictionary enumeration order.
        List<int> keys = new List<int>(m_dicRewardList.Keys);
        for (int i = 0; i < keys.Count; i++)
        {
            // The element names match the ones LoadRewardTable reads, so a saved file reloads to
            // the same fields; m_nCurProgress is not written.
            GameRewardInfo info = m_dicRewardList[keys[i]];
            writer.WriteStartElement("task");
            writer.WriteElementString("ID", info.m_nId.ToString());
            writer.WriteElementString("headID", info.m_nHeadId.ToString());
            writer.WriteElementString("headID2", info.m_nHeadId2.ToString());
            writer.WriteElementString("headID3", info.m_nHeadId3.ToString());
            writer.WriteElementString("PageID", info.m_byPageIdx.ToString());
            writer.WriteElementString("Describe", info.m_szConditionDesc);//描述.
            writer.WriteElementString("GiftDescribe", info.m_szDesc);
            writer.WriteElementString("GiftDescribe2", info.m_szDesc2);
            writer.WriteElementString("GiftDescribe3", info.m_szDesc3);
            //显示组
            writer.WriteElementString("GiftShowType", info.m_byGroup.ToString());
            writer.WriteElementString("ShowID", info.m_byProi.ToString());


            writer.WriteElementString("Rate", info.m_nTotalProgress.ToString());
            writer.WriteElementString("GiftID", info.m_nRewardItemId.ToString());
            writer.WriteElementString("GiftNum", info.m_nRewardItemNum.ToString());
            writer.WriteElementString("GiftType", info.m_GiftType.ToString());
            writer.WriteElementString("TaskType", info.m_nTaskType.ToString());
            writer.WriteElementString("Num", info.m_nNum.ToString());

            writer.WriteElementString("GiftType2", info.m_GiftType2.ToString());
            writer.WriteElementString("GiftID2", info.m_nRewardItemId2.ToString());
            writer.WriteElementString("GiftNum2", info.m_nRewardItemNum2.ToString());

            writer.WriteElementString("GiftType3", info.m_GiftType3.ToString());
            writer.WriteElementString("GiftID3", info.m_nRewardItemId3.ToString());
            writer.WriteElementString("GiftNum3", info.m_nRewardItemNum3.ToString());

            writer.WriteEndElement();
        }

        writer.WriteEndElement();
        // Closes the root element and releases the file.
        writer.Close();
    }
    private void AddRewardInfo(GameRewardInfo di)
    {
        // Repeated ids return before either dictionary is touched, so DictPlayerGradeUp never sees
        // a duplicate key from the table.
        if (m_dicRewardList.ContainsKey(di.m_nId))
        {
            return;
        }
        // The byte page index is compared with the int value of RewardType.PlayerGradeUp.
        if (di.m_byPageIdx == (int)RewardType.PlayerGradeUp)
        {
            DictPlayerGradeUp.Add(di.m_nId, di);
        }
        m_dicRewardList.Add(di.m_nId, di);
    }
    public void LoadRewardTable(string strFileName)
    {
        // The returned node and each of its following siblings is one row, and each child
        // element's name selects the field it fills.
        var noteList = CTableManage.GetTableMng().LoadXmlDocument(strFileName);

        while (noteList != null)
        {
            var info = noteList.FirstChild;//物品列表
            GameRewardInfo gri = new GameRewardInfo();
            // Unknown element names are ignored, and missing ones leave the field's default. A
            // non-numeric value makes Convert throw, which stops the load with earlier rows
            // already added.
            while (info != null)
            {
                var pm = info;

                switch (pm.Name)
                {
                    case "ID":
                        gri.m_nId = Convert.ToInt32(pm.InnerText);
                        break;
                    case "headID":
                        gri.m_nHeadId = Convert.ToInt32(pm.InnerText);
                        break;
                    case "headID2":
                        gri.m_nHeadId2 = Convert.ToInt32(pm.InnerText);
                        break;
                    case "headID3":
                        gri.m_nHeadId3 = Convert.ToInt32(pm.InnerText);
                        break;
                    case "PageID":
                        // Convert.ToByte throws for values outside 0 to 255; the same holds for
                        // GiftShowType and ShowID.
                        gri.m_byPageIdx = Convert.ToByte(pm.InnerText);
                        break;
                    case "Describe": //描述
                        gri.m_szConditionDesc = Convert.ToString(pm.InnerText);
                        break;
                    case "GiftDescribe":
                        gri.m_szDesc = Convert.ToString(pm.InnerText);
                        break;
                    case "GiftDescribe2":
                        gri.m_szDesc2 = Convert.ToString(pm.InnerText);
                        break;
                    case "GiftDescribe3":
                        gri.m_szDesc3 = Convert.ToString(pm.InnerText);
                        break;
                    case "GiftShowType": //任务组
                        gri.m_byGroup = Convert.ToByte(pm.InnerText);
                        break;
                    case "ShowID": //任务子ID
                        gri.m_byProi = Convert.ToByte(pm.InnerText);
                        break;
                    case "Rate":
                        gri.m_nTotalProgress = Convert.ToInt32(pm.InnerText);
                        break;
                    case "GiftID":
                        // Gift ids stay raw strings; IsBelongtoSelf later parses GiftID as an int
                        // card id.
                        gri.m_nRewardItemId = pm.InnerText;
                        break;
                    case "GiftNum":
                        gri.m_nRewardItemNum = Convert.ToInt32(pm.InnerText);
                        break;
                    case "GiftType":
                        gri.m_GiftType = Convert.ToInt32(pm.InnerText);
                        break;
                    case "TaskType":
                        gri.m_nTaskType = Convert.ToInt32(pm.InnerText);
                        break;
                    case "Num":
                        gri.m_nNum = Convert.ToInt32(pm.InnerText);
                        break;
                    case "GiftType2":
                        gri.m_GiftType2 = Convert.ToInt32(pm.InnerText);
                        break;
                    case "GiftID2":
                        gri.m_nRewardItemId2 = pm.InnerText;
                        break;
                    case "GiftNum2":
                        gri.m_nRewardItemNum2 = Convert.ToInt32(pm.InnerText);
                        break;
                    case "GiftType3":
                        gri.m_GiftType3 = Convert.ToInt32(pm.InnerText);
                        break;
                    case "GiftID3":
                        gri.m_nRewardItemId3 = pm.InnerText;
                        break;
                    case "GiftNum3":
                        gri.m_nRewardItemNum3 = Convert.ToInt32(pm.InnerText);
                        break;
                }
                info = info.NextSibling;
            }
            // A row without an ID element is added under id 0.
            AddRewardInfo(gri);
            noteList = noteList.NextSibling;
        }//current node loop
    }
    public void LoadJiangShopReward(string strFileName)
    {
        // Rows are walked the same way as in LoadRewardTable. Unlike AddRewardInfo, a repeated ID
        // overwrites the earlier row.
        var noteList = CTableManage.GetTableMng().LoadXmlDocument(strFileName);

        while (noteList != null)
        {
            var info = noteList.FirstChild;//物品列表
            CGameFindJiang gri = new CGameFindJiang();
            while (info != null)
            {
                var pm = info;

                switch (pm.Name)
                {
                    case "ID":
                        gri.m_nId = Convert.ToInt32(pm.InnerText);
                        break;
                    case "PayNum":
                        gri.m_iCostNum = Convert.ToInt32(pm.InnerText);
                        break;
                    case "Paytype":
                        // The enum cast accepts any int, including values EJiangType does not
                        // declare.
                        gri.m_TypeJiang = (EJiangType)Convert.ToInt32(pm.InnerText);
                        break;
                    case "Times":
                        gri.m_TypeNum = (EJiangNum)Convert.ToInt32(pm.InnerText);
                        break;
                    default:
                        break;
                }
                info = info.NextSibling;
            }
            DicRewardFindJiang[gri.m_nId] = gri;
            noteList = noteList.NextSibling;
        }//current node loop
    }
    /// <summary>
    /// vValue is read as pairs of row id and PayNum. Example: {3, 200} sets row 3's cost to 200.
    /// Unknown ids are skipped.
    /// </summary>
    private void UpdateDataJiangShopTable(HotUpTableRequest info, XmlTextWriter writer)
    {
        if (null != info && info.vValue != null && info.vValue.Length > 0)
        {
            writer.WriteAttributeString("Time", info.vTime[0].ToString());
            for (int i = 0; i < info.vValue.Length; i = i + 2)
            {
                if (this.m_DicRewardFindJiang.ContainsKey(info.vValue[i]))
                {
                    CGameFindJiang gri = this.m_DicRewardFindJiang[info.vValue[i]];
                    if (gri != null)
                    {
                        gri.m_iCostNum = info.vValue[i + 1];
                    }
                }
            }
        }
    }
    //保存寻将商店数据表
    public void SaveRewardJiangTable(string strFileName, HotUpTableRequest infoRequest)
    {
        // Uses the same create-then-rewrite steps as SaveRewardTable, so UpdateDataJiangShopTable
        // must again come first to place Time on items.
        string strFilePath = CTableManage.GetTableMng().GetNewDataPath(strFileName);
        FileStream stream = new FileStream(strFilePath, FileMode.Create);
        stream.Close();
        XmlTextWriter writer = new XmlTextWriter(strFilePath, null);
        //写入头和页面信息
        writer.WriteStartElement("items");

        UpdateDataJiangShopTable(infoRequest, writer);

        List<int> keys = new List<int>(DicRewardFindJiang.Keys);
        for (int i = 0; i < keys.Count; i++)
        {
            CGameFindJiang info = DicRewardFindJiang[keys[i]];
            writer.WriteStartElement("task");
            writer.WriteElementString("ID", info.m_nId.ToString());
            writer.WriteElementString("PayNum", info.m_iCostNum.ToString());
            // Enums are written as ints so LoadJiangShopReward can cast them back.
            writer.WriteElementString("Paytype", ((int)info.m_TypeJiang).ToString());
            writer.WriteElementString("Times", ((int)info.m_TypeNum).ToString());
            writer.WriteEndElement();
        }

        writer.WriteEndElement();
        writer.Close();
    }

    public CGameFindJiang GetRewardFindJiang(EJiangType type, EJiangNum num = 0)
    {
        // Rows are checked in dictionary order, so when several match, the earliest inserted is
        // returned. For non-gold types the first row with that type wins and num is ignored. For
        // TypeGold, Times must also equal num, so with the default num of 0 only rows whose Times
        // is 0 match. No match gives null.
        foreach (int iTyep in DicRewardFindJiang.Keys)
        {
            if (DicRewardFindJiang.ContainsKey(iTyep))
            {
                if (DicRewardFindJiang[iTyep].m_TypeJiang == type && type != EJiangType.TypeGold)
                {
                    return DicRewardFindJiang[iTyep];
                }
                else if (DicRewardFindJiang[iTyep].m_TypeJiang == type && type == EJiangType.TypeGold
                         && DicRewardFindJiang[iTyep].m_TypeNum == num)
                {
                    return DicRewardFindJiang[iTyep];
                }
            }
        }
        return null;
    }
    public int GetJiangPrice(EJiangType type,EJiangNum num = 0)
    {
        // A missing row yields 0, which looks the same as a row that costs 0.
        CGameFindJiang grd = GetRewardFindJiang(type, num);
        if (grd != null)
        {
            return grd.m_iCostNum;
        }
        return 0;
    }

    //获取某任务信息
    public GameRewardInfo GetReward(int nRewardId)
    {
        // Looks up by id only; unlike the other queries, it does not apply the IsBelongtoSelf
        // filter.
        GameRewardInfo gri = null;
        if (m_dicRewardList.ContainsKey(nRewardId))
        {
            gri = m_dicRewardList[nRewardId];
        }
        return gri;
    }
    /// <summary>
    /// 看是否是选择武将对应国家
    /// </summary>
    private bool IsBelongtoSelf(GameRewardInfo gameRewardInfo)
    {
        // Only task type 28 is filtered, and every other row passes. For type 28, GiftID is parsed
        // as a card id and that card's mNation must equal the character's mCounty. Any exception
        // during the parse or the lookups counts as not belonging.
        if (gameRewardInfo.m_nTaskType != 28)
        {
            return true;
        }
        try
        {
            int cardiId = int.Parse(gameRewardInfo.m_nRewardItemId);
            NewCardInfo cardInfo = NewCardManager.GetInst().GetCard(cardiId);
            if (cardInfo.mNation == CharacterManager.GetInst().GetCharacterInfo().mCounty)
            {
                return true;
            }
        }
        catch (Exception)
        { 
            return false; 
        }
        return false;
    }
    //获取奖励根据组 和子ID
    public GameRewardInfo GetReward(int nGroup, int nProi)
    {
        // Returns the first visible row in dictionary order matching both group and step. GetState
        // uses this lookup to find a predecessor, so a row hidden by IsBelongtoSelf cannot act as
        // one.
        foreach (GameRewardInfo reward in m_dicRewardList.Values)
        {
            if (!IsBelongtoSelf(reward))
            {
                continue;
            }
            if (reward.m_byGroup == nGroup && reward.m_byProi == nProi)
            {
                return reward;
            }
        }
        return null;
    }
    //根据关卡和拥有星数 获取任务
    public GameRewardInfo GetRewardForTaskBox(int nCharpterId, int nStarNum)
    {
        foreach (GameRewardInfo reward in m_dicRewardList.Values)
        {
            if (!IsBelongtoSelf(reward))
            {
                continue;
            }
            // Both values must match exactly: asking for 3 stars does not return a row whose Rate
            // is 2.
            if (reward.m_nTaskType == 15
                && reward.m_nNum == nCharpterId && reward.m_nTotalProgress == nStarNum)
            {
                return reward;
            }
        }
        return null;
    }

    public List<GameRewardInfo> GetRewardListByTaskType(RewardTypeByProperties type)
    {
        // The enum's int value is compared with m_nTaskType, and the result is ordered by
        // ascending m_byProi.
        List<GameRewardInfo> rewardList = new List<GameRewardInfo>();

        foreach (GameRewardInfo reward in m_dicRewardList.Values)
        {
            if (!IsBelongtoSelf(reward))
            {
                continue;
            }
            if (reward.m_nTaskType == (int)type)
            {
                rewardList.Add(reward);
            }
        }
        //排序.
        if (rewardList.Count > 1)
        {
            // List.Sort is not stable, so rows sharing the same m_byProi may come back in any
            // order.
            rewardList.Sort(RewardSortByProi);
        }
        return rewardList;
    }

    private int RewardSortByProi(GameRewardInfo a, GameRewardInfo b)
    {
        return a.m_byProi.CompareTo(b.m_byProi);
    }

    //获取任务列表
    public List<GameRewardInfo> GetRewardList(RewardType type/*玩家选择将军后，只显示对应国家的任务*/)
    {
        // Filters by page only, with no state check, in dictionary order.
        List<GameRewardInfo> rewardList = new List<GameRewardInfo>();

        foreach (GameRewardInfo reward in m_dicRewardList.Values)
        {
            if (!IsBelongtoSelf(reward))
            {
                continue;
            }
            if (reward.m_byPageIdx == (int)type)
            {
                rewardList.Add(reward);
            }
        }
        return rewardList;
    }
    public List<GameRewardInfo> GetAllNoDoneRewardList(RewardType type)
    {
        // Only Done is excluded, so Doing, Finish and GroupNoDone rows all appear.
        List<GameRewardInfo> rewardList = new List<GameRewardInfo>();

        foreach (GameRewardInfo reward in m_dicRewardList.Values)
        {
            if (!IsBelongtoSelf(reward))
            {
                continue;
            }
            if (reward.m_byPageIdx == (int)type && reward.GetState() != RewardState.Done)
            {
                rewardList.Add(reward);
            }
        }
        return rewardList;
    }
    public List<GameRewardInfo> GetNoDoneRewardList(RewardType type)
    {
        // For each page group, keeps the lowest-step Doing row and the lowest-step Finish row;
        // GroupNoDone and Done rows never enter. Keys are group numbers for grouped rows and
        // negative values for ungrouped ones.
        Dictionary<long, GameRewardInfo> rewardDicUnFinish = new Dictionary<long, GameRewardInfo>();
        Dictionary<long, GameRewardInfo> rewardDicFinish = new Dictionary<long, GameRewardInfo>();
        foreach (GameRewardInfo reward in m_dicRewardList.Values)
        {
            if (!IsBelongtoSelf(reward))
            {
                continue;
            }
            if (reward.m_byPageIdx == (int)type)
            {
                RewardState state = reward.GetState();
                if (state == RewardState.Doing)
                {
                    if (reward.m_byGroup == 0)
                    {
                        // Ungrouped tasks share this dictionary with grouped ones, so they are keyed
                        // below zero to stay apart from the group numbers.
                        rewardDicUnFinish.Add(reward.m_nId - (1L << 32), reward);
                    }
                    else
                    {
                        if (!rewardDicUnFinish.ContainsKey(reward.m_byGroup))
                        {
                            rewardDicUnFinish.Add(reward.m_byGroup, reward);
                        }
                        else
                        {
                            // A lower m_byProi replaces the kept row, so each group's earliest
                            // Doing step survives.
                            if (rewardDicUnFinish[reward.m_byGroup].m_byProi > reward.m_byProi)
                            {
                                rewardDicUnFinish[reward.m_byGroup] = reward;
                            }
                        }
                        // When the group's kept finished step comes before its kept Doing step,
                        // only the finished one is shown. Example: step 1 Finish is seen, then
                        // step 2 Doing is stored; 1 < 2 removes step 2, leaving step 1.
                        if (rewardDicFinish.ContainsKey(reward.m_byGroup)
                            && rewardDicUnFinish.ContainsKey(reward.m_byGroup)
                            && rewardDicFinish[reward.m_byGroup].m_byProi < rewardDicUnFinish[reward.m_byGroup].m_byProi)
                        {
                            rewardDicUnFinish.Remove(reward.m_byGroup);
                        }
                    }
                }
                
                else if (state == RewardState.Finish)
                {
                    if (reward.m_byGroup == 0)
                    {
                        // Uses the same negative key scheme as the Doing branch.
                        rewardDicFinish.Add(reward.m_nId - (1L << 32), reward);
                    }
                    else if (!rewardDicFinish.ContainsKey(reward.m_byGroup))
                    {
                        rewardDicFinish.Add(reward.m_byGroup, reward);
                    }
                    else
                    {
                        // Keeps the group's lowest finished step.
                        if (rewardDicFinish[reward.m_byGroup].m_byProi > reward.m_byProi)
                        {
                            rewardDicFinish[reward.m_byGroup] = reward;
                        }
                    }
                }
            }
        }
        List<GameRewardInfo> rewardListFinish = new List<GameRewardInfo>(rewardDicFinish.Values);
        List<GameRewardInfo> rewardListUnFinish = new List<GameRewardInfo>(rewardDicUnFinish.Values);
        // Finished rows come first, then unfinished, each in dictionary order.
        rewardListFinish.AddRange(rewardListUnFinish);
        return rewardListFinish;
    }
    public List<GameRewardInfo> GetGroupRewardList(int nGroup)
    {
        // Collects every visible row of the group, whatever its page or state; group 0 returns all
        // ungrouped rows.
        List<GameRewardInfo> rewardList = new List<GameRewardInfo>();
        foreach (GameRewardInfo reward in m_dicRewardList.Values)
        {
            if (!IsBelongtoSelf(reward))
            {
                continue;
            }
            if (reward.m_byGroup == nGroup)
            {
                rewardList.Add(reward);
            }
        }
        return rewardList;
    }
    //获取任务状态
    public RewardState GetRewardState(int nId)
    {
        GameRewardInfo rewardInfo = GetReward(nId);
        if (rewardInfo != null)
        {
            return rewardInfo.GetState();
        }
        // An unknown id is logged and reported as Doing, so callers cannot tell it apart from a
        // real in-progress task.
        UIDebug.Log("no rewardinfo!", UIDebugLogType.Error);
        return RewardState.Doing;
    }
    //获取已完成但未领奖的任务列表
    public List<GameRewardInfo> GetFinishRewardList()
    {
        // Searches every page; the overload below limits the search to one page.
        List<GameRewardInfo> rewardList = new List<GameRewardInfo>();

        foreach (GameRewardInfo reward in m_dicRewardList.Values)
        {
            if (!IsBelongtoSelf(reward))
            {
                continue;
            }
            if (reward.GetState() == RewardState.Finish)
            {
                rewardList.Add(reward);
            }
        }
        return rewardList;
    }
    public List<GameRewardInfo> GetFinishRewardList(RewardType type)
    {
        List<GameRewardInfo> rewardList = new List<GameRewardInfo>();

        foreach (GameRewardInfo reward in m_dicRewardList.Values)
        {
            if (!IsBelongtoSelf(reward))
            {
                continue;
            }
            if (reward.m_byPageIdx == (int)type && reward.GetState() == RewardState.Finish)
            {
                rewardList.Add(reward);
            }
        }
        return rewardList;
    }
    #endregion
    /// <summary>
    /// Sent as its int value by RequestBox.
    /// </summary>
    public enum OperationType
    {
        InitGted = 0,			//请求是否领取任务
        LookDetail = 1,
        OpenBox = 2,			//宝箱
    }
    public void ClearRewardTimesData()
    {
        // Every loaded row returns to progress 0. A row whose Rate is 0 still reads as Finish,
        // since 0 >= 0.
        foreach (GameRewardInfo reward in m_dicRewardList.Values)
        {
            reward.m_nCurProgress = 0;
        }
    }

    public class GameRewardInfo
    {
        public int m_nId = 0;
        public int m_nHeadId = 0;
        public int m_nHeadId2 = 0;
        public int m_nHeadId3 = 0;
        public byte m_byPageIdx = 0;
        public string m_szDesc = null;
        public string m_szDesc2 = null;
        public string m_szDesc3 = null;
        public string m_szConditionDesc = null;
        /// <summary>
        /// Runtime progress only: the table load and save leave it alone, and values at or above
        /// AWARD_END mean Done.
        /// </summary>
        public int m_nCurProgress = 0;
        /// <summary>
        /// Filled from the Rate column; HaveNotGetedLevelReward compares it with the character
        /// level.
        /// </summary>
        public int m_nTotalProgress = 0;
        public int m_GiftType = 0;
        public string m_nRewardItemId = string.Empty;
        public int m_nRewardItemNum = 0;
        public int m_nTaskType = 0; // 任务类型
        public int m_nNum = 0; // 数量

        public int m_GiftType2 = 0;
        public string m_nRewardItemId2 = string.Empty;
        public int m_nRewardItemNum2 = 0;

        public int m_GiftType3 = 0;
        public string m_nRewardItemId3 = string.Empty;
        public int m_nRewardItemNum3 = 0;

        //显示组
        public byte m_byGroup = 0;
        /// <summary>
        /// Step order within m_byGroup; step 1 has no predecessor.
        /// </summary>
        public byte m_byProi = 0;

        /// <summary>
        /// Checks are made in order: Done at AWARD_END, then ungrouped rows give Finish or Doing by
        /// progress. Grouped rows that reached their Rate give Finish. Otherwise step 1 is Doing,
        /// and a later step is Doing only when the previous step has reached its own Rate. Example:
        /// group 3, step 2 at 4/10, with step 1 at 10/10, gives Doing; with step 1 at 6/10 or
        /// missing, it gives GroupNoDone.
        /// </summary>
        public RewardState GetState()
        {
            if (m_nCurProgress >= AWARD_END)
            {
                return RewardState.Done;
            }
            else if (m_byGroup == 0 && m_nCurProgress >= m_nTotalProgress)
            {
                return RewardState.Finish;
            }
            else if (m_byGroup == 0)
            {
                return RewardState.Doing;
            }
            else if (m_nCurProgress >= m_nTotalProgress)
            {
                return RewardState.Finish;
            }
            else
            {
                //判断前置任务是否完成
                if (this.m_byProi == 1)
                {
                    return RewardState.Doing;
                }
                else
                {
                    // The predecessor is found through the singleton, so this only works on
                    // records that instance has loaded; invisible rows count as missing.
                    GameRewardInfo lastTask = RewardManager.getInstance().GetReward((int)this.m_byGroup, this.m_byProi - 1);
                    if (lastTask == null)
                    {
                        return RewardState.GroupNoDone;
                    }
                    else
                    {
                        if (lastTask.m_nCurProgress >= lastTask.m_nTotalProgress)
                        {
                            return RewardState.Doing;
                        }
                        else
                        {
                            return RewardState.GroupNoDone;
                        }
                    }
                }
            }
        }
    }
}
namespace WSInterface.Model
{
    public class RewardModel
    {
        public RewardModel()
        {
            // A default instance starts as RwType_Error with zero values.
            this.Type = RewardType.RwType_Error;
            this.Id = 0;
            this.Value = 0;
            this.LevelPer = 0;
        }
        /// <summary>
        /// LevelPer defaults to 0 when lp is omitted.
        /// </summary>
        public RewardModel(RewardType tp, int id, int value, int lp = 0)
        {
            this.Type = tp;
            this.Id = id;
            this.Value = value;
            this.LevelPer = lp;
        }
        public RewardType Type { get; set; }
        public int Id { get; set; }
        public int Value { get; set; }
        public int LevelPer { get; set; }
    }
}
