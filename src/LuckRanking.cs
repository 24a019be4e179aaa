/*
 * Builds two ranking lists of ten rows each, one for yesterday and one for today, from two prefabs
 * in Awake. Each row's LuckItem reads the CharacterManager luck-rank entry at its own index and
 * shows either the today or the yesterday fields. Every OnEnable refills both lists.
 */
using CardGame.Enums;
using SanGuo.Common;
using UnityEngine;
using System.Collections.Generic;
using Assets.Script.Common;

public class LuckItem : MonoBehaviour
{
    public UILabel m_Name;
    public UILabel m_Ranknum;
    public UILabel m_Gold;

    /// <summary>
    /// index must be valid in m_LuckRankItemInfo; with ten rows per list, at least ten entries are
    /// needed.
    /// </summary>
    public void InitBaseData(int index, bool isToday)
    {
        CharacterManager.LuckRankItemInfo item = CharacterManager.GetInst().m_LuckRankItemInfo[index];

        // Rows 0 to 2 get a highlight color on name and rank.
        if(index < 3)
        {
            if(null != m_Name)
            {
                m_Name.color = new Color32(220, 242, 14, 255);
            }
            
            m_Ranknum.color = new Color32(220, 242, 14, 255);
        }

        if(isToday)
        {
            SetLabelText(m_Name, item.nUserNameToday.ToString());
            SetLabelText(m_Ranknum, item.nRankToday.ToString());
            SetLabelText(m_Gold, item.nRewardToday.ToString());
        }
        else
        {
            SetLabelText(m_Name, item.nUserNameYesterday.ToString());
            SetLabelText(m_Ranknum, item.nRankYesterday.ToString());
            SetLabelText(m_Gold, item.nRewardYesterday.ToString());
        }
    }

    /// <summary>
    /// A null label is skipped; a non-null label is activated before its text is set.
    /// </summary>
    void SetLabelText(UILabel label, string text)
    {
        if (null != label)
        {
            label.gameObject.SetActive(true);
            label.text = text;
        }
    }
}
public class LuckRanking : UIPopupBase
{
    public GameObject btnBack;

    public UIGrid dayGrid;
    public UIGrid yesGrid;

    List<GameObject> yItemList = new List<GameObject>();
    List<GameObject> dItemList = new List<GameObject>();

    void Awake()
    {
        // unit1 rows go under yesGrid and unit2 rows under dayGrid.
        Object itemObj = Resources.Load("NewUIPrefab/LuckRanking/unit1");
        Object itemObj1 = Resources.Load("NewUIPrefab/LuckRanking/unit2");

        GameObject go = null;
        for (int i = 0; i < 10; i++)
        {
            go = (GameObject)Object.Instantiate(itemObj);
            go.transform.parent = yesGrid.transform;
            // Scale and position are reset after reparenting so every row starts at a uniform size
            // at the grid origin.
            go.transform.localScale = Vector3.one;
            go.transform.localPosition = Vector3.zero;

            yItemList.Add(go);
        }

        GameObject go1 = null;
        for (int i = 0; i < 10; i++)
        {
            go1 = (GameObject)Object.Instantiate(itemObj1);
            go1.transform.parent = dayGrid.transform;
            go1.transform.localScale = Vector3.one;
            go1.transform.localPosition = Vector3.zero;

            dItemList.Add(go1);
        }

        // Unity calls Awake before OnEnable, so the first activation fills the rows here and again
        // in OnEnable.
        InitItemData();

        UIEventListener.Get(btnBack).onClick = OnclickBack;
    }

    void InitItemData()
    {
        GameObject go = null;
        for (int i = 0; i < yItemList.Count; i++)
        {
            go = yItemList[i];
            LuckItem luckItem = go.GetComponent<LuckItem>();
            if (null != luckItem)
            {
                // The row index is the entry index; false selects the yesterday fields.
                luckItem.InitBaseData(i, false);
            }
        }

        GameObject go1 = null;
        for (int i = 0; i < dItemList.Count; i++)
        {
            go1 = dItemList[i];
            LuckItem luckItem = go1.GetComponent<LuckItem>();
            if (null != luckItem)
            {
                luckItem.InitBaseData(i, true);
            }
        }
    }

    void OnEnable()
    {
        InitItemData();
    }

    void OnclickBack(GameObject sender)
    {
        // Returns by showing the UI recorded as PreUI.
        UIManager.GetIns().ShowUI(UIManager.GetIns().PreUI);
    }
}
