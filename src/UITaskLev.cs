/*
 * Runs the chapter stage-selection popup: SetLevInfo fixes the chapter in statics, then
 * ShowControls starts LoadMapItems. LoadMapItems instantiates the chapter's map prefab and a
 * boss-label prefab, places a clickable checkpoint for each unlocked stage, and sums their stars
 * into nTotalStarAmont before RefreshMapInfo sets up the boss bar and the three star reward boxes.
 * Clicking a checkpoint fills the detail popup and stores the stage in
 * FightManager.FightMonsterID, which the fight button and both SaoDang buttons then read. Reward
 * boxes at 20, 40 and 60 stars either request their reward at once or show a dialog whose result
 * comes back through OnDialogSelectBox. OnDisable destroys the generated layers, so each showing
 * rebuilds them.
 */
using System;
using System.Collections.Generic;
using Assets.Script.Item;
using SanGuo.Common;
using UnityEngine;
using Assets.Script.CombatSystem;

public class UITaskLev : UIPopupBase
{
    /// <summary>
    /// Chapter id set by SetLevInfo before the panel is shown; it names the map prefab and keys
    /// every star-box reward lookup.
    /// </summary>
    private static int m_nCurChapterId = 0;

    /// <summary>
    /// Difficulty part of the chapter id, shared statically so that every TaskManager query in this
    /// class uses the same value.
    /// </summary>
    public static int m_nCurDifficult;

    /// <summary>
    /// Chapter index within its difficulty, also derived by SetLevInfo; it selects the chapter's
    /// monster and boss lists and prefixes the stage label.
    /// </summary>
    private static int m_nCurCharpterIdx;

    public GameObject m_GObjCloseBtn;

    public GameObject mMapLayerParent;

    public GameObject mLevBtnsLayerParent;

    public GameObject m_btnStartFight;

    public GameObject mGObjSaoDangBtn;

    public GameObject mGObjMoreTimesSaoDangBtn;

    public UILabel m_LabelSaoDangCounts;

    private UITaskBottom m_dBottomBtns;

    private UITaskMap m_dTaskMap;

    public GameObject m_btnBack;
    public GameObject m_btnBossInvade;

    public List<GameObject> mBossEffectList;

    public UILabel m_LabelSaoDangLinNum;

    public GameObject m_GObjsSaoDang;

    public GameObject m_GObjPopupFrame;

    public GameObject m_GObjFirstSkill;

    public UILabel m_LabelTitle;

    public UILabel m_LabelRemainTimes;

    public UILabel m_LabelSilver;

    public UILabel m_LabelJunGong;

    public UILabel m_LabelUsePower;

    public UILabel m_LabelWhichTask;

    public GameObject awardRoot;

    /// <summary>
    /// Team id of the stage currently in progress; checkpoints whose team id is at or below it are
    /// placed on the map and can be fought.
    /// </summary>
    private int m_nLastBattleLevIdx;

    private GameObject mMapLayerGo;

    private GameObject mLevBtnsLayerGo;

    public GameObject[] m_rewardBox;

    public UILabel m_curStarNum;

    /// <summary>
    /// Reward id of the last box clicked; the reward request and the claim check both read it
    /// rather than a parameter.
    /// </summary>
    private int m_nCurSelectBoxRewardId;

    /// <summary>
    /// Star total of the placed checkpoints, reset in ShowControls and added to by AddMapMonster
    /// through a ref argument.
    /// </summary>
    private int nTotalStarAmont;

    public GameObject m_SettleParent;
    public GameObject m_EffectNode;

    /// <summary>
    /// Button text for each of the three boxes, index 0 to 2 for 20, 40 and 60 stars, written by
    /// RefreshRewardBox and passed to the box dialog.
    /// </summary>
    private string[] m_StrTextArray = new string[]
	{
		string.Empty,
		string.Empty,
		string.Empty
	};

    /// <summary>
    /// Description for each box; it is left empty once the box's star threshold is reached and
    /// otherwise holds the not-finished text.
    /// </summary>
    private string[] m_StrDesArr = new string[]
	{
		string.Empty,
		string.Empty,
		string.Empty
	};

    /// <summary>
    /// Set by SetParam when the panel comes back from a detail screen, so the last clicked stage's
    /// popup is reopened once and the flag is then cleared.
    /// </summary>
    private bool mIsDetailBack;

    /// <summary>
    /// Team id of the last clicked checkpoint; LoadMapItems uses it to find the new object for that
    /// stage after the map is rebuilt.
    /// </summary>
    private int m_LastMonsterID;

    private GameObject m_LastClickObj = null;

    /// <summary>
    /// Index returned by ShowClientError for the box dialog, matched in OnDialogSelectBox so that
    /// results from other dialogs are ignored.
    /// </summary>
    private int mDialogIndex;

    private int mIndex;


    public GameObject GetSettleParent() { return m_SettleParent; }
    public GameObject GetEffectNode() { return m_EffectNode; }

    /// <summary>
    /// Tapping the panel background or the close button only hides the detail popup; neither closes
    /// the panel.
    /// </summary>
    private void Start()
    {
        UIEventListener.Get(gameObject).onClick = OnClickBlank;
        UIEventListener.Get(m_GObjCloseBtn).onClick = OnClickBlank;
        UIEventListener.Get(m_btnStartFight).onClick = OnStartFight;
        UIEventListener.Get(m_btnBack).onClick = OnBack;
        UIEventListener.Get(m_btnBossInvade).onClick = this.OnBtnBossInvade;
    }

    private void Update()
    {
    }

    /// <summary>
    /// Splits one combined id into difficulty and chapter index. If TASK_DIGIT were 10000 and
    /// TASKCHAPT_DIGIT 100, id 20304 would give difficulty 20304 / 10000 = 2 and chapter index 304
    /// / 100 = 3. This must run before ShowControls, because all loading reads these statics.
    /// </summary>
    public static void SetLevInfo(int nCharpterId) 
    { 
        m_nCurChapterId = nCharpterId; 
        m_nCurDifficult = nCharpterId / TaskManager.TASK_DIGIT; 
        m_nCurCharpterIdx = nCharpterId % TaskManager.TASK_DIGIT / TaskManager.TASKCHAPT_DIGIT; 
    }

    public override void ShowControls()
    {
        // The boss invade button is hidden only while GetCurTaskCharpterIdx(1) returns 1.
        if (TaskManager.GetInst().GetCurTaskCharpterIdx((byte)1) == 1)
            CommonToolScript.SetGameObjectActive(m_btnBossInvade, false);
        else
            CommonToolScript.SetGameObjectActive(m_btnBossInvade, true);

        m_nLastBattleLevIdx = TaskManager.GetInst().GetCurrentDoingTeamId(m_nCurDifficult);

        List<int> monsterList = TaskManager.GetInst().GetSmallLevMonster(m_nCurDifficult, m_nCurCharpterIdx, 1);

        // Reset before the coroutine starts because AddMapMonster adds to the total; without it,
        // every showing would count the stars again.
        nTotalStarAmont = 0;

        StartCoroutine(LoadMapItems(monsterList, mIsFirstShow));
    }

    /// <summary>
    /// Registers the panel with FightManager and wires the two SaoDang buttons once, in Awake,
    /// since these listeners do not depend on the chapter.
    /// </summary>
    private void Awake()
    {
        FightManager.GetInst().SetUITaskLev(this as UITaskLev);
        UIEventListener.Get(mGObjSaoDangBtn).onClick = OnClickBtnOneTime;
        UIEventListener.Get(mGObjMoreTimesSaoDangBtn).onClick = OnClickBtnMoreTimes;
    }

    private void OnEnable()
    {
        // Each subscription made here is undone in OnDisable; the UITaskMap events are static, so
        // a missed removal would keep calling a disabled panel.
        MsgEventCenter.GetIns().RegisterEvent(MsgEvent.UIMsg_RewardStateChange, RefreshRewardBox);
        UITaskMap.EvnClickMonster += OnClickMonster;
        UITaskMap.EvnClickBlank += OnClickBlank;

        m_nLastBattleLevIdx = 0;
        m_nCurSelectBoxRewardId = 0;
        m_GObjPopupFrame.SetActive(false);

        // If m_LastClickObj still refers to a live object, the popup reopens here. A destroyed
        // object compares equal to null in Unity, so in that case the flag stays set and
        // LoadMapItems reopens the popup after rebuilding the checkpoints.
        OnBossInvadeList();
        if (mIsDetailBack && m_LastClickObj != null)
        {
            mIsDetailBack = false;
            OnClickMonster(m_LastClickObj);
        }

        HideAllSettle();
    }

    /// <summary>
    /// Deactivates every child of m_SettleParent and does nothing when that parent is not assigned.
    /// </summary>
    private void HideAllSettle()
    {
        GameObject fromLocation = GetSettleParent();
        if (fromLocation == null)
            return;

        List<GameObject> SettleList = UIHelper.GetAllChildren(fromLocation);
        foreach (GameObject go in SettleList)
        {
            if (go != null)
                go.SetActive(false);
        }
    }

    private void OnDisable()
    {
        MsgEventCenter.GetIns().UnRegisterEvent(MsgEvent.UIMsg_RewardStateChange, RefreshRewardBox);

        // Destroys the instantiated map and label layers so that the next LoadMapItems starts from
        // empty parents instead of stacking copies.
        UIHelper.DestroyChildren(mMapLayerParent, string.Empty);
        UIHelper.DestroyChildren(mLevBtnsLayerParent, string.Empty);

        UITaskMap.EvnClickMonster -= OnClickMonster;
        UITaskMap.EvnClickBlank -= OnClickBlank;
    }

    /// <summary>
    /// Expects an object array whose first element is a bool, where true marks a return from a
    /// detail screen. A null param, an empty array or false leaves the flag unchanged.
    /// </summary>
    public override void SetParam(object param)
    {
        if (param != null)
        {
            object[] param2 = (object[])param;
            if (param2.Length > 0 && (bool)param2[0])
            {
                mIsDetailBack = true;
            }
        }
    }

    /// <summary>
    /// Redraws the star boxes only once the map layer exists, then sets up the bottom boss bar.
    /// Only 4 or 5 bosses are handled; any other count returns before the lines and boss items are
    /// set. With 5 bosses the loop fills 4 line segments, each holding the stage ids that lie
    /// between two consecutive bosses.
    /// </summary>
    private void RefreshMapInfo(int nDifficult, int nChapterID)
    {
        if (null != mMapLayerGo)
        {

            RefreshRewardBox(nTotalStarAmont);
        }

        UIDebug.Log("1上次打到第:" + m_nLastBattleLevIdx + "个怪", UIDebugLogType.Debug);
        List<TaskLevelMonsterInfo> bossList = GetBossMonsterInfo(nDifficult, nChapterID);
        if (bossList.Count == 4 || bossList.Count == 5)
        {
            for (int i = 0; i < bossList.Count - 1; ++i)
            {
                int nStartBossId = bossList[i].nTeamId;
                int nEndBossId = bossList[i + 1].nTeamId;
                List<int> idList = GetBossBrotherCount(nStartBossId, nEndBossId);
                m_dBottomBtns.SetLintMonsterCount(i, ref idList, m_nLastBattleLevIdx);
            }
            m_dBottomBtns.SetLineState(m_nLastBattleLevIdx);
        }
        else
        {
            return;
        }
        int nBossIndex = 0;
        foreach (TaskLevelMonsterInfo monsterInfo in bossList)
        {
            // Each boss item is wired to OnClickBossItem, which scrolls the map to that boss.
            GameObject goBossItem = m_dBottomBtns.SetBossInfo(nBossIndex, monsterInfo);
            UIEventListener.Get(goBossItem).onClick = OnClickBossItem;
            ++nBossIndex;
        }
    }

    /// <summary>
    /// Coroutine that builds the map step by step, yielding a frame after each instantiated layer
    /// and after each placed checkpoint so the work is spread over frames. On the first showing it
    /// waits half a second before starting. If the chapter prefab cannot be loaded, it stops before
    /// anything else is built.
    /// </summary>
    private IEnumerator<object> LoadMapItems(List<int> monsterList, bool bFirstInit = false)
    {
        if (bFirstInit)
        {
            yield return new WaitForSeconds(0.5f);
        }
        string szPrefebName = "NewUIPrefab/Task/Task_" + m_nCurChapterId;
        UnityEngine.Object prefabObject = ResourceManager.GetIns().LoadCacheRes(szPrefebName, ResUse.EmNormal, ResType.EmSrcouceRes);
        if (null == prefabObject) { yield break; }
        mMapLayerGo = (GameObject)UnityEngine.Object.Instantiate(prefabObject);
        if (mMapLayerGo != null)
        {
            mMapLayerGo.transform.parent = mMapLayerParent.transform;
            mMapLayerGo.transform.localScale = new Vector3(1, 1, 1);
            mMapLayerGo.transform.localPosition = new Vector3(0, 0, 0);
            m_dTaskMap = mMapLayerGo.GetComponent<UITaskMap>();
            yield return null;
        }

        List<TaskLevelMonsterInfo> bossList = GetBossMonsterInfo(m_nCurDifficult, m_nCurCharpterIdx);


        // The label layer prefab is chosen by boss count, so 4 bosses load
        // "NewUIPrefab/Task/TaskLable4".
        szPrefebName = "NewUIPrefab/Task/TaskLable" + bossList.Count;

        mLevBtnsLayerGo = (GameObject)UnityEngine.Object.Instantiate(ResourceManager.GetIns().LoadCacheRes(szPrefebName, ResUse.EmNormal, ResType.EmSrcouceRes));

        mLevBtnsLayerGo.transform.parent = mLevBtnsLayerParent.transform;
        mLevBtnsLayerGo.transform.localPosition = new Vector3(0, 0, 0);
        mLevBtnsLayerGo.transform.localScale = new Vector3(1, 1, 1);

        m_dBottomBtns = mLevBtnsLayerGo.GetComponent<UITaskBottom>();
        yield return null;

        for (int i = 0; i < monsterList.Count; i++)
        {
            int nMonsterId = monsterList[i];
            TaskLevelMonsterInfo monsterInfo = TaskManager.GetInst().AllMonsterInfoList[nMonsterId] as TaskLevelMonsterInfo;

            // Only unlocked stages are placed. Stages later than m_nLastBattleLevIdx in
            // monsterList are skipped, and so are their stars.
            if (monsterInfo != null && monsterInfo.nTeamId <= m_nLastBattleLevIdx)
            {
                GameObject monsterGo = (GameObject)UnityEngine.Object.Instantiate(ResourceManager.GetIns().LoadCacheRes("NewUIPrefab/Task/Task_CheckPoint", ResUse.EmNormal, ResType.EmSrcouceRes));
                m_dTaskMap.AddMapMonster(i, monsterInfo, monsterGo, ref nTotalStarAmont);

                UIEventListener.Get(monsterGo).onClick = OnClickMonster;
                if (monsterInfo.nTeamId == m_nLastBattleLevIdx)
                {
                    GameObject goEffect = (GameObject)UnityEngine.Object.Instantiate(ResourceManager.GetIns().LoadCacheRes("Effect/TX_UI_renwu_dangqian", ResUse.EmNormal, ResType.EmSrcouceRes));
                    // Assigning transform.parent keeps the world position and changes the local
                    // one, so the prefab's local position is read first and written back to place
                    // the effect relative to the checkpoint.
                    Vector3 pos = goEffect.transform.localPosition;
                    goEffect.transform.parent = monsterGo.transform;
                    goEffect.transform.localScale = Vector3.one;
                    goEffect.transform.localPosition = pos;

                }
                // Keeps the object for the last-clicked stage so that its details can be reopened
                // after a detail screen returns.
                if (m_LastMonsterID == monsterInfo.nTeamId)
                {
                    m_LastClickObj = monsterGo;
                }
                yield return null;
            }
        }

        // Runs after every checkpoint is placed so that the reward boxes see the full star total.
        RefreshMapInfo(m_nCurDifficult, m_nCurCharpterIdx);
        m_dTaskMap.MoveToMonster(TaskManager.GetInst().GetCurrentDoingTeamId(1));
        yield return null;

        // The base show step runs only after the map is built, and the popup reopen follows it.
        base.ShowControls();

        if (mIsDetailBack)
        {
            mIsDetailBack = false;
            if (m_LastClickObj != null)
                OnClickMonster(m_LastClickObj);
        }
    }

    private void RefreshRewardBox(MsgEventParam param)
    {
        RefreshRewardBox(nTotalStarAmont);
    }

    /// <summary>
    /// Each box has three children: baoxiang1 for not reached, baoxiang2 for claimable and
    /// baoxiang3 for already claimed. All boxes are reset to the not-reached look, then each
    /// threshold is checked. Example: 45 stars with unclaimed rewards makes boxes 1 and 2
    /// claimable, while box 3 keeps its normal look and the not-reached text.
    /// </summary>
    private void RefreshRewardBox(int nStarAmount)
    {
        m_curStarNum.text = nStarAmount + string.Empty;

        //第一个
        GameObject normalBox1 = UIHelper.GetChildByName(m_rewardBox[0], "baoxiang1");
        GameObject haveGetBox1 = UIHelper.GetChildByName(m_rewardBox[0], "baoxiang2");
        GameObject havedGetBoxEmpty1 = UIHelper.GetChildByName(m_rewardBox[0], "baoxiang3");

        haveGetBox1.SetActive(false);
        havedGetBoxEmpty1.SetActive(false);
        normalBox1.SetActive(true);

        UIEventListener.Get(m_rewardBox[0]).onClick = OnClikBox1;

        //第二个
        GameObject normalBox2 = UIHelper.GetChildByName(m_rewardBox[1], "baoxiang1");
        GameObject haveGetBox2 = UIHelper.GetChildByName(m_rewardBox[1], "baoxiang2");
        GameObject havedGetBoxEmpty2 = UIHelper.GetChildByName(m_rewardBox[1], "baoxiang3");

        haveGetBox2.SetActive(false);
        havedGetBoxEmpty2.SetActive(false);
        normalBox2.SetActive(true);

        UIEventListener.Get(m_rewardBox[1]).onClick = OnClikBox2;

        //第三个
        GameObject normalBox3 = UIHelper.GetChildByName(m_rewardBox[2], "baoxiang1");
        GameObject haveGetBox3 = UIHelper.GetChildByName(m_rewardBox[2], "baoxiang2");
        GameObject havedGetBoxEmpty3 = UIHelper.GetChildByName(m_rewardBox[2], "baoxiang3");

        haveGetBox3.SetActive(false);
        havedGetBoxEmpty3.SetActive(false);
        normalBox3.SetActive(true);

        UIEventListener.Get(m_rewardBox[2]).onClick = OnClikBox3;

        // Descriptions are cleared first so that a box whose threshold is reached ends this call
        // with an empty description.
        for (int i = 0; i < m_StrDesArr.Length; i++)
        {
            m_StrDesArr[i] = string.Empty;
        }

        RewardManager.GameRewardInfo reward = RewardManager.getInstance().GetRewardForTaskBox(m_nCurChapterId, 20);
        if (reward != null && nStarAmount >= 20)
        {
            // A reward whose m_nCurProgress is below AWARD_END counts as not yet claimed.
            if (reward.m_nCurProgress < RewardManager.AWARD_END)
            {
                m_StrTextArray[0] = UIHelper.GetString(ErrCodeEnum.CanRecieve);
                haveGetBox1.SetActive(true);
                havedGetBoxEmpty1.SetActive(false);
                normalBox1.SetActive(false);
            }
            else
            {
                m_StrTextArray[0] = UIHelper.GetString(ErrCodeEnum.YetGet);
                // 已完成 + 已获得
                haveGetBox1.SetActive(false);
                havedGetBoxEmpty1.SetActive(true);
                normalBox1.SetActive(false);
            }
        }
        else
        {
            m_StrTextArray[0] = UIHelper.GetString(ErrCodeEnum.HaveNoReach);
            m_StrDesArr[0] = UIHelper.GetString(ErrCodeEnum.AwardTaskNotFinish, 20.ToString());
        }

        reward = RewardManager.getInstance().GetRewardForTaskBox(m_nCurChapterId, 40);
        if (reward != null && nStarAmount >= 40)
        {
            if (reward.m_nCurProgress < RewardManager.AWARD_END)
            {
                m_StrTextArray[1] = UIHelper.GetString(ErrCodeEnum.CanRecieve);
                haveGetBox2.SetActive(true);
                havedGetBoxEmpty2.SetActive(false);
                normalBox2.SetActive(false);
            }
            else
            {
                m_StrTextArray[1] = UIHelper.GetString(ErrCodeEnum.YetGet);
                // 已完成 + 已获得
                haveGetBox2.SetActive(false);
                havedGetBoxEmpty2.SetActive(true);
                normalBox2.SetActive(false);
            }
        }
        else
        {
            m_StrTextArray[1] = UIHelper.GetString(ErrCodeEnum.HaveNoReach);
            m_StrDesArr[1] = UIHelper.GetString(ErrCodeEnum.AwardTaskNotFinish, 40.ToString());
        }

        reward = RewardManager.getInstance().GetRewardForTaskBox(m_nCurChapterId, 60);
        if (reward != null && nStarAmount >= 60)
        {
            if (reward.m_nCurProgress < RewardManager.AWARD_END)
            {
                m_StrTextArray[2] = UIHelper.GetString(ErrCodeEnum.CanRecieve);
                havedGetBoxEmpty3.SetActive(false);
                normalBox3.SetActive(false);
                haveGetBox3.SetActive(true);
            }
            else
            {
                m_StrTextArray[2] = UIHelper.GetString(ErrCodeEnum.YetGet);
                // 已完成 + 已获得
                haveGetBox3.SetActive(false);
                normalBox3.SetActive(false);
                havedGetBoxEmpty3.SetActive(true);
            }
        }
        else
        {
            m_StrTextArray[2] = UIHelper.GetString(ErrCodeEnum.HaveNoReach);
            m_StrDesArr[2] = UIHelper.GetString(ErrCodeEnum.AwardTaskNotFinish, 60.ToString());
        }
    }

    /// <summary>
    /// The three box handlers differ only in star threshold and array index: box 1 uses 20 stars
    /// and index 0, box 2 uses 40 and index 1, box 3 uses 60 and index 2.
    /// </summary>
    private void OnClikBox1(GameObject obj)
    {
        ShowBoxRewardInfo(20, m_StrTextArray[0], m_StrDesArr[0]);
    }

    private void OnClikBox2(GameObject obj)
    {
        ShowBoxRewardInfo(40, m_StrTextArray[1], m_StrDesArr[1]);
    }

    private void OnClikBox3(GameObject obj)
    {
        ShowBoxRewardInfo(60, m_StrTextArray[2], m_StrDesArr[2]);
    }

    /// <summary>
    /// Looks up the chapter's reward for the threshold and builds one award entry for each gift
    /// slot with a nonzero type, so the dialog lists up to three items. If the box can be claimed,
    /// the reward is requested at once with no dialog. Otherwise a single-button dialog shows the
    /// items, and its result comes back through OnDialogSelectBox.
    /// </summary>
    private void ShowBoxRewardInfo(int nStarNum, string btnText, string description)
    {
        RewardManager.GameRewardInfo reward = RewardManager.getInstance().GetRewardForTaskBox(m_nCurChapterId, nStarNum);
        if (reward != null)
        {
            m_nCurSelectBoxRewardId = reward.m_nId;
            List<DialogAwardInfo> dialoglist = new List<DialogAwardInfo>();
            if (reward.m_GiftType != 0)
            {
                DialogAwardInfo awardInfo = new DialogAwardInfo();
                awardInfo.mType = (AwardType)reward.m_GiftType;
                awardInfo.mID = System.Convert.ToInt32(reward.m_nRewardItemId);
                awardInfo.mCount = reward.m_nRewardItemNum;
                awardInfo.m_strDialogBoxDescript = description;
                dialoglist.Add(awardInfo);
            }
            if (reward.m_GiftType2 != 0)
            {
                DialogAwardInfo awardInfo = new DialogAwardInfo();
                awardInfo.mType = (AwardType)reward.m_GiftType2;
                awardInfo.mID = System.Convert.ToInt32(reward.m_nRewardItemId2);
                awardInfo.mCount = reward.m_nRewardItemNum2;
                awardInfo.m_strDialogBoxDescript = description;
                dialoglist.Add(awardInfo);
            }

            if (reward.m_GiftType3 != 0)
            {
                DialogAwardInfo awardInfo = new DialogAwardInfo();
                awardInfo.mType = (AwardType)reward.m_GiftType3;

                awardInfo.mID = System.Convert.ToInt32(reward.m_nRewardItemId3);
                awardInfo.mCount = reward.m_nRewardItemNum3;
                awardInfo.m_strDialogBoxDescript = description;
                dialoglist.Add(awardInfo);
            }
            if (IsCanTakeBox(m_nCurSelectBoxRewardId))
            {
                RewardManager.getInstance().RequestReward(m_nCurSelectBoxRewardId);
            }
            else
            {
                UIPopupErrorManager.GetInst().RegisterOnDialogSelect(OnDialogSelectBox);
                string[] strButton = { btnText };
                // The returned index is kept so that only this dialog's result can trigger the
                // claim.
                mDialogIndex = UIPopupErrorManager.GetInst().ShowClientError(reward.m_szDesc, DialogType.Award, strButton, objectParam: (object)dialoglist);
            }
        }
        else
        {
            UIDebug.LogError(m_nCurChapterId + "chapter rewardInfo is null");
        }
    }

    /// <summary>
    /// 如果可以领取，返回true   反之false
    /// </summary>
    /// <param name="nId"></param>
    /// <returns></returns>
    private bool IsCanTakeBox(int nId)
    {
        // A box is claimable when the chapter's star total reaches the reward's m_nTotalProgress
        // and its m_nCurProgress is below 1000. Example: 42 stars against a total progress of 40,
        // with progress 0, gives true. A missing reward gives false.
        RewardManager.GameRewardInfo reward = RewardManager.getInstance().GetReward(m_nCurSelectBoxRewardId);
        if (reward != null)
        {
            if (nTotalStarAmont >= reward.m_nTotalProgress && reward.m_nCurProgress < 1000)
            {
                //可以领取
                return (true);
            }
            return (false);
        }

        return (false);
    }

    /// <summary>
    /// Claims only when the result comes from this panel's box dialog and Enter was chosen, and it
    /// re-checks claimability first. The handler unregisters itself after any result, so it fires
    /// at most once per dialog shown.
    /// </summary>
    private void OnDialogSelectBox(int index, SelectType selectType)
    {
        if (mDialogIndex == index && selectType == SelectType.Enter)
        {
            if (IsCanTakeBox(m_nCurSelectBoxRewardId))
            {
                RewardManager.getInstance().RequestReward(m_nCurSelectBoxRewardId);
            }
        }
        UIPopupErrorManager.GetInst().RemoveOnDialogSelect(OnDialogSelectBox);
    }

    /// <summary>
    /// 获得两个boss 中间的小怪数量
    /// </summary>
    /// <param name="nStartBossId"></param>
    /// <param name="nEndBossId"></param>
    /// <returns></returns>
    private List<int> GetBossBrotherCount(int nStartBossId, int nEndBossId)
    {
        // Finds the positions of the two boss ids in the chapter's stage list and returns the ids
        // strictly between them. Example: list 11, 12, 13, 14 with bosses 11 and 14 gives 12 and
        // 13. If the start id is not found its index stays 0, so copying starts at position 1. If
        // the end id is not found its index stays 0, and the result is empty.
        List<int> idList = new List<int>();
        int nStartIndex = 0;
        int nEndIndex = 0;

        List<int> monsterList = TaskManager.GetInst().GetSmallLevMonster(m_nCurDifficult, m_nCurCharpterIdx, 1);

        for (int i = 0; i < monsterList.Count; i++)
        {
            if (monsterList[i] == nStartBossId)
                nStartIndex = i;
            else if (monsterList[i] == nEndBossId)
                nEndIndex = i;
        }

        for (int i = nStartIndex + 1; i < nEndIndex; i++)
            idList.Add(monsterList[i]);

        return (idList);
    }

    /// <summary>
    /// Scrolls the map to the boss whose team id is held in the item's UIUserData, then hides the
    /// detail popup.
    /// </summary>
    private void OnClickBossItem(GameObject gb)
    {
        UIUserData userData = gb.GetComponent<UIUserData>();
        if (null != userData)
        {
            int taskId = userData.nData;

            if (null != m_dTaskMap)
            {
                m_dTaskMap.MoveToMonster(taskId, true);
            }
            OnClickBlank(null);
        }
    }

    /// <summary>
    /// 获得本地某章的boss
    /// </summary>
    private List<TaskLevelMonsterInfo> GetBossMonsterInfo(int nDifficult, int nLevel)
    {
        // Walks the chapter's nested id lists in order and keeps the stage infos with a nonzero
        // byAnchor. Returns an empty list when the difficulty or chapter key is missing.
        List<TaskLevelMonsterInfo> list = new List<TaskLevelMonsterInfo>();
        if (TaskManager.GetInst().MonsterList.ContainsKey(nDifficult) && TaskManager.GetInst().MonsterList[nDifficult].ContainsKey(nLevel))
        {
            List<List<int>> listAll = TaskManager.GetInst().MonsterList[nDifficult][nLevel];
            foreach (List<int> idList in listAll)
            {
                foreach (int Id in idList)
                {
                    TaskLevelMonsterInfo minfo = TaskManager.GetInst().AllMonsterInfoList[Id] as TaskLevelMonsterInfo;
                    if (minfo != null)
                    {
                        if (minfo.byAnchor != 0)
                            list.Add(minfo);
                    }
                }
            }
        }

        return (list);
    }

    private void ShowOrHideSaoDangGObj(int nLevMonsterId)
    {
        ItemInfo itemInfo = ItemManager.getInstance().getItem(4200004);

        TaskLevelMonsterInfo taskLevInfo = TaskManager.GetInst().AllMonsterInfoList[nLevMonsterId] as TaskLevelMonsterInfo;

        // Since && binds tighter than ||, both SaoDang buttons are disabled in any of these cases:
        // the clear limit is used up, the stage's star state is not Task_Star_Max, or item 4200004
        // is missing or its count is 0. The enabled branch reads itemInfo without a null check
        // because a null item always takes the first branch. The multi-run button is enabled only
        // when IsOpenDuoCiSaoDang is set.
        if (taskLevInfo != null && taskLevInfo.nClearNum > 0 && taskLevInfo.nCurClearCount >= taskLevInfo.nClearNum || TaskManager.Task_Star_Max != TaskManager.GetInst().GetTaskStarState(nLevMonsterId) || itemInfo == null || itemInfo.getCount() == 0)
        {
            UIHelper.SetBtnEnable(mGObjSaoDangBtn, false, false, false);
            UIHelper.SetBtnEnable(mGObjMoreTimesSaoDangBtn, false, false, false);

            if (null != m_LabelSaoDangLinNum)
            {
                if (itemInfo == null)
                    m_LabelSaoDangLinNum.text = "0";
                else
                    m_LabelSaoDangLinNum.text = itemInfo.getCount().ToString();
            }
        }
        else
        {
            UIHelper.SetBtnEnable(mGObjSaoDangBtn, true);
            UIHelper.SetBtnEnable(mGObjMoreTimesSaoDangBtn, CharacterManager.GetInst().GetCharacterInfo().IsOpenDuoCiSaoDang);

            m_LabelSaoDangLinNum.text = itemInfo.getCount().ToString();
        }

        m_LabelSaoDangCounts.text = GetSaoDangCount().ToString();
    }

    /// <summary>
    /// Fills the detail popup for a clicked checkpoint whose UIUserData holds the stage id; an
    /// object without that component only becomes m_LastClickObj.
    /// </summary>
    private void OnClickMonster(GameObject obj)
    {
        m_LastClickObj = obj;
        UIUserData userdata = obj.GetComponent<UIUserData>();
        if (null != userdata)
        {
            int nMonsterID = userdata.nData;
            m_LastMonsterID = userdata.nData;
            TaskLevelMonsterInfo monsterInfo = TaskManager.GetInst().AllMonsterInfoList[nMonsterID] as TaskLevelMonsterInfo;
            if (monsterInfo != null)
            {
                NewhandLeadManager.GetInstance().GetLeadScript().CanTriggerScreen(true);
                // Guide screen triggering is enabled for half a second, after which
                // OpenTriggerScreen turns it off again.
                Invoke("OpenTriggerScreen", 0.5f);

                CommonToolScript.SetGameObjectActive(m_GObjPopupFrame, true);

                // Set before ShowOrHideSaoDangGObj because GetSaoDangCount reads the stage from
                // FightManager.FightMonsterID.
                FightManager.GetInst().FightMonsterID = nMonsterID;

                ShowOrHideSaoDangGObj(nMonsterID);

                //如果之前的任务打过了按钮设为可用
                if (m_btnStartFight.collider.enabled == false)
                {
                    UIHelper.SetBtnEnable(m_btnStartFight, true, true, true);
                }

                //第一次攻打此任务，显示首次奖励
                if (nMonsterID == TaskManager.GetInst().GetCurrentDoingTeamId((byte)1))
                {
                    // Example: a drop of 100 silver with a first-clear bonus of 50 shows 150.
                    m_LabelSilver.text = (monsterInfo.nDropGold + monsterInfo.m_iFirstMoney).ToString();
                    m_LabelJunGong.text = (monsterInfo.m_iExploit + monsterInfo.m_iFirstExploit).ToString();
                    CommonToolScript.SetGameObjectActive(m_GObjFirstSkill, true);
                }
                else
                {
                    m_LabelSilver.text = monsterInfo.nDropGold.ToString();
                    m_LabelJunGong.text = monsterInfo.m_iExploit.ToString();
                    CommonToolScript.SetGameObjectActive(m_GObjFirstSkill, false);
                }

                // The label shows the chapter index and the stage number. For example, chapter 3
                // with a stage id whose remainder by TASKLEVEL_DIGIT is 5 reads "3-5".
                m_LabelWhichTask.text = m_nCurCharpterIdx + "-" + (nMonsterID % TaskManager.TASKLEVEL_DIGIT);
                m_LabelTitle.text = monsterInfo.szLevelName;

                // A limit of 0 means no limit and shows the Infinite text. Otherwise the remaining
                // count is clamped at 0, so with nClearNum 5 and 7 clears the label shows "0/5".
                if (monsterInfo.nClearNum == 0)
                {
                    m_LabelRemainTimes.text = UIHelper.GetString(ErrCodeEnum.Infinite);
                }
                else
                {
                    m_LabelRemainTimes.text = Math.Max(0, monsterInfo.nClearNum - monsterInfo.nCurClearCount) + "/" + monsterInfo.nClearNum;
                }
                m_LabelUsePower.text = monsterInfo.nPower.ToString();

                bool bAnchor = monsterInfo.byAnchor == 0 ? false : true;
                if (bAnchor)
                {
                    // For a stage with a nonzero byAnchor, the first drop id is looked up as a
                    // card, and that card's sound is broadcast when the card exists.
                    int monsterType = (int)monsterInfo.dropList[0];
                    NewCardInfo card = NewCardManager.GetInst().GetCard(monsterType);
                    if (card != null)
                    {
                        MsgEventParam param = new MsgEventParam(card.m_nSoundId, AudioPlayer.RandomSoundType.EmClick);
                        MsgEventCenter.GetIns().BroadCastEvent(MsgEvent.UIMsg_PlayRandomSound, param);
                    }
                }

                List<DialogAwardInfo> list = new List<DialogAwardInfo>();

                // Each drop id becomes an award entry typed by UIHelper.GetAwardTypeByID, with a
                // count of 0.
                foreach (int id in monsterInfo.dropList)
                {
                    int TypeID = id;
                    AwardType type = UIHelper.GetAwardTypeByID(TypeID);

                    list.Add(new DialogAwardInfo(type, TypeID, 0, false));
                }
                //掉落物品显示
                UIHelper.SetDialogAward(awardRoot, list, 110, 0.85f);

                UIDebug.Log("2上次打到第:" + m_nLastBattleLevIdx + "个怪", UIDebugLogType.Debug);
                UIDebug.Log("3当前选中了第:" + m_nLastBattleLevIdx + "个怪", UIDebugLogType.Debug);
                // The fight button appears only for unlocked stages. It carries the stage id in
                // its UIUserData, adding that component the first time, so that OnStartFight knows
                // which stage to start.
                if (nMonsterID <= m_nLastBattleLevIdx)
                {
                    m_btnStartFight.SetActive(true);
                    UIUserData userData = m_btnStartFight.GetComponent<UIUserData>();
                    if (null == userData)
                    {
                        userData = m_btnStartFight.AddComponent<UIUserData>();
                    }
                    userData.nData = nMonsterID;
                }
                else
                {
                    m_btnStartFight.SetActive(false);
                }
            }
        }
    }

    void OpenTriggerScreen()
    {
        NewhandLeadManager.GetInstance().GetLeadScript().CanTriggerScreen(false);
    }

    /// <summary>
    /// Opens the handbook detail for the card whose id is held in the clicked object's UIUserData.
    /// </summary>
    void OnClickHead(GameObject go)
    {
        UIUserData data = go.GetComponent<UIUserData>();
        NewCardInfo card = NewCardManager.GetInst().GetCard(data.nData);
        HandBookManager.GetInstance().ShowCardDetail(card);
    }
    
    private void OnClickBlank(GameObject obj)
    {
        CommonToolScript.SetGameObjectActive(m_GObjPopupFrame, false);
    }

    private void OnBack(GameObject gb)
    {
        UIManager.GetIns().ShowUI(GameUIType.Task);
    }
    /// <summary>
    /// Records this panel as the return target before switching to the boss invade UI.
    /// </summary>
    private void OnBtnBossInvade(GameObject gb)
    {
        BossInvadeManager.GetInstance().m_BossMainPanelBack = GameUIType.Task_ChooseLev;
        UIManager.GetIns().ShowUI(GameUIType.BossInvadeMain);

    }

    //僅顯示有鮮吐的Effect
    private void OnBossInvadeList()
    {
        // The effects are shown when any boss is present or a boss award can be received, and
        // hidden otherwise.
        bool bShow = BossInvadeManager.GetInstance().BossCount > 0 || BossInvadeManager.GetInstance().IsCanReceiveBossAward();
        foreach(var go in mBossEffectList)
        {
            go.SetActive(bShow);  
        }
    }
    
    /// <summary>
    /// Disables the button for one second, then checks the stage id from its UIUserData with
    /// IsCanAttack before NewhandLeadManager records and handles the task.
    /// </summary>
    private void OnStartFight(GameObject gb)
    {
        StartCoroutine(UIHelper.SetBtnDisableByTime(gb, 1.0f));
        UIUserData userData = gb.GetComponentInChildren<UIUserData>();

        if (null != userData)
        {
            int nTaskId = gb.GetComponent<UIUserData>().nData;


            if (false == IsCanAttack(nTaskId))
            {
                return;
            }

            NewhandLeadManager.GetInstance().RecardLocalCurrTask(nTaskId);
            NewhandLeadManager.GetInstance().IsLockTask(nTaskId);
        }
    }


    /// <summary>
    /// 返回扫荡次数
    /// </summary>
    /// <returns></returns>
    private int GetSaoDangCount()
    {
        TaskLevelMonsterInfo monster = TaskManager.GetInst().AllMonsterInfoList[FightManager.GetInst().FightMonsterID] as TaskLevelMonsterInfo;
        ItemInfo itemInfo = ItemManager.getInstance().getItem(4200004);
        int nCount = 0;
        if (null != itemInfo && null != monster)
        {
            // Sweep count is capped at 10 and at the number of held 4200004 items, and never goes
            // below 0. Example: nClearNum 5, nCurClearCount 2, 7 items held gives min(3, 10) = 3.
            // With nClearNum 0 (unlimited clears) only the cap of 10 and the item count apply.
            int maxCount = Math.Min(monster.nClearNum == 0 ? 10 : monster.nClearNum - monster.nCurClearCount, 10);
            //最大10次
            nCount = Mathf.Clamp(maxCount, 0, itemInfo.getCount());
        }

        return (nCount);
    }

    /// <summary>
    /// VIP扫荡5次
    /// </summary>
    /// <param name="obj"></param>
    private void OnClickBtnMoreTimes(GameObject obj)
    {
        if (CharacterManager.GetInst().GetCharacterInfo().IsOpenDuoCiSaoDang == false)
        {
            UIPopupErrorManager.GetInst().ShowClientError(ErrCodeEnum.VIPLow, DialogType.Error);
            return;
        }
        // At least one run is requested even when GetSaoDangCount returns 0, and IsCanAttack then
        // checks power for that many runs.
        int nCount = Math.Max(1, GetSaoDangCount());
        if (false == IsCanAttack(FightManager.GetInst().FightMonsterID, nCount))
        {
            return;
        }
        if(TaskManager.Task_Star_Max !=  TaskManager.GetInst().GetTaskStarState(FightManager.GetInst().FightMonsterID))
        {
            UIPopupErrorManager.GetInst().ShowClientError(UIHelper.GetString(ErrCodeEnum.CannotSkipBattle), DialogType.Error);
            return;
        }
        if (TaskManager.Task_Star_Max != TaskManager.GetInst().GetTaskStarState(FightManager.GetInst().FightMonsterID))
        {
            UIPopupErrorManager.GetInst().ShowClientError(UIHelper.GetString(ErrCodeEnum.CannotSkipBattle), DialogType.Error);
            return;
        }

        if (false == IsHaveSaoDangLing())
        {
            return;
        }
        OnClickBlank(obj); //隐藏任务状态信息
        // Marks the coming task as SaoDang and stores the team's role ids in FightManager before
        // DoTask sends it with the run count.
        FightManager.GetInst().BIsSaoDang = true;
        List<long> allytotal = TeamConfigManager.GetIns().GetAllRoleInTeam(false);
        long[] res = allytotal.ToArray();
        FightManager.GetInst().ICurArray = res;
        TaskManager.GetInst().DoTask(FightManager.GetInst().FightMonsterID, 0, 0, res, nCount);
    }
    /// <summary>
    /// Single-run version of OnClickBtnMoreTimes without the permission check. It checks clears,
    /// bag and power, then the star state, then the item, in that order.
    /// </summary>
    private void OnClickBtnOneTime(GameObject obj)
    {
        if (false == IsCanAttack(FightManager.GetInst().FightMonsterID))
        {
            return;
        }

        if (TaskManager.Task_Star_Max !=  TaskManager.GetInst().GetTaskStarState(FightManager.GetInst().FightMonsterID))
        {
            UIPopupErrorManager.GetInst().ShowClientError(UIHelper.GetString(ErrCodeEnum.CannotSkipBattle), DialogType.Error);
            return;
        }

        if (false == IsHaveSaoDangLing())
        {
            return;
        }
        OnClickBlank(obj); //隐藏任务状态信息
        FightManager.GetInst().BIsSaoDang = true;
        List<long> allytotal = TeamConfigManager.GetIns().GetAllRoleInTeam(false);
        long[] res = allytotal.ToArray();
        FightManager.GetInst().ICurArray = res;
        TaskManager.GetInst().DoTask(FightManager.GetInst().FightMonsterID, 0, 0, res);
    }
    /// <summary>
    /// 是否拥有扫荡令
    /// </summary>
    /// <returns></returns>
    private bool IsHaveSaoDangLing()
    {
        // Shows the SaoDangLing error and returns false when item 4200004 is missing or its count
        // is 0.
        ItemInfo itemInfo = ItemManager.getInstance().getItem(4200004);
        if (null == itemInfo || 0 == itemInfo.getCount())
        {   
            UIPopupErrorManager.GetInst().ShowClientError(ErrCodeEnum.SaoDangLing, DialogType.Error);
            return (false);
        }

        return (true);
    }

    /// <summary>
    /// Handles a dialog result only when its index equals mIndex. It then unregisters itself, and
    /// Enter opens the XunBao UI.
    /// </summary>
    void OnSelect(int index, SelectType selectType)
    {
        if (mIndex == index)
        {
            UIPopupErrorManager.GetInst().RemoveOnDialogSelect(OnSelect);

            if (selectType == SelectType.Enter)
            {
                UIManager.GetIns().ShowUI(GameUIType.XunBao);
            }
        }
    }

    /// <summary>
    /// Checks in order and stops at the first failure. When the clear limit is reached, stages with
    /// byAnchor 3 show the daily maximum error and other stages show the task dialog. A full bag
    /// returns false with no dialog here. Finally, power must cover every run: nPower 6 with 3 runs
    /// needs an mAp of at least 18.
    /// </summary>
    private bool IsCanAttack(int taskId, int attackTimes = 1)
    {
        TaskLevelMonsterInfo taskInfo = TaskManager.GetInst().AllMonsterInfoList[taskId] as TaskLevelMonsterInfo;

        if (taskInfo != null && taskInfo.nClearNum != 0 && taskInfo.nCurClearCount >= taskInfo.nClearNum)
        {
            if (taskInfo.byAnchor != 3)
                UIHelper.ShowTaskDialogSelect(taskId, E_PowerType.NONO);
            else
                UIPopupErrorManager.GetInst().ShowClientError(UIHelper.GetString(ErrCodeEnum.TodayCountIsMax, taskInfo.nCurClearCount.ToString()), DialogType.Error);
            return (false);
        }

        if (BattleManager.GetInst().BagIsFull())
        {
            return (false);
        }

        CharacterManager.CharacterInfo character = CharacterManager.GetInst().GetCharacterInfo();
        if ((taskInfo.nPower * attackTimes) > character.mAp)
        {
            UIHelper.ShowPowerDialogSelect();
            return (false);
        }

        return (true);
    } 
}
