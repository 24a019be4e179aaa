/*
 * Keeps mall state on the client and sends mall requests: a price table per daily task loaded from
 * an XML text asset, UI callbacks and an event for opening panels, the cards from the last draw
 * reply, and a set of purchase requests. SetPeer must be called before any request method, because
 * each one returns without sending while the peer is null, though the send itself goes through
 * SanGuoClient.GetActiveInst(). The draw requests share op code 165 and differ only by a code
 * chosen from the count. The purchase requests share op code 142 and differ by a numeric kind.
 * ReplyGoldAsk rebuilds mAskCardList from bag lookups and then opens the result UI, which the
 * count and index getters serve.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.Xml;
using System.IO;

using System.Net.Sockets;

using LitJson;


using ExitGames.Client.Photon;
using ExitGames.Client;


using UnityEngine;
using Assets.Script.Bag;

using CardGame.Enums;

using SanGuo.Common;
using Assets.Script.Item;


//访问类:MallManager

public class MallManager
{
    public enum EmMallIndex
    {
        ShopPanel = 0,
        RechargePanel = 1,
    }

    /// <summary>
    /// One row of the task price table; LoadBuyPriceInfo fills the fifteen BuyTime fields from
    /// same-named XML elements and then copies them, in order, into m_iBuyTimeList.
    /// </summary>
    public class TaskBuyPriceItem
    {
        public int m_iTaskID;
        public int m_iTaskType;
        public int m_iBuyType;
        public int m_iBuyTime1;
        public int m_iBuyTime2;
        public int m_iBuyTime3;
        public int m_iBuyTime4;
        public int m_iBuyTime5;
        public int m_iBuyTime6;
        public int m_iBuyTime7;
        public int m_iBuyTime8;
        public int m_iBuyTime9;
        public int m_iBuyTime10;
        public int m_iBuyTime11;
        public int m_iBuyTime12;
        public int m_iBuyTime13;
        public int m_iBuyTime14;
        public int m_iBuyTime15;
        /// <summary>
        /// A row built by LoadBuyPriceInfo has 15 entries here, BuyTimeN at index N-1, with 0 for
        /// any element the XML row lacked.
        /// </summary>
        public List<int> m_iBuyTimeList = new List<int>();
    }
    /// <summary>
    /// Created when the type is initialized; GetInst hands out this single instance, so all state
    /// below is shared by every caller.
    /// </summary>
    private static MallManager instance = new MallManager();

    public delegate void Delegate_ShowPanelBack();
    /// <summary>
    /// One callback per panel index; RegisterPanelBack keeps the first one given for an index and
    /// OnShowPanel runs it.
    /// </summary>
    public IDictionary<int, Delegate_ShowPanelBack> mPanelBackList = new Dictionary<int, Delegate_ShowPanelBack>();

    public delegate void Delegate_ShowPanel(int nIndex);
    /// <summary>
    /// Raised by ShowPanel with the requested index; it stays null while nobody subscribes, which
    /// ShowPanel checks before raising.
    /// </summary>
    public event Delegate_ShowPanel Evn_ShowPanel;
    SanGuoPeer SGPeer;

    /// <summary>
    /// Card templates filled lazily by GetCardInfo1 and GetCardInfo2 and not cleared afterwards.
    /// </summary>
    private NewCardInfo mCardInfo1;
    private NewCardInfo mCardInfo2;
    /// <summary>
    /// Tick count taken when the instance is created; nothing in this class changes it, so
    /// GetGhostTime returns that creation time.
    /// </summary>
    private long mGhostTime = System.DateTime.Now.Ticks;
    /// <summary>
    /// Cards from the last ReplyGoldAsk, in reply order, with ids not found in the bag left out.
    /// </summary>
    public List<NewCardInstanceInfo> mAskCardList = new List<NewCardInstanceInfo>();

    private bool bHasBuyCard = false;
    /// <summary>
    /// Like mGhostTime, holds the creation time in ticks; setHasBuyCard changes only the flag, not
    /// this time.
    /// </summary>
    private long mBuyCardStartTime = System.DateTime.Now.Ticks;

    //每日任务购买次数相关
    private Dictionary<int, TaskBuyPriceItem> mDicCardTaskBuyPriceInfo = new Dictionary<int, TaskBuyPriceItem>();

    public static MallManager GetInst()
    {
        return instance;
    }

    public void Init()
    {
    }

    public void SetPeer(SanGuoPeer peer)
    {
        SGPeer = peer;
    }
    //加载售价表
    public void LoadBuyPriceInfo(string strFileName)
    {
        // If no TextAsset exists under this name the cast yields null and reading text.text below
        // throws.
        TextAsset text = Resources.Load(strFileName, typeof(TextAsset)) as TextAsset;
        XmlDocument doc = new XmlDocument();
        // With no resolver, external resources referenced by the XML, such as an external DTD, are
        // not fetched.
        doc.XmlResolver = null;

        doc.Load(new StringReader(text.text));

        XmlNode root = doc.DocumentElement;
        // Each child of the root is one row, and each child of a row is one field, matched by
        // element name.
        for (XmlNode item = root.FirstChild; item != null; item = item.NextSibling)
        {
            XmlNode ItemInfo = item.FirstChild;

            TaskBuyPriceItem Item = new TaskBuyPriceItem();
            while (ItemInfo != null)
            {
                // Unknown element names fall through and are ignored; a non-numeric or empty value
                // makes Convert.ToInt32 throw, which stops the whole load.
                switch (ItemInfo.Name)
                {
                    case "TaskID":
                        Item.m_iTaskID = Convert.ToInt32(ItemInfo.InnerText);
                        break;
                    case "TaskType":
                        Item.m_iTaskType = Convert.ToInt32(ItemInfo.InnerText);
                        break;
                    case "BuyType":
                        Item.m_iBuyType = Convert.ToInt32(ItemInfo.InnerText);
                        break;
                    case "BuyTime1":
                        Item.m_iBuyTime1 = Convert.ToInt32(ItemInfo.InnerText);
                        break;
                    case "BuyTime2":
                        Item.m_iBuyTime2 = Convert.ToInt32(ItemInfo.InnerText);
                        break;
                    case "BuyTime3":
                        Item.m_iBuyTime3 = Convert.ToInt32(ItemInfo.InnerText);
                        break;
                    case "BuyTime4":
                        Item.m_iBuyTime4 = Convert.ToInt32(ItemInfo.InnerText);
                        break;
                    case "BuyTime5":
                        Item.m_iBuyTime5 = Convert.ToInt32(ItemInfo.InnerText);
                        break;
                    case "BuyTime6":
                        Item.m_iBuyTime6 = Convert.ToInt32(ItemInfo.InnerText);
                        break;
                    case "BuyTime7":
                        Item.m_iBuyTime7 = Convert.ToInt32(ItemInfo.InnerText);
                        break;
                    case "BuyTime8":
                        Item.m_iBuyTime8 = Convert.ToInt32(ItemInfo.InnerText);
                        break;
                    case "BuyTime9":
                        Item.m_iBuyTime9 = Convert.ToInt32(ItemInfo.InnerText);
                        break;
                    case "BuyTime10":
                        Item.m_iBuyTime10 = Convert.ToInt32(ItemInfo.InnerText);
                        break;
                    case "BuyTime11":
                        Item.m_iBuyTime11 = Convert.ToInt32(ItemInfo.InnerText);
                        break;
                    case "BuyTime12":
                        Item.m_iBuyTime12 = Convert.ToInt32(ItemInfo.InnerText);
                        break;
                    case "BuyTime13":
                        Item.m_iBuyTime13 = Convert.ToInt32(ItemInfo.InnerText);
                        break;
                    case "BuyTime14":
                        Item.m_iBuyTime14 = Convert.ToInt32(ItemInfo.InnerText);
                        break;
                    case "BuyTime15":
                        Item.m_iBuyTime15 = Convert.ToInt32(ItemInfo.InnerText);
                        break;
                }
                ItemInfo = ItemInfo.NextSibling;
            }
            // Copied after the row is parsed, so the list holds the final values whatever order
            // the elements came in; e.g. a row with BuyTime1 10 and BuyTime2 20 gives [10, 20, 0,
            // ..., 0] with 15 entries.
            Item.m_iBuyTimeList.Add(Item.m_iBuyTime1);
            Item.m_iBuyTimeList.Add(Item.m_iBuyTime2);
            Item.m_iBuyTimeList.Add(Item.m_iBuyTime3);
            Item.m_iBuyTimeList.Add(Item.m_iBuyTime4);
            Item.m_iBuyTimeList.Add(Item.m_iBuyTime5);
            Item.m_iBuyTimeList.Add(Item.m_iBuyTime6);
            Item.m_iBuyTimeList.Add(Item.m_iBuyTime7);
            Item.m_iBuyTimeList.Add(Item.m_iBuyTime8);
            Item.m_iBuyTimeList.Add(Item.m_iBuyTime9);
            Item.m_iBuyTimeList.Add(Item.m_iBuyTime10);
            Item.m_iBuyTimeList.Add(Item.m_iBuyTime11);
            Item.m_iBuyTimeList.Add(Item.m_iBuyTime12);
            Item.m_iBuyTimeList.Add(Item.m_iBuyTime13);
            Item.m_iBuyTimeList.Add(Item.m_iBuyTime14);
            Item.m_iBuyTimeList.Add(Item.m_iBuyTime15);
            // The first row for a TaskID wins and later duplicates are dropped; a row with no
            // TaskID element is keyed 0. Calling the loader again only adds ids not already
            // stored.
            if (!mDicCardTaskBuyPriceInfo.ContainsKey(Item.m_iTaskID))
            {
                mDicCardTaskBuyPriceInfo.Add(Item.m_iTaskID, Item);
            }
        }

    }
    //根据id找到TaskBuyPriceItem
    public TaskBuyPriceItem GetTaskBuyPriceItem(int taskID)
    {
        // Returns null for an unknown id, so callers must check before reading fields.
        if (mDicCardTaskBuyPriceInfo.ContainsKey(taskID))
        {
            return mDicCardTaskBuyPriceInfo[taskID];
        }
        return null;
    }

    public void RegisterPanelBack(int nIndex, Delegate_ShowPanelBack showPanelBack)
    {
        // A later registration for an index already present is ignored, so a callback cannot be
        // replaced through this method.
        if (!mPanelBackList.ContainsKey(nIndex))
        {
            mPanelBackList.Add(nIndex, showPanelBack);
        }
    }

    public void OnShowPanel(int nIndex)
    {
        // Does nothing for an unregistered index or for one registered with a null callback.
        if (mPanelBackList.ContainsKey(nIndex) && mPanelBackList[nIndex] != null)
        {
            mPanelBackList[nIndex]();
        }
    }

    public void ShowPanel(int nIndex)
    {
        if (Evn_ShowPanel != null)
        {
            Evn_ShowPanel(nIndex);
        }
    }

    // 打金卡询问
    public void RequestGoldAsk(int nCount)
    {
        // Without a peer from SetPeer the request is not sent and no error is raised; the peer is
        // only checked here.
        if (SGPeer == null)
        {
            return;
        }
        Dictionary<byte, object> dict = new Dictionary<byte, object>();
        // A count of exactly 1 picks the first code; any other count, including 0 or a negative
        // one, picks the second. The user name and key come from static SanGuoLogin state.
        GamblingRoleRequest gambleRequestInfo = new GamblingRoleRequest(nCount == 1 ? 10001 : 10002, SanGuoLogin.UserName, SanGuoLogin.SSECRET_KEY);
        gambleRequestInfo.ToDictionary(ref dict);
        // Op code 165 is shared with RequestFriendAsk and RequestSoulAsk; only the code given to
        // GamblingRoleRequest tells the three apart.
        SanGuoClient.GetActiveInst().Request(165, dict, true, 0, false, true);
    }
    // 玩家打金卡应答: the drawn cards, already in the bag, shown one by one
    public void ReplyGoldAsk(GamblingRoleRequest info)
    {
        // Cleared first so cards from an earlier draw never mix with this reply.
        mAskCardList.Clear();
        foreach (long rid in info.vCardRid)
        {
            NewCardInstanceInfo card = NewBagManager.getInstance().getCard(rid);
            // Ids missing from the bag are skipped, so the list can be shorter than vCardRid; e.g.
            // 10 ids with one unknown leave 9 cards.
            if (card != null)
            {
                mAskCardList.Add(card);
            }
        }
        // Opened only after the list is complete, so GetAskCardCount and GetAskCard already return
        // this draw.
        UIManager.GetIns().ShowUI(GameUIType.AskCardResult);
    }


    // 打请金卡询问
    public void RequestFriendAsk(int nCount)
    {
        if (SGPeer == null)
        {
            return;
        }
        Dictionary<byte, object> dict = new Dictionary<byte, object>();
        // Same count rule as RequestGoldAsk, each request kind with its own pair of codes.
        GamblingRoleRequest gambleRequestInfo = new GamblingRoleRequest(nCount == 1 ? 20001 : 20002, SanGuoLogin.UserName, SanGuoLogin.SSECRET_KEY);
        gambleRequestInfo.ToDictionary(ref dict);
        SanGuoClient.GetActiveInst().Request(165, dict, true, 0, false, true);
    }

    // 打灵魂卡询问
    public void RequestSoulAsk(int nCount)
    {
        if (SGPeer == null)
        {
            return;
        }
        Dictionary<byte, object> dict = new Dictionary<byte, object>();
        GamblingRoleRequest gambleRequestInfo = new GamblingRoleRequest(nCount == 1 ? 30001 : 30002, SanGuoLogin.UserName, SanGuoLogin.SSECRET_KEY);
        gambleRequestInfo.ToDictionary(ref dict);
        SanGuoClient.GetActiveInst().Request(165, dict, true, 0, false, true);
    }

    // 玩家打请金卡应答
    public void ReplyFriendAsk()
    {

    }

    // 摸骨询问
    public void RequestGhostAsk()
    {
        if (SGPeer == null)
        {
            return;
        }
    }
    // 玩家摸骨应答
    public void ReplyGhostAsk()
    {
    }

    // 摸骨信息
    public void RequestGhostInfo()
    {
    }
    // 摸骨信息返回
    public void ReplyGhostInfo()
    {
    }

    public NewCardInfo GetCardInfo1()
    {
        {
            // Filled once from the first entry of the bag's sorted card list and then cached, so
            // later changes to that list do not change the result; an empty list makes the index
            // fail.
            if (mCardInfo1 == null)
            {
                mCardInfo1 = NewBagManager.getInstance().SortedCardList[0].tempelateInfo;
            }
        }
        return mCardInfo1;
    }

    public NewCardInfo GetCardInfo2()
    {
        if (mCardInfo2 == null)
        {
            // Same caching as GetCardInfo1 but from the second entry, so the sorted list needs at
            // least two cards on the first call.
            mCardInfo2 = NewBagManager.getInstance().SortedCardList[1].tempelateInfo;
        }
        return mCardInfo2;
    }

    public long GetGhostTime()
    {
        return mGhostTime;
    }

    public int GetAskCardCount()
    {
        return mAskCardList.Count;
    }

    public NewCardInstanceInfo GetAskCard(int index)
    {
        // Out-of-range indexes give null instead of throwing; with 3 cards, index 3 or -1 returns
        // null.
        if (index < 0 || index >= GetAskCardCount())
        {
            return null;
        }

        return mAskCardList[index];
    }

    public bool isHasBuyCard()
    {
        return bHasBuyCard;
    }

    public void setHasBuyCard(bool bHasBuyCard)
    {
        this.bHasBuyCard = bHasBuyCard;
    }

    public long getBuyCardTime()
    {
        return mBuyCardStartTime;
    }
    public void RequestBuyPower()
    {
        if (SGPeer == null)
        {
            return;
        }
        // The second argument selects the purchase kind, 1 here while the sibling methods use 2 to
        // 6; the third argument is 0 in all of them except RequestBuyTaskNum.
        GoldShopRequestInfo mGold = new GoldShopRequestInfo(SanGuoLogin.UserName, 1, 0, SanGuoLogin.SSECRET_KEY);
        Dictionary<byte, object> dict = new Dictionary<byte, object>();
        mGold.ToDictionary(ref dict);
        // Set after ToDictionary so the user name at key 16 replaces whatever ToDictionary put
        // there.
        dict[(byte)16] = SanGuoLogin.UserName;
        // Op code 142 is shared by every purchase request in this class.
        bool ret = SanGuoClient.GetActiveInst().Request(142, dict, true, 0, false, false);
    }

    public void RequestBuyEnergy()
    {
        if (SGPeer == null)
        {
            return;
        }
        GoldShopRequestInfo mGold = new GoldShopRequestInfo(SanGuoLogin.UserName, 2, 0, SanGuoLogin.SSECRET_KEY);
        Dictionary<byte, object> dict = new Dictionary<byte, object>();
        mGold.ToDictionary(ref dict);
        dict[(byte)16] = SanGuoLogin.UserName;
        bool ret = SanGuoClient.GetActiveInst().Request(142, dict, true, 0, false, false);
    }
    public void RequestBuyBagLimit()
    {
        if (SGPeer == null)
        {
            return;
        }
        GoldShopRequestInfo mGold = new GoldShopRequestInfo(SanGuoLogin.UserName, 3, 0, SanGuoLogin.SSECRET_KEY);
        Dictionary<byte, object> dict = new Dictionary<byte, object>();
        mGold.ToDictionary(ref dict);
        dict[(byte)16] = SanGuoLogin.UserName;
        bool ret = SanGuoClient.GetActiveInst().Request(142, dict, true, 0, false, false);
    }
    public void RequestBuyFriendLimit()
    {
        if (SGPeer == null)
        {
            return;
        }
        GoldShopRequestInfo mGold = new GoldShopRequestInfo(SanGuoLogin.UserName, 4, 0, SanGuoLogin.SSECRET_KEY);
        Dictionary<byte, object> dict = new Dictionary<byte, object>();
        mGold.ToDictionary(ref dict);
        dict[(byte)16] = SanGuoLogin.UserName;
        bool ret = SanGuoClient.GetActiveInst().Request(142, dict, true, 0, false, false);
    }
    public void RequestBuyMonthCard()
    {
        if (SGPeer == null)
        {
            return;
        }
        GoldShopRequestInfo mGold = new GoldShopRequestInfo(SanGuoLogin.UserName, 5, 0, SanGuoLogin.SSECRET_KEY);
        Dictionary<byte, object> dict = new Dictionary<byte, object>();
        mGold.ToDictionary(ref dict);
        dict[(byte)16] = SanGuoLogin.UserName;
        bool ret = SanGuoClient.GetActiveInst().Request(142, dict, true, 0, false, false);

    }
    public void RequestBuyTaskNum(int taskId)
    {
        if (SGPeer == null)
        {
            return;
        }
        // Kind 6 is the only purchase that fills the third argument, here with the task id.
        GoldShopRequestInfo mGold = new GoldShopRequestInfo(SanGuoLogin.UserName, 6, taskId, SanGuoLogin.SSECRET_KEY);
        Dictionary<byte, object> dict = new Dictionary<byte, object>();
        mGold.ToDictionary(ref dict);
        dict[(byte)16] = SanGuoLogin.UserName;
        bool ret = SanGuoClient.GetActiveInst().Request(142, dict, true, 0, false, false);

    }


}
