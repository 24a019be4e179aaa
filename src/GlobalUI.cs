/*
 * Drives several scene-wide UI jobs each frame. It polls the new-player guide and starts its next
 * step after a delay. It listens for recovery-time and player-info messages to run a per-second
 * HP/AP countdown shown on the detail panel, and writes Unity log output to a local file when the
 * log switch is open. A check-mark swipe or drag, or a UIMsg_OperationGM message, toggles a GM
 * panel, which SetGMAnimation then scales and fades in or out over several frames. Handlers are
 * registered in Start and OnEnable and removed in the matching OnDestroy and OnDisable.
 */
using UnityEngine;
using System.Collections;
using System;
using CardGame.Enums;
using LitJson;
using Assets.Script.Item;

public class GlobalUI : MonoBehaviour
{
    /// <summary>
    /// Guide step that the Insert key jumps to through SetNextStep.
    /// </summary>
    public int stepId = 101;
    public MainPlayerInfoDetail detailScript;
    /// <summary>
    /// Copied with isDebugServer into the guide manager when Insert starts the guide.
    /// </summary>
    private bool isDebugInfo = true;
    private bool isDebugBlack = true;
    private bool isDebugServer = false;
    private int checkFrame = 4;
    /// <summary>
    /// Polling interval in seconds for SetNewLead; checkTimeDetail accumulates frame time toward
    /// it.
    /// </summary>
    private float checkTime = 0.01f;

    private float checkTimeDetail = 0f;

    /// <summary>
    /// Remaining HP recovery time as hours, minutes and seconds, reloaded by SetTime and counted
    /// down once a second by RefreshSecond; the Ap trio below works the same way.
    /// </summary>
    private int timeHpH;
    private int timeHpM;
    private int timeHpS;
    private int timeApH;
    private int timeApM;
    private int timeApS;

    private bool isFirst = true;

    /// <summary>
    /// Set by SetScreen when the stat is at its maximum, so the label shows 00:00:00 while the
    /// hidden countdown keeps running.
    /// </summary>
    private bool isStopHp = false;
    private bool isStopAp = false;
    #region GM管理
    /// <summary>
    /// True once the current gesture has passed a point to the right of and below its start; a
    /// release only opens the GM panel if this was reached.
    /// </summary>
    private bool boolIsGou;
    /// <summary>
    /// Gesture duration; for touch only frames in the Moved phase add to it.
    /// </summary>
    private float OpenTouchTime;
    private Vector2 OpenPosStart = Vector2.zero;
    private Vector2 OpenPosEnd = Vector2.zero;

    private UIPanel scrGame;
    private UIPanel scrGM;
    private enum AnimState { None, Open, Close }
    /// <summary>
    /// None means SetGMAnimation does nothing; currFirst makes the next animated frame reset the
    /// speeds and show the GM panel.
    /// </summary>
    private AnimState currAnim;
    private bool currFirst;
    /// <summary>
    /// Per-frame scale step, reset to 0.2 and reduced by animSpeedAdd each frame; alphaSpeed is the
    /// per-frame alpha change and grows by alphaSpeedAdd.
    /// </summary>
    private float animSpeed;
    private float animSpeedAdd = 0.0228f;
    private float alphaSpeed;
    private float alphaSpeedAdd = 0.004f;
    private Vector3 currVecGame = Vector3.zero;
    private Vector3 currVecGM = Vector3.zero;
    #endregion

    void Start()
    {
        MsgEventCenter.GetIns().RegisterEvent(MsgEvent.UIMsg_RecoverTime, SetTime);
        MsgEventCenter.GetIns().RegisterEvent(MsgEvent.UIMsg_RefreshMainPlayerInfo, SetScreen);
        AudioManger.GetIns().IsPlayMusicByType(false, false, false);
    }
    void OnDestroy()
    {
        MsgEventCenter.GetIns().UnRegisterEvent(MsgEvent.UIMsg_RecoverTime, SetTime);
        MsgEventCenter.GetIns().UnRegisterEvent(MsgEvent.UIMsg_RefreshMainPlayerInfo, SetScreen);
    }

    void Update()
    {
        SetNewLead();
        SetGMTrigger();
        SetGMAnimation();
        // End restores normal time scale before showing the home page, so a slowed or paused fight
        // does not stay slowed there.
        if (Input.GetKeyUp(KeyCode.End))
        {
            Time.timeScale = 1;
            UIManager.GetIns().ShowUI(SanGuo.Common.GameUIType.HomePage);
        }
        if (Input.GetKeyUp(KeyCode.F12))
        {
            FightSimulator.GetInstance().OnSkip();
        }
        // Insert forces the guide on with this component's debug flags, loads the guide table and
        // jumps to stepId.
        if (Input.GetKeyDown(KeyCode.Insert))
            {
                NewhandLeadManager.GetInstance().isInstallLead = true;
                NewhandLeadManager.GetInstance().isDebugInfo = isDebugInfo;
                NewhandLeadManager.GetInstance().isDebugServer = isDebugServer;
                NewhandLeadManager.GetInstance().LoadNewHandTabel("Data/NewHandLead");
                NewhandLeadManager.GetInstance().SetNextStep(stepId, true, false);
            }
        // Delete turns the guide off and destroys the CgPanel clone if one exists.
        if (Input.GetKeyDown(KeyCode.Delete))
        {
            NewhandLeadManager.GetInstance().isInstallLead = false;
            NewhandLeadManager.GetInstance().FindBtnFromHero(false, false);
            NewhandLeadManager.GetInstance().StopNewhandLead();

            GameObject go = GameObject.Find("CgPanel(Clone)");
            if (go != null)
            {
                Destroy(go);
            }
        }
        // PageUp flips the guide lock flag and passes its new negation to RecoverLock.
        if (Input.GetKeyDown(KeyCode.PageUp))
        {
            NewhandLeadManager.GetInstance().isInstallLock = !NewhandLeadManager.GetInstance().isInstallLock;
            NewhandLeadManager.GetInstance().RecoverLock(!NewhandLeadManager.GetInstance().isInstallLock, true);
        }
    }
    /// <summary>
    /// Every checkTime seconds, starts WaitForLead when the guide manager is checking UI, its UI is
    /// ready and the previous step is finished.
    /// </summary>
    private void SetNewLead()
    {
        checkTimeDetail += Time.deltaTime;
        if (checkTimeDetail > checkTime)
        {
            checkTimeDetail = 0;
            if (NewhandLeadManager.GetInstance().isCheckUI && NewhandLeadManager.GetInstance().IsUIReady() && NewhandLeadManager.GetInstance().isFinish)
            {
                StartCoroutine(WaitForLead());
            }
        }
    }
    private IEnumerator WaitForLead()
    {
        // Clearing isCheckUI before the wait stops SetNewLead from starting more coroutines while
        // this one is pending.
        NewhandLeadManager.GetInstance().isCheckUI = false;
        yield return new WaitForSeconds(NewhandLeadManager.GetInstance().waitCheckTime);
        NewhandLeadManager.GetInstance().OperationByStep(true);
    }


    /// <summary>
    /// Handler for UIMsg_RefreshMainPlayerInfo. The first call enables screen control in the guide
    /// script; each call recomputes whether HP and AP are full, which RefreshSecond uses to show
    /// zeros.
    /// </summary>
    private void SetScreen(MsgEventParam param)
    {
        if (isFirst)
        {
            isFirst = false;
            NewhandLeadManager.GetInstance().GetLeadScript().CanControlScreen(true);
        }

        CharacterManager.CharacterInfo info = CharacterManager.GetInst().GetCharacterInfo();
        if (info.mHp >= info.mMaxHp)
        {
            isStopHp = true;
        }
        else
        {
            isStopHp = false;
        }

        if (info.mAp >= info.mMaxAp)
        {
            isStopAp = true;
        }
        else
        {
            isStopAp = false;
        }
    }
    /// <summary>
    /// Handler for UIMsg_RecoverTime; param.objParam must be a TimeToEndInfo or the cast throws.
    /// Countdowns whose seconds are negative keep their previous values. It then restarts the
    /// ticker and registers a timer ending nWD seconds from now.
    /// </summary>
    private void SetTime(MsgEventParam param)
    {
        TimeToEndInfo msgInfo = (TimeToEndInfo)param.objParam;

        CharacterManager.GetInst().GetCharacterInfo().m_TimeToEndInfo = msgInfo;
        if (msgInfo.nAP >= 0)
        {
            GetTimeNow(msgInfo, true, ref timeApH, ref timeApM, ref timeApS);
        }
        if (msgInfo.nHP >= 0)
        {
            GetTimeNow(msgInfo, false, ref timeHpH, ref timeHpM, ref timeHpS);
        }

        RefreshTime();

        CTimeManage.CTimeBaseInfo info = new CTimeManage.CTimeBaseInfo();
        info.m_iShowTimeNum = 1;
        info.m_DateOverTime = CTimeManage.GetInstance().GetCurrentTime().AddSeconds(msgInfo.nWD);
        CTimeManage.GetInstance().AddTimeType(CTimeManage.ETimeType.TypeWuDouAttack, info);
    }

    /// <summary>
    /// Splits the chosen remaining seconds into hours, minutes and seconds; for example 3725 gives
    /// 3725/3600 = 1, 125/60 = 2 and 125%60 = 5, shown as 01:02:05.
    /// </summary>
    private void GetTimeNow(TimeToEndInfo info, bool isAp, ref int hour, ref int minu, ref int seco)
    {
        int time = 0;
        if (isAp)
        {
            time = info.nAP;
        }
        else
        {
            time = info.nHP;
        }
        hour = time / 3600;
        minu = (time % 3600) / 60;
        seco = (time % 3600) % 60;
    }
    private void RefreshTime()
    {
        // Cancelling first keeps repeated UIMsg_RecoverTime messages from stacking several
        // repeating calls; the first tick comes one second later.
        CancelInvoke("RefreshSecond");
        InvokeRepeating("RefreshSecond", 1, 1);
    }

    /// <summary>
    /// Ticks both countdowns even when a stat is full, so only the displayed text depends on
    /// isStopHp and isStopAp; detailScript must be assigned.
    /// </summary>
    private void RefreshSecond()
    {
        GetTimePer(ref timeHpH, ref timeHpM, ref timeHpS);
        GetTimePer(ref timeApH, ref timeApM, ref timeApS);

        if (isStopHp)
        {
            SetTimePer(detailScript.forceNext, 0, 0, 0);
        }
        else
        {
            SetTimePer(detailScript.forceNext, timeHpH, timeHpM, timeHpS);
        }

        if (isStopAp)
        {
            SetTimePer(detailScript.powerNext, 0, 0, 0);
        }
        else
        {
            SetTimePer(detailScript.powerNext, timeApH, timeApM, timeApS);
        }
    }

    /// <summary>
    /// Subtracts one second with borrow: 1:00:00 becomes 0:59:59, while at 0:00:00 the borrow
    /// drives hour to -1, which resets everything to zero, so the countdown rests at 0:00:00.
    /// </summary>
    private void GetTimePer(ref int hour, ref int minu, ref int seco)
    {
        seco -= 1;
        if (seco < 0)
        {
            seco = 59;
            minu -= 1;
            if (minu < 0)
            {
                minu = 59;
                hour -= 1;
            }
            if (hour < 0)
            {
                hour = 0;
                minu = 0;
                seco = 0;
            }
        }
    }
    /// <summary>
    /// Pads each part to two digits, so 5 becomes 05; values of 100 or more print in full.
    /// </summary>
    private void SetTimePer(UILabel label, int hour, int minu, int seco)
    {
        string h = hour < 10 ? "0" + hour : hour.ToString();
        string m = minu < 10 ? "0" + minu : minu.ToString();
        string s = seco < 10 ? "0" + seco : seco.ToString();

        label.text = h + ":" + m + ":" + s;
    }
    void OnEnable()
    {
        MsgEventCenter.GetIns().RegisterEvent(MsgEvent.UIMsg_RefUseItem, OnUseItem);
        MsgEventCenter.GetIns().RegisterEvent(MsgEvent.UIMsg_OperationGM, OperationGMPanel);
        // Replaces Unity's single log callback; OnDisable passes null to remove it.
        Application.RegisterLogCallback(HandleLog);
    }
    void OnDisable()
    {
        MsgEventCenter.GetIns().UnRegisterEvent(MsgEvent.UIMsg_RefUseItem, OnUseItem);
        MsgEventCenter.GetIns().UnRegisterEvent(MsgEvent.UIMsg_OperationGM, OperationGMPanel);
        Application.RegisterLogCallback(null);
    }
    private void OnUseItem(MsgEventParam param)
    {
        UsePropRequestInfo info = param.objParam as UsePropRequestInfo;
        ItemManager.getInstance().OnUseItemBack(info);
    }
    #region HandleLog
    /// <summary>
    /// Maps the Unity log type to the level written with each entry: exceptions and errors become
    /// eError, asserts eFatal, warnings eWarning and plain logs eInfo. Nothing is written unless
    /// the SuperGMManager log switch is open.
    /// </summary>
    void HandleLog(string theLogString, string theStackTrace, LogType theLogType)
    {
        KGFeDebugLevel nLevel = KGFeDebugLevel.eInfo;
        switch (theLogType)
        {
            case LogType.Exception:
                nLevel = KGFeDebugLevel.eError;
                break;
            case LogType.Assert:
                nLevel = KGFeDebugLevel.eFatal;
                break;
            case LogType.Error:
                nLevel = KGFeDebugLevel.eError;
                break;
            case LogType.Log:
                nLevel = KGFeDebugLevel.eInfo;
                break;
            case LogType.Warning:
                nLevel = KGFeDebugLevel.eWarning;
                break;
        }
        if (SuperGMManager.Instance.IsOpen(SuperGMManager.OpenType.TypeLog))
        {
            CommonToolScript.WriteLocalFile(DateTime.Now.ToString("yyyy-MM-dd_hh_mm_ss") + ":::" + nLevel + ":::" + theLogString + ":::" + theStackTrace, string.Empty);
        }
    }
    #endregion

    #region 代码-触发;不用修改
    /// <summary>
    /// Recognises a check-mark gesture. The pointer must dip right of and below its start, then be
    /// released right of and above it within one second. Touch, with exactly one finger, needs a
    /// 100 px dip and a release 200 px right and 100 px up. Mouse needs 50 px, then 100 px right
    /// and 10 px up. Each branch runs only on its platform with the GM switch open.
    /// </summary>
    private void SetGMTrigger()
    {
        if (!SuperGMManager.Instance.IsPcOrMac && Input.touchCount == 1 && SuperGMManager.Instance.IsOpen(SuperGMManager.OpenType.TypeGM))
        {
            if (Input.touches[0].phase == TouchPhase.Began)
            {
                OpenPosStart = Input.touches[0].position;
                OpenTouchTime = 0f;
                boolIsGou = false;
            }
            else if (Input.touches[0].phase == TouchPhase.Moved)
            {
                OpenTouchTime += Time.deltaTime;
                if (Input.touches[0].position.x > OpenPosStart.x + 100)
                {
                    if (Input.touches[0].position.y < OpenPosStart.y - 100)
                    {
                        boolIsGou = true;
                    }
                }
            }
            else if (Input.touches[0].phase == TouchPhase.Ended)
            {
                OpenPosEnd = Input.touches[0].position;

                // OpenTouchTime only grows in Moved frames, so a finger held still does not count
                // toward the one-second limit.
                bool b1 = OpenTouchTime < 1.0f;
                bool b2 = OpenPosEnd.x > OpenPosStart.x + 200;
                bool b3 = OpenPosEnd.y > OpenPosStart.y + 100;
                if (b1 && b2 && b3 && boolIsGou) OperationGMPanel(null);
            }
        }
        if (SuperGMManager.Instance.IsPcOrMac && SuperGMManager.Instance.IsOpen(SuperGMManager.OpenType.TypeGM))
        {
            if (Input.GetMouseButtonDown(0))
            {
                OpenPosStart = Input.mousePosition;
                OpenTouchTime = 0f;
                boolIsGou = false;
            }
            else if (Input.GetMouseButton(0))
            {
                OpenTouchTime += Time.deltaTime;
                if (Input.mousePosition.x > OpenPosStart.x + 50)
                {
                    if (Input.mousePosition.y < OpenPosStart.y - 50)
                    {
                        boolIsGou = true;
                    }
                }
            }
            else if (Input.GetMouseButtonUp(0))
            {
                OpenPosEnd = Input.mousePosition;

                bool b1 = OpenTouchTime < 1.0f;
                bool b2 = OpenPosEnd.x > OpenPosStart.x + 100;
                bool b3 = OpenPosEnd.y > OpenPosStart.y + 10;
                if (b1 && b2 && b3 && boolIsGou) OperationGMPanel(null);
            }
        }
    }
    #endregion

    #region 代码-初始化
    /// <summary>
    /// Lazily finds and caches the UIPanel on the object tagged SuperPanel; its scale being exactly
    /// one marks the GM panel as closed.
    /// </summary>
    private UIPanel ScrGame
    {
        get
        {
            if (scrGame == null)
            {
                scrGame = GameObject.FindGameObjectWithTag("SuperPanel").GetComponent<UIPanel>();
            }
            return scrGame;
        }
    }
    /// <summary>
    /// Lazily instantiates the GM prefab beside the game panel, inactive, at scale 2 and alpha 0,
    /// the state the open animation starts from and the close animation returns to.
    /// </summary>
    private UIPanel ScrGM
    {
        get
        {
            if (scrGM == null)
            {
                GameObject go = Instantiate(Resources.Load("NewUIPrefab/SuperGMUI")) as GameObject;
                go.transform.parent = ScrGame.transform.parent;
                go.transform.localPosition = Vector3.zero;
                go.transform.localScale = new Vector3(2, 2, 1);
                go.SetActive(false);
                scrGM = go.GetComponent<UIPanel>();
                scrGM.alpha = 0f;
            }
            return scrGM;
        }
    }
    #endregion

    #region 代码-逻辑
    /// <summary>
    /// The game panel at exactly scale one means the GM panel is closed, so it opens; any other
    /// scale, including mid-animation, closes it. This is also the UIMsg_OperationGM handler, and
    /// param is not read.
    /// </summary>
    private void OperationGMPanel(MsgEventParam param)
    {
        if (ScrGame.transform.localScale == Vector3.one)
        {
            currAnim = AnimState.Open;
        }
        else
        {
            currAnim = AnimState.Close;
        }
        currFirst = true;
    }
    /// <summary>
    /// Open shrinks the game panel toward 0.001 and the GM panel from 2 to 1 while fading the GM
    /// panel in; Close grows both back and fades out faster. The step falls from 0.2 by 0.0228 a
    /// frame, so nine frames cover 0.9792 and the rest moves at the 0.003 floor.
    /// </summary>
    private void SetGMAnimation()
    {
        if (currAnim != AnimState.None)
        {
            if (currFirst)
            {
                currFirst = false;
                animSpeed = 0.2f;
                alphaSpeed = 0.01f;
                ScrGM.gameObject.SetActive(true);
                // Brings the game panel back to the origin, since a finished open moves it to x =
                // 1000.
                ScrGame.transform.localPosition = Vector3.zero;
            }
            currVecGame = ScrGame.transform.localScale;
            currVecGM = ScrGM.transform.localScale;

            if (currAnim == AnimState.Open)
            {
                currVecGame.x -= animSpeed;
                currVecGame.y -= animSpeed;
                currVecGM.x -= animSpeed;
                currVecGM.y -= animSpeed;
                alphaSpeed += alphaSpeedAdd;
                ScrGM.alpha += alphaSpeed;
                animSpeed -= animSpeedAdd;
                animSpeed = Mathf.Clamp(animSpeed, 0.003f, 1f);
                currVecGame.x = Mathf.Clamp(currVecGame.x, 0.001f, 1f);
                currVecGame.y = Mathf.Clamp(currVecGame.y, 0.001f, 1f);
                currVecGM.x = Mathf.Clamp(currVecGM.x, 1f, 2f);
                currVecGM.y = Mathf.Clamp(currVecGM.y, 1f, 2f);
                // These checks read the scales applied on the previous frame, before this method
                // assigns the new ones, so completion is seen one frame after the clamped values
                // are reached.
                if (ScrGame.transform.localScale.x == 0.001f)
                {
                    if (ScrGM.transform.localScale.x == 1f && ScrGM.alpha == 1f)
                    {
                        currAnim = AnimState.None;
                        // Moves the shrunken game panel off to the side while the GM panel is
                        // open.
                        ScrGame.transform.localPosition = new Vector3(1000, 0, 0);
                    }
                }
            }
            else if (currAnim == AnimState.Close)
            {
                currVecGame.x += animSpeed;
                currVecGame.y += animSpeed;
                currVecGM.x += animSpeed;
                currVecGM.y += animSpeed;
                alphaSpeed += alphaSpeedAdd * 2;
                // Close grows alphaSpeed twice as fast and subtracts five times it, so the
                // fade-out is much quicker than the fade-in.
                ScrGM.alpha -= alphaSpeed * 5;
                animSpeed -= animSpeedAdd;
                animSpeed = Mathf.Clamp(animSpeed, 0.003f, 1f);
                currVecGame.x = Mathf.Clamp(currVecGame.x, 0.001f, 1f);
                currVecGame.y = Mathf.Clamp(currVecGame.y, 0.001f, 1f);
                currVecGM.x = Mathf.Clamp(currVecGM.x, 1f, 2f);
                currVecGM.y = Mathf.Clamp(currVecGM.y, 1f, 2f);
                if (ScrGame.transform.localScale.x == 1f)
                {
                    if (ScrGM.transform.localScale.x == 2f && ScrGM.alpha == 0f)
                    {
                        currAnim = AnimState.None;
                        // Exact scale one lets OperationGMPanel's equality test treat the panel as
                        // closed next time.
                        ScrGame.transform.localScale = Vector3.one;
                        ScrGM.gameObject.SetActive(false);
                    }
                }

            }
            ScrGame.transform.localScale = currVecGame;
            ScrGM.transform.localScale = currVecGM;
        }
    }
    #endregion
}
