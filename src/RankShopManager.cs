/*
 * Singleton that loads ranked-shop entries from an XML TextAsset under Resources. ReadXml returns
 * the first child of the document element, and Load walks that node and its siblings. Each node's
 * child elements are read by name into a RankShopItem. Items go into allList in file order and
 * into a hashtable keyed by ID. GetShopItem searches by GiftID, not by ID.
 */
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Xml;
using UnityEngine;

public class RankShopItem
{
    public int ID;            //索引
    public string Name;       //名字
    public int GiftType;
    public int GiftID;        //礼物类型
    public int GiftNum;       //送多少
    public int Need;          //需要多少
    public int PayNum;        //实际船多钱
    public string szDesc;     //描述
}

public class RankShopManager
{

    Hashtable mHtblGoods = new Hashtable();

    public List<RankShopItem> allList = new List<RankShopItem>();

    private static RankShopManager mIns = new RankShopManager();
    public static RankShopManager GetIns() { return mIns; }

    public void Load(string strFileName)
    {
        // Only the list is cleared; mHtblGoods is not, so on a repeated Load an ID already present
        // keeps its earlier item.
        allList.Clear();
        XmlNode root = ReadXml(strFileName);
        while (root != null)
        {
            XmlNode node = root.FirstChild;
            RankShopItem goodsItem = new RankShopItem();
            while (node != null)
            {
                // Unknown element names are ignored and missing ones keep default values.
                // Convert.ToInt32 throws on non-numeric text.
                switch (node.Name)
                {
                    case "ID":
                        goodsItem.ID = System.Convert.ToInt32(node.InnerText);
                        break;
                    case "Name":
                        goodsItem.Name = System.Convert.ToString(node.InnerText);
                        break;
                    case "GiftType":
                        goodsItem.GiftType = System.Convert.ToInt32(node.InnerText);
                        break;
                    case "GiftID":
                        goodsItem.GiftID = System.Convert.ToInt32(node.InnerText);
                        break;
                    case "GiftNum":
                        goodsItem.GiftNum = System.Convert.ToInt32(node.InnerText);
                        break;
                    case "Need":
                        goodsItem.Need = System.Convert.ToInt32(node.InnerText);
                        break;
                    case "PayNum":
                        goodsItem.PayNum = System.Convert.ToInt32(node.InnerText);
                        break;
                    case "PS":
                        goodsItem.szDesc = System.Convert.ToString(node.InnerText);
                        break;
                    default:
                        break;
                }
                node = node.NextSibling;
            }
            allList.Add(goodsItem);
            AddItem(goodsItem.ID, goodsItem);
            root = root.NextSibling;
        }
    } 
    private void AddItem(int nId,RankShopItem item)
    {
        // The first item with a given ID is kept in the table, but allList still receives every
        // duplicate.
        if (mHtblGoods.Contains(nId) == false)
        {
            mHtblGoods.Add(nId, item);
        }
    }
    private XmlNode ReadXml(string strFileName)
    {
        // If no TextAsset exists at this path, pathPrefab is null and reading .text throws.
        TextAsset pathPrefab = (TextAsset)Resources.Load(strFileName, typeof(TextAsset));
        XmlDocument doc = new XmlDocument();
        // With no resolver, external references in the XML are not fetched.
        doc.XmlResolver = null;
        doc.Load(new StringReader(pathPrefab.text));
        XmlNode xml_root = doc.DocumentElement;
        // Null when the document element has no children, in which case Load adds nothing.
        XmlNode xml_list = xml_root.FirstChild;
        return xml_list;
    }
    public RankShopItem GetShopItem(int itemid)
    {
        // Hashtable order is unspecified, so when several items share a GiftID the one returned is
        // not fixed; null when none match.
        foreach (RankShopItem item in mHtblGoods.Values)
        {
            if (item.GiftID == itemid)
            {
                return item;
            }
        }
        return null;
    }
}
