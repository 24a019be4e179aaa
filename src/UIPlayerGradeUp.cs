/*
 * Lists the player's not-yet-done level-up rewards as rows in a draggable grid and builds them a
 * batch at a time. Update runs at most one batch per frame: each batch fills three rows, reusing
 * pooled rows or loading new ones, and advances m_iStartIdx. Once the index passes the list end,
 * m_bIsCloneFinish is set, and later enables refresh the existing rows through RefreshRewardList
 * instead. Each row shows up to three awards, a condition text and a claim button that is enabled
 * once the character's level reaches the row's target. Player-info and table hot-update events
 * reload the list.
 */
using UnityEngine;
using System.Collections.Generic;

public class UIPlayerGradeUp : UIActivitiesRenderBase
{
    public UIDraggablePanel m_DraggablePanel;
    public UIGrid m_Grid;
    public GameObject m_objectLevelReward;
    /// <summary>
    /// First reward index of the next batch. It advances by three per batch and is reset to 0 on
    /// disable and on hot update.
    /// </summary>
    private int m_iStartIdx = 0;
    /// <summary>
    /// Set once batching has passed the list end. OnEnable refreshes rows only when this is true.
    /// </summary>
    private bool m_bIsCloneFinish = false;
    /// <summary>
    /// Lets Update start the next batch. It is cleared before a batch and set again at its end, so
    /// only one batch runs per frame.
    /// </summary>
    private bool m_bIsClonePartFinish = true;

    /// <summary>
    /// Row objects kept across batches and refreshes, indexed by reward position.
    /// </summary>
    private List<GameObject> m_ListJiangLiKuangItems = new List<GameObject>();
    List<RewardManager.GameRewardInfo> rewardList = new List<RewardManager.GameRewardInfo>();
    
    void Awake()
    {
        SetRewardList();
    }

    void Update()
    {
        // With 7 rewards, frame 1 builds rows 0 to 2 (index becomes 3), frame 2 builds rows 3 to 5
        // (6), frame 3 builds row 6 (9), and frame 4 sees 9 >= 7 and sets the finish flag.
        if (m_bIsClonePartFinish)
        {
            m_bIsClonePartFinish = false;

            if (m_iStartIdx < rewardList.Count && !m_bIsCloneFinish)
            {
                InitRewardList();
            }
            else
            {
                m_bIsCloneFinish = true;
            }
        }
    }

    private void InitRewardList()
    {
        m_DraggablePanel.m_bIsResetPositionNow = true;

        // A batch covers at most three rows starting at m_iStartIdx and stops at the list end.
        for (int i = m_iStartIdx; i < rewardList.Count && i < m_iStartIdx + 3; ++i)
        {
            GameObject obj = null;
            if (i < m_ListJiangLiKuangItems.Count)
            {
                obj = m_ListJiangLiKuangItems[i];
            }
            else
            {
                obj = ResourceManager.GetIns().LoadFromPool("NewUIPrefab/Reward_30DaySign", false, m_Grid.gameObject);
                // Row i sits one cellHeight per index below the top: with cellHeight 100, row 4
                // goes to y = -400.
                obj.transform.localPosition = new Vector3(0, -m_Grid.cellHeight * i, 0);
                m_ListJiangLiKuangItems.Add(obj);
            }

            if (obj != null)
            {
                InitRewardItem(obj, i);
            }
        }

        // Rows left over from a longer earlier list are hidden.
        for (int j = rewardList.Count; j < m_ListJiangLiKuangItems.Count; ++j)
        {
            m_ListJiangLiKuangItems[j].SetActive(false);
        }

        // The index advances by the full batch size even when fewer rows were filled; Update's
        // bounds check handles the overshoot.
        ++m_iStartIdx;
        ++m_iStartIdx;
        ++m_iStartIdx;
        m_bIsClonePartFinish = true;

        // The grid sorts rows by name and skips inactive rows, so the zero-padded names set in
        // InitRewardItem decide the order.
        m_Grid.hideInactive = true;
        m_Grid.sorted = true;
        m_Grid.repositionNow = true;
    }

    private void InitRewardItem(GameObject go, int i)
    {
        if (null == go)
        {
            return;
        }

        // Links the row to the shared draggable panel so dragging the row scrolls the list.
        go.GetComponent<UIDragPanelContents>().draggablePanel = m_DraggablePanel;
        UIRewardByMonthItem item = go.GetComponent<UIRewardByMonthItem>();

        // The button's UIUserData is created when missing; its nData carries the reward id to
        // OnGetReward.
        UIUserData btnUserData = item.btnGet.GetComponent<UIUserData>();
        if (btnUserData == null)
        {
            btnUserData = item.btnGet.AddComponent<UIUserData>();
        }

        go.SetActive(true);
        RewardManager.GameRewardInfo data = rewardList[i];
        // The row's current progress is replaced by the character's level, which is then compared
        // against the target in SetGetBtn.
        data.m_nCurProgress = CharacterManager.GetInst().GetCharacterInfo().mLevel;
        btnUserData.nData = data.m_nId;

        List<DialogAwardInfo> infoList = new List<DialogAwardInfo>();
        // Uses the random-info flag, so an award whose id is not a number falls back to its head
        // id instead of being dropped.
        infoList = GetAwardInfoList(rewardList[i], true);
        // Names are padded to three digits so name order follows level order: 5 becomes
        // LevelUp_005, 42 becomes LevelUp_042 and 120 becomes LevelUp_120.
        if (data.m_nTotalProgress < 10 && data.m_nTotalProgress >= 0)
        {
            item.name = "LevelUp_00" + data.m_nTotalProgress;
        }
        else if (data.m_nTotalProgress < 100)
        {
            item.name = "LevelUp_0" + data.m_nTotalProgress;
        }
        else
        {
            item.name = "LevelUp_" + data.m_nTotalProgress;
        }
        item.labDay.text = data.m_szConditionDesc;
        item.btnGet.name = "BtnGetLev" + (i + 1);
        SetGetBtn(item.btnGet, data.m_nCurProgress, data.m_nTotalProgress);
        UIEventListener.Get(item.btnGet).onClick = OnGetReward;

        // One award slot is shown per award and the remaining slots are hidden; awards beyond the
        // slot count are not displayed.
        for (int j = 0; j < item.m_GObjList.Count; ++j)
        {
            if (j < infoList.Count)
            {
                item.m_GObjList[j].SetActive(true);
                UIDialogAwardItem UIAwardItem = item.m_GObjList[j].GetComponent<UIDialogAwardItem>();
                UIAwardItem.InitContent(infoList[j]);
            }
            else
            {
                item.m_GObjList[j].SetActive(false);
            }
        }
    }

    void OnEnable()
    {
        base.OnEnable();

        // Reloads the reward list first; rows are refreshed only after batching has finished,
        // because until then Update is still building them.
        RefreshInfo(null);
        if (m_bIsCloneFinish)
        {
            RefreshRewardList();
        }

        MsgEventCenter.GetIns().RegisterEvent(MsgEvent.UIMsg_RefreshMainPlayerInfo, RefreshInfo);
        MsgEventCenter.GetIns().RegisterEvent(MsgEvent.UIMsg_HotUdpateTable, UpdateAllAwardData);
    }

    /// <summary>
    /// After a table hot update the list is reloaded and rebuilt in batches from the first row.
    /// </summary>
    void UpdateAllAwardData(MsgEventParam param)
    {
        // The first batch is built here directly; it sets m_bIsClonePartFinish at its end, so
        // Update continues with the remaining batches.
        SetRewardList();

        m_iStartIdx = 0;
        m_bIsCloneFinish = false;
        InitRewardList();
    }

    void RefreshInfo(MsgEventParam param)
    {
        SetRewardList();
        m_objectLevelReward.SetActive(CharacterManager.GetInst().GetCharacterInfo().mSecondLevelReward);
    }

    /// <summary>
    /// Builds the award list from the three numbered award field groups. Groups that GetAwardInfo
    /// rejects are dropped, so the result holds 0 to 3 entries.
    /// </summary>
    private List<DialogAwardInfo> GetAwardInfoList(RewardManager.GameRewardInfo gri, bool isGetRandomInfo = false)
    {
        List<DialogAwardInfo> list = new List<DialogAwardInfo>();

        DialogAwardInfo DAwardInfo = GetAwardInfo(gri.m_nRewardItemId, (AwardType)gri.m_GiftType, gri.m_nRewardItemNum, gri.m_nHeadId, gri.m_szDesc, isGetRandomInfo);
        if (DAwardInfo != null)
        {
            list.Add(DAwardInfo);
        }

        DAwardInfo = GetAwardInfo(gri.m_nRewardItemId2, (AwardType)gri.m_GiftType2, gri.m_nRewardItemNum2, gri.m_nHeadId2, gri.m_szDesc2, isGetRandomInfo);
        if (DAwardInfo != null)
        {
            list.Add(DAwardInfo);
        }

        DAwardInfo = GetAwardInfo(gri.m_nRewardItemId3, (AwardType)gri.m_GiftType3, gri.m_nRewardItemNum3, gri.m_nHeadId3, gri.m_szDesc3, isGetRandomInfo);
        if (DAwardInfo != null)
        {
            list.Add(DAwardInfo);
        }

        return list;
    }

    /// <summary>
    /// The id is parsed as an int; 0 with type Item yields null. If parsing throws (for example,
    /// for "abc"), the result uses headId when isGetRandomInfo is true, so headId 12 gives mID 12;
    /// otherwise it is null.
    /// </summary>
    private DialogAwardInfo GetAwardInfo(string id, AwardType type, int num, int headId = 0, string description = "", bool isGetRandomInfo = false)
    {
        DialogAwardInfo DAwardInfo = new DialogAwardInfo();

        DAwardInfo.mType = type;
        DAwardInfo.mCount = num;
        DAwardInfo.m_StrDescription = description;
        try
        {
            DAwardInfo.mID = int.Parse(id);
            if (DAwardInfo.mID == 0 && DAwardInfo.mType == AwardType.Item)
            {
                return null;
            }
        }
        catch
        {
            if (isGetRandomInfo)
            {
                DAwardInfo.mID = headId;
            }
            else
            {
                return null;
            }
        }

        return DAwardInfo;
    }

    void RefreshRewardList()
    {
        // Each pooled row is re-parented and placed at its index, then either refilled from the
        // reloaded list or hidden; only existing pooled rows are touched here.
        m_DraggablePanel.ResetPosition();
        for (int i = 0; i < m_ListJiangLiKuangItems.Count; ++i)
        {
            GameObject go = m_ListJiangLiKuangItems[i];
            if (i < rewardList.Count)
            {
                go.transform.parent = m_Grid.transform;
                go.transform.localPosition = new Vector3(0, -m_Grid.cellHeight * i, 0);
                InitRewardItem(go, i);
            }
            else
            {
                go.SetActive(false);
            }
        }

        m_Grid.hideInactive = true;
        m_Grid.sorted = true;
        m_Grid.repositionNow = true;
    }

    void OnGetReward(GameObject go)
    {
        UIUserData comp = go.GetComponent<UIUserData>();
        if (comp != null)
        {
            RewardManager.GameRewardInfo info = RewardManager.getInstance().GetReward(comp.nData);
            // A claim is requested only when the reward's state is Finish. The button's parent row
            // is then hidden, and the grid repositions to close the gap because hidden rows are
            // skipped.
            if (info != null && info.GetState() == RewardState.Finish)
            {
                RewardManager.getInstance().RequestReward(comp.nData);
                go.transform.parent.gameObject.SetActive(false);
            }
        }

        m_Grid.repositionNow = true;
    }

    void OnDisable()
    {
        MsgEventCenter.GetIns().UnRegisterEvent(MsgEvent.UIMsg_RefreshMainPlayerInfo, RefreshInfo);
        MsgEventCenter.GetIns().UnRegisterEvent(MsgEvent.UIMsg_HotUdpateTable, UpdateAllAwardData);
        // Only the start index is reset; m_bIsCloneFinish is kept, so the next enable refreshes
        // rows instead of batching them again.
        m_iStartIdx = 0;
    }

    private void SetGetBtn(GameObject btn, int curLevel, int awardPointLevel)
    {
        // At level 30, a row with target 30 gets an enabled button and a row with target 31 a
        // disabled one.
        if (curLevel >= awardPointLevel)
        {
            UIHelper.SetBtnEnable(btn, true);
        }
        else
        {
            UIHelper.SetBtnEnable(btn, false);
        }
    }

    private void SetRewardList()
    {
        // Only rewards of type PlayerGradeUp that are not yet done are fetched.
        rewardList = RewardManager.getInstance().GetAllNoDoneRewardList(RewardType.PlayerGradeUp);
    }
}
