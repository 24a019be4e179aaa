using UnityEngine;

/// <summary>
/// Row of the elite task list: one elite chapter with its stars and the fights left today; a
/// click on an open chapter opens its detail.
/// </summary>
public class CUIEliteTaskItem : MonoBehaviour
{
    public delegate void Delegate_OpenDetailUI(CEliteTaskBaseInfo info);

    /// <summary>
    /// What the list knows of one elite chapter.
    /// </summary>
    public class CEliteTaskBaseInfo
    {
        public int CurrentTaskID;
        public int PreviousTaskID;
        public int StarNum;
        public int LeaveTimes;
        // True when the chapter is open.
        public bool bState;
        public Delegate_OpenDetailUI OpenDetailUI;
    }

    public UILabel mLblName;
    public UILabel mLblStar;
    public UILabel mLblLeaveTimes;
    public GameObject mIcon;
    public GameObject mLock;

    private CEliteTaskBaseInfo mInfo;

    public void Init(CEliteTaskBaseInfo info)
    {
        mInfo = info;
        TaskLevelMonsterInfo monster = TaskManager.GetInst().GetMonsterInfo(info.CurrentTaskID);
        if (monster != null)
        {
            mLblName.text = monster.szLevelName;
            UIHelper.SetHeadIconSprite(mIcon, monster.nIconId);
        }
        mLblStar.text = info.StarNum.ToString();
        mLblLeaveTimes.text = info.LeaveTimes.ToString();
        CommonToolScript.SetGameObjectActive(mLock, !info.bState);
        UIEventListener.Get(gameObject).onClick = OnClickItem;
    }

    private void OnClickItem(GameObject go)
    {
        if (!mInfo.bState)
        {
            UIPopupErrorManager.GetInst().ShowClientError(ErrCodeEnum.ChapterInLock, DialogType.Error);
            return;
        }
        if (mInfo.OpenDetailUI != null)
        {
            mInfo.OpenDetailUI(mInfo);
        }
    }
}
