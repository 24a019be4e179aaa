/*
 * Loads a table of warcraft records from an XML text resource into a static hashtable keyed by id,
 * and answers lookups by id for the record, its type, its list of matching battle reasons and a
 * three-flag scope. It also builds item lists from the item manager's war templates, filtered by
 * type and carrying the owned counts. These lookups only find records after LoadWarcraftInfo has
 * run. One UI frame per warcraft type is instantiated on first use and reused afterwards.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Xml;
using System.Collections;
using Assets.Script.Item;
using UnityEngine;
using Assets.Script.Common;

public class WarcraftManager : MonoBehaviour
{
    private static WarcraftManager instance = new WarcraftManager();
    /// <summary>
    /// One cached UI frame per warcraft type, indexed by the type's integer value, so any type
    /// passed to SetKuangInfo must cast to 0–5.
    /// </summary>
    private GameObject[] warcraftKuang = new GameObject[6];
    public static WarcraftManager GetInst()
    {
        return instance;
    }

    /// <summary>
    /// Static, so every instance reads and fills the same table; AddWarcraft keeps the first record
    /// for each id.
    /// </summary>
    private static System.Collections.Hashtable mHtblWarcraft = new System.Collections.Hashtable();

    /// <summary>
    /// Each child of the root element is one record, and each of its child elements is one field
    /// matched by tag name. Unknown tags are ignored. Numeric fields go through Convert, so text
    /// that is not a number throws and stops the load part way, leaving the records already added
    /// in the table.
    /// </summary>
    public void LoadWarcraftInfo(string strFileName)
    {
        TextAsset xmlAsset = (TextAsset)Resources.Load(strFileName, typeof(TextAsset));

        XmlDocument xmlDoc = new XmlDocument();
        xmlDoc.Load(new StringReader(xmlAsset.text));

        XmlNode root = xmlDoc.DocumentElement;
        for (XmlNode node = root.FirstChild; node != null; node = node.NextSibling)
        {
            XmlNode attr = node.FirstChild;

            WarcraftInfo info = new WarcraftInfo();

            for (; attr != null; attr = attr.NextSibling)
            {
                switch (attr.Name)
                {
                    case "WarcraftId":
                        info.Id = Convert.ToInt32(attr.InnerText);
                        break;
                    case "WarcraftName":
                        info.szName = Convert.ToString(attr.InnerText);
                        break;
                    case "WarcraftInfo":
                        info.szDescribe = Convert.ToString(attr.InnerText);
                        break;

                    case "UsePremise":
                        info.nUsePremise = Convert.ToString(attr.InnerText);
                        break;
                    case "Sole":
                        info.byTheOne = Convert.ToInt32(attr.InnerText);
                        break;
                    case "EffectName1":
                        info.szEffectName = Convert.ToString(attr.InnerText);
                        break;
                    case "Image1":
                        info.szTextTexName = Convert.ToString(attr.InnerText);
                        break;
                    case "Image2":
                        info.szTextTexName2 = Convert.ToString(attr.InnerText);
                        break;
                    case "WarImage":
                        info.sAttEffectName = Convert.ToString(attr.InnerText);
                        break;
                    case "SingleTF":
                        // Convert.ToByte accepts only 0–255. A value of 0 hides the record from
                        // GetWarcraftByType.
                        info.byShow = Convert.ToByte(attr.InnerText);
                        break;
                    case "Rand":
                        info.szRandomWarcraft = Convert.ToString(attr.InnerText);
                        break;
                    case "StationImage":
                        info.icon = Convert.ToString(attr.InnerText);
                        break;
                    // Tokens are separated by '|'. For example, "SIC_DIR_PVP|SIC_DIR_BOSS" becomes
                    // two tokens that add Battle_ForPVP and then Battle_ForBoss to the record's
                    // list.
                    case "UseScene":

                        string times = attr.InnerText;
                        string[] array;
                        if (times.Contains("|")) {
                              array = times.Split('|');
                            } else {
                              array = new string[]{times};
                            }
                        SetMatchingTaskTypeList(ref info, array);
                        break;
                    case "SceneType":
                        info.m_iWarcraftType = Convert.ToInt32(attr.InnerText);
                        break;
                }
            }
            // Records with no WarcraftId keep the id -1 and are not stored, and a repeated id is
            // dropped.
            AddWarcraft(info.Id, info);
        }
    }

    /// <summary>
    /// Tokens not listed here are skipped. A token that appears twice is added twice, because the
    /// list does not check for duplicates.
    /// </summary>
    private void SetMatchingTaskTypeList(ref WarcraftInfo newInfo, string[] sArray)
    {
        foreach(string battleType in sArray){
            switch(battleType) {
                case "SIC_DIR_NORTASK":
                    newInfo.m_MatchingTaskTypeList.Add(BattleReason.Battle_ForTask);
                    break;
                case "SIC_DIR_EXTASK":
                    newInfo.m_MatchingTaskTypeList.Add(BattleReason.Battle_ForAct);
                    break;
                case "SIC_DIR_PVP":
                    newInfo.m_MatchingTaskTypeList.Add(BattleReason.Battle_ForPVP);
                    break;
                case "SIC_DIR_MASTASK":
                    newInfo.m_MatchingTaskTypeList.Add(BattleReason.Battle_ForMasTask);
                    break;
                case "SIC_DIR_BOSS":
                    newInfo.m_MatchingTaskTypeList.Add(BattleReason.Battle_ForBoss);
                    break;
                case "SIC_DIR_PLUNDER":
                    newInfo.m_MatchingTaskTypeList.Add(BattleReason.Battle_ForPLunder);
                    break;
                case "SIC_DIR_LADDER":
                    newInfo.m_MatchingTaskTypeList.Add(BattleReason.Battle_ForLadder);
                    break;
            }
        }
    }

    /// <summary>
    /// Returns the stored record, or null when the id is -1 or already present.
    /// </summary>
    private WarcraftInfo AddWarcraft(int nId, WarcraftInfo info)
    {
        if (nId != -1 && mHtblWarcraft.Contains(nId) == false)
        {
            mHtblWarcraft.Add(nId, info);
            return info;
        }
        else
        {
            return null;
        }
    }

    /// <summary>
    /// 获得战法信息
    /// </summary>
    /// <param name="nId">战法ID</param>
    public WarcraftInfo GetWarcraftInfo(int nId)
    {
        if (mHtblWarcraft.Contains(nId) == true)
        {
            return (WarcraftInfo)mHtblWarcraft[nId];
        }
        else
        {
            return null;
        }
    }
    
    /// <summary>
    /// Casts the stored integer straight to the enum. An id with no record gives WarcraftType.None.
    /// </summary>
    public WarcraftType GetWarcraftType(int warcraftId)
    {
        if (mHtblWarcraft.Contains(warcraftId) == true)
        {
            return (WarcraftType)GetWarcraftInfo(warcraftId).m_iWarcraftType;
        }

        return WarcraftType.None;
    }

    /// <summary>
    /// Returns the list object held by the record itself, so changes made by the caller show up in
    /// later lookups. Returns null for an unknown id.
    /// </summary>
    public List<BattleReason> GetMatchingTaskTypeList(int warcraftId)
    {
        if (mHtblWarcraft.Contains(warcraftId) == true)
        {
            return GetWarcraftInfo(warcraftId).m_MatchingTaskTypeList;
        }
        
        return null;
    }
    
    /// <summary>
    /// An unknown id becomes WarcraftType.None, which reaches the default case and yields three
    /// false flags.
    /// </summary>
    public bool[] GetWarcraftScope(int warcraftId)
    {
        WarcraftType type = GetWarcraftType(warcraftId);
        return GetWarcraftScope(type);
    }

    public bool[] GetWarcraftScope(WarcraftType type)
    {
        // A new three-element array is built on every call. For example, ShiJi gives {true, true,
        // false} and ShenDian sets all three flags.
        switch (type) {
            case(WarcraftType.ShiJi):
                return new bool[3]{true, true, false};
            case(WarcraftType.JunXin):
                return new bool[3]{false, false, true};
            case(WarcraftType.MouGong):
                return new bool[3]{false, true, false};
            case(WarcraftType.TianJie):
                return new bool[3]{true, false, false};
            case(WarcraftType.ShenDian):
                return new bool[3]{true, true, true};
            default:
                return new bool[3];
        }
    }

    /// <summary>
    /// 获得战法列表
    /// </summary>
    public List<ItemInfo> GetWarcraftByType(WarcraftType type = 0)
    {
        // Walks the war templates in their list order. Owned items are searched only to copy a
        // count onto the matching template.
        List<ItemInfo> infos = new List<ItemInfo>();
        List<ItemInfo> items = ItemManager.getInstance().getItemList(ItemType.ItemType_War);
        
       int length = ItemManager.getInstance().WarTemplateList.Count;
        for (int i = 0; i < length; i++) {
            WarcraftInfo newInfo = GetInst().GetWarcraftInfo(ItemManager.getInstance().WarTemplateList[i].tableId);
            // Skips templates that have no loaded warcraft record or whose record has byShow 0.
            if (newInfo == null || newInfo.byShow == 0) {
                continue;
            }
            ItemInfo itemInfo = new ItemInfo();
            itemInfo.setId(ItemManager.getInstance().WarTemplateList[i].tableId);
            itemInfo.setItem(ItemManager.getInstance().WarTemplateList[i]);
            // Takes the count from the first owned item with the same tableId. When nothing
            // matches, the ItemInfo keeps whatever count it was created with.
            for (int j = 0; j < items.Count; j++) {
                if (items[j].getItem().tableId == ItemManager.getInstance().WarTemplateList[i].tableId) {
                    itemInfo.setCount(items[j].getCount());
                    break;
                }
            }
            // A type of 0, which is the default argument, means no filter; any other type keeps
            // only templates whose warcraftType equals it.
            if ((int)type == 0) {
                infos.Add(itemInfo);
            } else {
                if (type == itemInfo.getItem().warcraftType) {
                    infos.Add(itemInfo);
                }
            }
        }
        return infos;
    }

    /// <summary>
    /// 返回不同的类型的战法个数，下标对应WarcraftType
    /// </summary>
    /// <returns>The warcraft type count.</returns>
    public int[] GetEveryTypeCount()
    {
        // Slots 0 and 1 stay 0, and ShenDian is not counted. Each of the four calls scans the
        // whole template list again.
        int[] countList = new int[6];
        countList[2] = GetWarcraftByType(WarcraftType.ShiJi).Count;
        countList[3] = GetWarcraftByType(WarcraftType.MouGong).Count;
        countList[4] = GetWarcraftByType(WarcraftType.JunXin).Count;
        countList[5] = GetWarcraftByType(WarcraftType.TianJie).Count;
        return countList;
    }

    public void SetKuangInfo(WarcraftType type, Transform item, int count)
    {
        // The prefab is instantiated only the first time a type is shown. Later calls reconfigure
        // the same object with the new item and count.
        if (warcraftKuang[(int)type] == null) {
            warcraftKuang[(int)type] = Instantiate(Resources.Load("NewUIPrefab/WarcraftTypeKuang")) as GameObject;
        }
        warcraftKuang[(int)type].GetComponent<UIWarcraftType>().SetWarcraftInfo(type);
        warcraftKuang[(int)type].GetComponent<UIWarcraftType>().SetWarcraftLength(item, count);
    }

    /// <summary>
    /// The loader sets only the fields whose tag names it matches; the others keep the defaults
    /// below.
    /// </summary>
    public class WarcraftInfo
    {
        public int Id = -1;

        public string szName = string.Empty;

        public string szDescribe = string.Empty;

        public float fRate = -1.0f;

        public string szCondition = string.Empty;

        public string szObject = string.Empty;

        public string szType = string.Empty;

        public int nValue = -1;

        public string szEffectName = string.Empty;

        public string szTextTexName = string.Empty;

        public string szTextTexName2 = string.Empty;

        public int byTheOne;

        public string nUsePremise = string.Empty;

        public string sAttEffectName = string.Empty;

        /// <summary>
        /// Defaults to 1, so a record with no SingleTF element is listed by GetWarcraftByType.
        /// </summary>
        public byte byShow = 1;

        public string szRandomWarcraft = string.Empty;

        public string icon = string.Empty;

        public List<BattleReason> m_MatchingTaskTypeList = new List<BattleReason>();

        public int m_iWarcraftType;

        public bool IsRandomWarcraft
        {
            // True for any text other than exactly "0", so a record with no Rand element also
            // reports true.
            get { return szRandomWarcraft != "0"; }
        }

        public string UsePremiseDes
        {
            get
            {
                // Maps the premise code to text from UIHelper.GetString. Any other code, including
                // the default, falls through to the TaskNow string.
                switch (nUsePremise)
                {
                    case "SIC_DIR_FORMER_WIN":
                        return UIHelper.GetString(ErrCodeEnum.ForwardSuccess);
                    case "SIC_DIR_FORMER_LOSE":
                        return UIHelper.GetString(ErrCodeEnum.ForwardFail);
                    case "SIC_DIR_DEMON":
                        return UIHelper.GetString(ErrCodeEnum.GuiFight);
                    default:
                        return UIHelper.GetString(ErrCodeEnum.TaskNow);
                }
            }
        }
    }
}
