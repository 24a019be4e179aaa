/*
 * Shows the elite task list as a vertical NGUI grid of up to 29 pooled items, one per elite
 * chapter the player can see. Start builds the pool hidden, and OnEnable registers for the elite
 * refresh event and schedules a refresh. RefreshItem derives each visible item's task IDs, stars,
 * remaining clears and open state from the player's normal and elite progress through TaskManager.
 * Clicking an item opens the detail panel through OnClickOpenDetail, and OnDisable hides the pool
 * and unregisters the event.
 */
using UnityEngine;
using Assets.Script.Common;
using CardGame.Enums;
using System.Collections.Generic;

public class UITaskAmla : UIChildPopup
{
    public GameObject m_ObjectElitTask;
    public GameObject m_objectDetailUI;
    public UIGrid m_GridItem;
    List<CUIEliteTaskItem> m_ListElitTask = new List<CUIEliteTaskItem>();
    void Start()
    {
        // Items whose prefab lacks CUIEliteTaskItem stay in the hierarchy but are not pooled, and
        // RefreshItem never shows more rows than the pool holds.
        for (int i = 0; i < 29; ++i)
        {
            GameObject abc = NGUITools.AddChild(m_ObjectElitTask, (GameObject)Resources.Load("Item/EliteTaskItem"));
            CUIEliteTaskItem EliteTask = abc.GetComponent<CUIEliteTaskItem>();
            if (null != EliteTask)
            {
                m_ListElitTask.Add(EliteTask);
                abc.SetActive(false);
            }
        }
        m_GridItem.arrangement = UIGrid.Arrangement.Vertical;

        UIDraggablePanel DraggablePanel = m_ObjectElitTask.GetComponent<UIDraggablePanel>();
        if (null != DraggablePanel)
        {
            DraggablePanel.m_bIsResetPositionNow = true;
        }
        m_GridItem.repositionNow = true;
    }

    void OnEnable()
    {
        m_objectDetailUI.SetActive(false);

        base.OnEnable();
        MsgEventCenter.GetIns().RegisterEvent(MsgEvent.UIMsg_EliteTaskRefresh, RefreshItem);

        // On the first activation OnEnable runs before Start, so the delay lets Start create the
        // pool before it is filled.
        Invoke("RefreshItemList", 0.2f);
    }

    void RefreshItemList()
    {
        RefreshItem(null);

        // Reopens the detail panel for the elite task FightManager still holds, if there is one.
        if(FightManager.GetInst().CurCEliteTaskBaseInfo != null)
        {
            OnClickOpenDetail(FightManager.GetInst().CurCEliteTaskBaseInfo);
        }
    }

	void RefreshItem(MsgEventParam param)
    {
        CharacterManager.CharacterInfo CharacterInfo = CharacterManager.GetInst().GetCharacterInfo();
        if (CharacterInfo != null)
        {
            TaskLevelMonsterInfo TaskLevelMonster = TaskManager.GetInst().GetMonsterInfo(CharacterInfo.TaskProgressInfo[1]);
            // Keeps the section and team digits of the elite progress, so 2030105 gives 105 and
            // every row points at the same position within its chapter.
            int nEliteTaskOffset = CharacterInfo.TaskProgressInfo[1] % 10000;

            int iShowNum = GetShowNum();
            int j = 0;
            // Walks chapters from the highest shown down, so j = 1 is the highest chapter; indices
            // at or beyond the pool size are skipped without advancing j.
            for (int i = iShowNum - 1; i > -1; --i)
            {
                //一次不显示太多实例，考虑手机性能方面
                if (i < m_ListElitTask.Count)
                {
                    j++;
                    CUIEliteTaskItem EliteTask = m_ListElitTask[i];
                    if (null != EliteTask)
                    {
                        CUIEliteTaskItem.CEliteTaskBaseInfo cEliteTaskBaseInfo = new CUIEliteTaskItem.CEliteTaskBaseInfo();
                        // Row i is elite chapter i + 1, and PreviousTaskID is chapter i: with
                        // offset 105, i = 0 gives 2010105 and 2000105.
                        cEliteTaskBaseInfo.CurrentTaskID = 2000000 + (i + 1) * 10000 + nEliteTaskOffset;
                        cEliteTaskBaseInfo.PreviousTaskID = 2000000 + (i) * 10000 + nEliteTaskOffset;
                        cEliteTaskBaseInfo.StarNum = TaskManager.GetInst().GetCharpterStartAmont(cEliteTaskBaseInfo.CurrentTaskID);
                        TaskLevelMonsterInfo taskLevelMonsterInfo = TaskManager.GetInst().GetMonsterInfo(cEliteTaskBaseInfo.CurrentTaskID);
                        // Remaining clears are the limit minus the current clears, floored at 0.
                        cEliteTaskBaseInfo.LeaveTimes = Mathf.Max(0, taskLevelMonsterInfo.nClearNum - taskLevelMonsterInfo.nCurClearCount);
                        cEliteTaskBaseInfo.bState = IsOpen(cEliteTaskBaseInfo.CurrentTaskID);

                        cEliteTaskBaseInfo.OpenDetailUI = OnClickOpenDetail;
                        EliteTask.Init(cEliteTaskBaseInfo);
						
						// The name is j padded to three digits, such as TaskAmla_001(Clone), so
						// the sorted grid orders rows by j.
						if (j.ToString().Length == 1)
						{
							EliteTask.name = "TaskAmla_00" + j + "(Clone)";
						}
						else if(j.ToString().Length == 2)
						{
							EliteTask.name = "TaskAmla_0" + j + "(Clone)";
						}
						else if(j.ToString().Length == 3)
						{
							EliteTask.name = "TaskAmla_" + j + "(Clone)";
						}

                        EliteTask.gameObject.SetActive(true);
                    }
                }
            }
            m_GridItem.sorted = true;
            m_GridItem.repositionNow = true;
        }
    }

    /// <summary>
    /// Shows the current elite chapter count, plus one when normal progress has reached the normal
    /// task with the same offset in the next chapter. Elite progress 2030105 compares normal
    /// progress with 1040105 and shows 4 rows if it is reached, or 3 otherwise.
    /// </summary>
    int GetShowNum()
    {
        int TaskOffect = CharacterManager.GetInst().GetCharacterInfo().TaskProgressInfo[1];
        int iChapter = TaskOffect / 10000;
        int NextChapter = iChapter % 100;

        int iDTask = 1000000 + (NextChapter + 1) * 10000 + TaskOffect % 10000;

        if (CharacterManager.GetInst().GetCharacterInfo().TaskProgressInfo[0] < iDTask)
        {
			return iChapter%100;
        }
        return iChapter % 100 + 1;
    }

    /// <summary>
    /// A row is closed when normal progress has not reached the normal task of the following
    /// chapter, or when the row is the chapter right after the current elite progress. For 2040105,
    /// normal progress must reach 1050105 and elite progress must not be 2030105.
    /// </summary>
    bool IsOpen(int iDTask)
    {
        int TaskOffect = iDTask;
        int iChapter = TaskOffect / 10000;
        int NextChapter = iChapter % 100;
        
        int iDTask2 = 1000000 + (NextChapter + 1) * 10000 + TaskOffect % 10000;
        if (CharacterManager.GetInst().GetCharacterInfo().TaskProgressInfo[0] < iDTask2 || iDTask == CharacterManager.GetInst().GetCharacterInfo().TaskProgressInfo[1] + 10000)
        {
            return false;
        }
        return true;
    }

    void OnDisable()
    {
        for (int i = 0; i < m_ListElitTask.Count; ++i)
        {
            m_ListElitTask[i].gameObject.SetActive(false);
        }
        // Pairs with the registration in OnEnable, so a hidden popup stops reacting to refresh
        // events.
        MsgEventCenter.GetIns().UnRegisterEvent(MsgEvent.UIMsg_EliteTaskRefresh, RefreshItem);
    }

    /// <summary>
    /// Handed to each item as its OpenDetailUI callback.
    /// </summary>
    void OnClickOpenDetail(CUIEliteTaskItem.CEliteTaskBaseInfo cEliteTaskBaseInfo)
    {
        if (null != m_objectDetailUI)
        {
            m_objectDetailUI.SetActive(true);
            CUIEliteTask taskdetailUI = m_objectDetailUI.GetComponent<CUIEliteTask>();
            if (null != taskdetailUI)
            {
                taskdetailUI.Init(cEliteTaskBaseInfo, true);
            }
        }
    }
}
