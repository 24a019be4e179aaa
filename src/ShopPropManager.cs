/*
 * Loads the prop shop's item table and its per-purchase price table from XML into two
 * dictionaries, writes the item table back to XML, and forwards buy requests and replies between
 * the UI and the server. LoadVipShopInfo fills the item dictionary keyed by GoodsNumber, and
 * LoadVipShopPriceInfo fills the price table keyed by item ID. The UI reads both through the
 * single shared instance. SaveRewardTable first applies price pairs from a hot-update request to
 * the loaded items and then writes every item out. RequestBuy sends a purchase, and Receive stores
 * the reply in currInfo before broadcasting UIMsg_ShopProp, so listeners must read currInfo only
 * after that event.
 */
using System.Xml;
using System;
using System.IO;
using System.Collections.Generic;
using CardGame.Enums;
using UnityEngine;
using CardGame;

public class ShopPropManager
{
    private ShopPropManager()
    { }

    #region property
    /// <summary>
    /// Created lazily on the first GetInst call and shared by every caller after that; the
    /// constructor is private, so there is no other way to obtain an instance.
    /// </summary>
    private static ShopPropManager instance = null;
    public static ShopPropManager GetInst()
    {
        if (instance == null)
        {
            instance = new ShopPropManager();
        }

        return instance;
    }

    /// <summary>
    /// Holds the most recent buy reply. Receive replaces it, and UIShopProp.RefreshResult reads it
    /// when UIMsg_ShopProp fires.
    /// </summary>
    public PropShopBuyRequest currInfo = new PropShopBuyRequest();

    /// <summary>
    /// Keyed by GoodsNumber. LoadVipShopInfo fills it, and UIShopProp indexes it with keys
    /// 1..Count, so those keys are expected to be consecutive from 1.
    /// </summary>
    private Dictionary<int, ShopPropInfo> allShopPropInfo = new Dictionary<int, ShopPropInfo>();
    public Dictionary<int, ShopPropInfo> AllShopPropInfo
    {
        get
        {
            return allShopPropInfo;
        }
    }
    private static Dictionary<string, int> ls;
    private static Dictionary<string, int> lt;
    #endregion

    #region function
    /// <summary>
    /// 请求购买一道具
    /// </summary>
    /// <param name="rID">道具ID</param>
    /// <param name="count">购买数量</param>
    public void RequestBuy(int rID, int count)
    {
        UIDebug.Log("请求道具商店购买=" + rID + "，数量=" + count, UIDebugLogType.Debug);

        Dictionary<byte, object> dict = new Dictionary<byte, object>();
        // Packs the login fields from SanGuoLogin together with the item ID and quantity. The
        // request is turned into the byte-keyed dictionary that SanGuoClient sends under the
        // ShopPropBuy operation code.
        PropShopBuyRequest request = new PropShopBuyRequest(SanGuoLogin.UserName, rID, count, SanGuoLogin.SSECRET_KEY);
        request.ToDictionary(ref dict);
        SanGuoClient.GetActiveInst().Request((short)OperationCode.ShopPropBuy, dict);
    }
    /// <summary>
    /// 接收购买返回
    /// </summary>
    /// <param name="info"></param>
    public void Receive(PropShopBuyRequest info)
    {
        UIDebug.Log("接收道具商店购买", UIDebugLogType.Debug);

        // The reply is stored before the broadcast so that every handler of UIMsg_ShopProp sees
        // the new reply rather than the previous one.
        currInfo = info;
        MsgEventCenter.GetIns().BroadCastEvent(MsgEvent.UIMsg_ShopProp, null);
    }
    #endregion

    #region 价格表

    /// <summary>
    /// Keyed by the item ID read from each record's ID element. UIItemShopProp checks this table
    /// before falling back to the linear Price/PriceUp formula.
    /// </summary>
    private Dictionary<int, CShopPriceInfo> m_dicAllPrice = new Dictionary<int, CShopPriceInfo>();
    public Dictionary<int, CShopPriceInfo> DicAllPrice
    {
        get { return m_dicAllPrice; }
        set { m_dicAllPrice = value; }
    }
    #endregion

    /// <summary>
    /// 用ID获取info
    /// </summary>
    /// <param name="id"></param>
    /// <returns></returns>
    public ShopPropInfo GetInfo(int id)
    {
        // Returns null for an unknown ID instead of throwing, so callers such as RefreshResult
        // must check for null.
        if (AllShopPropInfo.ContainsKey(id))
        {
            return AllShopPropInfo[id];
        }

        return null;
    }

    #region Load
    /// <summary>
    /// Does nothing when the request or its value array is null or empty. Otherwise it stamps the
    /// first vTime entry on the root element and applies price updates to the loaded items.
    /// </summary>
    private void UpdateDataRewardTable(HotUpTableRequest info, XmlTextWriter writer)
    {
        if (null != info && null != info.vValue && info.vValue.Length > 0)
        {
            // An XML attribute can only be written while the start tag is still open. This must
            // therefore run right after WriteStartElement("items") and before any child element is
            // written.
            writer.WriteAttributeString("Time", info.vTime[0].ToString());
            // vValue is read as (GoodsNumber, price) pairs. For example, {3, 120, 7, 80} sets item
            // 3's Price to 120 and item 7's Price to 80.
            for (int i = 0; i < info.vValue.Length; i += 2)
            {
                // Pairs that name an item not in the loaded table are skipped, not added.
                if (allShopPropInfo.ContainsKey(info.vValue[i]))
                {
                    ShopPropInfo p = allShopPropInfo[info.vValue[i]];
                    if (null != p)
                    {
                        p.Price = info.vValue[i + 1];
                    }
                }
            }
        }
    }
    /// <summary>
    /// 保存数据表
    /// </summary>
    /// <param name="strFileName"></param>
    public void SaveRewardTable(string strFileName, HotUpTableRequest infoRequest)
    {
        // CTableManage supplies the full output path for the given file name.
        string strPath = CTableManage.GetTableMng().GetNewDataPath(strFileName);
        // FileMode.Create creates the file, or empties an existing one, before the XML writer
        // opens it.
        FileStream file = new FileStream(strPath, FileMode.Create);
        file.Close();
        XmlDocument doc = new XmlDocument();
        // A null encoding makes XmlTextWriter write UTF-8.
        XmlTextWriter writer = new XmlTextWriter(strPath, null);
        writer.WriteStartElement("items");

        // Prices are updated in memory before the loop below, so the file gets the new prices.
        UpdateDataRewardTable(infoRequest, writer);

        // Items are written in the dictionary's key enumeration order. Each item becomes one
        // "task" element whose children match the names LoadVipShopInfo reads back.
        List<int> values = new List<int>(allShopPropInfo.Keys);
        for (int i = 0; i < values.Count; i++)
        {
            ShopPropInfo p = allShopPropInfo[values[i]];
            writer.WriteStartElement("task");
            writer.WriteElementString("GoodsNumber", p.GoodsNumber.ToString());
            writer.WriteElementString("GoodsName", p.GoodsName.ToString());
            writer.WriteElementString("PSWord", p.PSWord.ToString());
            writer.WriteElementString("GoodsType", p.GoodsType.ToString());
            writer.WriteElementString("GoodsID", p.GoodsID.ToString());
            writer.WriteElementString("SellNum", p.SellNum.ToString());
            writer.WriteElementString("Price", p.Price.ToString());
            writer.WriteElementString("PriceUp", p.PriceUp.ToString());
            writer.WriteElementString("RoundPay", p.RoundPay.ToString());
            // Written in the same '|'-separated form that LoadVipShopInfo splits when reading.
            writer.WriteElementString("VIPBuyTime", p.GetBuyTime());
            writer.WriteEndElement();
        }
        writer.WriteEndElement();
        writer.Close();
    }
    /// <summary>
    /// 读取VIPShop
    /// </summary>
    /// <param name="strFileName"></param>
    public void LoadVipShopInfo(string strFileName)
    {
        // LoadXmlDocument's result is treated as the first record node. Each sibling becomes one
        // ShopPropInfo, and each child element fills the field of the same name.
        XmlNode root = CTableManage.GetTableMng().LoadXmlDocument(strFileName);

        // Element names that match no case are ignored, and fields missing from a record keep
        // their defaults (0 or empty string).
        while (null != root)
        {
            XmlNode child = root.FirstChild;
            ShopPropInfo p = new ShopPropInfo();
            while (null != child)
            {
                switch (child.Name)
                {
                    case "GoodsNumber":
                        // Convert.ToInt32 throws a FormatException on non-numeric text, which
                        // stops the whole load at that record.
                        p.GoodsNumber = Convert.ToInt32(child.InnerText);
                        break;
                    case "GoodsName":
                        p.GoodsName = child.InnerText;
                        break;
                    case "PSWord":
                        p.PSWord = child.InnerText;
                        break;
                    case "GoodsType":
                        p.GoodsType = Convert.ToInt32(child.InnerText);
                        break;
                    case "GoodsID":
                        p.GoodsID = Convert.ToInt32(child.InnerText);
                        break;
                    case "SellNum":
                        p.SellNum = Convert.ToInt32(child.InnerText);
                        break;
                    case "Price":
                        p.Price = Convert.ToInt32(child.InnerText);
                        break;
                    case "PriceUp":
                        p.PriceUp = Convert.ToInt32(child.InnerText);
                        break;
                    case "RoundPay":
                        p.RoundPay = Convert.ToInt32(child.InnerText);
                        break;
                    case "VIPBuyTime":
                        // For example, "0|2|5" becomes [0, 2, 5], one daily limit per VIP level.
                        // An empty element makes int.Parse throw.
                        string[] strArray = child.InnerText.Split('|');
                        for (int jj = 0; jj < strArray.Length; jj++)
                        {
                            p.VIPBuyTime.Add(int.Parse(strArray[jj]));
                        }
                        break;
                }
                child = child.NextSibling;
            }

            // When a GoodsNumber repeats, the first record is kept and later ones are dropped. The
            // same applies to items loaded by earlier calls.
            if (!allShopPropInfo.ContainsKey(p.GoodsNumber))
            {
                allShopPropInfo.Add(p.GoodsNumber, p);
            }
            root = root.NextSibling;
        }
    }
    /// <summary>
    /// 读取VIPShopPrice
    /// </summary>
    /// <param name="strFileName"></param>
    public void LoadVipShopPriceInfo(string strFileName)
    {
        // Reads through UIHelper.ReadXml rather than CTableManage, and walks the records as
        // siblings in the same way as LoadVipShopInfo.
        XmlNode root = UIHelper.ReadXml(strFileName);

        while (null != root)
        {
            XmlNode child = root.FirstChild;
            CShopPriceInfo info = new CShopPriceInfo();
            while (null != child)
            {
                switch (child.Name)
                {
                    case "ID":
                        info.m_iItemID = Convert.ToInt32(child.InnerText);
                        break;
                    default:
                        if (child.Name.StartsWith("Price"))
                        {
                            child.Name.Trim();
                            // The text after "Price" becomes the purchase ordinal. For example,
                            // <Price2>20</Price2> stores price 20 for the second purchase.
                            info.m_dicPrice[Convert.ToInt32(child.Name.Substring(5))] = Convert.ToInt32(child.InnerText);
                        }
                        break;
                }
                child = child.NextSibling;
            }

            // When an item ID repeats, the first price record wins.
            if (!m_dicAllPrice.ContainsKey(info.m_iItemID))
            {
                m_dicAllPrice.Add(info.m_iItemID, info);
            }
            root = root.NextSibling;
        }
    }

    #endregion
}

/// <summary>
/// One item's price tiers, where the n-th purchase of the item costs m_dicPrice[n].
/// </summary>
public class CShopPriceInfo//道具的价格表，有可能一个道具有不同价格，现在存在的是所有道具共用的
{
    public int m_iItemID;
    /// <summary>
    /// Maps purchase ordinal (1-based) to price, as filled from the PriceN elements.
    /// </summary>
    public Dictionary<int, int> m_dicPrice = new Dictionary<int, int>();
    public CShopPriceInfo()
    {
    }
    /// <summary>
    /// Sums the price of each purchase from the next one onward. For example, with tiers {1:10,
    /// 2:20, 3:30}, 2 already bought and AllNum 3, purchases 3, 4 and 5 cost 30+30+30 = 90. An
    /// AllNum of 0 returns 0.
    /// </summary>
    public int GetPrice(int AllNum)
    {
        int result = 0;
        int buyedCount = CharacterManager.GetInst().GetCharacterInfo().GetPropShopRecord(m_iItemID);

        Debug.LogError("@@@@buyedCount == " + buyedCount + "::m_iItemID::" + m_iItemID);
        for (int i = 0; i < AllNum; i++)
        {
            if (m_dicPrice.ContainsKey(buyedCount + 1 + i))
            {
                result += m_dicPrice[buyedCount + 1 + i];
            }
            else
            {
                // Ordinals beyond the table use the entry keyed by the tier count. When the keys
                // run from 1 to N, that is the last tier, so this assumes such a key exists.
                result += m_dicPrice[m_dicPrice.Count];
            }

        }

        return result;
    }

    /// <summary>
    /// 格式化价格，如果不够就变红
    /// </summary>
    /// <param name="AllNum"></param>
    /// <returns></returns>
    public string GetPrice(int AllNum, bool bUIFull)
    {
        // "[ff0000]" is an NGUI color tag that shows the price in red when bUIFull is set and the
        // player's mGold is below the total. Each GetPrice call here reads the purchase record
        // again.
        if (bUIFull && CharacterManager.GetInst().GetCharacterInfo().mGold < GetPrice(AllNum))
        {
            return "[ff0000]" + GetPrice(AllNum).ToString();
        }

        return GetPrice(AllNum).ToString();
    }
}

/// <summary>
/// One row of the prop shop table. Price, PriceUp and SellNum feed the pricing and award display in
/// UIItemShopProp and UIShopProp.
/// </summary>
public class ShopPropInfo
{
    public enum ERoundPay
    {
        TypeNone = 0,
        TypeUPPrice = 1,
    }

    public int GoodsNumber;
    public string GoodsName = string.Empty;
    public string PSWord = string.Empty;
    public int GoodsType;
    public int GoodsID;
    public int SellNum;
    /// <summary>
    /// Base price of the first purchase. UpdateDataRewardTable can overwrite it.
    /// </summary>
    public int Price;
    public int PriceUp;			//价格递增
    public int RoundPay;		//0无，1递增
    /// <summary>
    /// Indexed by the player's VIP level to give how many times the item may be bought.
    /// </summary>
    public List<int> VIPBuyTime = new List<int>();



    /// <summary>
    /// Joins the limits with '|', for example [0, 2, 5] gives "0|2|5" and an empty list gives an
    /// empty string. This is the inverse of the split in LoadVipShopInfo.
    /// </summary>
    public string GetBuyTime()
    {
        string result = string.Empty;
        for (int i = 0; i < VIPBuyTime.Count; i++)
        {
            result += VIPBuyTime[i].ToString();
            if (i != VIPBuyTime.Count - 1)
            {
                result += "|";
            }
        }
        return result;
    }
}
