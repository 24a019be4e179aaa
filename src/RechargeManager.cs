/*
 * Loads the recharge table from an XML text asset into a lookup by id plus a list in file order,
 * and sends a recharge request for an id with op code 143. SetPeer must be called first, since
 * RequestRecharge returns without sending while the peer is null; the single shared instance comes
 * from GetInstance.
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

using CardGame.Enums;

//访问类:RechargeManager

public class RechargeManager
{
    private static RechargeManager instance = new RechargeManager();

    private bool mInit = false;
    /// <summary>
    /// Both collections are filled together by LoadRecharge and hold the same objects; duplicate
    /// ids are skipped in both, so they stay in step.
    /// </summary>
    IDictionary<int, RechargeInfo> mRechargeDict = new Dictionary<int, RechargeInfo>();
    List<RechargeInfo> mRechargeList = new List<RechargeInfo>();
    SanGuoPeer SGPeer;

    public void SetPeer(SanGuoPeer peer)
    {
        SGPeer = peer;
    }

    public static RechargeManager GetInstance()
    {
        return instance;
    }

    /// <summary>
    /// Only sets mInit and returns true on every call; repeated calls change nothing.
    /// </summary>
    public bool Init()
    {
        if (!mInit)
        {
            mInit = true;
        }
        return true;
    }

    public RechargeInfo GetRecharge(int nId)
    {
        if (mRechargeDict.ContainsKey(nId))
        {
            return mRechargeDict[nId];
        }
        return null;
    }

    /// <summary>
    /// Returns the stored list itself, so changes made by a caller show up here too.
    /// </summary>
    public List<RechargeInfo> GetCechargeList()
    {
        return mRechargeList;
    }


    public void RequestRecharge(int nId)
    {
        if (SGPeer == null)
        {
            return;
        }
        RMBRequestInfo recharge = new RMBRequestInfo(SanGuoLogin.UserName, nId, SanGuoLogin.SSECRET_KEY);
        Dictionary<byte, object> dict = new Dictionary<byte, object>();
        recharge.ToDictionary(ref dict);
        // Written after ToDictionary so the user name at key 16 overrides whatever ToDictionary
        // set there.
        dict[(byte)16] = SanGuoLogin.UserName;
        bool ret = SanGuoClient.GetActiveInst().Request(143, dict, true, 0, false, true);
    }

    //充值表
    public void LoadRecharge(string strFileName)
    {
        TextAsset text = Resources.Load(strFileName, typeof(TextAsset)) as TextAsset;
        XmlDocument doc = new XmlDocument();
        doc.XmlResolver = null;

        doc.Load(new StringReader(text.text));

        XmlNode root = doc.DocumentElement;
        // Each root child is one recharge row and its children are fields matched by element name;
        // unknown names are ignored and a non-numeric value in a numeric field makes
        // Convert.ToInt32 throw.
        for (XmlNode item = root.FirstChild; item != null; item = item.NextSibling)
        {
            XmlNode ItemInfo = item.FirstChild;

            RechargeInfo Item = new RechargeInfo();
            while (ItemInfo != null)
            {
                switch (ItemInfo.Name)
                {
                    case "ID":
                        Item.nId = Convert.ToInt32(ItemInfo.InnerText);
                        break;
                    case "Image":
                        Item.nImageId = Convert.ToInt32(ItemInfo.InnerText);
                        break;
                    case "Price":
                        Item.nPrice = Convert.ToInt32(ItemInfo.InnerText);
                        break;
                    case "PriceText":
                        // Text fields keep the raw inner text, unlike the numeric fields.
                        Item.sPriceText = ItemInfo.InnerText;
                        break;
                    case "Gold":
                        Item.nGold = Convert.ToInt32(ItemInfo.InnerText);
                        break;
                    case "Give":
                        Item.nGive = Convert.ToInt32(ItemInfo.InnerText);
                        break;
                    case "GiveText":
                        Item.sGiveText = ItemInfo.InnerText;
                        break;
                }
                ItemInfo = ItemInfo.NextSibling;
            }
            // The first row per ID wins; a row without an ID element gets id 0.
            if (!mRechargeDict.ContainsKey(Item.nId))
            {
                mRechargeDict.Add(Item.nId, Item);
                mRechargeList.Add(Item);
            }
        }
    }
}

/// <summary>
/// One recharge table row as read by LoadRecharge; a field stays at its default, 0 or null, when
/// its element is missing.
/// </summary>
public class RechargeInfo
{
    public int nId;
    public int nImageId;
    public int nPrice;
    public int nGold;
    public string sPriceText;
    public int nGive;
    public string sGiveText;
}
