/*
 * Loads an XML table of elite-task treasure-box rewards from Resources, groups its records by task
 * ID, and answers lookups for a task's box list and for the display text of its last box.
 * LoadEliteTask must run before either getter; CTableManage calls it once, during startup loading,
 * on the component it adds in Awake. GetEliteBoxInfo sorts a task's list in place by box ID with
 * IEliteTask, so GetFistPassNum reads the box with the highest ID.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;  // Dictionary 要引用這個命名空間
using System.Xml;  // 導入xml的命名空間		
using System.IO;   // 導入文件流命名空間
using System;
using Assets.Script.Item;

public class CTableEliteTask : MonoBehaviour
{
    public class CEliteTask
    {
        private int m_iTreasureBoxID;
        public int TreasureBoxID
        {
            get { return m_iTreasureBoxID; }
            set { m_iTreasureBoxID = value; }
        }

        private int m_iEliteTaskID;
        public int EliteTaskID
        {
            get { return m_iEliteTaskID; }
            set { m_iEliteTaskID = value; }
        }

        private byte m_iTypeID;
        public byte TypeID
        {
            get { return m_iTypeID; }
            set { m_iTypeID = value; }
        }

        private int m_iAwardID;
        public int AwardID
        {
            get { return m_iAwardID; }
            set { m_iAwardID = value; }
        }

        private String m_iItemNum = String.Empty;
        public String ItemNum
        {
            get { return m_iItemNum; }
            set { m_iItemNum = value; }
        }

        /// <summary>
        /// Takes the part of ItemNum before the '|' separator, so "5|10" yields 5. A value without
        /// exactly one '|', such as "5" or the default empty string, is logged with the task ID and
        /// yields 0. A non-numeric first part makes int.Parse throw.
        /// </summary>
        private int GetNum()
        {
            String[] divid = ItemNum.Split(new char[] { '|' });

            if (divid.Length == 2)
            {
                return int.Parse(divid[0]);
            }
            UIDebug.LogError("first pass success num::::::error::::elite task id:::" + m_iEliteTaskID);
            return 0;
        }

        /// <summary>
        /// Instantiates the DialogAwardItem prefab and lets it resolve the reward name from TypeID
        /// cast to AwardType and from AwardID, then appends "x" and the count. For a name "Gold"
        /// and ItemNum "5|10" it returns "Goldx5". The temporary object is destroyed at once.
        /// </summary>
        public String GetName()
        {
            String str = String.Empty;

            UIDialogAwardItem DialogItem = GetAwardItemScript(null);
            DialogItem.InitContent(new DialogAwardInfo((AwardType)TypeID, AwardID, 0), AwardStyle.None);

            str = DialogItem.GetName();
            str = str + "x" + GetNum();
            UnityEngine.Object.DestroyImmediate(DialogItem.gameObject);

            return str;
        }
        UIDialogAwardItem GetAwardItemScript(GameObject objectParent, bool bDrag = false)
        {
            GameObject item_child = (GameObject)NGUITools.AddChild(objectParent, (GameObject)Resources.Load("NewUIPrefab/DialogAwardItem"));

            return item_child.GetComponent<UIDialogAwardItem>();
        }
    }
    /// <summary>
    /// Orders records by ascending TreasureBoxID; List.Sort is unstable, so records with equal IDs
    /// keep no fixed order.
    /// </summary>
    public class IEliteTask : IComparer<CEliteTask>
    {
        public int Compare(CEliteTask x, CEliteTask y)
        {
            return x.TreasureBoxID.CompareTo(y.TreasureBoxID);
        }
    }

    private static Dictionary<String, int> ne;
    private Dictionary<int, List<CEliteTask>> m_DicEliteTask = new Dictionary<int, List<CEliteTask>>();

    public void LoadEliteTask(string strFileName)
    {
        TextAsset textAsset = (TextAsset)Resources.Load(strFileName, typeof(TextAsset));
        XmlDocument xmlDoc = new XmlDocument();
        xmlDoc.Load(new StringReader(textAsset.text));
        XmlNode xmlParent = xmlDoc.DocumentElement;

        // Each child of the root element is one record, and each of its children is a field
        // matched by element name against the constants below; unknown names are ignored. Missing
        // fields keep 0 or an empty string. Convert.ToByte throws on values above 255.
        for (XmlNode nodeChild = xmlParent.FirstChild; nodeChild != null; nodeChild = nodeChild.NextSibling)
        {
            XmlNode nodeInfo = nodeChild.FirstChild;
            CEliteTask info = new CEliteTask();

            for (; nodeInfo != null; nodeInfo = nodeInfo.NextSibling)
            {
                switch (nodeInfo.Name)
                {
                    case strTreasureBoxID:
                        {
                            info.TreasureBoxID = Convert.ToInt32(nodeInfo.InnerText);
                        }
                        break;
                    case strEliteTaskID:
                        {
                            info.EliteTaskID = Convert.ToInt32(nodeInfo.InnerText);
                        }
                        break;
                    case strTypeID:
                        {
                            info.TypeID = Convert.ToByte(nodeInfo.InnerText);
                        }
                        break;
                    case strAwardID:
                        {
                            info.AwardID = Convert.ToInt32(nodeInfo.InnerText);
                        }
                        break;
                    case strItemNum:
                        {
                            info.ItemNum = Convert.ToString(nodeInfo.InnerText);
                        }
                        break;
                }
            }
            // Records that share a TaskID are appended to one list in file order, and a record
            // with no TaskID element lands under key 0.
            if (m_DicEliteTask.ContainsKey(info.EliteTaskID))
            {
                m_DicEliteTask[info.EliteTaskID].Add(info);
                continue;
            }
            m_DicEliteTask[info.EliteTaskID] = new List<CEliteTask>() { info};
        }
    }

    public List<CEliteTask> GetEliteBoxInfo(int taskID)
    {
        // The stored list is sorted in place and the same list is returned, so a caller that
        // changes it changes the table. An unknown ID is logged and gets a new empty list.
        if(m_DicEliteTask.ContainsKey(taskID))
        {
            List<CEliteTask> listElite = m_DicEliteTask[taskID];
            listElite.Sort(new IEliteTask());
            return listElite;
        }
        UIDebug.LogError("Elite task do not ID::" + taskID);
        return new List<CEliteTask>();
    }

    public String GetFistPassNum(int taskID)
    {
        // After the sort, the last element holds the highest TreasureBoxID, and its name text is
        // returned. An unknown or empty task is logged and yields an empty string.
        if (GetEliteBoxInfo(taskID) != null && GetEliteBoxInfo(taskID).Count > 0)
        {
            int count = GetEliteBoxInfo(taskID).Count;
            return GetEliteBoxInfo(taskID)[count - 1].GetName();
        }
        UIDebug.LogError("GetFistPassNum::::::ID::::" + taskID);

        return String.Empty;
    }
    //=================================================================================
    // Table 邦定字段
    const string strTreasureBoxID = "BoxID";
    /// <summary>
    /// The XML element names differ from the property names: ItemID fills AwardID and RandNum fills
    /// ItemNum.
    /// </summary>
    const string strEliteTaskID = "TaskID";
    const string strTypeID = "TypeID";
    const string strAwardID = "ItemID";
    const string strItemNum = "RandNum";
}
