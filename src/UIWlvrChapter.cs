/*
 * Drives a two-step list screen: a grid of chapter buttons and, once one is picked, a grid of that
 * chapter's level buttons. Awake reads the chapter and level resource paths from WlvrManager, and
 * Update then instantiates them three per frame, chapters first and levels only after every
 * chapter is placed. mListType selects which grid ResetList fills, and the Back/Goto methods slide
 * the grids in and out with tweens. Clicks carry data through UIUserData components: a chapter
 * button holds its TaskChapter and a level button its WlvrLevelInfo.
 */
using UnityEngine;
using System.Collections.Generic;
using System;


public class UIWlvrChapter : UIChildPopup
{
    public GameObject mChapterUIPanel;
    public List<GameObject> mChapterList = new List<GameObject>();

    public UIGrid mChapterGrid;
    public GameObject mChapterCollider;
    public GameObject mLevelUIPanel;
    public List<GameObject> mLevelList = new List<GameObject>();
    public UIGrid mLevelGrid;
    public GameObject mLevelCollider;
    public GameObject mBtnBackChapter;
    /// <summary>
    /// Set in OnClickChapterUI before the mode switches to Level, because ResetLevelList reads its
    /// ChapterId to choose the levels.
    /// </summary>
    private TaskChapter mSelectChapter;
    private WlvrListType mListType;

    /// <summary>
    /// Index of the next chapter path to clone. It advances by 3 per batch and may pass the array
    /// length, which is what ends the chapter pass.
    /// </summary>
    private int m_iStartIdx = 0;
    private bool m_bIsChapterCloneFinish = false;
    /// <summary>
    /// Update clears this flag before each batch and CloneChapterGObj sets it back. The finishing
    /// branch leaves it false, so the chapter block stops running after that.
    /// </summary>
    private bool m_bIsClonePartFinish = true;
    private string[] strChapterNameArr = new string[] { };

    private int m_iStartIdx2 = 0;
    private bool m_bIsCloneFinish2 = false;
    private bool m_bIsClonePartFinish2 = true;
    private string[] strLevelNameArr = new string[] { };

    private int mDialogIndex;
    private List<GameObject> mNewLabelList = new List<GameObject>();

    void Awake()
    {
        // Both path arrays are read only once, so chapters or levels added to WlvrManager after
        // Awake get no cloned object. Reading MLevelNameList also sorts the manager's level list
        // by cost.
        strChapterNameArr = WlvrManager.GetInstance().MChapterNameList;
        strLevelNameArr = WlvrManager.GetInstance().MLevelNameList;

        UIEventListener.Get(mBtnBackChapter).onClick = OnClickBackChapter;
    }

    void Update()
    {
        // Example with 7 chapter paths: three frames clone indices 0-2, 3-5 and 6. On the fourth
        // frame m_iStartIdx is 9, so the pass ends and the chapter list is bound, and the level
        // pass can begin in this same Update.
        if (m_bIsClonePartFinish)
        {
            m_bIsClonePartFinish = false;
            if (m_iStartIdx < strChapterNameArr.Length && false == m_bIsChapterCloneFinish)
            {
                CloneChapterGObj();
            }
            else
            {
                m_bIsChapterCloneFinish = true;
                ResetChapterList();
            }
        }

        // Level cloning waits for the chapter pass and then runs three paths per frame in the same
        // way. The else branch leaves m_bIsClonePartFinish2 false, which stops this block once the
        // level pass is done.
        if (m_bIsChapterCloneFinish && m_bIsClonePartFinish2)
        {
            m_bIsClonePartFinish2 = false;
            if (m_iStartIdx2 < strLevelNameArr.Length && false == m_bIsCloneFinish2)
            {
                CloneLevelGObj();
            }
            else
            {
                m_bIsCloneFinish2 = true;
            }
        }
    }

    void CloneChapterGObj()
    {
        GameObject tmpGObj = null;

        for (int i = m_iStartIdx; i < (m_iStartIdx + 3) && i < strChapterNameArr.Length; i++)
        {
            // An entry already in mChapterList at this index is reused. Only missing ones are
            // loaded from Resources and appended, which keeps the list index-aligned with
            // strChapterNameArr.
            if (i < mChapterList.Count)
            {
                tmpGObj = mChapterList[i];
            }
            else
            {
                tmpGObj = GameObject.Instantiate(Resources.Load(strChapterNameArr[i])) as GameObject;
                mChapterList.Add(tmpGObj);
            }
            tmpGObj.transform.parent = mChapterGrid.transform;
            tmpGObj.transform.localScale = Vector3.one;
            tmpGObj.name = strChapterNameArr[i];
        }

        m_iStartIdx += 3;
        m_bIsClonePartFinish = true;

        mChapterGrid.repositionNow = true;
    }

    void CloneLevelGObj()
    {
        GameObject tmpGObj = null;
        for (int i = m_iStartIdx2; i < (m_iStartIdx2 + 3) && i < strLevelNameArr.Length; i++)
        {
            tmpGObj = GameObject.Instantiate(Resources.Load(strLevelNameArr[i])) as GameObject;
            tmpGObj.transform.parent = mLevelGrid.transform;
            tmpGObj.transform.localScale = Vector3.one;
            tmpGObj.name = strLevelNameArr[i];
            GameObject tmpButtonObj = tmpGObj.transform.FindChild("Button").gameObject;
            if (tmpButtonObj.collider.enabled == false)
            {
                UIHelper.SetBtnEnable(tmpButtonObj, true, true, true, false);
            }
            // Strips the folder prefix so the name matches the later lookup. For example,
            // NewUIPrefab/Task/Waizhuan/Level_3001001 becomes Level_3001001, which GetLevelObject
            // finds for level id 3001001.
            tmpGObj.name = tmpGObj.name.Replace("NewUIPrefab/Task/Waizhuan/", string.Empty);
            mLevelList.Add(tmpGObj);
        }

        m_iStartIdx2 += 3;
        m_bIsClonePartFinish2 = true;

        mLevelGrid.repositionNow = true;
    }

    void OnEnable()
    {
        base.OnEnable();
        // While the popup is enabled, each UIMsg_EliteTaskRefresh event redraws whichever list
        // mListType names.
        MsgEventCenter.GetIns().RegisterEvent(MsgEvent.UIMsg_EliteTaskRefresh, ResetList);
    }
    void OnDisable()
    {
        MsgEventCenter.GetIns().UnRegisterEvent(MsgEvent.UIMsg_EliteTaskRefresh, ResetList);
        // Resetting to Chapter mode and redrawing means the popup starts from the chapter list the
        // next time it is shown.
        this.OnClickBackChapter(null);

    }

    public void LoadResourceMethod()
    {
        mNeedCount = 0;
        mNowCount = 0;
    }

    public void FirstControlsMethod()
    {
    }

    public void ShowControlsMethod()
    {
        mListType = WlvrListType.Chapter;
        mChapterUIPanel.SetActive(true);
        ResetChapterList();
        mLevelGrid.repositionNow = true;

        mLevelCollider.SetActive(false);
        mChapterCollider.SetActive(true);

        mLevelUIPanel.SetActive(false);

        BackCharpter();
    }

    void OnClickBackChapter(GameObject go)
    {
        mListType = WlvrListType.Chapter;

        ResetList(null);
    }

    void OnClickChapter(GameObject go)
    {

        // Relies on the UIUserData holding a TaskChapter that ResetChapterList attaches to every
        // chapter object.
        UIUserData tmpUD = go.GetComponent<UIUserData>();
        TaskChapter userTask = (TaskChapter)tmpUD.objData;

        WlvrManager.GetInstance().preBtnInfo = userTask;
        OnClickChapterUI(userTask);
    }

    void OnClickChapterUI(TaskChapter userTask)
    {
        // 判断玩家请求的数据为何种天降奇兵玩法（TYPE 1：武将密室挑战 2：天梯）
            if (
                !WlvrManager.GetInstance().IsWlvrHeroMass(userTask.ChapterId))
            {
                AConfigInfo tmpConfig =
                    ActivitiesManager.GetInstance().GetConfigInfo(userTask.ChapterId.ToString());
                int iRet = ActivitiesManager.GetInstance().InTime(
                   userTask.ChapterId.ToString(), new DateTime(SanGuo.Common.TimeManager.GetIns().GetTime()));
            }
  
        // The chapter is stored before the mode switches, because ResetList in Level mode
        // immediately reads mSelectChapter.
        mSelectChapter = userTask;
        mListType = WlvrListType.Level;

        ResetList(null);
    }

    void OnClickLevel(GameObject go)
    {
        // The button is disabled for 1 second by a coroutine on this component. The checks then
        // run in order: no remaining clears opens the BuyWaiZhuan dialog and stops, a full bag
        // stops, and only after both is the level started.
        StartCoroutine(UIHelper.SetBtnDisableByTime(go, 1.0f,false,false));
        UIUserData tmpUserData = go.GetComponent<UIUserData>();
        WlvrLevelInfo userTask = (WlvrLevelInfo)tmpUserData.objData;
        // NSurClearCount is clamped at zero, so a level at or over its clear limit always goes to
        // the purchase dialog.
        if (userTask != null && userTask.NSurClearCount <= 0)
        {
            UIHelper.ShowTaskDialogSelect(userTask.mLevelID, E_PowerType.BuyWaiZhuan);
            return;
        }
        if (BattleManager.GetInst().BagIsFull(true))
        {
            return;
        }
        // Levels that IsWlvrHeroMass accepts are sent to the server as a hero-party request, and
        // all others start through TaskManager.
        if (WlvrManager.GetInstance().IsWlvrHeroMass(userTask.mLevelID))
        {
            WlvrManager.GetInstance().RequestHeroParty(userTask.mLevelID);
        }
        else
        {
            TaskManager.GetInst().DoTask(userTask.mLevelID);
        }
    }

    private void ResetList(MsgEventParam param)
    {

        mLevelUIPanel.SetActive(true);
        switch (mListType)
        {
            // Chapter mode: BackCharpter slides the chapter grid in from x 800 to 0, while
            // GotoCharpter slides the level grid out from 0 to -800.
            case WlvrListType.Chapter:
                mLevelCollider.SetActive(false);
                mChapterCollider.SetActive(true);
                ResetChapterList();
                BackCharpter();
                GotoCharpter();
                break;
            // Level mode mirrors this: BackLevel slides the level grid in and GotoLevel slides the
            // chapter grid out to the left.
            case WlvrListType.Level:

                mLevelCollider.SetActive(true);
                mChapterCollider.SetActive(false);
                mLevelUIPanel.SetActive(true);
                ResetLevelList();
                BackLevel();
                GotoLevel();
                break;
        }
    }

    private void ResetChapterList()
    {
        // Returns early until the chapter clone pass ends. Update calls this again at that point,
        // so an early call from ShowControlsMethod is not lost.
        if (!m_bIsChapterCloneFinish)
        {
            return;
        }
        mBtnBackChapter.SetActive(false);
        List<TaskChapter> tmpChapterList = WlvrManager.GetInstance().MChapterList;
        int iChapterCount = tmpChapterList.Count;


        TaskChapter chapterInfo = null;
        GameObject chapterObject = null;
        // Indexes mChapterList in the manager's chapter order, so mChapterList must hold at least
        // as many objects as MChapterList has chapters. The clone pass creates one object per
        // chapter known in Awake.
        for (int i = 0, iListCount = tmpChapterList.Count; i < iListCount; ++i)
        {
            chapterObject = mChapterList[i];
            chapterInfo = tmpChapterList[i];
            chapterObject.SetActive(true);
            chapterObject.transform.localScale = Vector3.one;

            // Any failure here, such as a missing Labels child, is caught and logged, so the click
            // binding below still runs for this chapter.
            try
            {
                AConfigInfo tmpConfig =
                    ActivitiesManager.GetInstance().GetConfigInfo(chapterInfo.ChapterId.ToString());
                GameObject btnLabels = chapterObject.transform.FindChild("Labels").gameObject;
                btnLabels.transform.FindChild("LabelClose").gameObject.SetActive(false);
                btnLabels.transform.FindChild("LabelOpen").gameObject.SetActive(false);
                btnLabels.transform.FindChild("LabelTime").gameObject.SetActive(false);
            }
            catch (Exception)
            {
                UIDebug.LogWarning("UIWlvrChapter.ResetChapterList中的3个Label不再显示");
            }

            // Assigning onClick replaces any earlier handler, so repeated resets do not stack
            // callbacks. An existing UIUserData is reused rather than added again.
            UIEventListener.Get(chapterObject).onClick = OnClickChapter;
            UIUserData tmpUS = chapterObject.GetComponent<UIUserData>();
            if (null == tmpUS)
            {
                tmpUS = chapterObject.AddComponent<UIUserData>();
            }
            tmpUS.objData = chapterInfo;
        }
        mChapterGrid.repositionNow = true;
    }

    private void ResetLevelList()
    {
        if (!m_bIsCloneFinish2)
        {
            return;
        }
        mBtnBackChapter.SetActive(true);

        // Every level object is hidden first, so only the selected chapter's levels become visible
        // below.
        foreach (GameObject item in mLevelList)
        {
            item.SetActive(false);
        }

        List<WlvrLevelInfo> tmpTaskLevelList = WlvrManager.GetInstance().GetTaskLevelList(mSelectChapter.ChapterId);
        WlvrLevelInfo levelInfo = null;
        GameObject levelObject = null;

        int iTmpCount = tmpTaskLevelList.Count;
  

        //消除上一层lv.X不能进入的提示文字
        foreach(GameObject picture in mNewLabelList)
            GameObject.DestroyImmediate(picture); 
        // DestroyImmediate removes the previous call's lock labels at once. Clearing the list then
        // leaves it holding only labels made in this call.
        mNewLabelList.Clear();

        for (int i = 0; i < iTmpCount; i++)
        {
            levelInfo = tmpTaskLevelList[i];

            // Each listed level needs a cloned object named Level_<id>. Otherwise GetLevelObject
            // returns null and the calls below throw.
            levelObject = GetLevelObject("Level_" + levelInfo.mLevelID);
            levelObject.SetActive(true);
            levelObject.transform.localScale = Vector3.one;

            levelObject.transform.FindChild("Labels").FindChild("LabelAttackTime").gameObject.GetComponent<UILabel>().text = levelInfo.NSurClearCount.ToString();
            levelObject.transform.FindChild("Labels").FindChild("LabelHpNum").gameObject.GetComponent<UILabel>().text = levelInfo.NNeedAP.ToString();

            GameObject button = levelObject.transform.FindChild("Button").gameObject;
            if (button != null)
            {
                UIUserData userTask = button.GetComponent<UIUserData>();
                if (userTask == null)
                {
                    userTask = button.AddComponent<UIUserData>();
                }

                userTask.objData = levelInfo;

                //等级限制
                bool mbIsLvLimited = CharacterManager.GetInst().GetCharacterInfo().mLevel < TaskManager.GetInst().DictTaskEnterLv[levelInfo.mLevelID].m_iEnterLv;
                // Compares the player's level with the entry level in TaskManager.DictTaskEnterLv,
                // which must contain every listed level id. For example, player level 20 against
                // entry level 25 locks the level, greys it and gives it no OnClickLevel handler.
                UIHelper.ChangeGameObjectDisable(levelObject, mbIsLvLimited);

                if (!mbIsLvLimited)
                {
                    UIEventListener.Get(button).onClick = OnClickLevel;
                }
                else
                {
                    //在灰色碗上显示 开启LV.X
                    GameObject tempObj = new GameObject();
                    tempObj.transform.parent = levelObject.transform;
                    // The label sits at the Texture child's position with z reduced by 200, is
                    // scaled 45 by 45, and is recorded in mNewLabelList so the next call destroys
                    // it.
                    tempObj.transform.localPosition = levelObject.transform.FindChild("Texture").localPosition + new Vector3(0, 0, -200);
                    tempObj.transform.localScale = new Vector3(45, 45, 0);

                    mNewLabelList.Add(tempObj);

                    UILabel tempLabel = tempObj.AddComponent<UILabel>();
                    tempLabel.font = UIHelper.GetFontHuayan();
                    tempLabel.text = UIHelper.GetString(ErrCodeEnum.WaiZhuanUnlockLv, TaskManager.GetInst().DictTaskEnterLv[levelInfo.mLevelID].m_iEnterLv.ToString());
                    tempLabel.color = Color.yellow;
                }
            }
        }

        mLevelGrid.repositionNow = true;
    }

    private GameObject GetLevelObject(string levelName)
    {
        // Linear search by exact name in which the first match wins; null means no object has that
        // name.
        foreach (GameObject obj in mLevelList)
        {
            if (obj.name == levelName)
            {
                return obj;
            }
        }
        return null;
    }

    private void BackCharpter()
    {
        // The panel's y of 180 and its clip centre at y -180 offset each other. The clip window
        // keeps its size from the current clipRange.
        mChapterUIPanel.transform.localPosition = new Vector3(0, 180, mChapterUIPanel.transform.localPosition.z);
        UIPanel tempUIPanel = mChapterUIPanel.GetComponent<UIPanel>();
        tempUIPanel.enabled = true;
        tempUIPanel.clipRange = new Vector4(0, -180, tempUIPanel.clipRange.z, tempUIPanel.clipRange.w);

        // The grid is started at x 800 and tweened to x 0 (sa.x stays 0) while keeping y and z, so
        // it slides in from the right.
        mChapterGrid.transform.localPosition = new Vector3(800f, mChapterGrid.transform.localPosition.y, mChapterGrid.transform.localPosition.z);
        Vector3 sa = new Vector3();
        sa.y = mChapterGrid.transform.localPosition.y;
        sa.z = mChapterGrid.transform.localPosition.z;
        TweenVector3.Begin(mChapterGrid.gameObject, mChapterGrid.transform.localPosition, sa, 8, 0, VectorType.Position, string.Empty, null);
    }

    private void GotoLevel()
    {
        UIPanel tempUIPanel = mChapterUIPanel.GetComponent<UIPanel>();
        // The chapter panel's UIPanel is switched off, and its grid then tweens from x 0 to x
        // -800.
        tempUIPanel.enabled = false;

        mChapterGrid.transform.localPosition = new Vector3(0f, mChapterGrid.transform.localPosition.y, mChapterGrid.transform.localPosition.z);
        Vector3 sa = new Vector3();
        sa.x = -800f;
        sa.y = mChapterGrid.transform.localPosition.y;
        sa.z = mChapterGrid.transform.localPosition.z;
        TweenVector3.Begin(mChapterGrid.gameObject, mChapterGrid.transform.localPosition, sa, 8, 0, VectorType.Position, string.Empty, null);
    }

    public void BackLevel()
    {
        // Same slide-in as BackCharpter, applied to the level panel and grid.
        mLevelUIPanel.transform.localPosition = new Vector3(0, 180, mChapterUIPanel.transform.localPosition.z);
        UIPanel tempUIPanel = mLevelUIPanel.GetComponent<UIPanel>();
        tempUIPanel.enabled = true;
        tempUIPanel.clipRange = new Vector4(0, -180, tempUIPanel.clipRange.z, tempUIPanel.clipRange.w);

        mLevelGrid.transform.localPosition = new Vector3(800f, mLevelGrid.transform.localPosition.y, mLevelGrid.transform.localPosition.z);
        Vector3 sa = new Vector3();
        sa.y = mLevelGrid.transform.localPosition.y;
        sa.z = mLevelGrid.transform.localPosition.z;
        TweenVector3.Begin(mLevelGrid.gameObject, mLevelGrid.transform.localPosition, sa, 8, 0, VectorType.Position, string.Empty, null);
    }

    public void GotoCharpter()
    {
        UIPanel tempUIPanel = mLevelUIPanel.GetComponent<UIPanel>();
        // Same slide-out as GotoLevel, applied to the level panel and grid.
        tempUIPanel.enabled = false;

        mLevelGrid.transform.localPosition = new Vector3(0f, mLevelGrid.transform.localPosition.y, mLevelGrid.transform.localPosition.z);
        Vector3 sa = new Vector3();
        sa.x = -800f;
        sa.y = mLevelGrid.transform.localPosition.y;
        sa.z = mLevelGrid.transform.localPosition.z;
        TweenVector3.Begin(mLevelGrid.gameObject, mLevelGrid.transform.localPosition, sa, 8, 0, VectorType.Position, string.Empty, null);
    }
}
