/*
 * Shows the monthly sign-in list as a scrolling grid of pooled rows, one per day not yet passed.
 * Rows are built three per frame: Update calls InitRewardList, which sets m_bIsClonePartFinish
 * again so the next frame continues. Once the start index reaches the row count, Update goes idle.
 * Each row reads its day's three awards from the manager's AllReward30 and enables its button only
 * for the day that can be claimed now. Claiming hides the row and counts it, so a later re-enable
 * lays out the remaining rows, and a hot-update event restarts the build.
 */
using UnityEngine;
using System.Collections.Generic;
using CardGame.Enums;
using CardGame;

/// <summary>
/// Per-row references. currDay is set when a row is filled and read back when its button is
/// clicked, and UIRewardByVip reuses this holder for its VIP rows.
/// </summary>
public class UIRewardByMonthItem : MonoBehaviour 
{
    public GameObject objList;
	public UILabel m_LabelBtnText;
    public GameObject btnGet;
    public UILabel labDay;
    public int currDay;

	public List<GameObject> m_GObjList = new List<GameObject>(); 
}
public class UIRewardByMonth : UIChildPopup
{
    public UIDraggablePanel m_UIDraggablePanel;
    public UIGrid uiGrid;
    public List<GameObject> allItems;

    private Dictionary<int, List<DialogAwardInfo>> allAward = new Dictionary<int,List<DialogAwardInfo>>();
    private Dictionary<int, GameObject> m_DayBtnDict = new Dictionary<int, GameObject>();
    private RewardNumInfoRequest info = new RewardNumInfoRequest();

    /// <summary>
    /// Index of the next row to build; it advances by three on each InitRewardList call.
    /// </summary>
    private int m_iStartIdx = 0;
    private bool m_bIsCloneFinish = false;
    private List<GameObject> m_ListJiangLiKuangItems = new List<GameObject>();
    private bool m_bIsClonePartFinish = true;
    /// <summary>
    /// Number of rows claimed while the panel was open. RefreshRewardList hides that many rows from
    /// the end of the list.
    /// </summary>
    private int m_iHaveGetAwardCount = 0;

    void Awake()
    {
        allAward = RewardByDayManager.GetInst().AllReward30;
    }
    void Update()
    {
        if (m_bIsClonePartFinish)
        {
            m_bIsClonePartFinish = false;
            // The row count is the table size minus ContinueDay. With 30 days and ContinueDay 4
            // there are 26 rows, for days 5 to 30, built over nine frames.
            if (m_iStartIdx < allAward.Count - RewardByDayManager.GetInst().RewardInfo30.ContinueDay && !m_bIsCloneFinish)
            {
                InitRewardList();
            }
            else
            {
                m_bIsCloneFinish = true;
            }
        }
    }
    void OnDestroy()
    {
    }
    void OnEnable()
    {
        base.OnEnable();

        if (m_bIsCloneFinish)
        {
            RefreshRewardList();
        }

        MsgEventCenter.GetIns().RegisterEvent(MsgEvent.UIMsg_HotUdpateTable, UpdateAllAwardData);
    }
    void OnDisable()
    {
        MsgEventCenter.GetIns().UnRegisterEvent(MsgEvent.UIMsg_HotUdpateTable, UpdateAllAwardData);
        // Only the index is reset. m_bIsCloneFinish stays set, so an already built list is
        // refreshed on the next enable instead of rebuilt.
        m_iStartIdx = 0;
    }
    private void UpdateAllAwardData(MsgEventParam param)
	{
        allAward = RewardByDayManager.GetInst().AllReward30;
        m_iStartIdx = 0;
        // Clearing the finish flag and calling InitRewardList, which sets m_bIsClonePartFinish,
        // lets Update carry on building from row 0.
        m_bIsCloneFinish = false;
        InitRewardList();
	}
    void SendDayToServer(GameObject obj)
    {
        ++m_iHaveGetAwardCount;
        m_UIDraggablePanel.ResetPosition();

        UIRewardByMonthItem item = NGUITools.FindInParents<UIRewardByMonthItem>(obj);
        item.gameObject.SetActive(false);
        // Hidden rows are left out when the grid repositions, so the remaining rows close the gap.
        uiGrid.hideInactive = true;
        uiGrid.sorted = true;
        uiGrid.repositionNow = true;

        int day = item.currDay;
        obj.collider.enabled = false;
        RewardByDayManager.GetInst().SendClickMonth(day);
    }
    void RefreshRewardList()
    {
        m_UIDraggablePanel.m_bIsResetPositionNow = true;
        for (int i = 0; i < m_ListJiangLiKuangItems.Count; ++i)
        {
            GameObject item = m_ListJiangLiKuangItems[i];
            // The last m_iHaveGetAwardCount pooled rows are hidden, and the rest are refilled from
            // index 0, so their days follow the current ContinueDay.
            if (i < m_ListJiangLiKuangItems.Count - m_iHaveGetAwardCount)
            {
                item.transform.parent = uiGrid.transform;
                item.transform.localPosition = new Vector3(0, -uiGrid.cellHeight * i, 0);
                InitRewardItem(item, i);
            }
            else
            {
                item.SetActive(false);
            }
        }

        uiGrid.hideInactive = true;
        uiGrid.sorted = true;
        uiGrid.repositionNow = true;
    }
    void InitRewardList()
    {
        m_UIDraggablePanel.m_bIsResetPositionNow = true;
        for (int i = m_iStartIdx; i < allAward.Count - RewardByDayManager.GetInst().RewardInfo30.ContinueDay && i < m_iStartIdx + 3; ++i)
        {
            GameObject item;
            // Rows already pooled on an earlier pass are reused; only indices without a row load a
            // new prefab instance.
            if (i < m_ListJiangLiKuangItems.Count)
            {
                item = m_ListJiangLiKuangItems[i];
            }
            else
            {
                item = ResourceManager.GetIns().LoadFromPool("NewUIPrefab/Reward_30DaySign", false, uiGrid.gameObject);
                item.transform.localPosition = new Vector3(0, -uiGrid.cellHeight * i, 0);
                m_ListJiangLiKuangItems.Add(item);
            }
            InitRewardItem(item, i);
        }
        m_iStartIdx += 3;
        m_bIsClonePartFinish = true;

        uiGrid.hideInactive = true;
        uiGrid.sorted = true;
        uiGrid.repositionNow = true;
    }
    void InitRewardItem(GameObject go, int i)
    {
        if (null == go)
        {
            return;
        }
        go.SetActive(true);

        go.GetComponent<UIDragPanelContents>().draggablePanel = m_UIDraggablePanel;
        List<DialogAwardInfo> awardList = new List<DialogAwardInfo>();
        UIRewardByMonthItem item = null;
        item = go.GetComponent<UIRewardByMonthItem>();
        // Row i shows day i + 1 + ContinueDay, so row 0 is the first day after those already
        // counted.
        int day = i + 1 + RewardByDayManager.GetInst().RewardInfo30.ContinueDay;
        item.currDay = day;
        // Pads the day to three digits so the sorted grid orders rows by day: day 7 becomes
        // Reward30_007 and day 15 becomes Reward30_015.
        if (day < 10 && day >= 0)
        {
            item.name = "Reward30_00" + day.ToString();
        }
        else if (day < 100)
        {
            item.name = "Reward30_0" + day.ToString();
        }
        else
        {
            item.name = "Reward30_" + day.ToString();
        }
        item.labDay.text = UIHelper.GetString(ErrCodeEnum.LoginDay, day.ToString());
        item.btnGet.name = "BtnGet" + day.ToString();
        UIEventListener.Get(item.btnGet).onClick = SendDayToServer;
        SetUI(item.btnGet, day);
        // Throws if the table has no entry for this day.
        awardList = allAward[day];

        // Award slots beyond the length of the day's list are hidden.
        for (int k = 0; k < item.m_GObjList.Count; k++)
        {
            if (k < awardList.Count)
            {
                item.m_GObjList[k].SetActive(true);
                UIDialogAwardItem uiAward = item.m_GObjList[k].GetComponent<UIDialogAwardItem>();
                uiAward.InitContent(awardList[k], AwardStyle.None);
            }
            else
            {
                item.m_GObjList[k].SetActive(false);
            }
        }
    }
    /// <summary>
    /// Works out the claimable day the same way SetBoolByInt does, without changing the stored
    /// reply. ContinueDay 4 with Reward 1 gives day 5, so only the row for day 5 is enabled. With
    /// Reward 0, every row is disabled.
    /// </summary>
    void SetUI(GameObject btnObj, int day)
    {
        info = RewardByDayManager.GetInst().RewardInfo30;

        bool isget = false;
        if (info.Reward == 0)
        {
            isget = true;
        }

        int currday = info.ContinueDay;
        if (!isget)
        {
            currday++;
        }

        if (currday == day && !isget)
        {
            UIHelper.SetBtnEnable(btnObj, true, true, false, false);
        }
        else
        {
            UIHelper.SetBtnEnable(btnObj, false, true, false, false);
        }
    }
}
