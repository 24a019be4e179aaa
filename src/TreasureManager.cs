/*
 * Lazily created singleton holding treasure opening-light data: it sends treasure action requests
 * and loads two XML tables from Resources into dictionaries. LoadOpenLightCostInfo fills two views
 * of the cost rows, one keyed by slot ID and one keyed by locked-slot count. LoadOpenLightInfo
 * fills the random attribute table keyed by attribute ID. The last requested action stays in
 * mTreasureOperationType so UI code can tell which operation a reply belongs to. The load methods
 * must run before the dictionaries are read.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Xml;
using System.IO;
using CardGame.Enums;

public class TreasureManager
{
    public E_TreasureOperationType mTreasureOperationType = E_TreasureOperationType.NONO;

    private int m_iTreasurePieceID;
    private TreasureManager() { }

    private static TreasureManager instance = null;

    /// <summary>
    /// Creation is lazy on the first call and not synchronised.
    /// </summary>
    public static TreasureManager GetInst()
    {
        if (null == instance)
        {
            instance = new TreasureManager();
        }
        return instance;
    }

    public int ITreasurePieceID
    {
        get { return m_iTreasurePieceID; }
        set { m_iTreasurePieceID = value; }
    }

    /// <summary>
    /// actionFlag is cast and stored in mTreasureOperationType before sending, so reply handlers
    /// can tell which operation finished. The request is flattened into a byte-keyed dictionary and
    /// sent with operation code 183; treAttNum is passed through unchanged.
    /// </summary>
    public void RquestTreasure(long treasureID, int actionFlag, int treAttNum)
    {
        mTreasureOperationType = (E_TreasureOperationType)actionFlag;
        Dictionary<byte, object> dict = new Dictionary<byte, object>();
        TreasureAppInfoRequest mAppInfo = new TreasureAppInfoRequest(treasureID, 100, SanGuoLogin.UserName, actionFlag, treAttNum, SanGuoLogin.SSECRET_KEY);
        mAppInfo.ToDictionary(ref dict);
        SanGuoClient.GetActiveInst().Request(183, dict, true, 0, false, true);
    }

    private Dictionary<int, RandomSkillAndValueInfo> allRandomSkillAndValueInfo = new Dictionary<int, RandomSkillAndValueInfo>();
    /// <summary>
    /// These properties return the live dictionaries, so every caller shares and can modify the
    /// loaded tables.
    /// </summary>
    public Dictionary<int, RandomSkillAndValueInfo> DictRandomSkillAndValue
    {
        get { return allRandomSkillAndValueInfo; }
    }

    private Dictionary<int, OpenLigthCostInfo> allOpenLigthCostInfo = new Dictionary<int, OpenLigthCostInfo>();
    public Dictionary<int, OpenLigthCostInfo> DictOpenLigthCostInfo
    {
        get { return allOpenLigthCostInfo; }
    }

    private Dictionary<int, OpenLigthCostInfo> allOpenLigthCostInfo_2 = new Dictionary<int, OpenLigthCostInfo>();
    public Dictionary<int, OpenLigthCostInfo> DictOpenLigthCostInfo_2
    {
        get { return allOpenLigthCostInfo_2; }
    }


    /// <summary>
    /// Expects a root element whose child rows each hold field elements, with every listed field
    /// parsed as Int32. Unknown field names are ignored, and fields a row lacks stay 0.
    /// </summary>
    public void LoadOpenLightCostInfo(string strFileName)
    {
        TextAsset file = (TextAsset)Resources.Load(strFileName, typeof(TextAsset));
        XmlDocument doc = new XmlDocument();
        doc.Load(new StringReader(file.text));
        XmlNode rootNode = doc.DocumentElement;
        XmlNode item = rootNode.FirstChild;
        // Both tables are cleared first, so a reload replaces the data instead of merging into it.
        DictOpenLigthCostInfo.Clear();
        DictOpenLigthCostInfo_2.Clear();
        OpenLigthCostInfo info = null;
        while (item != null)
        {
            XmlNode attrNode = item.FirstChild;

            info = new OpenLigthCostInfo();

            while (attrNode != null)
            {
                switch (attrNode.Name)
                {
                    case "SpaceID":
                        info.m_iID = Convert.ToInt32(attrNode.InnerText);
                        break;

                    case "SpaceNeedMoney":
                        info.m_iSpaceNeedMoney = Convert.ToInt32(attrNode.InnerText);
                        break;

                    case "NeedGold":
                        info.m_iNeedGold = Convert.ToInt32(attrNode.InnerText);
                        break;

                    case "LockedNum":
                        info.m_iLockedNum = Convert.ToInt32(attrNode.InnerText);
                        break;

                    case "NeedItem":
                        info.m_iNeedItem = Convert.ToInt32(attrNode.InnerText);
                        break;

                    case "NeedMoney":
                        info.m_iNeedMoney = Convert.ToInt32(attrNode.InnerText);
                        break;
                }
                attrNode = attrNode.NextSibling;
            }
            // On duplicate keys the first row wins in each table independently. For rows (SpaceID
            // 1, LockedNum 0) and (SpaceID 2, LockedNum 0), both rows go into the slot table but
            // only the first is stored under key 0 in the locked-count table.
            if (!DictOpenLigthCostInfo.ContainsKey(info.m_iID))
            {
                DictOpenLigthCostInfo.Add(info.m_iID, info);
            }

            if (!DictOpenLigthCostInfo_2.ContainsKey(info.m_iLockedNum))
            {
                DictOpenLigthCostInfo_2.Add(info.m_iLockedNum, info);
            }

            item = item.NextSibling;
        }
    }

    /// <summary>
    /// Same row walk as the cost loader. Range values go through Convert.ToSingle, which parses
    /// with the current culture's number format.
    /// </summary>
    public void LoadOpenLightInfo(string strFileName)
    {
        TextAsset file = (TextAsset)Resources.Load(strFileName, typeof(TextAsset));
        XmlDocument doc = new XmlDocument();
        doc.Load(new StringReader(file.text));
        XmlNode rootNode = doc.DocumentElement;
        XmlNode item = rootNode.FirstChild;
        DictRandomSkillAndValue.Clear();
        RandomSkillAndValueInfo info = null;
        while (item != null)
        {
            XmlNode attrNode = item.FirstChild;

            info = new RandomSkillAndValueInfo();

            while (attrNode != null)
            {
                switch (attrNode.Name)
                {
                    case "AttrID":
                        info.m_iAttrID = Convert.ToInt32(attrNode.InnerText);
                        break;

                    case "AttrName":
                        info.m_sName = attrNode.InnerText;
                        break;

                    case "DataType":
                        info.m_iDataType = Convert.ToInt32(attrNode.InnerText);
                        break;

                    // Max and Mix tags fill the max and min of value tiers 1 to 3, with each "Mix"
                    // tag feeding an m_iMin field.
                    case "Max1":
                        info.m_iMax1 = Convert.ToSingle(attrNode.InnerText);
                        break;

                    case "Mix1":
                        info.m_iMin1 = Convert.ToSingle(attrNode.InnerText);
                        break;

                    case "Max2":
                        info.m_iMax2 = Convert.ToSingle(attrNode.InnerText);
                        break;

                    case "Mix2":
                        info.m_iMin2 = Convert.ToSingle(attrNode.InnerText);
                        break;

                    case "Max3":
                        info.m_iMax3 = Convert.ToSingle(attrNode.InnerText);
                        break;

                    case "Mix3":
                        info.m_iMin3 = Convert.ToSingle(attrNode.InnerText);
                        break;

                    case "Type":
                        info.m_sType = attrNode.InnerText;
                        break;
                }
                attrNode = attrNode.NextSibling;
            }
            // Rows whose AttrID is already present are dropped, so the first row wins.
            if (!DictRandomSkillAndValue.ContainsKey(info.m_iAttrID))
            {
                DictRandomSkillAndValue.Add(info.m_iAttrID, info);
            }
            item = item.NextSibling;
        }
    }

    /// <summary>
    /// C yields 0 slots, B 3, A 4 and S 5. Any other value falls to the default and yields 0.
    /// </summary>
    public int GetOpenLightCount(E_CardReliveMax quality)
    {
        int iOpenLightCount = 0;
        switch (quality)
        {
            case E_CardReliveMax.C:
                iOpenLightCount = 0;
                break;
            case E_CardReliveMax.B:
                iOpenLightCount = 3;
                break;
            case E_CardReliveMax.A:
                iOpenLightCount = 4;
                break;
            case E_CardReliveMax.S:
                iOpenLightCount = 5;
                break;
            default:
                break;
        }
        return iOpenLightCount;
    }
}

/// <summary>
/// One row of the random attribute table: an ID, a display name, a data type, a type string and
/// three min/max value pairs.
/// </summary>
public class RandomSkillAndValueInfo
{
    public int m_iAttrID;
    public string m_sName = string.Empty;
    public int m_iDataType;
    public float m_iMax1;
    public float m_iMin1;
    public float m_iMax2;
    public float m_iMin2;
    public float m_iMax3;
    public float m_iMin3;
    public string m_sType = string.Empty;

    public RandomSkillAndValueInfo() { }
    /// <summary>
    /// Overwrites every field of info with this row's values; info must not be null.
    /// </summary>
    public void CopyTo(RandomSkillAndValueInfo info)
    {
        info.m_iAttrID = this.m_iAttrID;
        info.m_sName = this.m_sName;
        info.m_iDataType = this.m_iDataType;
        info.m_iMax1 = this.m_iMax1;
        info.m_iMin1 = this.m_iMin1;
        info.m_iMax2 = this.m_iMax2;
        info.m_iMin2 = this.m_iMin2;
        info.m_iMax3 = this.m_iMax3;
        info.m_iMin3 = this.m_iMin3;
        info.m_sType = this.m_sType;
    }
}

/// <summary>
/// One row of the opening-light cost table. The same instance can be reached by slot ID or by
/// locked count, depending on the dictionary used.
/// </summary>
public class OpenLigthCostInfo
{
    public int m_iID;
    public int m_iSpaceNeedMoney;
    public int m_iNeedGold;
    public int m_iLockedNum;
    public int m_iNeedItem;
    public int m_iNeedMoney;

    public OpenLigthCostInfo() { }
    /// <summary>
    /// Overwrites every field of info with this row's values; info must not be null.
    /// </summary>
    public void CopyTo(OpenLigthCostInfo info)
    {
        info.m_iID = this.m_iID;
        info.m_iSpaceNeedMoney = this.m_iSpaceNeedMoney;
        info.m_iNeedGold = this.m_iNeedGold;
        info.m_iLockedNum = this.m_iLockedNum;
        info.m_iNeedItem = this.m_iNeedItem;
        info.m_iNeedMoney = this.m_iNeedMoney;
    }
}
