using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Detail of one elite chapter: its stars, the fights left today, the reward boxes and the
/// first-clear reward, with a button that starts the chapter's fight.
/// </summary>
public class CUIEliteTask : MonoBehaviour
{
    public UILabel mLblName;
    public UILabel mLblStar;
    public UILabel mLblLeaveTimes;
    public UILabel mLblFirstPass;
    public UILabel mLblPower;
    public List<UILabel> mBoxLabelList = new List<UILabel>();
    public GameObject mBtnFight;
    public GameObject mBtnClose;

    private CUIEliteTaskItem.CEliteTaskBaseInfo mInfo;

    void Awake()
    {
        UIEventListener.Get(mBtnFight).onClick = OnClickFight;
        UIEventListener.Get(mBtnClose).onClick = OnClickClose;
    }

    /// <summary>
    /// Shows the chapter; with bRecord the chapter is kept in FightManager so the detail opens
    /// again when the player comes back from its fight.
    /// </summary>
    public void Init(CUIEliteTaskItem.CEliteTaskBaseInfo info, bool bRecord)
    {
        mInfo = info;
        FightManager.GetInst().CurCEliteTaskBaseInfo = bRecord ? info : null;

        TaskLevelMonsterInfo monster = TaskManager.GetInst().GetMonsterInfo(info.CurrentTaskID);
        if (monster != null)
        {
            mLblName.text = monster.szLevelName;
            mLblPower.text = monster.nPower.ToString();
        }
        mLblStar.text = info.StarNum.ToString();
        mLblLeaveTimes.text = info.LeaveTimes.ToString();

        CTableEliteTask table = CTableManage.GetTableMng().GetTableEliteTask();
        List<CTableEliteTask.CEliteTask> boxList = table.GetEliteBoxInfo(info.CurrentTaskID);
        for (int i = 0; i < mBoxLabelList.Count; i++)
        {
            mBoxLabelList[i].text = i < boxList.Count ? boxList[i].GetName() : string.Empty;
        }
        mLblFirstPass.text = table.GetFistPassNum(info.CurrentTaskID);
        UIHelper.SetBtnEnable(mBtnFight, info.bState && info.LeaveTimes > 0);
    }

    private void OnClickFight(GameObject go)
    {
        if (mInfo == null || !mInfo.bState)
        {
            return;
        }
        if (mInfo.LeaveTimes <= 0)
        {
            UIHelper.ShowTaskDialogSelect(mInfo.CurrentTaskID, E_PowerType.NONO);
            return;
        }
        TaskLevelMonsterInfo monster = TaskManager.GetInst().GetMonsterInfo(mInfo.CurrentTaskID);
        if (monster != null && monster.nPower > CharacterManager.GetInst().GetCharacterInfo().mAp)
        {
            UIHelper.ShowPowerDialogSelect();
            return;
        }
        NewhandLeadManager.GetInstance().RecardLocalCurrTask(mInfo.CurrentTaskID);
        NewhandLeadManager.GetInstance().IsLockTask(mInfo.CurrentTaskID);
    }

    private void OnClickClose(GameObject go)
    {
        FightManager.GetInst().CurCEliteTaskBaseInfo = null;
        gameObject.SetActive(false);
    }
}
