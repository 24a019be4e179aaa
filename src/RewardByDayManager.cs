/*
 * Keeps the client state for the seven-day and monthly login rewards in one lazily created
 * singleton. Server replies arrive through SetValue7 and RecordValue30. Each stores the request
 * object, derives the claimed and logged-in flags, broadcasts UIMsg_Reward_7 or UIMsg_Reward_30,
 * and shows any pending award popup once. LoadReward7 and LoadReward30 read the reward tables from
 * XML into dictionaries keyed by day. A hot-update request can overwrite their counts and rewrite
 * the files through SaveReward7 and SaveReward30. UI scripts read those dictionaries and flags,
 * and claims go back to the server through SendClickDay and SendClickMonth, both as request 171.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Xml;
using System.IO;
using CardGame.Enums;
using CardGame;

/// <summary>
/// LoadReward7 fills this field by field from one table row. The empty-string default keeps
/// m_sDescription non-null when a row has no PS element.
/// </summary>
public class Reward7Gift
{
    public int             m_iDay;
    public AwardType       m_iGiftType;
    public int             m_iGiftId;
    public int             m_iGiftNum;
    public string          m_sDescription = string.Empty;

    public Reward7Gift() { }
}

public class RewardByDayManager
{
    /// <summary>
    /// Cached panel script. Unity's overloaded null check makes it read as false once the panel is
    /// destroyed, so GetScriptDay looks it up again.
    /// </summary>
    private UIRewardByDay myScript;
    /// <summary>
    /// Parent for a newly created panel. It is found once by the SuperPanel tag and reused for
    /// later panels.
    /// </summary>
    private Transform panelRoot;
    private GameObject myObject;
    /// <summary>
    /// Set by the first SetValue7 call and not cleared anywhere in this class.
    /// </summary>
    private bool isHaveDayInfo = false;
    private bool isLogin = false;
    private bool isGeted7 = false;
    /// <summary>
    /// Latest seven-day reply. After SetBoolByInt, its ContinueDay is the day the player may claim
    /// while today's reward is still open.
    /// </summary>
    private RewardNumInfoRequest rewardInfo7 = new RewardNumInfoRequest();
    private Dictionary<int, DialogAwardInfo> m_iAllReward7Gift = new Dictionary<int, DialogAwardInfo>();
    /// <summary>
    /// Stays null until LoadReward30 runs, so AllReward30 returns null before that.
    /// </summary>
    private Dictionary<int, List<DialogAwardInfo>> allReward30; 
    private bool isGeted30 = false;
    private RewardNumInfoRequest rewardInfo30 = new RewardNumInfoRequest();
    private RewardByDayManager() { }
    private static RewardByDayManager instance = null;
    /// <summary>
    /// Creates the single instance on the first call and returns the same one afterwards.
    /// </summary>
    public static RewardByDayManager GetInst()
    {
        if (instance == null)
        {
            instance = new RewardByDayManager();
        }
        return instance;
    }
    
    public RewardNumInfoRequest RewardInfo7
    {
        get { return rewardInfo7; }
    }
    public bool IsHaveDayInfo
    {
        get { return isHaveDayInfo; }
    }
    public bool IsLogin
    {
        get { return isLogin; }
    }
    public bool IsGeted7
    {
        get { return isGeted7; }
    }
    public RewardNumInfoRequest RewardInfo30
    {
        get { return rewardInfo30; }
    }
    public bool IsRewardMonthFinish
    {
        // True only when RewFlag is 1, ContinueDay is exactly 30 and Reward is 0, the value this
        // class treats as already claimed. ContinueDay 29 or Reward 1 gives false.
        get { return RewardInfo30.RewFlag == 1 && RewardInfo30.ContinueDay == 30 && RewardInfo30.Reward == 0; }
    }
    public Dictionary<int, DialogAwardInfo> AllReward7Gift
    { 
        get { return m_iAllReward7Gift; }
    }
    public Dictionary<int, List<DialogAwardInfo>> AllReward30
    {
        get { return allReward30; }
    }
    public bool IsGeted30
    {
        get { return isGeted30; }
    }

    /// <summary>
    /// Guide step saved by RecordLead. ShowReward7Day opens the panel only once NewhandLeadManager
    /// reports that leading has stopped for this step.
    /// </summary>
    private int CurrLeadStep { get; set; }
    private bool CurrLeadReturn { get; set; }

    public UIRewardByDay GetScriptDay()
    {
        // Reuses a panel already in the scene, found by its clone name, before creating another
        // one.
        myObject = GameObject.Find("7DaySign(Clone)");
        // When the guide is leading and no panel exists, myObject stays null and null is
        // returned unless myScript was cached earlier.
        if (!myObject && !CUINewUserGuideManage.GetInstance().GetCurrentIsLead())
        {
            myObject = Object.Instantiate(Resources.Load("NewUIPrefab/7DaySign")) as GameObject;
            if (!panelRoot)
            {
                panelRoot = GameObject.FindGameObjectWithTag("SuperPanel").transform;
            }
            myObject.transform.parent = panelRoot;
            // Local position and scale are set after reparenting, so the panel sits at the root's
            // origin pushed to z -470 with unit scale.
            myObject.transform.localPosition = new Vector3(0f, 0f, -470f);
            myObject.transform.localScale = Vector3.one;
        }
        if (!myScript && myObject != null)
        {
            myScript = myObject.GetComponent<UIRewardByDay>();
        }
        // Falls back to the first child when the script is not on the panel's root object.
        if (!myScript && myObject != null && myObject.transform.GetChild(0) != null)
        {
            myScript = myObject.transform.GetChild(0).GetComponent<UIRewardByDay>();
        }
        return myScript;
    }
    public void RecordLead(int currStep, bool isReturn)
    {
        CurrLeadStep = currStep;
        CurrLeadReturn = isReturn;
    }
    public void ContinueLead()
    {
    }
    public void SendClickDay(int day)
    {
        UIDebug.LogWarning("发送Day到服务端----->" + day);
        Dictionary<byte, object> dict = new Dictionary<byte, object>();
        // Builds the claim for the given day. It differs from SendClickMonth only in the sixth
        // constructor argument, 0 here and 1 there.
        RewardNumInfoRequest data = new RewardNumInfoRequest(day, SanGuoLogin.UserName, 0, 0, string.Empty, 0, 0, SanGuoLogin.SSECRET_KEY);
        data.ToDictionary(ref dict);
        SanGuoClient.GetActiveInst().Request(171, dict, true, 0, false, true);
    }
    public void SendClickMonth(int day)
    {
        UIDebug.LogWarning("发送Month到服务端----->" + day);
        Dictionary<byte, object> dict = new Dictionary<byte, object>();
        RewardNumInfoRequest data = new RewardNumInfoRequest(day, SanGuoLogin.UserName, 0, 0, string.Empty, 1, 0, SanGuoLogin.SSECRET_KEY);
        data.ToDictionary(ref dict);
        SanGuoClient.GetActiveInst().Request(171, dict, true, 0, false, true);
    }
    /// <summary>
    /// Derives two flags from a reply: FlagReward 1 means logged in, and Reward 0 means claimed.
    /// When the reward is not claimed, it adds one to ContinueDay through the ref, so the stored
    /// count names the day on offer. For example, ContinueDay 2 with Reward 1 becomes 3, and day
    /// three's button turns active.
    /// </summary>
    public void SetBoolByInt(ref RewardNumInfoRequest info, ref bool isLogin, ref bool isGeted)
    {
        if (info.FlagReward == 1)
        {
            isLogin = true;
        }
        else
        {
            isLogin = false;
        }
        if (info.Reward == 0)
        {
            isGeted = true;
        }
        else
        {
            isGeted = false;
        }
        //按玩家登录算
        if (!isGeted)
        { 
            info.ContinueDay++;
        }
    }
    public void SetValue7(RewardNumInfoRequest info)
    {
        // Replaces the stored reply. The flags are written into this instance's fields through the
        // ref arguments before the broadcast, so listeners such as SetDay7UI read the new values.
        rewardInfo7 = info;
        isHaveDayInfo = true;
        SetBoolByInt(ref rewardInfo7, ref isLogin, ref isGeted7);
        MsgEventCenter.GetIns().BroadCastEvent(MsgEvent.UIMsg_Reward_7, null);
        // Pops up the award list carried by this reply, if it has one.
        ShowRewardWhenLogin7(false);

        UIDebug.LogWarning("7日是否登录=" + isLogin + "，7日是否获得=" + isGeted7);
    }
    public void ShowReward7Day()
    {
        // Each check below returns without opening the panel: a guide lock, a guide that has not
        // stopped at the recorded step, a day already claimed by a logged-in player, or an open
        // Reward_Main panel.
        bool isGuidLock = NewhandLeadManager.GetInstance().IsLockUI(null, 1010106 , LockTerm.Task);
        if (isGuidLock)
        {
            return;
        }
        if (!NewhandLeadManager.GetInstance().IsStopLead(CurrLeadStep))
        {
            return;
        }
        if (isGeted7 && isLogin)
        {
            return;
        }
        if(GameObject.Find("Reward_Main(Clone)"))
        {
            return;
        }
        // GetScriptDay is called twice here; the second call finds the panel that the first one
        // created or cached.
        if (GetScriptDay() != null)
        {
            GetScriptDay().SetUITyId(rewardInfo7.ContinueDay, isGeted7);
        }
    }
    public void RecordValue30(RewardNumInfoRequest info)
    {
        rewardInfo30 = info;
        // Only the claimed flag is derived here. Unlike SetValue7, ContinueDay is kept as the
        // server sent it, and UIRewardByMonth.SetUI works out the next day itself.
        isGeted30 = rewardInfo30.Reward == 0;

        MsgEventParam param = new MsgEventParam(info);
        // Passes the reply itself as the event parameter.
        MsgEventCenter.GetIns().BroadCastEvent(MsgEvent.UIMsg_Reward_30, param);

        ShowRewardWhenLogin7(true);
    }
    /// <summary>
    /// Returns true only when Reward is non-zero, the case this class treats as not yet claimed.
    /// </summary>
    public bool CanGetToday()
    {
        bool isCan = false;
        if (rewardInfo30.Reward == 0)
        {
            isCan = true;
        }
        return !isCan;
    }
    public void ShowRewardWhenLogin7(bool isMonth)
    {
        if (isMonth)
        {
            // A popup appears only for a claimed reply that carries a reward string. Clearing
            // StrReward afterwards stops a repeated call on the same object from showing it again.
            if (RewardInfo30.Reward == 0 && RewardInfo30.StrReward != string.Empty)
            {
                List<DialogAwardInfo> rewardList = UIHelper.GetRewardInfo(RewardInfo30.StrReward, RewardInfo30.CardWeiyiID);
                UIPopupErrorManager.GetInst().ShowClientError(UIHelper.GetString(ErrCodeEnum.GetAwardSuccess), DialogType.Award, null, null, rewardList, RewardInfo30.CardWeiyiID);
                RewardInfo30.StrReward = string.Empty;
            }
        }
        else
        {
            if (RewardInfo7.Reward == 0 && RewardInfo7.StrReward != string.Empty)
            {
                List<DialogAwardInfo> rewardList = UIHelper.GetRewardInfo(RewardInfo7.StrReward, RewardInfo7.CardWeiyiID);
                UIPopupErrorManager.GetInst().ShowClientError(UIHelper.GetString(ErrCodeEnum.GetAwardSuccess), DialogType.Award, null, null, rewardList, RewardInfo7.CardWeiyiID);
                RewardInfo7.StrReward = string.Empty;
            }
        }
    }

    public void LoadReward30(string strFileName)
    {
        // Rebuilds the monthly table from scratch. The loop walks the returned node and its
        // following siblings, one row each.
        XmlNode xmlNode = CTableManage.GetTableMng().LoadXmlDocument(strFileName);
        allReward30 = new Dictionary<int, List<DialogAwardInfo>>();

        while (xmlNode != null)
        {
            XmlNode deepNode = xmlNode.FirstChild;
            // Each row yields exactly three awards. Elements missing from a row leave that award's
            // fields at their defaults, and non-numeric text makes Convert throw.
            DialogAwardInfo awardInfo1 = new DialogAwardInfo();
            DialogAwardInfo awardInfo2 = new DialogAwardInfo();
            DialogAwardInfo awardInfo3 = new DialogAwardInfo();

            while (deepNode != null)
            {
                switch (deepNode.Name)
                {
                    case "Day":
                        // The day is copied into all three awards, and the first award's day
                        // becomes the dictionary key.
                        awardInfo1.mDay = System.Convert.ToInt32(deepNode.InnerText);
                        awardInfo2.mDay = System.Convert.ToInt32(deepNode.InnerText);
                        awardInfo3.mDay = System.Convert.ToInt32(deepNode.InnerText);
                        break;
                    case "GiftType1":
                        awardInfo1.mType = (AwardType)System.Convert.ToInt32(deepNode.InnerText);
                        break;
                    case "GiftType2":
                        awardInfo2.mType = (AwardType)System.Convert.ToInt32(deepNode.InnerText);
                        break;
                    case "GiftType3":
                        awardInfo3.mType = (AwardType)System.Convert.ToInt32(deepNode.InnerText);
                        break;
                    case "GiftID1":
                        awardInfo1.mID = System.Convert.ToInt32(deepNode.InnerText);
                        break;
                    case "GiftID2":
                        awardInfo2.mID = System.Convert.ToInt32(deepNode.InnerText);
                        break;
                    case "GiftID3":
                        awardInfo3.mID = System.Convert.ToInt32(deepNode.InnerText);
                        break;
                    case "GiftNum1":
                        awardInfo1.mCount = System.Convert.ToInt64(deepNode.InnerText);
                        break;
                    case "GiftNum2":
                        awardInfo2.mCount = System.Convert.ToInt64(deepNode.InnerText);
                        break;
                    case "GiftNum3":
                        awardInfo3.mCount = System.Convert.ToInt64(deepNode.InnerText);
                        break;
                    default:
                        break;
                }
                deepNode = deepNode.NextSibling;
            }

            List<DialogAwardInfo> awardlist = new List<DialogAwardInfo>();
            awardlist.Add(awardInfo1);
            awardlist.Add(awardInfo2);
            awardlist.Add(awardInfo3);

            // On a duplicate day, the first row wins and later rows are dropped.
            if (!allReward30.ContainsKey(awardInfo1.mDay))
            {
                allReward30.Add(awardInfo1.mDay, awardlist);
            }
            xmlNode = xmlNode.NextSibling;
        }
    }
    /// <summary>
    /// Applies a hot update in groups of four values: the day, then the counts for the first,
    /// second and third award. For example, 5, 100, 2, 1 sets day 5's counts to 100, 2 and 1. Days
    /// that are not already loaded are skipped, as are lists that do not hold three entries.
    /// </summary>
    private void UpdateData30Day(HotUpTableRequest info, XmlTextWriter writer)
    {
        if (info != null && info.vValue != null && info.vValue.Length > 0)
        {
            // Written first because an attribute must directly follow the items start tag, before
            // any task element. Only vTime[0] is used.
            writer.WriteAttributeString("Time", info.vTime[0].ToString());
            for (int i = 0; i < info.vValue.Length; i+=4)
            {
                if (allReward30.ContainsKey(info.vValue[i]))
                {
                    List<DialogAwardInfo> awardList = allReward30[info.vValue[i]];
                    if (awardList != null && awardList.Count == 3)
                    {
                        awardList[0].mCount = info.vValue[i + 1];
                        awardList[1].mCount = info.vValue[i + 2];
                        awardList[2].mCount = info.vValue[i + 3];
                    }
                }
            }
        }
    }
    /// <summary>
    /// Works like UpdateData30Day but in pairs: the day, then that day's single count.
    /// </summary>
    private void UpdateData7Day(HotUpTableRequest info, XmlTextWriter writer)
    {
        if (info != null && info.vValue != null && info.vValue.Length > 0)
        {
            writer.WriteAttributeString("Time", info.vTime[0].ToString());
            for (int i = 0; i < info.vValue.Length; i += 2)
            {
                if (m_iAllReward7Gift.ContainsKey(info.vValue[i]))
                {
                    DialogAwardInfo awardGift = m_iAllReward7Gift[info.vValue[i]];
                    if (awardGift != null)
                    {
                        awardGift.mCount = info.vValue[i + 1];
                    }
                }
            }
        }
    }
    public void SaveReward30(string strFileName, HotUpTableRequest infoRequest)
    {
        string strPath = CTableManage.GetTableMng().GetNewDataPath(strFileName);

        // FileMode.Create creates the file or truncates it to empty, and it is closed again before
        // XmlTextWriter reopens the path. The null encoding makes the writer use UTF-8.
        FileStream fsPath = new FileStream(strPath, FileMode.Create);
        fsPath.Close();
        XmlTextWriter writer = new XmlTextWriter(strPath, null);  
        writer.WriteStartElement("items");              //<items>

        // Must run right after the items start tag. It also changes the in-memory counts, so the
        // loop below writes the updated values.
        UpdateData30Day(infoRequest, writer);


        // Rows are written in the dictionary's enumeration order, one task element per day, using
        // the element names that LoadReward30 matches.
        List<int> allKeys = new List<int>(allReward30.Keys);
        for (int i = 0; i < allKeys.Count; i++)
        {
            List<DialogAwardInfo> awardlist = allReward30[allKeys[i]];
            writer.WriteStartElement("task");               //<task>
            writer.WriteElementString("Day", awardlist[0].mDay.ToString());
            writer.WriteElementString("GiftType1", ((int)awardlist[0].mType).ToString());
            writer.WriteElementString("GiftID1", awardlist[0].mID.ToString());
            writer.WriteElementString("GiftNum1", awardlist[0].mCount.ToString());

            writer.WriteElementString("GiftType2", ((int)awardlist[1].mType).ToString());
            writer.WriteElementString("GiftID2", awardlist[1].mID.ToString());
            writer.WriteElementString("GiftNum2", awardlist[1].mCount.ToString());

            writer.WriteElementString("GiftType3", ((int)awardlist[2].mType).ToString());
            writer.WriteElementString("GiftID3", awardlist[2].mID.ToString());
            writer.WriteElementString("GiftNum3", awardlist[2].mCount.ToString());

            writer.WriteEndElement();                       //</task>
        }
        writer.WriteEndElement();                       // </items >
        writer.Close();
    }
    public void SaveReward7(string strFileName, HotUpTableRequest infoRequest)
    {
        string strPath = CTableManage.GetTableMng().GetNewDataPath(strFileName);

        // 创建文件时覆盖原始文件
        FileStream fsPath = new FileStream(strPath, FileMode.Create);
        fsPath.Close();
        XmlTextWriter writer = new XmlTextWriter(strPath, null);
        writer.WriteStartElement("items");              // <items>

        // Same placement rule as in SaveReward30: the Time attribute must precede the first task
        // element.
        UpdateData7Day(infoRequest, writer);

        List<int> allKeys = new List<int>(m_iAllReward7Gift.Keys);
        for (int i = 0; i < allKeys.Count; i++)
        {
            DialogAwardInfo awardlist = m_iAllReward7Gift[allKeys[i]];
            writer.WriteStartElement("task");               //<task>
            writer.WriteElementString("Day", awardlist.mDay.ToString());
            writer.WriteElementString("PS", awardlist.m_StrDescription.ToString());
            writer.WriteElementString("GiftType", ((int)awardlist.mType).ToString());
            writer.WriteElementString("GiftNum", awardlist.mCount.ToString());
            writer.WriteElementString("GiftID", awardlist.mID.ToString());

            writer.WriteEndElement();                       //</task>
        }
        writer.WriteEndElement();                       // </items >
        writer.Close();
    }
    /// <summary>
    /// Adds to the existing seven-day dictionary without clearing it, so a reload keeps the entries
    /// for days already present. Only the DialogAwardInfo copy of each row is stored, keyed by its
    /// Day.
    /// </summary>
    public void LoadReward7(string strFileName)
    {
        XmlNode xmlNode = CTableManage.GetTableMng().LoadXmlDocument(strFileName);

        while (xmlNode != null)
        {
            XmlNode deepNode = xmlNode.FirstChild;
            Reward7Gift awardInfo = new Reward7Gift();
            DialogAwardInfo awardInfo1 = new DialogAwardInfo();
            while (deepNode != null)
            {
                switch (deepNode.Name)
                {
                    case "Day":
                        awardInfo.m_iDay = System.Convert.ToInt32(deepNode.InnerText);
                        awardInfo1.mDay = awardInfo.m_iDay;
                        break;
                    case "PS":
                        awardInfo.m_sDescription = deepNode.InnerText;
                        awardInfo1.m_StrDescription = awardInfo.m_sDescription;
                        break;
                    case "GiftType":
                        awardInfo.m_iGiftType = (AwardType)System.Convert.ToInt32(deepNode.InnerText);
                        awardInfo1.mType = awardInfo.m_iGiftType;
                        break;
                    case "GiftID":
                        awardInfo.m_iGiftId = System.Convert.ToInt32(deepNode.InnerText);
                        awardInfo1.mID = awardInfo.m_iGiftId;
                        break;
                    case "GiftNum":
                        awardInfo.m_iGiftNum = System.Convert.ToInt32(deepNode.InnerText);
                        awardInfo1.mCount = awardInfo.m_iGiftNum;
                        break;
                    default:
                        break;
                }
                deepNode = deepNode.NextSibling;
            }

            if (!m_iAllReward7Gift.ContainsKey(awardInfo1.mDay))
            {
                m_iAllReward7Gift.Add(awardInfo1.mDay, awardInfo1);
            } 
            xmlNode = xmlNode.NextSibling;
        }
    }

    /// <summary>
    /// Returns null for a day with no loaded row.
    /// </summary>
    public DialogAwardInfo GetReward7GiftByDay(int day)
    {
        if (m_iAllReward7Gift.ContainsKey(day))
        {
            return m_iAllReward7Gift[day];
        }
        return null;
    }
}
