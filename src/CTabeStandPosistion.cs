/*
 * Loads a stand-position table from an XML text resource into a dictionary keyed by its byte level
 * ID, then answers lookups by that ID. LoadRelation must run before GetStandPositionInfo or
 * GetMaxLevel, because both read only the dictionary it fills. The nested CStandPositionInfo holds
 * one record and returns its attack, HP or speed bonus for a given hero type.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using System.IO;
using System.Xml;

//自增强度等级文件解析器
public class CTabeStandPosistion : MonoBehaviour
{
    /// <summary>
    /// Filled only by LoadRelation and keyed by AidePosLevel, so a later record with the same level
    /// replaces an earlier one.
    /// </summary>
    Dictionary<byte, CStandPositionInfo> m_DicStandPosInfo = new Dictionary<byte, CStandPositionInfo>();

    public void LoadRelation(string  strFileName)
    {
        TextAsset tmp = (TextAsset)Resources.Load(strFileName, typeof(TextAsset));
 
       XmlDocument doc = new XmlDocument();
       // A null resolver keeps the parser from fetching any external resource that the XML refers
       // to.
       doc.XmlResolver = null;
       doc.Load(new StringReader(tmp.text));

       XmlNode root = doc.DocumentElement;
        // Each child of the root is one record, and its own children are fields matched by element
        // name. A record without AidePosLevel keeps ID 0 and is stored under key 0.
        for (XmlNode nodeRecord = root.FirstChild; nodeRecord != null; nodeRecord = nodeRecord.NextSibling)
        {
            XmlNode node = nodeRecord.FirstChild;
            CStandPositionInfo info = new CStandPositionInfo();
            while (node != null)
            {
                // Convert throws FormatException on non-numeric text and OverflowException when a
                // value does not fit its field, such as AidePosLevel 300 for a byte. Either one
                // stops the load, and records read before it stay in the dictionary.
                switch(node.Name)
                {
                    //0主公缘份ID   
                    case "AidePosLevel":    info.m_iStandPositionID = Convert.ToByte(node.InnerText);    break;
                    //1副将上精华长速度加成   
                    case "SpdAddition":     info.m_iAddSpeed = Convert.ToInt16(node.InnerText);          break;
                    //2副将上精华长攻击力加成     
                    case "AttAddition":     info.m_iAddAttack = Convert.ToInt16(node.InnerText);         break;
                    //3副将上精华长HP加成     
                    case "HPAddition":      info.m_iAddHP = Convert.ToInt16(node.InnerText);             break;     
                    //4影响条件类型（1武将卡  2武器卡 3防具卡 4宝物卡 5坐骑卡）   
                    case "ItemType":        info.m_iCostType = Convert.ToByte(node.InnerText);           break;     
                    //5物品ID    
                    case "ItemID":          info.m_iCostID = Convert.ToInt32(node.InnerText);            break;
                    //6物品个数     
                    case "NeedItemNum":     info.m_iCostNum = Convert.ToUInt16(node.InnerText);          break;
                    default:break;
                }
                node = node.NextSibling;

            }
            m_DicStandPosInfo[info.m_iStandPositionID] = info;
            
        }
    }

    /// <summary>
    /// Returns null and logs an error when the level was never loaded, so callers have to check for
    /// null.
    /// </summary>
    public CStandPositionInfo GetStandPositionInfo(byte iLevel)
    {
        if(m_DicStandPosInfo.ContainsKey(iLevel))
        {
            return (m_DicStandPosInfo[iLevel]);
        }

        string strLog = "CTabeStandPosistion::::";               
        strLog += "do not find Level";                         
        UIDebug.Log(strLog, UIDebugLogType.Error);
        return null;
    }

    /// <summary>
    /// Returns the number of loaded entries, not the largest key: levels 1, 2 and 5 give 3.
    /// </summary>
    public int GetMaxLevel()
    {
        return m_DicStandPosInfo.Count;
    }
    
    //位置信息表的数据结构
    public class CStandPositionInfo
    {
        public byte m_iStandPositionID;
        public Int16 m_iAddAttack;
        public Int16 m_iAddHP;
        public Int16 m_iAddSpeed;
        public byte m_iCostType;
        public int m_iCostID;
        public ushort m_iCostNum;

        /// <summary>
        /// Returns the bonus field for the hero type, and 0 for any other type.
        /// </summary>
        public Int16 GetCurrentEffect(CUISecondHero.ESecondHeroType type)
        {
            if(type == CUISecondHero.ESecondHeroType.TypeAttack)
            {
                return m_iAddAttack;
            }
            else if(type == CUISecondHero.ESecondHeroType.TypeHP)
            {
                return m_iAddHP;
            }
            else if(type == CUISecondHero.ESecondHeroType.TypeSpeed)
            {
                return m_iAddSpeed;
            }
 
            return 0;
        }

        
    };
    
}
