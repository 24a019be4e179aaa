/*
 * Keeps the client-side state for the boss feature: the boss list, point total and rank, the boss
 * and award tables and the exchange shop, the last three read from XML resources. GetInstance
 * lazily creates one shared instance. FindPageList either serves a page from local data or sends a
 * server request through RequestList. Server replies enter through the Ref* methods, which rebuild
 * or merge the lists and hand a page to the UI through onFindPage. Award claim state is a flag on
 * the shared BIBossAwardInfo objects, so the award table and the paged award list always agree.
 */
using System;
using System.Collections.Generic;
using System.Text;
using LitJson;
using System.Xml;
using UnityEngine;

using SanGuo.Common;
using CardGame.Enums;
using System.IO;

/// <summary>
/// IsCanReceiveBossAward and IsInBossRank read BossPoint and Rank through GetInstance rather than
/// this, so they match these fields only on the shared instance.
/// </summary>
public class BossInvadeManager
{
    /// <summary>
    /// Backing field for GetInstance. It is null until the first call, and every later call returns
    /// the same object.
    /// </summary>
    private static BossInvadeManager instance;
    
    /// <summary> bossDlgUI 回调函数定义 </summary>
    public delegate void FindPageDelegate(int page, BIListType biType, object dic);
    /// <summary>
    /// Bosses held for display. RefBossList replaces the whole list, RefAddBossInfo merges into it
    /// by BossId, and RefDelBossInfo removes from it.
    /// </summary>
    private List<BIBossInfo> bossInfoList = new List<BIBossInfo>();
    /// <summary>
    /// Exchange shop rows in XML file order. ShopCount and GetBossChangeShopList page over this
    /// list.
    /// </summary>
    private List<BIBossChangeShopInfo> mBossChangeInfoList = new List<BIBossChangeShopInfo>();
    public static float DuobleAttackConst = 2;
    private long m_BossPoint = 0;
    private int m_Rank = 0;
    /// <summary>
    /// Boss template data keyed by m_Id. For a duplicate id the first entry wins (see
    /// AddBIBossInitInfo).
    /// </summary>
    private Dictionary<int, BIBossInitInfo> mDicBossInitList = new Dictionary<int, BIBossInitInfo>();
    /// <summary>
    /// Award table keyed by m_Id. UpdateAwardState, DelAwardInfo and RefreshAwardList change the
    /// m_HasReceive flag on each value in place.
    /// </summary>
    private Dictionary<int, BIBossAwardInfo> mDicAwardList = new Dictionary<int, BIBossAwardInfo>();
    /// <summary>
    /// -1 until a reply sets it. RefBossList and RefAddBossInfo take it from the server count;
    /// RefDelBossInfo takes it from the local list size.
    /// </summary>
    private int bossCount = -1;
    public int BossCount
    {
        get { return bossCount; }
        set { bossCount = value; }
    }

    public int BossPageNum
    {
        get
        {
            // Rounds up. If ITEMCOUNT_PERPAGE is 5, 11 bosses give ceil(2.2) = 3 pages, and the
            // initial -1 gives ceil(-0.2) = 0.
            return Mathf.CeilToInt((float)BossCount / GameCommonData.ITEMCOUNT_PERPAGE);
        }
    }

    private int rankCount = -1;
    public int RankCount
    {
        get { return rankCount; }
        set { rankCount = value; }
    }

    
    public int ShopCount
    {
        get
        {
            return mBossChangeInfoList.Count;
        }
    }

    public int RankPageNum
    {
        get
        {
            return Mathf.CeilToInt((float)RankCount / GameCommonData.ITEMCOUNT_PERPAGE);
        }
    }

    /// <summary>
    /// -1 until GetAwaradPageList resets it to the number of awards not yet received.
    /// </summary>
    private int awardCount = -1;
    public int AwardCount
    {
        get { return awardCount; }
        set { awardCount = value; }
    }

    public int AwardPageNum
    {
        get
        {
            // Current only after GetAwaradPageList has run, because that call is what sets
            // AwardCount.
            return Mathf.CeilToInt((float)AwardCount / GameCommonData.ITEMCOUNT_PERPAGE);
        }
    }

    private SanGuoPeer SGPeer;
    /// <summary> bossDlgUI 的回调函数 </summary>
    public FindPageDelegate onFindPage;
    /// <summary> bossDlg 一进来要显示的界面 </summary>
    public GameUIType m_BossMainPanelBack = GameUIType.HomePage;

    /// <summary>
    /// The last award page handed to the UI. RefreshAwardList clears the flags on these objects and
    /// sends this same list again as page 1.
    /// </summary>
    private List<BIBossAwardInfo> awardList = new List<BIBossAwardInfo>();
    /// <summary> 获取BossInvadeManager的实例 </summary>
    /// <returns> BossInvadeManager </returns>
    public static BossInvadeManager GetInstance()
    {
        if (instance == null)
        {
            instance = new BossInvadeManager();
        }
        return instance;
    }

    public long BossPoint
    {
        get { return m_BossPoint; }
        set { m_BossPoint = value; }
    }

    public int Rank
    {
        get { return m_Rank; }
        set { m_Rank = value; }
    }

    /// <summary> 设置通信类 </summary>
    /// <param name="peer"> 通信类 </param>
    public void SetPeer(SanGuoPeer peer)
    {
        SGPeer = peer;
    }

    /// <summary>
    /// Guards the delegate, so a reply that arrives while no UI listener is set is dropped.
    /// </summary>
    private void OnFindPage(int page, BIListType biType, object dic)
    {
        if (onFindPage != null)
            onFindPage(page, biType, dic);
    }

    /// <summary> 新的请求，测试增加PVE战报部分的数据 </summary>
    public void RequestList(GhostRequest.RequestType type, int intParam, string strParam = "")
    {
        // Packs the request into the byte-keyed dictionary the client sends, together with the
        // login user name and key. Nothing is returned here; results come back later in a reply.
        Dictionary<byte, object> dicData = new Dictionary<byte, object>();
        GhostRequest ghostRequest = new GhostRequest(SanGuoLogin.UserName, intParam, strParam, type, SanGuoLogin.SSECRET_KEY);
        ghostRequest.ToDictionary(ref dicData);
        SanGuoClient.GetActiveInst().Request(NetType.PvE_Request, dicData, true, 0, false, true);
    }
    /// <summary> 向服务器发送请求boss卡碎片兑换 </summary>
    /// <param name="cardID"> 卡牌ID </param>
    public void RequestChangeCard(int cardID)
    {
        // Same pattern as RequestList, but it builds a shop request carrying the card id and goes
        // out under a different net type.
        Dictionary<byte, object> dicData = new Dictionary<byte, object>();
        BossPaiShopRequest ghostRequest = new BossPaiShopRequest(cardID, SanGuoLogin.UserName, SanGuoLogin.SSECRET_KEY);
        ghostRequest.ToDictionary(ref dicData);
        SanGuoClient.GetActiveInst().Request(NetType.Boss_Pai_Shop, dicData, true, 0, false, false);
    }

    /// <summary> boss列表 </summary>
    public List<BIBossInfo> BossInfoList
    {
        get { return bossInfoList; }
        set { bossInfoList = value; }
    }

    /// <summary> 获取指定的bossInfo </summary>
    /// <param name="sBossId"> bossInfo唯一id </param>
    /// <returns> bossInfo </returns>
    public BIBossInfo FindBossInfo(string sBossId)
    {
        // Returns the first boss in list order whose id compares equal, or null when none matches.
        // GetBossInfo does the same search using ==.
        foreach (BIBossInfo bossInfo in BossInfoList)
        {
            if (bossInfo.m_BossId.CompareTo(sBossId) == 0)
            {
                return bossInfo;
            }
        }
        return null;
    }

    public Dictionary<int, BIBossInitInfo> MDicBossInitList
    {
        get { return mDicBossInitList; }
        set { mDicBossInitList = value; }
    }

    public Dictionary<int, BIBossAwardInfo> MDicAwardList
    {
        get { return mDicAwardList; }
        set { mDicAwardList = value; }
    }

    public bool IsCanReceiveBossAward()
    {
        foreach (BIBossAwardInfo item in MDicAwardList.Values)
        {
            // Returns true as soon as any award is unclaimed and its threshold is met. For
            // example, BossPoint 120 and an unclaimed award needing 100 gives true.
            if (!item.m_HasReceive && BossInvadeManager.GetInstance().BossPoint >= item.m_NeedPoint)
            {
                return true;
            }
        }

        return false;

    }

    public List<BIBossChangeShopInfo> MBossChangeInfoList
    {
        get { return mBossChangeInfoList; }
        set { mBossChangeInfoList = value; }
    }

    /// <summary>
    /// Copies the server's point total and rank, which the award checks and IsInBossRank read.
    /// </summary>
    public void RefSysSend(GhostSysSend sysSend)
    {
        m_BossPoint = sysSend.nBossPoint;

        m_Rank = sysSend.nRank;
    }
    /// <summary> 刷新boss列表 </summary>
    /// <param name="bossReply"> bossInfo </param>
    public void RefBossList(GhostBossReply bossReply)
    {
        // The count comes from the reply's total, not from the array length, so BossPageNum covers
        // all bosses and not only this batch.
        bossCount = bossReply.nCount;
        // Clearing first means the list holds only this reply's bosses. The loop length is the
        // length of sBossId, so that array sets the row count.
        bossInfoList.Clear();
        string[] tempIDList = bossReply.sBossId;
        int len = tempIDList.Length;
        for (int i = 0; i < len; i++)
        {
            BIBossInfo bi = CreateBossInfo(bossReply, i);
            bossInfoList.Add(bi);
        }
        // 分页加载
        OnFindPage(bossReply.nPage, BIListType.Boss, GetBossPageList(bossReply.nPage));
    }
    /// <summary> 更新boss列表 </summary>
    /// <param name="bossReply"> bossInfo </param>
    public void RefAddBossInfo(GhostBossReply bossReply)
    {
        // Merges instead of replacing. A boss with the same BossId is updated in place through
        // Copy, so any reference to that object sees the new values, and unknown ids are appended.
        // No page callback is raised.
        bossCount = bossReply.nCount;
        string[] tempIDList = bossReply.sBossId;
        int len = tempIDList.Length;
        for (int i = 0; i < len; i++)
        {
            BIBossInfo newBossInfo = CreateBossInfo(bossReply, i);
            // Re-read on every pass, because an earlier row in this same reply may already have
            // grown the list.
            int infoCount = bossInfoList.Count;
            BIBossInfo tempBossInfo = null;
            bool isAdd = true;
            for (int k = 0; k < infoCount; k++)
            {
                tempBossInfo = bossInfoList[k];
                if (tempBossInfo.m_BossId == newBossInfo.m_BossId)
                {
                    isAdd = false;
                    tempBossInfo.Copy(newBossInfo);
                    break;
                }
            }
            if (isAdd)
            {
                bossInfoList.Add(newBossInfo);
            }
        }
    }

    /// <summary> 创建BossInfo </summary>
    /// <param name="bossReply"> bossInfo </param>
    /// <param name="i"> 第几个 </param>
    private BIBossInfo CreateBossInfo(GhostBossReply bossReply, int i)
    {
        // Each reply array is optional. A null array leaves that field at its default, while any
        // non-null array must have an entry at index i.
        BIBossInfo temp = new BIBossInfo();
        if (bossReply.sBossId != null)
            temp.m_BossId = bossReply.sBossId[i];
        if (bossReply.nRoleId != null)
            temp.m_RoleId = bossReply.nRoleId[i];
        if (bossReply.nExcelId != null)
            temp.m_ExcelId = bossReply.nExcelId[i];
        if (bossReply.nLevel != null)
            temp.m_Level = bossReply.nLevel[i];
        if (bossReply.nCreateTime != null)
            temp.m_CreateTime = bossReply.nCreateTime[i];
        if (bossReply.nHp != null)
            temp.m_Hp = bossReply.nHp[i];
        // Clamps negative HP to zero; for example, -35 becomes 0.
        temp.m_Hp = temp.m_Hp >= 0 ? temp.m_Hp : 0;
        if (bossReply.nAttackCount != null)
            temp.m_AttackCount = bossReply.nAttackCount[i];
        if (bossReply.nBossId != null)
            temp.m_InitId = bossReply.nBossId[i];
        // Stamps the local time at the moment the row is built, not a time sent by the server.
        temp.m_ResTime = TimeManager.GetIns().GetTime();
        if (bossReply.nKillRole != null)
            temp.m_KillRole = bossReply.nKillRole[i];
        if (bossReply.bShared != null)
            temp.m_IsShare = bossReply.bShared[i];
        if (bossReply.pointNum != null)
            temp.m_pointNum = bossReply.pointNum[i];
        return temp;
    }

    /// <summary> 刷新排行榜列表 </summary>
    public void RefRankList(GhostRankReply rankReply)
    {
        // Only the total count is kept on the manager. The rows are built into a new list on each
        // reply and are not cached.
        rankCount = rankReply.nCount;
        List<BIRankInfo> riList = new List<BIRankInfo>();
        long[] roleIDList = rankReply.nRoleId;
        // The length of nRoleId sets the row count; every other array is optional per field.
        int len = roleIDList.Length;
        for (int i = 0; i < len; i++)
        {
            BIRankInfo ri = new BIRankInfo();
            if (rankReply.nRoleId != null)
                ri.m_RoleId = rankReply.nRoleId[i];
            if (rankReply.sName != null)
                ri.m_Name = rankReply.sName[i];
            if (rankReply.nLeadCard != null)
                ri.m_LeadCard = rankReply.nLeadCard[i];
            if (rankReply.nLevel != null)
                ri.m_Level = rankReply.nLevel[i];
            if (rankReply.nBossPoint != null)
                ri.m_BossPoint = rankReply.nBossPoint[i];
            if (rankReply.nRank != null)
                ri.m_Rank = rankReply.nRank[i];
            riList.Add(ri);
        }

        // The rank rows go straight to the UI callback with the page number from the reply.
        OnFindPage(rankReply.nPage, BIListType.Rank, riList);
    }

    /// <summary> 刷新奖励列表 </summary>
    /// <param name="rewardReply"> 奖励回复 </param>
    public void RefAwardList(GhostRewardReply rewardReply)
    {
        // Applies the server's received flags to the shared award objects by id; UpdateAwardState
        // ignores unknown ids.
        int len = rewardReply.nIndex.Length;
        for (int i = 0; i < len; i++)
        {
            UpdateAwardState(rewardReply.nIndex[i], rewardReply.bHasReceive[i]);
        }

        // Building the page also recounts AwardCount from the unclaimed awards, which the page
        // check below relies on.
        awardList = GetAwaradPageList(rewardReply.nPage);
        int page = rewardReply.nPage;
        // Steps back one page when the requested page now lies past the end. With 5 per page, 11
        // unclaimed awards become 10 after a claim: (10-1)/5+1 = 2, so a request for page 3
        // becomes page 2.
        if (page > (AwardCount - 1) / (GameCommonData.ITEMCOUNT_PERPAGE) + 1)
            page--;
        OnFindPage(page, BIListType.Award, awardList);
    }


    /// <summary>
    /// Clears every received flag on both the last page and the full table. It then reports page 1
    /// using the previous page's objects without rebuilding the page.
    /// </summary>
    public void RefreshAwardList()
    {
        foreach (BIBossAwardInfo info in awardList)
        {
            info.m_HasReceive = false;
        }
        foreach (BIBossAwardInfo info in mDicAwardList.Values)
        {
            info.m_HasReceive = false;
        }

        if (onFindPage != null)
            onFindPage(1, BIListType.Award, awardList);
    }

    /// <summary> 刷新好友击杀列表 </summary>
    /// <param name="faReply"> 好友击杀AttackReply </param>
    public List<BIFriendAttackInfo> RefFriendAttackList(GhostFriendAttackReply faReply)
    {
        // Returns the list to the caller instead of storing it or raising onFindPage. The length
        // of nRoleId sets the row count.
        List<BIFriendAttackInfo> tempList = new List<BIFriendAttackInfo>();
        long[] roleListID = faReply.nRoleId;
        int len = roleListID.Length;
        for (int i = 0; i < len; i++)
        {
            BIFriendAttackInfo bfAtkInfo = new BIFriendAttackInfo();
            if (faReply.nRoleId != null)
                bfAtkInfo.m_RoleId = faReply.nRoleId[i];
            if (faReply.sName != null)
                bfAtkInfo.m_Name = faReply.sName[i];
            if (faReply.nLevel != null)
                bfAtkInfo.m_Level = faReply.nLevel[i];
            if (faReply.nLeadCard != null)
                bfAtkInfo.m_LeadCard = faReply.nLeadCard[i];
            if (faReply.nHp != null)
                bfAtkInfo.m_Hp = faReply.nHp[i];
            if (faReply.nAttackCount != null)
                bfAtkInfo.m_AttackCount = faReply.nAttackCount[i];
            tempList.Add(bfAtkInfo);
        }

        return tempList;
    }

    /// <summary> 刷新好友信息 </summary>
    /// <param name="fReply"> 好友信息FiendInfoReply </param>
    public BIFriendInfo RefFriendInfo(FiendInfoReply fReply)
    {
        // Scalar fields are copied directly. One card is built for each entry of nCardID, and the
        // other per-card arrays are optional.
        BIFriendInfo bfInfo = new BIFriendInfo();
        bfInfo.m_RoleId = fReply.nRoleId;
        bfInfo.m_Name = fReply.sName;
        bfInfo.m_FightPower = fReply.nFightPower;
        int len = fReply.nCardID.Length;
        for (int i = 0; i < len; i++)
        {
            BICardInfo biCard = new BICardInfo();
            if (fReply.nAttack != null)
                biCard.m_Attack = fReply.nAttack[i];
            if (fReply.nCardID != null)
                biCard.m_CardID = fReply.nCardID[i];
            if (fReply.nHp != null)
                biCard.m_Hp = fReply.nHp[i];
            if (fReply.nLevel != null)
                biCard.m_Level = fReply.nLevel[i];
            if (fReply.nSpeed != null)
                biCard.m_Speed = fReply.nSpeed[i];
            bfInfo.m_CardList.Add(biCard);
        }

        return bfInfo;
    }

    /// <summary> 删除Boss信息 </summary>
    /// <param name="bossID"> bossInfo唯一id </param>
    public void RefDelBossInfo(string bossID)
    {
        // Removes only the first boss with a matching id. The break also stops the loop, whose
        // length was read before the removal, from indexing past the shortened list.
        int len = bossInfoList.Count;
        BIBossInfo tempInfo = null;
        for (int i = 0; i < len; i++)
        {
            tempInfo = bossInfoList[i];
            if (tempInfo.m_BossId == bossID)
            {
                bossInfoList.RemoveAt(i);
                break;
            }
        }

        // After a delete, the count comes from the local list instead of the server total.
        bossCount = bossInfoList.Count;
    }

    /// <summary> 第几页 </summary>
    /// <param name="biType"> 解析类型 </param>
    /// <param name="page"> 页码 </param>
    public void FindPageList(BIListType biType, int page)
    {
        // Boss and Award pages are served locally when their count is zero or below, meaning no
        // server count yet or nothing left, and are requested from the server otherwise. Rank
        // pages are always requested. Shop pages always come from the table loaded from XML.
        if (biType == BIListType.Boss)
        {
            if (BossCount <= 0)
            {
                // A count of 0 or -1 gives CheckISMaxPage a limit of 0, so any positive page
                // becomes 0 and GetBossPageList returns an empty list.
                page = CheckISMaxPage(BossCount, page);
                OnFindPage(page, BIListType.Boss, GetBossPageList(page));
            }
            else
            {
                RequestList(GhostRequest.RequestType.RequestType_BossList, page, string.Empty);
            }
        }
        else if (biType == BIListType.Rank)
        {
            RequestList(GhostRequest.RequestType.RequestType_Rank, page, string.Empty);
        }
        else if (biType == BIListType.Award)
        {
            if (AwardCount <= 0)
            {
                // The list is built before the clamp because GetAwaradPageList refreshes
                // AwardCount, so the clamp uses the fresh count.
                List<BIBossAwardInfo> pageList = GetAwaradPageList(page);
                page = CheckISMaxPage(AwardCount, page);
                OnFindPage(page, BIListType.Award, pageList);
            }
            else
            {
                RequestList(GhostRequest.RequestType.RequestType_Reward, page, string.Empty);
            }
        }
        else if (biType == BIListType.Shop)
        {
            // The clamp keeps GetRange in range. With 12 items, 5 per page and a request for page
            // 9, the limit is ceil(2.4) = 3, and page 3 starts at index 10 and returns 2 items.
            page = CheckISMaxPage(ShopCount, page);
            OnFindPage(page, BIListType.Shop, GetBossChangeShopList(page));
        }
    }

    /// <summary> 根据唯一ID获取BossInfo对象 </summary>
    public BIBossInfo GetBossInfo(string bossID)
    {
        foreach (BIBossInfo tempInfo in bossInfoList)
        {
            if (tempInfo.m_BossId == bossID)
            {
                return tempInfo;
            }
        }

        return null;
    }

    /// <summary> 获取 bossInfoList 的 page页的列表 </summary>
    public List<BIBossInfo> GetBossPageList(int page)
    {
        // Page 0 stands for no data. Any other page returns the whole list as held, without
        // slicing.
        if (page == 0)
        {
            return new List<BIBossInfo>();
        }

        return BossInfoList;
    }

    /// <summary> 获取奖励列表的page页的列表 </summary>
    /// <param name="page"> 页码 </param>
    public List<BIBossAwardInfo> GetAwaradPageList(int page)
    {
        // Only unclaimed awards are paged, in the order the dictionary yields its values.
        List<BIBossAwardInfo> RefreshList = new List<BIBossAwardInfo>();

        foreach (BIBossAwardInfo item in mDicAwardList.Values)
        {
            if (item.m_HasReceive == false)
            {
                RefreshList.Add(item);
            }
        }

      
        // Side effect: AwardCount is reset here. AwardPageNum and the page checks in RefAwardList
        // and FindPageList depend on this value.
        AwardCount = RefreshList.Count;

        if (AwardCount == 0)
        {
            return RefreshList;
        }

        // The same one-step clamp as in RefAwardList, applied before slicing.
        if (page > (AwardCount - 1) / (GameCommonData.ITEMCOUNT_PERPAGE) + 1)
            page--;
        // With 7 unclaimed awards, 5 per page and page 2, startIndex is 5 and maxCount is trimmed
        // from 5 to 2.
        int startIndex = (page - 1) * GameCommonData.ITEMCOUNT_PERPAGE;
        int maxCount = GameCommonData.ITEMCOUNT_PERPAGE;
        if (startIndex + maxCount > AwardCount)
            maxCount = AwardCount - startIndex;
        return RefreshList.GetRange(startIndex, maxCount);
       
    }

    /// <summary> 获取Boss兑换的列表的page页列表 </summary>
    public List<BIBossChangeShopInfo> GetBossChangeShopList(int page)
    {
        // Page 0, which CheckISMaxPage returns for an empty shop, gives an empty list. Any other
        // page slices the shop list, with the last page trimmed to the rows that remain.
        if (page == 0)
        {
            return new List<BIBossChangeShopInfo>();
        }
        int startIndex = (page - 1) * GameCommonData.ITEMCOUNT_PERPAGE;
        int maxCount = GameCommonData.ITEMCOUNT_PERPAGE;
        if (startIndex + maxCount > ShopCount)
            maxCount = ShopCount - startIndex;
        return mBossChangeInfoList.GetRange(startIndex, maxCount);
    }


    /// <summary> 检查赋值过大时候返回最大值 </summary>
    private int CheckISMaxPage(int allCount, int page)
    {
        // Caps the page at the page count and leaves smaller values as they are. With 0 items the
        // cap is 0, so any positive page becomes 0.
        int temp = (int)Mathf.CeilToInt((float)allCount / (float)GameCommonData.ITEMCOUNT_PERPAGE);
        if (page > temp)
            return temp;
        else
            return page;
    }

    #region boss信息
    /// <summary> 读取boss的xml </summary>
    /// <param name="strFileName">hp id</param>
    public void LoadBossInit(string strFileName)
    {
        // Walks the sibling elements under the XML root and builds one BIBossInitInfo from each
        // one's child elements, matched by name. Unknown names are ignored, missing ones leave
        // defaults, and non-numeric text makes Convert.ToInt32 throw.
        XmlNode xmlNode = this.ReadXml(strFileName);
        while (xmlNode != null)
        {
            BIBossInitInfo info = new BIBossInitInfo();
            #region 读取Node节点内容
            XmlNode nodeChild = xmlNode.FirstChild;
            while (nodeChild != null)
            {
                switch (nodeChild.Name)
                {
                    case "id":
                        info.m_Id = Convert.ToInt32(nodeChild.InnerText);
                        break;

                    case "type":
                        info.m_Type = Convert.ToInt32(nodeChild.InnerText);
                        break;

                    case "level":
                        info.m_Level = Convert.ToInt32(nodeChild.InnerText);
                        break;
                    case "needVim":
                        info.m_NeedVim = Convert.ToInt32(nodeChild.InnerText);
                        break;

                    case "normalPoint":
                        info.m_NormalPoint = Convert.ToInt32(nodeChild.InnerText);
                        break;

                    case "duoblePoint":
                        info.m_DuoblePoint = Convert.ToInt32(nodeChild.InnerText);
                        break;

                    case "normaSoul":
                        info.m_NormaSoul = Convert.ToInt32(nodeChild.InnerText);
                        break;

                    case "duobleSoul":
                        info.m_DuobleSoul = Convert.ToInt32(nodeChild.InnerText);
                        break;

                    case "maxHp":
                        info.m_MaxHp = Convert.ToInt32(nodeChild.InnerText);
                        break;
                }
                nodeChild = nodeChild.NextSibling;
            }
            #endregion

            // Goes through AddBIBossInitInfo, so a later element whose id is already used is
            // dropped.
            AddBIBossInitInfo(info);
            xmlNode = xmlNode.NextSibling;
        }
    }

    /// <summary> 根据bossID查找boss信息 </summary>
    public BIBossInitInfo GetBossInitInfo(int bossID)
    {
        if (mDicBossInitList.ContainsKey(bossID))
            return mDicBossInitList[bossID];
        return null;
    }

    /// <summary> 添加boss信息 </summary>
    /// <param name="info">boss的信息结构体</param>
    public void AddBIBossInitInfo(BIBossInitInfo info)
    {
        // Keeps the first info for each id and ignores later ones, so loading the same file twice
        // changes nothing.
        if (mDicBossInitList.ContainsKey(info.m_Id))
        {
            return;
        }
        mDicBossInitList.Add(info.m_Id, info);
    }
    #endregion

    /// <summary>
    /// Uses the same sibling walk as LoadBossInit. awardID1 and PS are stored as text, while the
    /// other fields are parsed as integers.
    /// </summary>
    public void LoadAwardInfo(string strFileName)
    {
        XmlNode xmlNode = this.ReadXml(strFileName);
        while (xmlNode != null)
        {
            BIBossAwardInfo info = new BIBossAwardInfo();
            #region 读取Node节点内容
            XmlNode nodeChild = xmlNode.FirstChild;
            while (nodeChild != null)
            {
                switch (nodeChild.Name)
                {
                    case "id":
                        info.m_Id = Convert.ToInt32(nodeChild.InnerText);
                        break;

                    case "needPoint":
                        info.m_NeedPoint = Convert.ToInt32(nodeChild.InnerText);
                        break;

                    case "addPoint":
                        info.m_AddPoint = Convert.ToInt32(nodeChild.InnerText);
                        break;

                    case "awardType1":
                        info.m_AwardType1 = Convert.ToInt32(nodeChild.InnerText);
                        break;

                    case "awardID1":
                        info.m_strAwardIDInfo = nodeChild.InnerText;
                        break;

                    case "awardNum1":
                        info.m_AwardNum1 = Convert.ToInt32(nodeChild.InnerText);
                        break;

                    case "headImg":
                        info.m_AwardImg = Convert.ToInt32(nodeChild.InnerText);
                        break;

                    case "PS":
                        info.m_AwardDesc = Convert.ToString(nodeChild.InnerText);
                        break;
                }
                nodeChild = nodeChild.NextSibling;
            }
            #endregion

            // Duplicate ids keep their first entry. The table is never cleared, so a second load
            // adds only new ids.
            AddAwardInfo(info);
            xmlNode = xmlNode.NextSibling;
        }
    }

    public BIBossAwardInfo GetAwardInfo(int awardID)
    {
        if (mDicAwardList.ContainsKey(awardID))
        {
            return mDicAwardList[awardID];
        }
        return null;

    }

    public void UpdateAwardState(int awardID,bool state)
    {
        BIBossAwardInfo info = GetAwardInfo(awardID);
        if (info != null)
        {
            info.m_HasReceive = state;
        }
    }

    public void ShowAward(ReceiveRewardReply recReply)
    {
        // A result of 0 is the success path; any other value shows a generic error dialog.
        if (recReply.nResult == 0)
        {
            List<DialogAwardInfo> dialogList = new List<DialogAwardInfo>();
            DialogAwardInfo dialog = null;
            // An empty id list is only logged; no dialog is shown, not even the error one.
            if (recReply.nIDList.Length == 0)
            {
                UIDebug.LogError("讨伐奖励长度为0！");
                return;
            }
            // nTypeList and nValueList are read at the same index, so each must be at least as
            // long as nIDList. Every entry gets the same cardWeiyiID from the reply.
            for (int i = 0; i < recReply.nIDList.Length; i++)
            {
                dialog = new DialogAwardInfo();
                dialog.mID = recReply.nIDList[i];
                dialog.mType = (AwardType)recReply.nTypeList[i];
                dialog.mCount = recReply.nValueList[i];
                dialog.m_bIsWeiyiID = recReply.cardWeiyiID;
                dialogList.Add(dialog);
            }
            
            UIPopupErrorManager.GetInst().ShowClientError(UIHelper.GetString(ErrCodeEnum.GetAwardSuccess, null), 
                DialogType.Award, null,null,dialogList,recReply.cardWeiyiID);
        }
        else
        {
            UIPopupErrorManager.GetInst().ShowClientError(ErrCodeEnum.DBErrorAwardUp, DialogType.Error, null, ErrCodeEnum.NULL, null);
        }
        
    }

    /// <summary> 添加奖励信息 </summary>
    /// <param name="info">奖励信息结构体</param>
    public void AddAwardInfo(BIBossAwardInfo info)
    {
        if (mDicAwardList.ContainsKey(info.m_Id))
        {
            return;
        }
        mDicAwardList.Add(info.m_Id, info);
    }

    /// <summary> 删除奖励信息 </summary>
    /// <param name="id">奖励ID</param>
    public void DelAwardInfo(int id)
    {
        // Only marks the award as received and leaves it in the table, so GetAwaradPageList
        // filters it out while GetAwardInfo still finds it.
        if (mDicAwardList.ContainsKey(id))
        {
            mDicAwardList[id].m_HasReceive = true;
        }
    }


    /// <summary> 获取下次奖励信息 </summary>
    /// <returns>返回奖励信息</returns>
    public BIBossAwardInfo GetNextAward()
    {
        // Goes in dictionary order and checks the award whose id is one higher. Example with award
        // 1 needing 100 and award 2 needing 200: with BossPoint 150, 200 > 150 and 100 <= 150, so
        // award 2 is returned. With BossPoint 50, the first test fails, but 100 >= 50, so award 1
        // is returned.
        foreach (BIBossAwardInfo item in mDicAwardList.Values)
        {
            BIBossAwardInfo item2 = GetAwardInfo(item.m_Id + 1);
            if (item2 != null && item2.m_NeedPoint > this.BossPoint && item.m_NeedPoint <= this.BossPoint)
            {
                return item2;
            }

            if (item != null && item.m_NeedPoint >= this.BossPoint)
            {
                return item;
            }
        }

        return null;
    }

    //加载boss兑换商店信息
    public void LoadBossChangeShopInfo(string strFileName)
    {
        // Cleared first, so a reload replaces the shop instead of appending to it. Rows keep XML
        // order, which is the order pages are cut in.
        mBossChangeInfoList.Clear();
        XmlNode xmlNode = this.ReadXml(strFileName);
        while (xmlNode != null)
        {
            BIBossChangeShopInfo info = new BIBossChangeShopInfo();
            #region 读取Node节点内容
            XmlNode nodeChild = xmlNode.FirstChild;
            while (nodeChild != null)
            {
                switch (nodeChild.Name)
                {

                    case "id":
                        info.mTermID = Convert.ToInt32(nodeChild.InnerText);
                        break;

                    case "CardID":
                        info.mChangeID = Convert.ToInt32(nodeChild.InnerText);
                        break;

                    case "Pay":
                        info.mNeedBossPai = Convert.ToInt32(nodeChild.InnerText);
                        break;
                }
                nodeChild = nodeChild.NextSibling;
            }
            #endregion
            mBossChangeInfoList.Add(info);
            xmlNode = xmlNode.NextSibling;
        }
    }

    private XmlNode ReadXml(string strFileName)
    {
        // Loads a text asset from Resources by path and returns the first child of the root
        // element. A root with no children gives null, and the callers' loops then do nothing.
        TextAsset textAsset = (TextAsset)Resources.Load(strFileName, typeof(TextAsset));
        XmlDocument xmlDoc = new XmlDocument();
        xmlDoc.Load(new StringReader(textAsset.text));
        XmlNode xmlNodeRoot = xmlDoc.DocumentElement;
        XmlNode XmlNodeChild = xmlNodeRoot.FirstChild;
        return XmlNodeChild;
    }

    public bool IsInBossRank()
    {
        // True only for a rank from 1 up to GuiJiangRankNum with at least GuiJiangMinPointInRank
        // points, so the initial rank of 0 fails the check.
        return GetInstance().Rank > 0 && GetInstance().Rank <= GameCommonData.GuiJiangRankNum && GetInstance().BossPoint >= GameCommonData.GuiJiangMinPointInRank;
    }
}
