/*
 * Runs the step-by-step beginner tutorial. It loads step rows and story rows from XML resources,
 * then moves through steps by ID; each step names a UI screen, a target object, a highlight
 * rectangle, dialog content and the input that completes it. SetNextStep picks a step, after the
 * one-time setup in SetNextStepStart and the stop checks in SetNextStepBool, and keeps it in
 * curNewHandLeadInfo. IsUIReady then locates the target, and OperationByStep draws the overlay
 * and, on its animation pass, attaches one completion handler through ControlEvent. When that
 * handler fires, ButtonNextStep updates the overlay, may report to the server and calls
 * SetNextStep with the row's next step ID, while StopNewhandLead detaches handlers and clears the
 * shared step state.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Xml;
using Assets.Script.Controls.NewUICode.Main;
using Assets.Script.Friend;
using UnityEngine;
using SanGuo.Common;
using CardGame.Enums;

/// <summary>
/// A single process-wide instance holds all tutorial state. GetInstance creates it and LeaveGame
/// drops it, so nothing here is per-scene.
/// </summary>
public class NewhandLeadManager
{
    public const string WARCRAFT_NEWHAND_NAME = "NewHandWarcraftIcon";
    private const string ASK_CARD_R_ID = "NewhandLeadAskRId";
    private const int ASK_CARD_STEP = 1505;
    private const int ASK_CARD_SORT = 94;
    private const int ASK_CARD_TALENT = 500016;
    private const int WUDOU_STEP = 68;
    //停止引导的步骤号
    private const int STOP_ID = 100000;

    //标记步骤
    public enum ENewHandSpecialID
    {
        /// <summary>
        /// Task IDs here use the encoding built by GetCurrTaskID, 1000000 + bigId*10000 +
        /// smallId*100 + taskId. For example, 1020101 is bigId 2, smallId 1, taskId 1.
        /// </summary>
        IDTask2_1ID = 1020101,//第二章第一个关卡
        IDTaskID1_20ID = 1010120,//完成第一章
        IDTaskID1_5ID = 1010105,//完成第一章第五个关卡
        IDTaskID1_2ID = 1010102,//完成第一章第二个关卡
        IDTaskID1_4ID = 1010104,//完成第一章第四个关卡
        IDItemMall = 10004,//商城ID
        /// <summary>
        /// IDFightPVP and IDLeadStepTittleType share the value 3. Casting the number 3 to this enum
        /// cannot tell them apart, and the same goes for other shared values.
        /// </summary>
        IDFightPVP = 3,//PVP商人头部ID
        IDItemWarcraftFenshi = 4300002,//今日焚世装备ID
        IDItemWarcraftCheXuan = 4300006,//今日魅影装备ID
        IDTreasureGrab = 16,//资源掠夺新手引导
        IDLeadStepTittleType = 3,//出战阵型新手引导大步骤
        IDChangeTeam = 2,//换阵新手引导大步骤
        IDStepNewUser = 0,//新手引导开始步骤
        IDStepStrengthBag = 96,//体力背包ID

        /// <summary>
        /// Friend and Ghost are guide group numbers compared against a row's mAllTittleType in
        /// IsNewUserSpecialStep. Tanlent (1506) is compared against the step ID itself.
        /// </summary>
        IDLeadStepTittleTypeFriend = 6,//出战好友队大步骤
        IDLeadStepTittleTypeGhost = 8,//出战好友队大步骤
        /// <summary>
        /// 才华新手引导开始id
        /// </summary>
        IDLeadStepTittleTypeTanlent = 1506,//升星之后
        //阵容
        IDLiuBei = 1520080,
        IDSunQuan = 1530070,
        IDCaoCao = 1510080,
        /// <summary>
        /// In SetNextStepBool, group 100 is exempt from the rule that reaching a group's highest
        /// step ID stops the lead.
        /// </summary>
        IDReturnTittleType = 100,
    }

    //提供了封闭访问的类，统一管理所有引导
    //工作方式：根据mID而启动。在每步完成检测是否为结束步骤，以确定是否需要开始下一步

    //leadScript是脚本调用的突破口，指向各个对象
    //currentUIBtn指向上一步ui对象，查询操作原理；指向当前步ui对象，对象操作原理；
    //curNewHandLeadInfo指向当前步信息，旧的NewhandlLead也会指向老的新手引导信息，用于重置
    //nextNewHandLeadInfo是用来隐藏UILead的，退出的时候不要销毁

    public bool isDebugInfo = false;//日志开关
    /// <summary>
    /// When set, steps with mIsServer &gt; 0 advance locally in ButtonNextStepFinish. Otherwise
    /// ButtonNextStepFinish does not advance those steps itself.
    /// </summary>
    public bool isDebugServer = false;//服务端发请求
    public bool isInstallStory = false;//开关：开启引导
    /// <summary>
    /// When false, IsLockUI reports nothing as locked. RecoverLock writes this flag when called
    /// with isAll true.
    /// </summary>
    public bool isInstallLock = true;//开关：开启锁
    /// <summary>
    /// When false, SetNextStepBool stops the lead for any step it is given.
    /// </summary>
    public bool isInstallLead = true;//开关：开启引导
    /// <summary>
    /// Raised by SetNextStep, OperationByStep and ControlEvent when the current step's UI still has
    /// to be checked. Lowered again by ResetNewhandLead.
    /// </summary>
    public bool isCheckUI = false;//开关：开启按钮检测
    public bool isMpChangedChange = false;
    public bool isFinish = true;
    public bool isUnLockTeam = false; //是否解锁登录时的5个队型(默认否!!)

    //对象
    private UINewhandLead leadScript;
    /// <summary>
    /// Parent for a newly created NewhandLead prefab. It is looked up once through the RootPanel
    /// tag and then reused.
    /// </summary>
    private Transform panelRoot;
    /// <summary>
    /// The NewhandLead object last found or created by GetLeadScript. DestroyLeadObj destroys this
    /// one.
    /// </summary>
    private GameObject leadObj;
    /// <summary>
    /// Target object of the current step, chosen in IsBtnReady from the row's mUIObj and
    /// mUIObjType. ControlEvent attaches the completion handler to it, and whether it is null
    /// decides several overlay branches. ResetNewhandLead clears it.
    /// </summary>
    public GameObject currentUIBtn;
    /// <summary>
    /// Drop target of a drag step. LeadHeroHeadDrop and BingFaDrop compare the dropped-on object's
    /// name with this object's name.
    /// </summary>
    GameObject currentUIBtn2;
    public delegate void EventHandlerDragItem(NewhandLeadInfo info);
    //大界面处理委托：建筑按钮，底部按钮，头像按钮，拖拽等
    MainUIButtonDrag dragScript;
    //地图脚本:地图处理脚本
    UITaskMap mapScript;
    //屏幕缩放比例
    private float rootScale;
    /// <summary>
    /// Set when a step passes SetNextStepBool or when the first-step guide UI loads. Only
    /// StopNewhandLead clears it; IsNewhandLeading and NotControlScreen read it.
    /// </summary>
    private bool isLeading = false;
    /// <summary>
    /// One-shot subscriber hooks. IsBtnReady calls EventDragItem for object types 8, 11, 12, 13 and
    /// 17, and EventFindButton for types 14 and 16, then sets the field to null. A subscriber must
    /// therefore register again for every step it wants to handle.
    /// </summary>
    public EventHandlerDragItem EventDragItem;

    public EventHandlerDragItem EventFindButton;

    //需要修正的关卡数
    //当前关卡
    public int currTask;
    //服务器记录最大关卡
    private int currTaskIdMax;
    //服务器记录的当前关卡
    private int currTaskIdNow;

    //下一关卡的计时时长，应该大于1.3f
    public float waitCheckTime;
    //是否返回上一步，如果是，需要从currRecord里移除掉当前recordId
    private bool isReturnPoint = false;
    /// <summary>
    /// Null until the first GetInstance call and again after LeaveGame.
    /// </summary>
    private static NewhandLeadManager instance;
    private NewhandLeadManager() { }
    /// <summary>
    /// Creates the instance lazily on first use. Later calls return the same object until LeaveGame
    /// clears the static field.
    /// </summary>
    public static NewhandLeadManager GetInstance()
    {
        if (instance == null)
        {
            instance = new NewhandLeadManager();
        }
        return instance;
    }

    /// <summary>离开游戏: the next entering starts the lead as the first of a run (SetNextStepStart).</summary>
    public static void LeaveGame()
    {
        // The next GetInstance builds a fresh object with empty tables and isFirst true.
        // LoadNewHandTabel has to run again before steps can be looked up.
        instance = null;
    }

    private SanGuoPeer peer;
    //该脚本一直在NewHandLead节点上，用于重置UICamera
    private GameObject blackObj;

    /// <summary>
    /// Written only by RecordIsSuccess: true when the reported fight result code is 1, false for
    /// any other code.
    /// </summary>
    private bool isFightSuccess = false;


    //包含了新手引导信息的字典
    private Dictionary<int, NewhandLeadInfo> allNewHandLeadInfo = new Dictionary<int, NewhandLeadInfo>();

    /// <summary>
    /// Every loaded row grouped by mAllTittleType, including rows whose ID repeats an earlier one.
    /// allNewHandLeadInfo keeps only the first row per ID. GetNewHandLeadInfo sorts each list by ID
    /// to find a group's first and last step.
    /// </summary>
    private Dictionary<int, List<NewhandLeadInfo>> m_DicTittleLeadInfo = new Dictionary<int, List<NewhandLeadInfo>>();


    /// <summary>
    /// Story rows by ID, replaced on each LoadGameStory. m_DicGameStoty indexes the same rows by
    /// type and then by ID.
    /// </summary>
    private Hashtable allGameStory = new Hashtable();
    private Dictionary<int, Dictionary<int, GameStory>> m_DicGameStoty = new Dictionary<int, Dictionary<int, GameStory>>();

    //当前新手引导项，随新手引导步骤的变化而变化，会销毁的
    public NewhandLeadInfo CurrNewHandLeadInfo
    {
        get
        {
            return this.curNewHandLeadInfo;
        }
    }

    /// <summary>
    /// Holds the table's own row object, not a copy. Changes made through it, such as the pause
    /// flags cleared in SetNextStep or the list consumed by ReturnStep, persist for later visits to
    /// the same step.
    /// </summary>
    private NewhandLeadInfo curNewHandLeadInfo = new NewhandLeadInfo();

    /// <summary>
    /// Row named by the current step's mStepID, read without validation. IsNextAdvert uses it to
    /// keep the helper visible across two consecutive picture steps, and BlackOperation replaces a
    /// null here with a new row before reading it.
    /// </summary>
    private NewhandLeadInfo nextNewHandLeadInfo = new NewhandLeadInfo();

    //开始的步骤id:1,针对tiyan.xml，是个过渡
    private List<int> idsStart = new List<int>();
    /// <summary>
    /// SetParam fills this list with 0, -1, -2 and 1. SetNextStepBool accepts these IDs even when
    /// the table has no row for them. SetNextStepStart compares with IdsStart[0], and IsLockUI
    /// compares with IdsStart[1].
    /// </summary>
    public List<int> IdsStart
    {
        get { return idsStart; }
    }

    //停止引导的步骤，避免被不必要的引导打断
    private List<int> idsStop = new List<int>();
    public List<int> IdsStop
    {
        get { return idsStop; }
    }

    private List<int> idsContinue = new List<int>();
    /// <summary>
    /// ButtonNextStepFinish resumes the paused battle when the step being finished has one of these
    /// IDs.
    /// </summary>
    public List<int> IdsContinue
    {
        get { return idsContinue; }
    }

    //取得当前引导步骤
    public int GetCurrStep
    {
        get
        {
            // With no current step this returns STOP_ID. Callers therefore read "stopped" both
            // after StopNewhandLead and in the moment between ResetNewhandLead and a successful
            // lookup.
            if (curNewHandLeadInfo != null)
            {
                return this.curNewHandLeadInfo.mID;
            }
            else
            {
                return STOP_ID;
            }
        }
    }

    //标题类型 单步positionID
    private List<string> leadTitle = new List<string>();
    public List<string> LeadTitle
    {
        get { return leadTitle; }
    }

    //服务器记录的当前关卡
    public int CurrTaskIdNow
    {
        get { return currTaskIdNow; }
    }


    //是否是广告
    public bool IsNextAdvert
    {
        get
        {
            // True only when both the current and the next row have a positive ID, trigger
            // operation 0 (a tap anywhere on the screen, as ControlEvent treats it) and a
            // non-empty picture name. Any one failing condition makes it false.
            return nextNewHandLeadInfo.mID > 0 && nextNewHandLeadInfo.mTriggerOperation == 0 && nextNewHandLeadInfo.mPic1 != string.Empty && curNewHandLeadInfo.mID > 0 && curNewHandLeadInfo.mTriggerOperation == 0 && curNewHandLeadInfo.mPic1 != string.Empty;
        }
    }

    public void SetPeer(SanGuoPeer peer)
    {
        this.peer = peer;
    }

    //获取脚本
    public UINewhandLead GetLeadScript()
    {
        // Looks the overlay up by name on every call. If it has been destroyed, it is rebuilt from
        // the NewUIPrefab/NewhandLead resource under the RootPanel object, at zero local position
        // and unit scale.
        leadObj = GameObject.Find("NewhandLead");
        if (!leadObj)
        {
            if (!panelRoot)
            {
                // Needs an object tagged RootPanel. If none exists, .transform on the null result
                // throws.
                panelRoot = GameObject.FindGameObjectWithTag("RootPanel").transform;
            }

            leadObj = GameObject.Instantiate(Resources.Load("NewUIPrefab/NewhandLead")) as GameObject;
            // The name is set so that the GameObject.Find above finds this instance next time
            // instead of creating another one.
            leadObj.transform.name = "NewhandLead";
            leadObj.transform.parent = panelRoot;
            leadObj.transform.localPosition = Vector3.zero;
            leadObj.transform.localScale = Vector3.one;
        }
        // Unity's overloaded boolean test also counts a destroyed component as missing, so after
        // the overlay is rebuilt the component is fetched again.
        if (!leadScript)
        {
            leadScript = leadObj.GetComponent<UINewhandLead>();
        }

        return leadScript;
    }


    public bool IsStopLead(int cuRStep)
    {
        return cuRStep == STOP_ID;
    }

    public void DestroyLeadObj()
    {
        GameObject.Destroy(leadObj);
    }

    //自动适配引导效果,在NewhandLead场景的脚本调用
    //NewhandLead为root，scale为响应值
    public Vector3 GetWorldPosition(Vector3 localPosition)
    {
        // A rootScale of 0 means the scale has not been read yet; it is then cached from the
        // Root-tagged object's x scale. Example: a scale of 0.0025 turns local (400, 200, 0) into
        // (1, 0.5, 0).
        if (rootScale == 0)
        {
            rootScale = GameObject.FindGameObjectWithTag("Root").transform.localScale.x;
        }

        return localPosition * rootScale;
    }
    //NewhandLead下，本地值，
    public float GetLocalValue(Transform trans, float worldPosition)
    {
        // Divides by each transform's y scale, walking from trans up to the scene root, which
        // undoes the scale chain. Example: 8 with trans scale 2 under a root of scale 4 gives 8/2
        // = 4, then 4/4 = 1.
        if (trans.parent)
        {
            worldPosition = worldPosition / trans.localScale.y;
            return GetLocalValue(trans.parent, worldPosition);
        }
        else
        {
            worldPosition = worldPosition / trans.localScale.y;
            return worldPosition;
        }
    }



    //设置下一新手引导步骤，由客户端和服务端提供新指令
    //参数：当前步,false组从客户端 true是从服务端，本地设置的提示新引导是否返回上个检测点，
    public void SetNextStep(int curStep, bool isFromServer = false, bool isReturnPoint = false)
    {
        // Stored on the instance because ReturnStep, SetNextStepStart, SetNextStepReturnPoint and
        // IsUIReady read the flag later. ReturnStep then rewrites curStep before anything else
        // uses it.
        this.isReturnPoint = isReturnPoint;
        //记录数据
        CommonToolScript.WriteLocalFile("未经验证的引导步骤：" + curStep + "," + isFromServer + "," + this.isReturnPoint, string.Empty);
        UIDebug.LogWarning("未经验证的引导步骤：" + curStep + "," + isFromServer + "," + this.isReturnPoint);

        //新手指导的步骤是从配置表中的ID获取
        //根据是否返回上一个回滚点  returnstep记录上一步的检查点
        ReturnStep(ref curStep);

        //每次进来走，出去是不走的
        if (!SetNextStepStart(curStep))
        {
            // On the first call of a run, SetNextStepStart does one-time setup and returns false.
            // That step is then left to CUINewUserGuideManage and never reaches the table path
            // below.
            return;
        }
        //检测是否请求、处理步骤信息
        if (!SetNextStepBool(curStep, isFromServer))
        {
            // SetNextStepBool has already stopped the lead for a disabled lead, STOP_ID, an
            // unknown step or the last step of a group.
            return;
        }

        //回滚点记录，在正常新手引导检测点继续检测
        SetNextStepReturnPoint(curStep, isFromServer);

        // Below, ResetNewhandLead clears the previous target, next row and isCheckUI before the
        // lookup. GetLeadInfoById with isCheck stops the lead and returns null for a missing or
        // invalid row.
        if (isDebugInfo)
        {
            UIDebug.Log("1_____从" + (isFromServer ? "服务端" : "客户端") + "获得当前引导步骤=" + curStep, UIDebugLogType.Debug);
        }

        //重置操作
        ResetNewhandLead();

        //设置新手引导信息
        curNewHandLeadInfo = GetLeadInfoById(curStep, true);
        //非引导操作
        if (curNewHandLeadInfo != null && (curNewHandLeadInfo.mIsStop == 1 || curNewHandLeadInfo.mIsBreak > 0))
        {
            //特殊步骤
            currTask = curNewHandLeadInfo.mIsBreak;
            if (isDebugInfo)
            {
                UIDebug.Log("2_暂停=" + currTask, UIDebugLogType.Debug);
            }
            // This is a pause row: mIsBreak is copied to currTask and both flags are zeroed on the
            // shared table row. A later SetNextStep with the same ID therefore shows the step
            // instead of pausing again. Example: mIsBreak 1010105 leaves currTask = 1010105 with
            // isCheckUI still false.
            curNewHandLeadInfo.mIsStop = 0;
            curNewHandLeadInfo.mIsBreak = 0;
            return;
        }

        if (curNewHandLeadInfo != null)
        {
            if (isDebugInfo)
            {
                UIDebug.Log("2_找到对应引导信息=" + curNewHandLeadInfo.mID, UIDebugLogType.Debug);
            }

            // The row is valid, so a UI readiness check is requested.
            isCheckUI = true;

            if (curNewHandLeadInfo.mStepID != 0)
            {
                // The next row is fetched without validation, so a missing next row does not stop
                // the lead here.
                nextNewHandLeadInfo = GetLeadInfoById(curNewHandLeadInfo.mStepID, false);
            }
        }
    }

    /// <summary>
    /// Runs in two passes chosen by isAnimation. The true pass attaches the completion handler and
    /// draws the cut-out mask with SetBlack; the false pass draws the arrow, dialog, person, hand
    /// and advert. The mask comes from the row's mBlackRect if it has width, the whole screen for
    /// tap-anywhere steps, and otherwise the largest background widget under currentUIBtn.
    /// </summary>
    public void OperationByStep(bool isAnimation)
    {
        if (isDebugInfo)
        {
            UIDebug.Log("4_操作UI", UIDebugLogType.Debug);
        }
        if (curNewHandLeadInfo == null)
        {
            Debug.LogError("OperationByStep");
            return;
        }
        if (isAnimation)
        {
            ControlEvent(true);
        }
        NewhandLeadInfo.EDragType dragType = NewhandLeadInfo.EDragType.TypeNone;
        // Only object types 4 and 15 are passed to SetBlack as a drag type, and their integer
        // values are cast directly into EDragType.
        if (curNewHandLeadInfo.mUIObjType == 4 || curNewHandLeadInfo.mUIObjType == 15)
        {
            dragType = (NewhandLeadInfo.EDragType)curNewHandLeadInfo.mUIObjType;
        }

        bool isTransparent = curNewHandLeadInfo.mIsTransparent == 1 ? true : false;

        //绘制镂空界面
        if (curNewHandLeadInfo.mBlackRect.width > 0)
        {
            //镂空界面
            if (isAnimation)
            {
                GetLeadScript().SetBlack(curNewHandLeadInfo.mBlackRect, true, isTransparent, true, dragType, true, curNewHandLeadInfo.mRadian);
            }
            else
            {
                // The arrow anchor is the top-centre of the rectangle, with its height passed
                // along. For mBlackRect (100, 50, 40, 20) the anchor is (120, 50, 0) with height
                // 20.
                GetLeadScript().SetArrow(new Vector3((curNewHandLeadInfo.mBlackRect.x + curNewHandLeadInfo.mBlackRect.width / 2), curNewHandLeadInfo.mBlackRect.y,0), Vector3.zero, true, true, curNewHandLeadInfo.mBlackRect.height);
            }
        }
        else if (curNewHandLeadInfo.mTriggerOperation == 0)
        {
            //镂空界面
            if (isAnimation)
            {
                GetLeadScript().SetBlack(new Rect(0, 0, 0, 0), true, isTransparent, true, dragType, false, curNewHandLeadInfo.mRadian);
            }
            else
            {
                GetLeadScript().SetArrow(curNewHandLeadInfo.mArrowPos, curNewHandLeadInfo.mArrowRotate, true, false, 0);
            }
        }
        else if (null != currentUIBtn)
        {
            // Rectangle of the largest background widget under the target; an empty rectangle if
            // the target has none.
            Rect rect = SetBlackAuto(currentUIBtn);
            if (isAnimation)
            {
                //绘制当前操作对象之后的界面的镂空界面和指向箭头
                GetLeadScript().SetBlack(rect, true, isTransparent, false, dragType, true, curNewHandLeadInfo.mRadian);
            }
            else
            {
                Vector3 arrowPos = new Vector3(rect.x + rect.width / 2, rect.y, 0);
                Vector3 arrowRotate = new Vector3(0, 0, 0);
                GetLeadScript().SetArrow(arrowPos, arrowRotate, false, true, rect.height);
            }
        }
        //箭头
        if (!isAnimation)
        {
            // A configured non-zero arrow position gets a second SetArrow call after whichever
            // branch ran above.
            if (curNewHandLeadInfo.mArrowPos.x != 0 || curNewHandLeadInfo.mArrowPos.y != 0 || curNewHandLeadInfo.mArrowPos.z != 0)
            {
                Vector3 arrowPos = new Vector3(curNewHandLeadInfo.mArrowPos.x, curNewHandLeadInfo.mArrowPos.y, 0);
                GetLeadScript().SetArrow(arrowPos, curNewHandLeadInfo.mArrowRotate, true, false, 0);
            }
            GetLeadScript().SetDialog(curNewHandLeadInfo.mPersonName, curNewHandLeadInfo.mTextContent, curNewHandLeadInfo.mDialogRect, curNewHandLeadInfo.mTextSize, curNewHandLeadInfo.mTextLength, curNewHandLeadInfo.m_vecTextPos);
            GetLeadScript().SetPerson(curNewHandLeadInfo.mPersonPos, curNewHandLeadInfo.mPersonRotate, curNewHandLeadInfo.mPersonScale);
            GetLeadScript().SetHand(curNewHandLeadInfo.mHandPosBegin, curNewHandLeadInfo.mHandPosEnd);
            GetLeadScript().SetAdvert(curNewHandLeadInfo.mPic1, curNewHandLeadInfo.mPicPos1, curNewHandLeadInfo.mTriggerOperation);
        }

        // A step that needs a target but has none yet requests another UI check instead of
        // failing.
        if (null == currentUIBtn && curNewHandLeadInfo.mTriggerOperation != 0)
        {
            isCheckUI = true;
        }
    }

    //当前步骤，从往回的步骤找出一个点，供检测
    private void ReturnStep(ref int iStep)
    {
        // Applies only to a return request. The first entry of the row's m_ListReturnStep becomes
        // the step and is removed from the shared row, so repeated returns walk the list. Example:
        // a list of 5, 3 gives 5, then 3, after which iStep is left unchanged.
        if (isReturnPoint)
        {
            NewhandLeadInfo info = GetLeadInfoById(iStep, true);
            if (iStep == 0)
            {
                // Returning to step 0 re-arms the first-call setup, so the following
                // SetNextStepStart treats it as the start of a run.
                isFirst = true;
            }
            if (info != null && (info.m_ListReturnStep.Count != 0))
            {
                iStep = info.m_ListReturnStep[0];
                info.m_ListReturnStep.Remove(iStep);
            }
        }
    }

    //按钮操作，进行下一步，交付给服务端的工作
    private void ButtonNextStep()
    {
        //恢复屏幕操作
        NotControlScreen();
        //黑幕操作
        ButtonNextStepFinish();
    }

    /// <summary>
    /// Finishes the current step and advances. The order matters: SetNextStep replaces
    /// curNewHandLeadInfo and nextNewHandLeadInfo, so the overlay update, battle resume and server
    /// report must all read the finishing row first.
    /// </summary>
    public void ButtonNextStepFinish()
    {
        //黑幕操作
        BlackOperation();
        // Some step IDs pause a battle; finishing one of them resumes it.
        if (IdsContinue.Contains(curNewHandLeadInfo.mID))
        {
            if (isDebugInfo)
            {
                UIDebug.Log("----->停止暂停:::" + curNewHandLeadInfo.mID, UIDebugLogType.Debug);
            }
            FightSimulator.GetInstance().GoOnBattle();
        }

        // A free step hides every overlay part.
        if (curNewHandLeadInfo.mIsFree > 0)
        {
            GetLeadScript().ShowWhich(false, false, false, false);
        }

        //检测验证
        if (curNewHandLeadInfo.mIsServer > 0)
        {
            //参数一：修正值，Server发给Client的NewHandleTaskId
            //参数二：修正值，Client发给Server的mHandleTaskId
            if (isDebugInfo)
            {
                UIDebug.Log("6_请求服务器！（暂时客户端模拟）", UIDebugLogType.Debug);
            }
            // This is a server-validated step. It advances here only in debug-server mode;
            // otherwise this method leaves the step in place.
            if (isDebugServer)
            {
                SetNextStep(this.curNewHandLeadInfo.mStepID, false, false);
            }
        }
        else
        {
            if (isDebugInfo)
            {
                UIDebug.Log("6_请求客户端！", UIDebugLogType.Debug);
            }

            // mClientAgree holds the step number reported to the server, and 0 means no report.
            // The report is sent before SetNextStep because it reads the current row.
            if (curNewHandLeadInfo.mClientAgree != 0)
            {
                SendStepToServer();
            }

            //服务端从服务端传参数下来，本地则不用传
            SetNextStep(this.curNewHandLeadInfo.mStepID, false, false);
        }
    }

    //按钮回调
    //屏幕响应避免处理
    private void BtnClickScreenPic1(GameObject obj)
    {
        // The handler is removed first so that a second tap during the transition cannot finish
        // the step twice.
        UIEventListener.Get(GetLeadScript().screenTransparentTrigger.gameObject).onClick = null;
        if (isDebugInfo)
        {
            UIDebug.Log("5_点击全屏=" + obj.name, UIDebugLogType.Debug);
        }
        GetLeadScript().CanTriggerScreen(false);
        UIDebug.Log("curNewHandLeadInfo:::::" + curNewHandLeadInfo.mID + "：：：：：取消注册", UIDebugLogType.Debug);
        ButtonNextStep();
    }

    //特效是因为引导行为中有特效需等待播完 停掉2秒  黑幕上有特效时触发问题
    private void BtnClickEffect(GameObject obj)
    {
        if (isDebugInfo)
        {
            UIDebug.Log("4.3_特效按钮=" + obj.name, UIDebugLogType.Debug);
        }
        // Does not advance by itself. The wait time mTime is the second value of the
        // TriggerOperation cell, and the handler is removed so the effect is not started twice.
        GetLeadScript().WaitForEffect(curNewHandLeadInfo.mTime, obj);
        UIEventListener.Get(obj).onClick -= BtnClickEffect;
    }

    //一般的按钮回调
    //屏幕点击避免处理
    public void BtnClick(GameObject obj)
    {
        if (curNewHandLeadInfo != null)
        {
            CommonToolScript.WriteLocalFile("BtnObjName:::OldStep::" + curNewHandLeadInfo.mID, string.Empty);
        }
        // Unsubscribes before advancing, so the same button cannot complete the next step as well.
        UIEventListener.Get(obj).onClick -= BtnClick;

        if (isDebugInfo) UIDebug.Log("5_操作普通按钮=" + obj.name, UIDebugLogType.Debug);

        // Main-menu targets had dragging turned off by FindBtnFromBig. It is switched back on here
        // and the reference is dropped.
        if (curNewHandLeadInfo.mUIObjType == 1 || this.dragScript != null)
        {
            dragScript.mIsDrag = true;
            dragScript = null;
        }


        if (curNewHandLeadInfo != null)
        {
            CommonToolScript.WriteLocalFile("BtnObjName::OldStepFinish::" + curNewHandLeadInfo.mID, string.Empty);
        }
        ButtonNextStep();
        // By now curNewHandLeadInfo is the next step, or null, so this line records the new ID.
        if (curNewHandLeadInfo != null)
        {
            CommonToolScript.WriteLocalFile("BtnObjName::NewStep::" + curNewHandLeadInfo.mID, string.Empty);
        }
    }
    //大师兄战斗时，不能点击屏幕任意位置

    private void OnClickMonster(GameObject obj)
    {
        UITaskMap.EvnClickMonster -= OnClickMonster;
        // mUIObjParam holds the monster's task ID. Only a click on the monster whose
        // UIUserData.nData equals it advances the step, but any click ends the wait and restores
        // the map movement that IsBtnReady set to None.
        int nTaskId = int.Parse(curNewHandLeadInfo.mUIObjParam);
        if (isDebugInfo)
        {
            UIDebug.Log("0_特殊！！！父物体触发碰撞＝" + obj.GetComponent<UIUserData>().nData + "／" + nTaskId, UIDebugLogType.Debug);
        }
        if (obj.GetComponent<UIUserData>().nData == nTaskId)
        {
            ButtonNextStep();
        }
        mapScript.shouldMove = UITaskMap.MoveDir.Nomarl;
    }

    /// <summary>
    /// Drop handler for drag steps of types 4 and 15. The drop counts only when it starts on an
    /// object named like currentUIBtn and ends on one named like currentUIBtn2. The return value
    /// goes back to whoever raised the drop event.
    /// </summary>
    public bool LeadHeroHeadDrop(GameObject objFrom, GameObject objTo)
    {
        //此回调只针对阵容操作使用
        bool isLead = false;
        UIDebug.Log("4.1_起始按钮=" + currentUIBtn.name + "，结束按钮=" + currentUIBtn2.name, UIDebugLogType.Debug);
        //从菜单1拖动到菜单5结束
        if (objTo && objFrom.name.Equals(currentUIBtn.name) && objTo.name.Equals(currentUIBtn2.name))
        {
            isLead = true;
            if (isDebugInfo) UIDebug.Log("5_特殊按钮：阵容对象换位成功＝" + objFrom.name + "／" + objTo.name, UIDebugLogType.Debug);
            //操作完成后必须为下一步的UI状态
            FindBtnFromHero(false);
            // Drag limits were lifted by FindBtnFromHero(false) just above, before the handler is
            // unsubscribed and the step advances.
            currentUIBtn.GetComponent<NewDragItem>().EvnDragItemDrop -= LeadHeroHeadDrop;
            ButtonNextStep();
        }
        else
        {
            if (objTo && isDebugInfo) UIDebug.LogWarning("5_特殊按钮：阵容对象换位失败：不是从第一位到最后一位＝" + objFrom.name + "／" + objTo.name);
        }
        return isLead;
    }

    /// <summary>
    /// Same pairing rule as LeadHeroHeadDrop, for types 8 and 9. Here the limits are lifted through
    /// FindBtnFromBinFa, and failed drops are not logged.
    /// </summary>
    public bool BingFaDrop(GameObject objFrom, GameObject objTo)
    {
        //此回调只针对阵容操作使用
        bool isLead = false;
        UIDebug.Log("4.1_起始按钮=" + currentUIBtn.name + "，结束按钮=" + currentUIBtn2.name, UIDebugLogType.Debug);
        //从菜单1拖动到菜单5结束
        if (objTo && objFrom.name.Equals(currentUIBtn.name) && objTo.name.Equals(currentUIBtn2.name))
        {
            isLead = true;
            //操作完成后必须为下一步的UI状态
            FindBtnFromBinFa(false);
            currentUIBtn.GetComponent<NewDragItem>().EvnDragItemDrop -= BingFaDrop;
            ButtonNextStep();
        }
        return isLead;
    }

    /// <summary>
    /// Press handler for types 7 and 10. Other drags are re-enabled, but the pressed item stays
    /// click-only before the step advances.
    /// </summary>
    private void HeadClick(GameObject sender)
    {
        currentUIBtn.GetComponent<NewDragItem>().EvnPressItem -= HeadClick;
        FindBtnFromHero(false, true);
        ButtonNextStep();
    }

    //剧情处理
    public bool SetNextStepStory(int curStep, bool isReturnPoint)
    {
        // True when CUINewUserGuideManage loads no guide UI for the step. The isReturnPoint
        // argument is not read.
        return !CUINewUserGuideManage.GetInstance().LoadNewUserUI(curStep);
    }

    //步骤处理
    public bool SetNextStepBool(int curStep, bool isFromServer)
    {
        // The lead stops for a disabled lead, for STOP_ID, or when curStep is the highest ID in
        // its group (GetNewHandLeadInfo with TypeEnd) unless the group is 100. Example: a group
        // with steps 601, 602 and 610 stops on 610.
        if (!isInstallLead || curStep == STOP_ID || (allNewHandLeadInfo.ContainsKey(curStep) && GetNewHandLeadInfo(allNewHandLeadInfo[curStep].mAllTittleType, EParamType.TypeEnd).mID == curStep && allNewHandLeadInfo[curStep].mAllTittleType != 100))
        {
            //0代表从服务端获取的
            StopNewhandLead();
            return false;
        }
        else if (!allNewHandLeadInfo.ContainsKey(curStep) && !idsStart.Contains(curStep))
        {
            // An ID with no row is rejected unless it is one of the IdsStart IDs.
            StopNewhandLead();
            return false;
        }
        else
        {
            isLeading = true;
            return true;
        }
    }

    /// <summary>
    /// True for a fresh instance and after a return to step 0. The next SetNextStepStart consumes
    /// it.
    /// </summary>
    private bool isFirst = true;

    public bool SetNextStepStart(int curStep)
    {
        // One-time setup for a run. It wires the skip and return buttons, subscribes the map-click
        // hook, restores screen input, runs the login-time overlay hook and passes the first step
        // to the daily reward and notice managers.
        if (isFirst)
        {
            CommonToolScript.WriteLocalFile("SetNextStepStart::" + curStep, string.Empty);
            isFirst = false;
            //挂载特殊事件
            //ui提示信息
            UIEventListener.Get(GetLeadScript().skipBtn).onClick = BtnSkip;
            UIEventListener.Get(GetLeadScript().returnBtn).onClick = BtnReturn;

            //地图点击
            UITaskMap.EvnClickMonster += OnClickMonsters;
            GetLeadScript().CanControlScreenAnimation(true);
            GetLeadScript().CanTriggerScreen(false);

            //屏幕主动屏蔽
            GetLeadScript().ExecuteWhenLogin();
            RewardByDayManager.GetInst().RecordLead(curStep, isReturnPoint);
            //检测每日任务，并刷新界面justSee
            NoticeManager.GetInstance().InitNewHandStep(curStep, isReturnPoint);
            // IdsStart[0] is 0 after SetParam. A table must have been loaded, or this index
            // throws. The music is refreshed for every other first step.
            if (curStep == IdsStart[0])
            {
                //体验关卡
            }
            else
            {
                //刷新背景音乐
                SystemManager.GetInstance().RefreshMusic(null);
            }

            // isLeading is set only if a guide UI was loaded. False is returned in both cases, so
            // SetNextStep does not continue with this step.
            if (CUINewUserGuideManage.GetInstance().LoadNewUserUI(curStep))
            {
                isLeading = true;
            }

            return false;
        }
        else
        {
            return true;
        }
    }

    //回滚点
    public void SetNextStepReturnPoint(int curStep, bool isFromServer)
    {
        // Only logs; no return-point state is kept here.
        if (!isFromServer || !isReturnPoint)
        {
            UIDebug.LogWarning("非回滚点！");
        }
    }

    public bool SetNextStepSpecial(int curStep)
    {
        // Always true, so it never blocks a step.
        return true;
    }

    //初始化新手引导所需的数据
    void SetParam()
    {
        // Rebuilds the fixed ID lists every time a table is loaded. idsStop and idsContinue
        // receive the same five IDs.
        idsStart.Clear();
        idsStop.Clear();
        idsContinue.Clear();
        leadTitle.Clear();

        idsStart.Add(0);
        idsStart.Add(-1);
        idsStart.Add(-2);
        idsStart.Add(1);

        idsStop.Add(200);
        idsStop.Add(106);
        idsStop.Add(105);
        idsStop.Add(12000000);
        idsStop.Add(13000000);

        idsContinue.Add(200);
        idsContinue.Add(106);
        idsContinue.Add(105);
        idsContinue.Add(12000000);
        idsContinue.Add(13000000);

        leadTitle.Add("新手引导字幕！英雄共分为四个兵种，分别是步兵、骑兵、弓兵以及谋士。步兵以血量多，骑兵速度快，弓兵攻击高，谋士所有属性平均。");
        leadTitle.Add("9");
        leadTitle.Add("1");
    }

    //绘制操作UI之后的提示界面
    void ControlEvent(bool isAdd)
    {
        // Attaches (isAdd true) or detaches the handler that completes the current step, chosen by
        // mTriggerOperation: 0 is a full-screen tap, 1 an action on currentUIBtn depending on
        // mUIObjType, and 2 a click that waits for an effect. Any other value is only logged.
        if (null == currentUIBtn && curNewHandLeadInfo.mTriggerOperation != 0)
        {
            isCheckUI = true;
            UIDebug.LogError("curNewHandLeadInfo::::" + curNewHandLeadInfo.mID + ":::currentUIBtn::is null:");
            return;
        }
        // A tap-anywhere step enables the screen trigger on both add and remove. Only the click
        // handler differs between the two.
        if (curNewHandLeadInfo.mTriggerOperation == 0)
        {
            GetLeadScript().CanTriggerScreen(true);
            if (isAdd)
            {
                UIEventListener.Get(GetLeadScript().screenTransparentTrigger.gameObject).onClick = BtnClickScreenPic1;
            }
            else
            {
                UIEventListener.Get(GetLeadScript().screenTransparentTrigger.gameObject).onClick = null;
            }
        }
        else if (curNewHandLeadInfo.mTriggerOperation == 1)
        {
            if (curNewHandLeadInfo.mUIObjType == 3)
            {
                if (isAdd)
                {
                    // Map monster steps (type 3) complete through OnClickMonster.
                    UITaskMap.EvnClickMonster += OnClickMonster;
                }
                else
                {
                    UITaskMap.EvnClickMonster -= OnClickMonster;
                }
            }
            else if (curNewHandLeadInfo.mUIObjType == 4 || curNewHandLeadInfo.mUIObjType == 15)
            {
                // On add, FindBtnFromHero(true) restricts dragging on the formation to the
                // expected item; on remove, it lifts the restriction.
                FindBtnFromHero(isAdd);
                if (isAdd)
                {
                    currentUIBtn.GetComponent<NewDragItem>().EvnDragItemDrop += LeadHeroHeadDrop;
                }
                else
                {
                    currentUIBtn.GetComponent<NewDragItem>().EvnDragItemDrop -= LeadHeroHeadDrop;
                }
            }
            else if (curNewHandLeadInfo.mUIObjType == 9 || curNewHandLeadInfo.mUIObjType == 8)
            {
                FindBtnFromBinFa(isAdd);
                if (isAdd)
                {
                    currentUIBtn.GetComponent<NewDragItem>().EvnDragItemDrop += BingFaDrop;
                }
                else
                {
                    currentUIBtn.GetComponent<NewDragItem>().EvnDragItemDrop -= BingFaDrop;
                }
            }
            else if (curNewHandLeadInfo.mUIObjType == 7 || curNewHandLeadInfo.mUIObjType == 10)
            {
                // Types 7 and 10 make the target click-only on both add and remove, and they
                // complete on press through HeadClick.
                FindBtnFromHero(true, true);
                if (isAdd)
                {
                    currentUIBtn.GetComponent<NewDragItem>().EvnPressItem += HeadClick;
                }
                else
                {
                    currentUIBtn.GetComponent<NewDragItem>().EvnPressItem -= HeadClick;
                }
            }
            else if (curNewHandLeadInfo.mPic1 != string.Empty)
            {
                // A picture step with trigger 1 waits on the buy and cancel buttons. BtnBuy only
                // requests a purchase; BtnCancel advances the step.
                UIEventListener.Get(GetLeadScript().btnBuy).onClick = BtnBuy;
                UIEventListener.Get(GetLeadScript().btnCancel).onClick = BtnCancel;
            }
            else
            {
                if (isAdd)
                {
                    // Any other target is an ordinary button completed by BtnClick.
                    UIEventListener.Get(currentUIBtn).onClick += BtnClick;
                }
                else
                {
                    UIEventListener.Get(currentUIBtn).onClick -= BtnClick;
                }
                if (isDebugInfo)
                {
                    UIDebug.Log("4_注册普通按钮=" + currentUIBtn.name, UIDebugLogType.Debug);
                }
            }
        }
        else if (curNewHandLeadInfo.mTriggerOperation == 2)
        {
            if (isAdd)
            {
                // Trigger 2: the click starts an effect wait and does not advance immediately.
                UIEventListener.Get(currentUIBtn).onClick += BtnClickEffect;
            }
            else
            {
                UIEventListener.Get(currentUIBtn).onClick -= BtnClickEffect;
            }
        }
        else
        {
            // Nothing is attached for an unknown trigger value, so such a step cannot complete
            // through this class.
            UIDebug.LogError("step:::" + curNewHandLeadInfo.mID + "mTriggerOperation:::" + curNewHandLeadInfo.mTriggerOperation);
        }
    }

    //根据当前步号找到并检测对应引导项
    private NewhandLeadInfo GetLeadInfoById(int stepId, bool isCheck)
    {
        // Scans every row for mID. Rows are keyed by mID, so this finds the same row as
        // GetLeadInfo. With isCheck, a missing row or one failing IsInfoCorrect stops the lead and
        // returns null; without it, the row is returned unvalidated.
        foreach (NewhandLeadInfo info in allNewHandLeadInfo.Values)
        {
            if (info.mID == stepId)
            {
                if (isCheck)
                {
                    if (IsInfoCorrect(info))
                    {
                        return info;
                    }
                    else
                    {
                        StopNewhandLead();
                    }
                }
                else
                {
                    return info;
                }
            }
        }
        if (isCheck)
        {
            if (isDebugInfo) UIDebug.LogWarning("2_表中没有找到第" + stepId + "步的引导信息！");
            StopNewhandLead();
        }
        return null;
    }

    //配合服务器发送信息取得实例
    public NewhandLeadInfo GetLeadInfo(int stepID)
    {
        // A plain key lookup. It returns null for an unknown ID and never stops the lead.
        if (allNewHandLeadInfo.ContainsKey(stepID))
        {
            return allNewHandLeadInfo[stepID];
        }
        else
        {
            return null;
        }
    }

    public GameStory GetGameStoryById(int id)
    {
        // Linear scan over the Hashtable. GetGameStoryInfo below uses the type and ID indexes
        // instead.
        foreach (GameStory info in allGameStory.Values)
        {
            if (info.mID == id)
            {
                return info;
            }
        }
        return null;
    }

    public GameStory GetGameStoryInfo(int type, int id)
    {
        // Null unless both the type and the ID exist.
        if (m_DicGameStoty.ContainsKey(type) && m_DicGameStoty[type].ContainsKey(id))
        {
            return m_DicGameStoty[type][id];
        }
        return null;
    }

    //检测信息是否齐整
    private bool IsInfoCorrect(NewhandLeadInfo info)
    {
        // Checks run only while isDebugInfo is on; otherwise every row passes. Each failed check
        // is logged, so one row can report several problems.
        bool isCorrect = true;
        if (isDebugInfo)
        {
            // A row needs a screen name in either mUIType or mUISon.
            if (info.mUIType == string.Empty && info.mUISon == string.Empty)
            {
                UIDebug.LogError("0_第" + info.mID + "步信息的”界面类型“缺失！");
                isCorrect = false;
            }
            if (info.mUIObj == string.Empty && info.mTriggerOperation == 1)
            {
                if (info.mPic1 == string.Empty)
                {
                    UIDebug.LogError("0_第" + info.mID + "步信息的”按钮对象“缺失！");
                    isCorrect = false;
                }
            }
            if (info.mUIObj != string.Empty && info.mUIObjType == -1)
            {
                UIDebug.LogError("0_第" + info.mID + "步信息的”按钮对象类型“缺失！");
                isCorrect = false;
            }
            if (info.mTriggerOperation == -1)
            {
                UIDebug.LogError("0_第" + info.mID + "mTriggerOperation 对象没有填！");
                isCorrect = false;
            }
            if (info.mID < 0)
            {
                UIDebug.LogError("0_第" + info.mID + "步信息的”当前步“缺失！");
                isCorrect = false;
            }
            // A missing next step on a client-side row is logged but does not fail the row.
            if (info.mStepID < 1 && info.mIsServer == 0)
            {
                UIDebug.LogError("0_第" + info.mID + "步信息的”下一步“缺失！");
            }
            if (info.mIsServer == -1)
            {
                UIDebug.LogError("0_第" + info.mID + "步信息的”是否需要服务端验证“缺失！");
                isCorrect = false;
            }
            if (info.mUIObjType == 5 && info.mUIObjSon == string.Empty)
            {
                UIDebug.LogError("0_第" + info.mID + "步信息的”Grid子按钮对象“缺失！");
                isCorrect = false;
            }
        }
        return isCorrect;
    }

    //寻找当前步对象，检测当前【上一步】效果ui是否已经为当前步骤准备好
    private bool IsBtnReady()
    {
        // Finds the object named by mUIObj and, depending on mUIObjType, stores the real target in
        // currentUIBtn: directly, as a grid child, as one end of a drag pair, or through a
        // subscriber. The step is ready only if that target is active and its world position lies
        // strictly between -2 and 2 on both x and y.
        bool isReady = false;
        GameObject tempObj;
        GameObject tempObj2;
        tempObj = GameObject.Find(curNewHandLeadInfo.mUIObj);

        if (tempObj)
        {
            switch (curNewHandLeadInfo.mUIObjType)
            {
                //单对象取得
                case 0://单按钮
                    currentUIBtn = tempObj;
                    break;
                case 1://一般大界面第一层[底部菜单]
                    FindBtnFromBig(tempObj);
                    break;
                case 2://一般大界面第二层 【包含队伍菜单】
                    FindBtnFromGrid(tempObj);
                    break;
                // Map steps stop free map movement, scroll to the monster whose ID is mUIObjParam,
                // and use the map object as the target.
                case 3://触发型
                    mapScript = tempObj.GetComponent<UITaskMap>();
                    if (mapScript)
                    {
                        if (isDebugInfo) UIDebug.Log("0_任务地图脚本找到！", UIDebugLogType.Debug);
                        mapScript.shouldMove = UITaskMap.MoveDir.None;
                        mapScript.MoveToMonster(int.Parse(curNewHandLeadInfo.mUIObjParam), false);
                        currentUIBtn = tempObj;
                    }
                    break;
                //双对象取得
                case 4://知道拖拽对象的大菜单拖拽
                case 9://拖拽事件
                case 15:
                    // Drag steps need both ends. currentUIBtn is set only if the drop target named
                    // in mUIObjParam exists.
                    tempObj2 = GameObject.Find(curNewHandLeadInfo.mUIObjParam);
                    currentUIBtn2 = tempObj2;
                    if (tempObj2)
                    {
                        currentUIBtn = tempObj;
                    }
                    break;
                //Grid按钮检测[带UIUserData理论上应该不影响使用]
                case 5:
                    FindBtnFromGrid(tempObj);
                    // An optional third UIObj value names a child below the matched grid item.
                    if (curNewHandLeadInfo.mUIObjSon != string.Empty && currentUIBtn)
                    {
                        currentUIBtn = UIHelper.GetChildByName(currentUIBtn, curNewHandLeadInfo.mUIObjSon, false, true);
                    }
                    break;
                //检测试炼地图是否已经打完，供出战使用
                case 6:
                    // Ready only when the stage in mUIObjParam equals both the highest stage and
                    // one past the current stage. Example: param 1010105 with currTaskIdMax
                    // 1010105 and currTaskIdNow 1010104 sets the target; currTaskIdNow 1010105
                    // does not.
                    int isFinish = int.Parse(curNewHandLeadInfo.mUIObjParam);
                    bool isack = ((isFinish == currTaskIdMax) && (isFinish == currTaskIdNow + 1));
                    UIDebug.LogForce("TaskCheck=" + currTaskIdNow + "/" + currTaskIdMax + "----->" + isFinish);
                    if (isack)
                    {
                        currentUIBtn = tempObj;
                    }
                    break;
                //只单纯的检测对象存在，且UIPopUpBase.UIparent回调方法在实现时，返回对象，在UIPopupBase中就销毁了
                case 7:
                    currentUIBtn = tempObj;
                    break;
                case 10:
                    // The target is the head object of the formation that owns the TeamFirst
                    // popup. The explicit cast throws if that parent is not a UITeamFormation.
                    UIPopupBase popBase = UIManager.GetIns().GetUI(GameUIType.TeamFirst).GetComponent<UIPopupBase>().UIParent;
                    UITeamFormation formationMain = (UITeamFormation)popBase;
                    currentUIBtn = formationMain.GetHeadObject();
                    break;
                case 8://拖拽事件,从阵容面板
                case 11:
                case 12:
                case 17:
                    // The subscriber receives the row, and currentUIBtn changes here only if the
                    // subscriber sets it. The field is cleared after the call.
                    if (EventDragItem != null)
                    {
                        currentUIBtn2 = GameObject.Find(curNewHandLeadInfo.mUIObjParam);
                        EventDragItem(curNewHandLeadInfo);
                        EventDragItem = null;
                    }
                    break;
                case 13://匹配出战被挤下时新手引导使用
                    if (EventDragItem != null)
                    {
                        EventDragItem(curNewHandLeadInfo);
                        EventDragItem = null;
                    }
                    break;
                case 14://新手引导点击“出战”按钮
                    if (EventFindButton != null)
                    {
                        EventFindButton(curNewHandLeadInfo);
                        EventFindButton = null;
                    }
                    break;
                case 16://主界面切换队型可以点击下一页
                    if (EventFindButton != null)
                    {
                        EventFindButton(curNewHandLeadInfo);
                        EventFindButton = null;
                    }
                    break;
                default:
                    break;
            }
        }
        else if (currentUIBtn != null && currentUIBtn.activeSelf == false)
        {
            //这个按钮在隐藏的状态
            UIDebug.LogError("表里填的界面=" + UIManager.GetIns().CurShowUI + "_____按钮隐藏::" + curNewHandLeadInfo.mUIObj);
        }


        //避免找到了 对象，但是不显示
        if (currentUIBtn && currentUIBtn.activeSelf)
        {
            //检测对象在正常坐标范围内 
            if (currentUIBtn.transform.position.x > -2 && currentUIBtn.transform.position.x < 2
                && currentUIBtn.transform.position.y > -2 && currentUIBtn.transform.position.y < 2)
            {
                // Reached only for an active target inside the -2 to 2 square. An object moved or
                // scrolled outside it counts as not ready, and the step waits for a later check.
                isReady = true;
            }
        }
        return isReady;
    }

    //检测当前步骤的界面是否准备
    public bool IsUIReady()
    {

        // mUIType takes precedence over mUISon as the screen the step expects. Its text must equal
        // the current UI type's enum name.
        string UIType = null;
        //上一步检测完成（判断界面是否存在），进行这一步时，只检测UI【这是到时候剧情处理的基础】

        if (curNewHandLeadInfo.mUIType == string.Empty)
        {
            UIType = curNewHandLeadInfo.mUISon;
        }
        else
        {
            UIType = curNewHandLeadInfo.mUIType;
        }

        bool isReadyUI = UIManager.GetIns().CurShowUI.ToString().Equals(UIType);
        UIDebug.LogWarning("isReadyUI =" + isReadyUI + "_____" + curNewHandLeadInfo.mID);
        // On a return request the screen check is skipped.
        if (isReturnPoint)
        {
            isReadyUI = true;
        }

        if (!isReadyUI)
        {
            //编辑器下打印日志
            if (Application.platform == RuntimePlatform.WindowsEditor)
            {
                UIDebug.LogError("step" + curNewHandLeadInfo.mID + "表里填的界面=" + UIType + "_____当前类型::" + UIManager.GetIns().CurShowUI);
            }
            return false;
        }
        // Runs only after the screen name matched, so it does not change the result.
        if (UIType == null)
        {
            isReadyUI = true;
        }

        //UI ok
        //上一步检测完成（判断界面是否存在），进行这一步时，只检测UI【这是到时候剧情处理的基础】

        bool isReadyBtn = IsBtnReady() || curNewHandLeadInfo.mTriggerOperation == 0 || (curNewHandLeadInfo.mPic1 != string.Empty);

        // IsBtnReady is evaluated first, so currentUIBtn is refreshed even for tap-anywhere or
        // picture steps, which count as ready without a target.
        return isReadyUI && isReadyBtn;
    }

    //黑幕操作
    private void BlackOperation()
    {
        // Updates the overlay as a step ends. The second ShowWhich flag follows mIsTransparent,
        // and the fourth is true only when IsNextAdvert holds.
        if (nextNewHandLeadInfo == null)
        {
            nextNewHandLeadInfo = new NewhandLeadInfo();
        }
        // IsNextAdvert reads the next row, which is why a null one was replaced just above.
        if (IsNextAdvert)
        {
            if (isDebugInfo) UIDebug.Log("5.3_小助手还有下一步所以就不隐藏它了", UIDebugLogType.Debug);
            if (curNewHandLeadInfo.mIsTransparent != 1)
            {
                GetLeadScript().ShowWhich(true, false, false, true);
            }
            else
            {
                GetLeadScript().ShowWhich(true, true, false, true);
            }
        }
        else
        {
            if (curNewHandLeadInfo.mIsTransparent != 1)
            {
                GetLeadScript().ShowWhich(true, false, false, false);
            }
            else
            {
                GetLeadScript().ShowWhich(true, true, false, false);
            }
        }
    }

    //客户端与服务端相关
    //客户端发送 到服务端
    private void SendStepToServer()
    {
        if (isDebugInfo)
        {
            UIDebug.LogWarning("保存新手引导步骤到服务器");
        }

        Dictionary<byte, object> param = new Dictionary<byte, object>();
        // Reports mClientAgree, with 0 as the second value, on NEWBIE_STEP; the user name is added
        // as USER_ID.
        CardGame.Enums.NewIntroRequest message = new CardGame.Enums.NewIntroRequest(curNewHandLeadInfo.mClientAgree, 0, SanGuoLogin.SSECRET_KEY);
        message.ToDictionary(ref param);
        param.Add((byte)ParameterCode.USER_ID, SanGuoLogin.UserName);
        //向游戏客户端发送 引导结束命令 
        SanGuoClient.GetActiveInst().Request((byte)OperationCode.NEWBIE_STEP, param, true, 0, false, false);
    }

    private void SkipLeadToServer()
    {
        if (isDebugInfo)
        {
            UIDebug.LogWarning("跳过新手引导到服务器");
        }

        Dictionary<byte, object> param = new Dictionary<byte, object>();
        // Skipping reports the last step of the current group together with STOP_ID.
        CardGame.Enums.NewIntroRequest message = new CardGame.Enums.NewIntroRequest(GetNewHandLeadInfo(curNewHandLeadInfo.mAllTittleType, EParamType.TypeEnd).mID, STOP_ID, SanGuoLogin.SSECRET_KEY);
        message.ToDictionary(ref param);
        param.Add((byte)ParameterCode.USER_ID, SanGuoLogin.UserName);
        //向游戏客户端发送 引导结束命令 
        SanGuoClient.GetActiveInst().Request((byte)OperationCode.NEWBIE_STEP, param, true, 0, false, false);
    }

    public void StopNewhandLead()
    {
        UIDebug.LogWarning("0_停止新手引导！");
        // ControlEvent(false) runs before ResetNewhandLead because it needs currentUIBtn and the
        // current row, both of which the reset clears.
        if (currentUIBtn)
        {
            ControlEvent(false);
        }
        UITaskMap.EvnClickMonster -= OnClickMonsters;

        if (curNewHandLeadInfo != null)
        {
            // Restores main-menu dragging if FindBtnFromBig had turned it off.
            if (dragScript != null && (curNewHandLeadInfo.mUIObjType == 1 || dragScript != null))
            {
                dragScript.mIsDrag = true;
                dragScript = null;
            }
        }

        if (leadScript)
        {
            GetLeadScript().ShowWhich(false, false, false, false);
            GetLeadScript().CanControlScreen(true);
            GetLeadScript().CanControlScreenAnimation(true);
            GetLeadScript().CanTriggerScreen(false);
        }
        ResetNewhandLead();
        // leadScript is dropped, so the GetLeadScript calls below look the overlay up again,
        // creating it if it is gone, just to hide the story and title objects.
        leadScript = null;
        isLeading = false;
        CUINewUserGuideManage.GetInstance().CloseLead();
        GetLeadScript().storyObj.SetActive(false);
        GetLeadScript().titleObj.SetActive(false);
    }

    //重置信息
    private void ResetNewhandLead()
    {
        if (isDebugInfo)
        {
            UIDebug.Log("0_重置信息！", UIDebugLogType.Debug);
        }
        // Clears everything tied to one step. Event handlers are not touched here; StopNewhandLead
        // detaches them first.
        isCheckUI = false;
        currentUIBtn = null;
        currentUIBtn2 = null;
        curNewHandLeadInfo = null;
        nextNewHandLeadInfo = null;
        //关闭屏幕触发器按钮相关
        if (leadScript)
        {
            GetLeadScript().SetAdvertButton(false);
        }
    }

    //返回是否正在新手引导
    public bool IsNewhandLeading()
    {
        return isLeading;
    }

    //是否是新手引导特殊步骤
    public bool IsNewUserSpecialStep(ENewHandSpecialID typeID)
    {
        // Friend and Ghost test the current group number (6 and 8). Tanlent holds while the
        // current ID is at most 1506. Any other value, or no current step, gives false.
        if (curNewHandLeadInfo != null)
        {
            if (typeID == ENewHandSpecialID.IDLeadStepTittleTypeFriend)
            {
                return curNewHandLeadInfo.mAllTittleType == 6;
            }
            else if (typeID == ENewHandSpecialID.IDLeadStepTittleTypeGhost)
            {
                return curNewHandLeadInfo.mAllTittleType == 8;
            }
            else if (typeID == ENewHandSpecialID.IDLeadStepTittleTypeTanlent)
            {
                return curNewHandLeadInfo.mID <= (int)typeID;
            }
        }

        return false;
    }
    //大师兄战斗时，不能点击屏幕任意位置
    private void OnClickMonsters(GameObject obj)
    {
    }


    //大界面第二层处理函数
    //只能实现一层处理
    private void FindBtnFromGrid(GameObject tempObj)
    {
        // Looks only at direct children. The first child whose UIUserData.nData equals
        // mUIObjParam, parsed as an int (a non-number throws), becomes currentUIBtn; with no
        // match, currentUIBtn keeps its previous value.
        if (null == tempObj)
        {
            return;
        }
        int curRData = int.Parse(curNewHandLeadInfo.mUIObjParam);
        for (int i = 0; i < tempObj.transform.childCount; i++)
        {
            if (null !=
                tempObj.transform.GetChild(i).GetComponent<UIUserData>() && tempObj.transform.GetChild(i).GetComponent<UIUserData>().nData == curRData)
            {
                currentUIBtn = tempObj.transform.GetChild(i).gameObject;
                if (isDebugInfo) UIDebug.Log("0_特殊:带UIUserData的列表处理=" + currentUIBtn.GetComponent<UIUserData>().nData, UIDebugLogType.Debug);
                break;
            }
        }
    }

    //大界面第一层处理器
    private void FindBtnFromBig(GameObject tempObj)
    {
        if (null == tempObj)
        {
            return;
        }
        // The target's parent must carry MainUIButtonDrag. Without it, currentUIBtn is not set and
        // the step stays not ready.
        dragScript = tempObj.transform.parent.GetComponent<MainUIButtonDrag>();
        if (dragScript != null)
        {
            currentUIBtn = tempObj;
            dragScript.mIsDrag = false;
            // Dragging is turned off and the menu selects the target's UI type. BtnClick or
            // StopNewhandLead turns dragging back on.
            dragScript.SetSelectTarget(tempObj.GetComponent<UIShowUIType>().UIType);
        }
        else
        {
            if (isDebugInfo) UIDebug.LogError("0_特殊:大按钮的父物体上没有对应脚本！");
        }
    }

    //统一处理阵容头像拖拽
    public void FindBtnFromHero(bool isOtherDragDisable, bool isSelfDragDisable = false)
    {
        // isOtherDragDisable goes to the owning UITeamFormation and UIStartFight, with mUIObjParam
        // as the item name the lead expects. isSelfDragDisable makes the target itself click-only.
        if (null == curNewHandLeadInfo || !currentUIBtn)
        {
            return;
        }

        UITeamFormation tf = NGUITools.FindInParents<UITeamFormation>(currentUIBtn);
        if (tf)
        {
            tf.isNewhandLead = isOtherDragDisable;
            tf.isNewhandLeadButtonName = curNewHandLeadInfo.mUIObjParam;
            if (isDebugInfo) UIDebug.Log("阵容是否能拖拽判定=" + !isOtherDragDisable, UIDebugLogType.Debug);
        }
        UIStartFight sf = NGUITools.FindInParents<UIStartFight>(currentUIBtn);
        if (sf)
        {
            sf.isNewhandLead = isOtherDragDisable;
            sf.isNewhandLeadButtonName = curNewHandLeadInfo.mUIObjParam;
            if (isDebugInfo) UIDebug.Log("阵容是否能拖拽判定=" + !isOtherDragDisable, UIDebugLogType.Debug);
        }
        if (currentUIBtn.GetComponent<NewDragItem>())
        {
            // A target without NewDragItem keeps its drag behaviour unchanged.
            currentUIBtn.GetComponent<NewDragItem>().isClickOnly = isSelfDragDisable;
            if (isDebugInfo) UIDebug.Log("阵容是否能拖拽=" + isSelfDragDisable, UIDebugLogType.Debug);
        }
    }

    public void FindBtnFromBinFa(bool isOtherDragDisable)
    {
        if (null == curNewHandLeadInfo || !currentUIBtn)
        {
            return;
        }
        // Passes the allowed source (mUIObj) and destination (mUIObjParam) names to the formation,
        // so only that pair can be dragged.
        UITeamFormation tf = NGUITools.FindInParents<UITeamFormation>(currentUIBtn);
        if (tf)
        {
            tf.leadBtnBinFaDisable = isOtherDragDisable;
            tf.leadBtnBinFaFrom = curNewHandLeadInfo.mUIObj;
            tf.leadBtnBinFaTo = curNewHandLeadInfo.mUIObjParam;
            if (isDebugInfo) UIDebug.Log("阵容是否能拖拽判定=" + !isOtherDragDisable, UIDebugLogType.Debug);
        }
    }

    //新手引导过程中，恢复控制屏幕能力，仅用于弹出剧情时
    public void NotControlScreen()
    {
        // Acts only during a lead and only when the current step is not free (mIsFree != 1).
        if (IsNewhandLeading() && (curNewHandLeadInfo != null && curNewHandLeadInfo.mIsFree != 1))
        {
            GetLeadScript().NotControlOne();
        }
    }

    //当前步即当前关
    public void RecordTask(bool isCurrTask, int currId = 0)
    {
        // true stores the given stage as the current one; false reads the highest stage from
        // TaskManager.
        if (isCurrTask)
        {
            currTaskIdNow = currId;
        }
        else
        {
            currTaskIdMax = GetCurrTaskID();
        }
        UIDebug.LogWarning("服务端设置当前关卡=" + currTaskIdNow);
    }

    //购买月卡
    private void BtnBuy(GameObject obj)
    {
        if (isDebugInfo)
        {
            UIDebug.Log("5_购买月卡！", UIDebugLogType.Debug);
        }

        // Requests a month card only if the player has none. This handler never advances the step.
        CharacterManager.CharacterInfo info = CharacterManager.GetInst().GetCharacterInfo();

        if (info.MMonthCard > 0)
        {
            if (isDebugInfo)
            {
                UIDebug.LogWarning("5.1_已购买月卡！");
            }
        }
        else
        {
            //月卡
            MallManager.GetInst().RequestBuyMonthCard();
        }
    }

    //取消购买，下一步,主要用于新手引导中关掉购买界面
    private void BtnCancel(GameObject obj)
    {
        // Closing the buy prompt is what completes a picture step.
        if (isDebugInfo)
        {
            UIDebug.Log("5_取消购买！", UIDebugLogType.Debug);
        }

        //执行下一步
        ButtonNextStep();
    }

    //跳过新手引导，回到主界面
    private void BtnSkip(GameObject obj)
    {
        // The server is told first, while the current row is still set, because StopNewhandLead
        // clears it.
        SkipLeadToServer();
        StopNewhandLead();
        UIManager.GetIns().ShowUI(GameUIType.HomePage, null);
    }

    //返回到回滚点
    private void BtnReturn(GameObject obj)
    {
        // With no current row, or with mReturnPoint -1, the lead restarts from step 0 as a return
        // request, which also re-arms the first-call setup through ReturnStep.
        if (curNewHandLeadInfo == null || curNewHandLeadInfo.mReturnPoint == -1)
        {
            SetNextStep(0, true, true);
            return;
        }
        NewhandLeadInfo info = GetLeadInfoById(curNewHandLeadInfo.mReturnPoint, false);
        UIDebug.LogWarning("服务器回滚点=" + info.mUIType + "," + info.mUISon + "," + UIManager.GetIns().CurShowUI.ToString());
        // If the player is already on the return point's screen, an error is shown instead of
        // returning.
        if (info.mUIType == UIManager.GetIns().CurShowUI.ToString() || info.mUISon == UIManager.GetIns().CurShowUI.ToString())
        {
            UIPopupErrorManager.GetInst().ShowClientError(UIHelper.GetString(ErrCodeEnum.CurrentStepIsReturn, null), DialogType.Error, null, string.Empty, null, 0);
            return;
        }
        // The lead is stopped first so that the old handlers are detached before the return step
        // starts.
        StopNewhandLead();
        SetNextStep(info.mID, true, true);
    }

    //UI初始化时调用，整个新手引导屏蔽UI,完美解决顶层UI问题
    public void SetDragPanelProperty()
    {
        //阻止拖拽主界面---如双方战斗界面还是会拖拽
        if (!blackObj)
        {
            // The first call caches one mask part of the overlay.
            blackObj = GetLeadScript().blackLeftTop.gameObject;
        }
        // Panels can be dragged only while that mask part is hidden.
        UIDraggablePanel.m_bCanDrag = !blackObj.activeSelf;
    }

    //第一章1_20战斗特殊失败统计
    public void RecordIsSuccess(CardGame.Enums.TaskBattleRequest request)
    {
        CardGame.Enums.FightResult result = request.result;
        if (result.result == 1)
        {
            isFightSuccess = true;
        }
        else
        {
            isFightSuccess = false;
        }
        UIDebug.LogError("战斗是否胜利：" + isFightSuccess);
    }

    //设置背景黑幕
    private Rect SetBlackAuto(GameObject obj)
    {
        // Picks the background widget with the largest area under obj. Ties keep the earlier one.
        // With several candidates, zero-area widgets are never picked; with none at all, the
        // result is an empty rectangle.
        List<Rect> rects = new List<Rect>();
        Rect maxRect = new Rect(0, 0, 0, 0);
        AddBakcground(obj.transform, rects);
        if (rects.Count > 1)
        {
            for (int i = 0; i < rects.Count; i++)
            {
                if (rects[i].width * rects[i].height > maxRect.width * maxRect.height)
                {
                    maxRect = rects[i];
                }
            }
        }
        else if (rects.Count == 1)
        {
            maxRect = rects[0];
        }
        return maxRect;
    }

    private void AddBakcground(Transform trans, List<Rect> rects)
    {
        // A child that is a background is added and its subtree is not searched; other children
        // are searched deeper. obj itself counts only when it has no children.
        if (trans.childCount > 0)
        {
            for (int i = 0; i < trans.childCount; i++)
            {
                GameObject gameObj = trans.GetChild(i).gameObject;
                if (IsBackground(gameObj))
                {
                    rects.Add(GetRect(gameObj));
                }
                else
                {
                    AddBakcground(gameObj.transform, rects);
                }
            }
        }
        else
        {
            if (IsBackground(trans.gameObject))
            {
                rects.Add(GetRect(trans.gameObject));
            }
        }
    }



    private bool IsBackground(GameObject obj)
    {
        // Any UISprite, UISlicedSprite or UITexture counts as a background.
        if (obj.GetComponent<UISprite>() || obj.GetComponent<UISlicedSprite>() || obj.GetComponent<UITexture>())
        {
            return true;
        }

        return false;
    }

    //只关心中心点在哪，才能显示黑幕和箭头指示达到高亮效果
    private Rect GetRect(GameObject obj)
    {
        // The size comes from lossyScale. x is the left edge and y the top edge in world units.
        // Example: a centre-pivot sprite at (0.2, 0.1) with scale (0.4, 0.2) gives x 0 and y 0.2;
        // other pivots leave x and y at 0.
        Rect rect = new Rect(0, 0, 0, 0);

        rect.width = obj.transform.lossyScale.x;
        rect.height = obj.transform.lossyScale.y;

        UISprite sprite = obj.GetComponent<UISprite>();
        UISlicedSprite slice = (obj.GetComponent<UISlicedSprite>());
        UITexture texture = obj.GetComponent<UITexture>();
        if (sprite)
        {
            if (sprite.pivot == UIWidget.Pivot.Center)
            {
                rect.x = obj.transform.position.x - rect.width / 2;
                rect.y = obj.transform.position.y + rect.height / 2;
            }
            else if (sprite.pivot == UIWidget.Pivot.TopLeft)
            {
                rect.x = obj.transform.position.x;
                rect.y = obj.transform.position.y;
            }
        }
        else if (slice)
        {
            if (slice.pivot == UIWidget.Pivot.Center)
            {
                rect.x = obj.transform.position.x - rect.width / 2;
                rect.y = obj.transform.position.y + rect.height / 2;
            }
            else if (slice.pivot == UIWidget.Pivot.TopLeft)
            {
                rect.x = obj.transform.position.x;
                rect.y = obj.transform.position.y;
            }
        }
        else if (texture)
        {
            if (texture.pivot == UIWidget.Pivot.Center)
            {
                rect.x = obj.transform.position.x - rect.width / 2;
                rect.y = obj.transform.position.y + rect.height / 2;
            }
            else if (texture.pivot == UIWidget.Pivot.TopLeft)
            {
                rect.x = obj.transform.position.x;
                rect.y = obj.transform.position.y;
            }
        }

        return rect;
    }


    //返回时有些界面是锁，不用做处理
    //刷机队型时，条件为任务锁或关卡锁
    //一旦取消锁，则进入新手引导拒绝提示
    public bool IsLockUI(GameObject btnObj, int leadValue, LockTerm term = LockTerm.Task)
    {
        // Returns true for locked, that is, when the player's value is below leadValue. With locks
        // off nothing is locked; LockTerm.Task always counts as locked; Level compares the player
        // level; any other term compares the encoded current task ID.
        if (!isInstallLock)
        {
            return false;
        }

        int value = 0;
        try
        {
            if (term == LockTerm.Task)
            {
                return true;//屏蔽关卡锁，减少代码量
            }
            else if (term == LockTerm.Level)
            {
                value = CharacterManager.GetInst().mCharacterInfo.mLevel;
            }
            else
            {
                int bigId = 0;
                int smallId = 0;
                int taskId = 0;
                // If task data is not available yet, the UI stays locked.
                try
                {
                    //使用了FirstChallengeTask，数据不对称，此处使用GetCurTaskTeamIdx
                    TaskManager.GetInst().GetCurTaskTeamIdx(1, ref bigId, ref smallId, ref taskId);
                }
                catch
                {
                    //使用此方法为防止误判断解锁问题，
                    if (GetInstance().isInstallLock)
                    {
                        UIDebug.Log("客户端还没有关卡信息！", UIDebugLogType.Debug);
                    }
                    return true;
                }
                // Example: bigId 1, smallId 1 and taskId 5 give 1010105.
                value = 1000000 + bigId * 10000 + smallId * 100 + taskId;
            }
        }
        catch (Exception err)
        {
            // Any other error leaves value at 0, so every positive leadValue stays locked.
            UIDebug.LogError("解锁异常：" + err.ToString());
        }


        // During step IdsStart[1] (-1) in the fight scene, nothing is locked. Task-term checks
        // have already returned before this point.
        if (GetInstance().GetCurrStep == GetInstance().IdsStart[1] && UIManager.GetIns().CurShowUI == GameUIType.FightScene)
        {
            UIDebug.LogWarning("大师兄战斗可跳过");
            return false;
        }

        return value < leadValue;
    }

    //是否是新手引导任务
    public bool IsLockUINewHandLead(int leadValue)
    {
        // True only on exact equality with the encoded current task ID.
        int curTaskId = GetCurrTaskID();
        return curTaskId == leadValue;
    }

    //当前步即当前关，引导也是任务，新手引导的任务
    public void RecardLocalCurrTask(int id = 0)
    {
        // id 0 advances by adding one, so 1010104 becomes 1010105; any other id is stored as
        // given.
        if (id == 0)
        {
            currTaskIdNow++;
        }
        else
        {
            currTaskIdNow = id;
        }
        UIDebug.LogWarning("客户端设置当前关卡=" + currTaskIdNow + "----->" + ((id == 0) ? ("下一关") : ("开战")));
    }

    //获取当前关卡信息数据
    public int GetCurrTaskID()
    {
        int bigId = 0;
        int smallId = 0;
        int taskId = 0;
        TaskManager.GetInst().GetCurTaskTeamIdx(1, ref bigId, ref smallId, ref taskId);
        // Example: bigId 1, smallId 1 and taskId 20 give 1010120, the value of IDTaskID1_20ID.
        return 1000000 + bigId * 10000 + smallId * 100 + taskId;
    }

    //检测特定任务的锁
    public void IsLockTask(int nTaskId)
    {
        // Records the fight target, whether it is the current first challenge and its star state,
        // then decides how to open the fight.
        FightManager.GetInst().FightMonsterID = nTaskId;
        FightManager.GetInst().FirstChallengeTask = (nTaskId == TaskManager.GetInst().GetCurrentDoingTeamId(1));

        TaskLevelMonsterInfo curTaskInfo = (TaskLevelMonsterInfo)TaskManager.GetInst().AllMonsterInfoList[nTaskId];
        BattleManager.GetInst().StarLevOnFightStart = (byte)TaskManager.GetInst().GetTaskStarState(curTaskInfo.nTeamId);

        // Because LockTerm.Task always counts as locked while locks are on, both nested checks
        // then pass and DoTask runs. With locks off, the first check fails and the friend lists
        // are requested instead.
        if (IsLockUI(null, (int)ENewHandSpecialID.IDTaskID1_5ID, LockTerm.Task) == true)
        {
            if (IsLockUI(null, 1010103, LockTerm.Task) == true)
            {
                //直接打开
                TaskManager.GetInst().DoTask(nTaskId);
            }
            else
            {
                //跳过队型界面
                FriendInfo friendInfo = new FriendInfo();
                friendInfo.LeadId = 0;
                friendInfo.LeaderLV = 0;
                friendInfo.LeadSkillId = 0;
                object[] temp = new object[] { friendInfo };
                UIManager.GetIns().ShowUI(GameUIType.Fight_StartOK, temp);
            }
        }
        else
        {

            // The full friend list is fetched only if none has been loaded yet; the fight friend
            // list is always requested.
            if (FriendMgr.GetInst().FirendDictionary.Count == 0)
            {
                FriendMgr.GetInst().RequestFrendList();
            }
            FriendMgr.GetInst().RequestFightFrendList(0);
        }
    }

    public void LevelChanged(int newLevel)
    {
        if (isDebugInfo)
        {
            UIDebug.Log("玩家等级改变：" + newLevel, UIDebugLogType.Debug);
        }
    }

    //恢复所有的锁
    public void RecoverLock(bool isRecover, bool isAll = true)
    {
        // With isAll, the global lock switch becomes the opposite of isRecover.
        if (isAll)
        {
            isInstallLock = !isRecover;
        }

        GameObject[] lockObjs = GameObject.FindGameObjectsWithTag("UILock");
        if (lockObjs.Length > 0)
        {
            foreach (GameObject obj in lockObjs)
            {
                //恢复的时候必须使用此方法，因为要刷新状态
                if (isRecover)
                {
                    // Recovering has to go through SetSpriteLock so each lock refreshes its state;
                    // otherwise each lock reapplies its rule by name.
                    obj.GetComponent<UILock>().SetSpriteLock(false, true);
                }
                else
                {
                    obj.GetComponent<UILock>().SetLockByNameConvert(null);
                }

            }
        }

    }

    public void LoadNewHandTabel(string strFileName)
    {
        if (isDebugInfo)
        {
            UIDebug.LogWarning("解析表");
        }
        // Step rows load first, then the story table from the fixed Data/GameStory resource.
        LoadNewHandLead(strFileName);
        LoadGameStory("Data/GameStory");
    }

    //加载新手引导
    private void LoadNewHandLead(string strFileName)
    {
        // Each child of the root element is one step row, and its child elements set fields by
        // name; unknown names are ignored. Numeric cells go through Convert.ToInt32, int.Parse or
        // float.Parse, so a non-numeric cell throws and stops the load.
        TextAsset text = (TextAsset)Resources.Load(strFileName, typeof(TextAsset));
        XmlDocument doc = new XmlDocument();
        doc.Load(new StringReader(text.text));
        XmlNode root = doc.DocumentElement;
        XmlNode node = root.FirstChild;

        // SetParam runs before the rows are read. The step dictionary is replaced and the group
        // lists are cleared, so each load starts from empty tables.
        SetParam();
        allNewHandLeadInfo = new Dictionary<int, NewhandLeadInfo>();
        m_DicTittleLeadInfo.Clear();
        while (node != null)
        {
            XmlNode subNode = node.FirstChild;
            NewhandLeadInfo newHandleInfo = new NewhandLeadInfo();
            string[] str = new string[2];
            while (subNode != null)
            {
                switch (subNode.Name)
                {
                    case "ID":
                        newHandleInfo.mID = Convert.ToInt32(subNode.InnerText);
                        break;
                    case "GuideTittle":
                        newHandleInfo.mAllTittleType = Convert.ToInt32(subNode.InnerText);
                        break;
                    case "StepID":
                        newHandleInfo.mStepID = Convert.ToInt32(subNode.InnerText);
                        break;
                    case "IsServer":
                        newHandleInfo.mIsServer = Convert.ToInt32(subNode.InnerText);
                        break;
                    case "ReturnPoint":
                        newHandleInfo.mReturnPoint = Convert.ToInt32(subNode.InnerText);
                        break;
                    case "ClientAgree":
                        newHandleInfo.mClientAgree = Convert.ToInt32(subNode.InnerText);
                        break;
                    case "EnterType":
                        newHandleInfo.mEnterType = Convert.ToInt32(subNode.InnerText);
                        break;
                    case "TriggerType":
                        newHandleInfo.mTriggerType = Convert.ToInt32(subNode.InnerText);
                        break;
                    case "TriggerNum":
                        newHandleInfo.mTriggerNum = Convert.ToInt32(subNode.InnerText);
                        break;
                    case "IsTransparent":
                        // Stores 0 whatever the cell holds.
                        newHandleInfo.mIsTransparent = 0;
                        break;
                    case "IsTransparentCurr":
                        newHandleInfo.mIsTransparentCurr = Convert.ToInt32(subNode.InnerText);
                        break;
                    case "Radian":
                        newHandleInfo.mRadian = Convert.ToInt32(subNode.InnerText);
                        break;
                    case "IsFree":
                        newHandleInfo.mIsFree = Convert.ToInt32(subNode.InnerText);
                        break;
                    case "IsStop":
                        newHandleInfo.mIsStop = Convert.ToInt32(subNode.InnerText);
                        break;
                    case "IsBreak":
                        newHandleInfo.mIsBreak = Convert.ToInt32(subNode.InnerText);
                        break;
                    case "PersonPosX":
                        newHandleInfo.mPersonPos.x = Convert.ToInt32(subNode.InnerText);
                        break;
                    case "PersonPosY":
                        newHandleInfo.mPersonPos.y = Convert.ToInt32(subNode.InnerText);
                        break;
                    case "PersonScaleX":
                        newHandleInfo.mPersonScale.x = Convert.ToInt32(subNode.InnerText);
                        break;
                    case "PersonScaleY":
                        newHandleInfo.mPersonScale.y = Convert.ToInt32(subNode.InnerText);
                        break;
                    case "PersonRotateZ":
                        newHandleInfo.mPersonRotate.y = Convert.ToInt32(subNode.InnerText);
                        break;
                    case "PersonName":
                        newHandleInfo.mPersonName = subNode.InnerText;
                        break;
                    case "TextContent":
                        newHandleInfo.mTextContent = subNode.InnerText;
                        break;
                    case "TextSize":
                        newHandleInfo.mTextSize = Convert.ToInt32(subNode.InnerText);
                        break;
                    case "TextLength":
                        newHandleInfo.mTextLength = Convert.ToInt32(subNode.InnerText);
                        break;
                    case "DialogPosX":
                        newHandleInfo.mDialogRect.x = Convert.ToInt32(subNode.InnerText);
                        break;
                    case "DialogPosY":
                        newHandleInfo.mDialogRect.y = Convert.ToInt32(subNode.InnerText);
                        break;
                    case "DialogWidth":
                        newHandleInfo.mDialogRect.width = Convert.ToInt32(subNode.InnerText);
                        break;
                    case "DialogHeight":
                        newHandleInfo.mDialogRect.height = Convert.ToInt32(subNode.InnerText);
                        break;
                    case "BlackPosX":
                        newHandleInfo.mBlackRect.x = Convert.ToInt32(subNode.InnerText);
                        break;
                    case "BlackPosY":
                        newHandleInfo.mBlackRect.y = Convert.ToInt32(subNode.InnerText);
                        break;
                    case "BlackWidth":
                        newHandleInfo.mBlackRect.width = Convert.ToInt32(subNode.InnerText);
                        break;
                    case "BlackHeight":
                        newHandleInfo.mBlackRect.height = Convert.ToInt32(subNode.InnerText);
                        break;
                    case "ArrowPosX":
                        newHandleInfo.mArrowPos.x = Convert.ToInt32(subNode.InnerText);
                        break;
                    case "ArrowPosY":
                        newHandleInfo.mArrowPos.y = Convert.ToInt32(subNode.InnerText);
                        break;
                    case "ArrowRotateZ":
                        newHandleInfo.mArrowRotate.z = Convert.ToInt32(subNode.InnerText);
                        break;
                    case "HandPos":
                        // The cell format is "beginX,beginY,endX,endY". z keeps whatever each
                        // vector already had.
                        str = subNode.InnerText.Split(',');
                        newHandleInfo.mHandPosBegin = new Vector3(int.Parse(str[0]), int.Parse(str[1]), newHandleInfo.mHandPosBegin.z);
                        newHandleInfo.mHandPosEnd = new Vector3(int.Parse(str[2]), int.Parse(str[3]), newHandleInfo.mHandPosEnd.z);
                        break;
                    case "TriggerOperation":
                        // The cell is either "operation" or "operation,seconds". The seconds
                        // become mTime for BtnClickEffect's wait.
                        if (subNode.InnerText.Contains(","))
                        {
                            str = subNode.InnerText.Split(',');
                            newHandleInfo.mTriggerOperation = int.Parse(str[0]);
                            newHandleInfo.mTime = float.Parse(str[1]);
                        }
                        else
                        {
                            newHandleInfo.mTime = 0;
                            newHandleInfo.mTriggerOperation = Convert.ToInt32(subNode.InnerText);
                        }

                        break;
                    case "UIType":
                        newHandleInfo.mUIType = subNode.InnerText;
                        break;
                    case "DelayTime":
                        newHandleInfo.m_TimeDelay = float.Parse(subNode.InnerText);
                        break;
                    case "UISon":
                        newHandleInfo.mUISon = subNode.InnerText;
                        break;
                    case "UIObj":
                        // The cell is "name", "name,param" or "name,param,child". Depending on
                        // mUIObjType, param is a monster ID, a drop-target name or a UIUserData
                        // value.
                        if (subNode.InnerText.Contains(","))
                        {
                            str = subNode.InnerText.Split(',');
                            newHandleInfo.mUIObj = str[0];
                            newHandleInfo.mUIObjParam = str[1];

                            if (str.Length == 3)
                            {
                                newHandleInfo.mUIObjSon = str[2];
                            }
                        }
                        else
                        {
                            newHandleInfo.mUIObj = subNode.InnerText;
                        }
                        break;
                    case "UIObjType":
                        newHandleInfo.mUIObjType = Convert.ToInt32(subNode.InnerText);
                        break;
                    case "Pic1":
                        newHandleInfo.mPic1 = subNode.InnerText;
                        break;
                    case "PicPos1":
                        str = subNode.InnerText.Split(',');
                        newHandleInfo.mPicPos1 = new Vector3(int.Parse(str[0]), int.Parse(str[1]), newHandleInfo.mPicPos1.z);
                        break;
                    case "PS":
                        newHandleInfo.mPS = subNode.InnerText;
                        break;
                    case "TextPosition":
                        str = subNode.InnerText.Split(',');
                        newHandleInfo.m_vecTextPos = new Vector3(int.Parse(str[0]), int.Parse(str[1]), int.Parse(str[2]));
                        break;
                    case "ReturnStep":
                        // A comma list of step IDs, consumed from the front by ReturnStep.
                        str = subNode.InnerText.Split(',');
                        for (int i = 0; i < str.Length; i++)
                        {
                            newHandleInfo.m_ListReturnStep.Add(int.Parse(str[i]));
                        }
                        break;
                }
                subNode = subNode.NextSibling;
            }
            // With duplicate IDs, the dictionary keeps the first row, but every row still joins
            // its group below.
            if (!allNewHandLeadInfo.ContainsKey(newHandleInfo.mID))
            {
                allNewHandLeadInfo.Add(newHandleInfo.mID, newHandleInfo);
            }

            // Rows without a GuideTittle cell go into the group of whatever default mAllTittleType
            // the new row starts with.
            if (m_DicTittleLeadInfo.ContainsKey(newHandleInfo.mAllTittleType))
            {
                m_DicTittleLeadInfo[newHandleInfo.mAllTittleType].Add(newHandleInfo);
            }
            else
            {
                m_DicTittleLeadInfo[newHandleInfo.mAllTittleType] = new List<NewhandLeadInfo>() { newHandleInfo };
            }
            node = node.NextSibling;
        }
    }

    //加载游戏剧情表格
    private void LoadGameStory(string strFileName)
    {
        // Same row-and-cell layout as the step table. Each row is stored by ID and also under its
        // type.
        TextAsset text = (TextAsset)Resources.Load(strFileName, typeof(TextAsset));
        XmlDocument doc = new XmlDocument();
        doc.Load(new StringReader(text.text));
        XmlNode root = doc.DocumentElement;
        XmlNode node = root.FirstChild;
        allGameStory = new Hashtable();
        while (node != null)
        {
            XmlNode subNode = node.FirstChild;
            GameStory temp = new GameStory();
            string[] str = new string[2];
            while (subNode != null)
            {
                switch (subNode.Name)
                {
                    case "Id":
                        temp.mID = Convert.ToInt32(subNode.InnerText);
                        break;
                    case "Type":
                        temp.m_iType = Convert.ToInt32(subNode.InnerText);
                        break;
                    case "PersonPos":
                        temp.mPersonPos = Convert.ToInt32(subNode.InnerText);
                        break;
                    case "PersonPic":
                        temp.mPersonPic = subNode.InnerText;
                        break;
                    case "PicFace1":
                        temp.m_strFaceName1 = subNode.InnerText;
                        break;
                    case "PicFace2":
                        temp.m_strFaceName2 = subNode.InnerText;
                        break;
                    case "PicFace3":
                        temp.m_strFaceName3 = subNode.InnerText;
                        break;
                    case "PicFace1Alpha":
                        temp.m_strFaceName1Alpha = subNode.InnerText;
                        break;
                    case "PicFace2Alpha":
                        temp.m_strFaceName2Alpha = subNode.InnerText;
                        break;
                    case "PicFace3Alpha":
                        temp.m_strFaceName3Alpha = subNode.InnerText;
                        break;
                    case "JoinTF":
                        temp.m_iJoinTF = Convert.ToInt32(subNode.InnerText);
                        break;
                    case "Say":
                        temp.mSay = subNode.InnerText;
                        break;
                }
                subNode = subNode.NextSibling;
            }

            // A later row with the same ID replaces an earlier one in both indexes.
            allGameStory[temp.mID] = temp;
            if ((m_DicGameStoty.ContainsKey(temp.m_iType)))
            {
                m_DicGameStoty[temp.m_iType][temp.mID] = temp;
            }
            else
            {
                Dictionary<int, GameStory> tempDic = new Dictionary<int, GameStory>();
                tempDic[temp.mID] = temp;
                m_DicGameStoty[temp.m_iType] = tempDic;
            }
            node = node.NextSibling;
        }
    }

    public NewhandLeadInfo GetNewHandLeadInfo(int TittleType, EParamType type = EParamType.TypeNone)
    {
        // Sorts the group's list in place by ID on every call. TypeStart returns the lowest ID and
        // TypeEnd the highest; TypeNone or an unknown or empty group logs an error and returns
        // null.
        if (m_DicTittleLeadInfo.ContainsKey(TittleType) && m_DicTittleLeadInfo[TittleType].Count > 0)
        {
            m_DicTittleLeadInfo[TittleType].Sort(delegate(NewhandLeadInfo a, NewhandLeadInfo b)
            {
                if (a.mID > b.mID)
                {
                    return 1;
                }
                if (a.mID < b.mID)
                {
                    return -1;
                }
                return 0;
            });

            if (type == EParamType.TypeStart)
            {
                return m_DicTittleLeadInfo[TittleType][0];
            }
            else if (type == EParamType.TypeEnd)
            {
                return m_DicTittleLeadInfo[TittleType][m_DicTittleLeadInfo[TittleType].Count - 1];
            }
        }
        UIDebug.LogError("GetCurrentStep::::TittleType donot find" + TittleType);
        return null;
    }
}
