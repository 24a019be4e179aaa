/*
 * Plays back a recorded fight on the fight form. Fight events are loaded from a file or a byte
 * array, then InitFightEvents walks them in order and passes each one to a FightSimulator call,
 * along with the card objects, positions and effect nodes chosen for the acting side. Seats 1 to 6
 * are the red side and 7 to 12 the blue side, and most methods pick the red or blue card, info
 * panel or mini board by that split. Initialize and InitFightEvents read mFightForm, so
 * SetFightForm must come first. Handlers added in InitDelegates then keep the card panels up to
 * date and broadcast messages as steps finish. ResetFight clears the init flag so a later
 * Initialize plays a new fight.
 */
using UnityEngine;
using System.Collections;
using Assets.Script.Effect.Fight;
using SGFParser;
using Assets.Script.Controls.Controls;
using System.Collections.Generic;
using Assets.Script.Effect.Fight.FightComponetNew;
using Assets.Script.Controls.NewUICode.Fight;
using Assets.Script.Friend;
using FightEvent = Assets.Script.Effect.Fight.FightEvent;
using FightEnum = Assets.Script.Effect.Fight.FightEnum;

/// <summary>
/// Scene component that owns fight playback. It shares one instance through the static field set in
/// Awake.
/// </summary>
public class FightManager : MonoBehaviour
{
    /// <summary>
    /// Raised by showFightAccount with the account data to show.
    /// </summary>
    public delegate void Delegate_ShowAccount(AccountBase accountBase);
    public event Delegate_ShowAccount EvnShowAccount;

    /// <summary>
    /// Byte-backed fight kinds: FT_Task is 0, FT_PK is 1 and Unknown is 2.
    /// </summary>
    public enum FightType : byte
    {
        FT_Task = 0x0,
        FT_PK,
        Unknown,
    }

    /// <summary>
    /// Per-seat stat record kept in mHtblAuradHp; in this class only currentHP and maxHP are ever
    /// written or read.
    /// </summary>
    public class InitData
    {
        public float currentHP; //当前HP
        public float maxHP; //最大HP
        public float attack; //攻击力
        public float speed; //速度
    }

    private CUIEliteTaskItem.CEliteTaskBaseInfo m_CurCEliteTaskBaseInfo = null;
    public CUIEliteTaskItem.CEliteTaskBaseInfo CurCEliteTaskBaseInfo
    {
        get { return m_CurCEliteTaskBaseInfo; }
        set { m_CurCEliteTaskBaseInfo = value; }
    }

    private FriendInfo m_CurFriendInfo = null;
    public FriendInfo CurFriendInfo
    {
        get { return m_CurFriendInfo; }
        set { m_CurFriendInfo = value; }
    }

    private long[] m_iCurArray = null;
    public long[] ICurArray
    {
        get { return m_iCurArray; }
        set { m_iCurArray = value; }
    }

    public bool FirstChallengeTask { get; set; }
    public CardGame.Enums.TaskBattleRequest m_TaskBattleRequest = null;
    /// <summary>
    /// Reset to 0 each time InitFightEvents starts.
    /// </summary>
    private byte currentZhen = 0;

    public byte CurrentZhen
    {
        get { return currentZhen; }
        set { currentZhen = value; }
    }

    const string FightEventFileName = "Assets_FightEvent.txt";
    /// <summary>
    /// Seat ranges are inclusive: red is 1..6 and blue is 7..12. The literal 6 and 7 checks
    /// elsewhere in this class use the same split.
    /// </summary>
    public const int RedStartIndex = 1;
    public const int RedEndIndex = 6;
    public const int BlueStartIndex = 7;
    public const int BlueEndIndex = 12;

    //是否扫荡
    private bool m_bIsSaoDang = false;
    public bool BIsSaoDang
    {
        get { return m_bIsSaoDang; }
        set { m_bIsSaoDang = value; }
    }

    int m_nCurFightMonsterId = -1;
    public int FightMonsterID
    {
        get { return m_nCurFightMonsterId; }
        set { m_nCurFightMonsterId = value; }
    }

    public UIPopupFightForm mFightForm = null;
    UITaskLev mTaskLev;
    UIStartFight mStartFight = null;

    SGFParser.Parser mSGFParser = null;

    /// <summary>
    /// Advanced when a leave event is dispatched; ResetFight sets both counters back to 0.
    /// </summary>
    int mCurrentRedIndex = 0;
    int mCurrentBlueIndex = 0;

    /// <summary>
    /// Assigned in Awake, so GetInst normally returns the component in the scene.
    /// </summary>
    private static FightManager instance = null;
    
    /// <summary>
    /// Guards Initialize, so loading and playback start only once until ResetFight clears the flag.
    /// </summary>
    bool mInit = false;

    /// <summary>
    /// Filled by InitFightEvents from the form. Each run appends six more mini-board positions per
    /// side to the lists.
    /// </summary>
    Vector3 DestPos_Red = Vector3.zero;
    Vector3 DestPos_Blue = Vector3.zero;
    List<Vector3> mArraySourcePos_Red = new List<Vector3>();
    List<Vector3> mArraySourcePos_Blue = new List<Vector3>();
          
    /// <summary>
    /// Card anchor positions in the form's coordinates. Red values sit low on the screen (negative
    /// y) and blue values high. The init, mid and target positions are passed to OnPlayerJoin when
    /// a card enters.
    /// </summary>
    public Vector3 RedCardInitPos = new Vector3(58, -100, 0);
    public Vector3 BlueCardInitPos = new Vector3(-44, 350, 0);
    public Vector3 RedCardTargetPos = new Vector3(-172, -283, 0);
    public Vector3 BlueCardTargetPos = new Vector3(166, 256, 0);

    /// <summary>
    /// Far left and far right points that OnPlayerLeave moves a red or blue card out to.
    /// </summary>
    Vector3 RedCardLeavePos = new Vector3(-562, -283, 0);
    Vector3 BlueCardLeavePos = new Vector3(556, 256, 0);

    /// <summary>
    /// Middle point a card passes on entry, just right of centre for red and just left for blue.
    /// </summary>
    Vector3 RedCardMidPos = new Vector3(10, -283, 0);
    Vector3 BlueCardMidPos = new Vector3(-10, 256, 0);


    //卡牌移动的偏移
    public Vector3 RedCardTargetMoveOffset = new Vector3(60, 0, 0);
    /// <summary>
    /// InitFightEvents picks the move offset by the defending side and the attack offset by the
    /// attacking side.
    /// </summary>
    public Vector3 BlueCardTargetMoveOffset = new Vector3(-60, 0, 0);

    //卡牌进攻目标的偏移
    public Vector3 RedCardAttackMoveOffset = new Vector3(0, 12, 0);
    public Vector3 BlueCardAttackMoveOffset = new Vector3(0, 12, 0);

    /// <summary>
    /// Start at the first red seat (1) and the first blue seat (7); ResetFight restores these
    /// values.
    /// </summary>
    int mTestRedJoinBoardIndex = 1;
    int mTestBlueJoinBoardIndex = 7;

    /// <summary>
    /// Set back to true whenever a fight component reports it is done.
    /// </summary>
    bool mTestComponentDone = true;

    /// <summary>
    /// Maps seat number to InitData. When a seat has an entry, its HP here is used instead of the
    /// battle data on join.
    /// </summary>
    Hashtable mHtblAuradHp = new Hashtable();

    void Awake()
    {
        // Registers this component as the shared instance before other scripts call GetInst.
        instance = this;
    }

    /// <summary>
    /// The handlers InitDelegates added go with the manager, so a destroyed one (the game scene
    /// left) leaves none on the fight steps' static events.
    /// </summary>
    void OnDestroy()
    {
        ComponentBase.EvnComponentStart -= new ComponentBase.Delegate_Component_Start(OnComponentStart);
        ComponentBase.EvnComponentDone -= new ComponentBase.Delegate_Component_Done(OnComponentDone);
        NormalAttackNew.EvnAttChanged -= new NormalAttackNew.Delegate_AttChanged(OnEffectChanged);
        SkillAttackEffect.EvnAttChanged -= new SkillAttackEffect.Delegate_AttChanged(OnEffectChanged);
        AngerSkill.EvnAttChanged -= new AngerSkill.Delegate_AttChanged(OnEffectChanged);
    }
    
    /// <summary>
    /// Returns the instance set in Awake; if none exists yet, it creates one with new and keeps it.
    /// </summary>
    public static FightManager GetInst()
    {
        if (instance == null)
        {
            instance = new FightManager();
        }

        return instance;
    }

#region Fight Event operate
    /// <summary>
    /// Looks for Assets_FightEvent.txt under the persistent data path and builds the event parser
    /// from it. If the file is missing, the previous parser (or null) stays. It returns true either
    /// way, so the result does not show whether anything was read.
    /// </summary>
    public bool LoadFightEventFile()
    {
        if (System.IO.File.Exists(string.Format("{0}\\{1}", UnityEngine.Application.persistentDataPath, FightEventFileName)))
        {
            mSGFParser = new Parser(
                string.Format("{0}\\{1}", UnityEngine.Application.persistentDataPath, "Assets_FightEvent.txt"));
        }

        return true;
    }

    /// <summary>
    /// Replaces the event parser with one built from the given bytes; always returns true.
    /// </summary>
    public bool LoadFightEventFormMemory(byte[] data)
    {
        mSGFParser = new Parser(data);
        return true;
    }

    public void SetUITaskLev(UITaskLev form)
    {
        mTaskLev = form;
    }

    public UITaskLev GetUITaskLev()
    {
        return mTaskLev;
    }

    /// <summary>
    /// Besides storing the form, this initialises HandleMgr each time a form is set.
    /// </summary>
    public void SetFightForm(UIPopupFightForm form)
    {
        mFightForm = form;

        HandleMgr.getInstance().Init();
    }

    /// <summary>
    /// Does nothing when no form has been set.
    /// </summary>
    public void SetFightFormVisible(bool bVisible)
    {
        if (mFightForm != null)
        {
            mFightForm.gameObject.SetActive(bVisible);
        }
    }

    public UIPopupFightForm GetFightForm()
    {
        return mFightForm;
    }

    /// <summary>
    /// Prepares one playback. Simulator components and buffs are cleared on every call, even when
    /// already initialised. Loading the events, filling the mini boards and starting the coroutine
    /// happen only on the first call after construction or ResetFight.
    /// </summary>
    public void Initialize(byte[] data)
    {
        FightSimulator.GetInstance().ClearAllComponents();
        BuffManager.getInstance().clearBuff();

        if (!mInit)
        {
            // In test mode no events are loaded and the mini boards are left alone. The coroutine
            // still runs, but without a parser it only broadcasts the finish message.
            if (!mFightForm.TestMode)
            {
                // A null buffer means the events come from the file in persistent storage instead
                // of memory.
                if (data == null)
                {
                    LoadFightEventFile();
                }
                else
                {
                    LoadFightEventFormMemory(data);
                }

                BattleQueueInfo qInfo = BattleManager.GetInst().GetCurrentBattle();
                // Without a current battle the mini boards keep their old images.
                if (qInfo != null)
                {
                    int i = 0;
                    foreach (int icon in qInfo.arrayRedIconImages)
                    {
                        // Each mini board shows two seats: icon i goes to board i / 2, with even i
                        // in the first slot and odd i in the second. For example, i = 3 fills
                        // board 1's second slot. The country and profession arrays are read with
                        // the same i.
                        OFightPositionBoard tmp = mFightForm.GetRedMiniBoard(i / 2);
                        // Unity's bool conversion is false for a missing or destroyed board, so
                        // that icon is skipped but i still advances.
                        if (tmp)
                        {
                            if (i % 2 == 0)
                            {
                                tmp.setFirstRoleImg(icon);
                                tmp.setFirstRoleInfo(qInfo.arrayRedCountryIndex[i], qInfo.arrayRedProfessionIndex[i]);
                            }
                            else
                            {
                                tmp.setSecondRoleImg(icon);
                                tmp.setSecondRoleInfo(qInfo.arrayRedCountryIndex[i], qInfo.arrayRedProfessionIndex[i]);
                            }
                        }
                        i++;
                    }

                    i = 0;
                    foreach (int icon in qInfo.arrayBlueIconImages)
                    {
                        OFightPositionBoard tmp = mFightForm.GetBlueMiniBoard(i / 2);
                        if (tmp)
                        {
                            if (i % 2 == 0)
                            {
                                tmp.setFirstRoleImg(icon);
                                tmp.setFirstRoleInfo(qInfo.arrayBlueCountryIndex[i], qInfo.arrayBlueProfessionIndex[i]);
                            }
                            else
                            {
                                tmp.setSecondRoleImg(icon);
                                tmp.setSecondRoleInfo(qInfo.arrayBlueCountryIndex[i], qInfo.arrayBlueProfessionIndex[i]);
                            }
                        }
                        i++;
                    }
                }
            }

            // Set before the coroutine starts, so another call made during the half-second wait
            // does not start a second playback.
            mInit = true;

            StartCoroutine(InitFightEvents());
        }
    }

    public void InitDelegates()
    {
        // Handlers are added with += and removed only when the manager is destroyed, so calling
        // this more than once makes each event run its handler more than once.
        ComponentBase.EvnComponentStart += new ComponentBase.Delegate_Component_Start(OnComponentStart);
        ComponentBase.EvnComponentDone += new ComponentBase.Delegate_Component_Done(OnComponentDone);
        NormalAttackNew.EvnAttChanged += new NormalAttackNew.Delegate_AttChanged(OnEffectChanged);
        SkillAttackEffect.EvnAttChanged += new SkillAttackEffect.Delegate_AttChanged(OnEffectChanged);
        AngerSkill.EvnAttChanged += new AngerSkill.Delegate_AttChanged(OnEffectChanged);
    }

    /// <summary>
    /// Setting a total also stores a current value. InitFightEvents copies both totals into the
    /// current fields again when playback begins.
    /// </summary>
    public int TotalFightingAbilityRED
    {
        get { return mTotalFightingAbility_Red; }
        set 
        { 
            mTotalFightingAbility_Red = value;
            mCurrentFightingAbility_Blue = mTotalFightingAbility_Red;
        }
    }

    public int TotalFightingAbilityBLUE
    {
        get 
        { 
            return mTotalFightingAbility_Blue; 
        }
        set 
        { 
            mTotalFightingAbility_Blue = value;
            mCurrentFightingAbility_Blue = mTotalFightingAbility_Blue;
        }
    }

    int mTotalFightingAbility_Red;
    int mTotalFightingAbility_Blue;

    int mCurrentFightingAbility_Red;
    int mCurrentFightingAbility_Blue;

    /// <summary>
    /// Coroutine that waits 0.5 s of scaled game time and then dispatches every parsed event in
    /// order. The loop has no yield, so all events reach FightSimulator within a single frame, and
    /// UIMsg_InitFightEventFinish is broadcast right after.
    /// </summary>
    public IEnumerator InitFightEvents()
    {
        currentZhen = 0;
        mCurrentFightingAbility_Red = TotalFightingAbilityRED;
        mCurrentFightingAbility_Blue = TotalFightingAbilityBLUE;

        OFightCard RedCard = mFightForm.GetRedCard();
        OFightCard BlueCard = mFightForm.GetBlueCard();

        DestPos_Red = mFightForm.GetRedCardDestPos();
        DestPos_Blue = mFightForm.GetBlueCardDestPos();

        // Six mini-board positions per side, one per board index 0..5.
        for (int i = 0; i < 6; i++)
        {
            mArraySourcePos_Red.Add(mFightForm.GetRedMiniBoardPos(i));
            mArraySourcePos_Blue.Add(mFightForm.GetBlueMiniBoardPos(i));
        }

        yield return new WaitForSeconds(0.5f);
        UIPopupFightForm ft = GetInst().GetFightForm();
        // Without a parser the loop is skipped, but the finish message below is still broadcast.
        if (mSGFParser != null)
        foreach (FightEvent.FightEventData currData in mSGFParser.EventData)
        {
            if (currData != null)
            {
                // The numeric event ID is cast straight to the event enum, so its values must
                // match the IDs in the data.
                FightEvent.FightEventType type = (FightEvent.FightEventType)currData.iEventTypeID;

                GameObject goA = null;
                GameObject goB = null;
                Vector3 cardTargetPosA = Vector3.zero;
                Vector3 cardTargetPosB = Vector3.zero;
                Vector3 cardAttackMoveOffset = Vector3.zero;
                Vector3 cardTargetMoveOffset = Vector3.zero;
                Vector3 cardLeavePos = Vector3.zero;

                GameObject effectPos1 = null;
                GameObject effectPos2 = null;
                GameObject effectPos = ft.GetEffectNode();
                GameObject midEffectPosA = null;//中间特效的位置 卡牌攻击者身上
                GameObject midEffectPosB = null;//中间特效的位置 卡牌受害者身上


                // A source of 0 or -1 means no acting seat, so goA, goB, the effect nodes and the
                // offsets keep their null or zero values. Otherwise the source's side is the
                // attacker. For example, source 8 gives goA as the blue card, goB as the red card,
                // effectPos1 as the blue node and midEffectPosA as the up node.
                if (currData.iSourcePlayerID != -1 && currData.iSourcePlayerID != 0)
                {
                    goA = (currData.iSourcePlayerID <= 6) ? RedCard.parent : BlueCard.parent;
                    goB = (currData.iSourcePlayerID <= 6) ? BlueCard.parent : RedCard.parent;

                    effectPos1 = (currData.iSourcePlayerID <= 6) ? ft.GetEffectNodeRed() : ft.GetEffectNodeBlue();
                    effectPos2 = (currData.iSourcePlayerID <= 6) ? ft.GetEffectNodeBlue() : ft.GetEffectNodeRed();

                    cardTargetPosA = (currData.iSourcePlayerID <= 6) ? RedCardTargetPos : BlueCardTargetPos;
                    cardLeavePos = (currData.iSourcePlayerID <= 6) ? RedCardLeavePos : BlueCardLeavePos;

                    cardAttackMoveOffset = (currData.iSourcePlayerID <= 6) ? RedCardAttackMoveOffset : BlueCardAttackMoveOffset;
                    // The target move offset is taken from the defending side here. It is replaced
                    // below when the event names a target.
                    cardTargetMoveOffset = (currData.iSourcePlayerID <= 6) ? BlueCardTargetMoveOffset : RedCardTargetMoveOffset;

                    midEffectPosA = (currData.iSourcePlayerID <= 6) ? mFightForm.GetEffectNodeDown() : mFightForm.GetEffectNodeUp();

                    midEffectPosB = (currData.iSourcePlayerID <= 6) ? mFightForm.GetEffectNodeUp() : mFightForm.GetEffectNodeDown();

                    // The next seat is clamped to the side's last seat: for red it stops at 6
                    // (seat 5 or 6 gives 6), for blue at BlueEndIndex (12).
                    int nextID = currData.iSourcePlayerID + 1;
                    if (currData.iSourcePlayerID <= 6 && nextID >= 6)
                        nextID = 6;
                    else
                        if (currData.iSourcePlayerID >= 7 && nextID >= BlueEndIndex)
                            nextID = BlueEndIndex;
                }

                // A named target overrides the defender by the target's own side. A red source
                // with red target 4 therefore gets the red card as goB and the red target offset.
                if (currData.iTargetPlayerID != -1 && currData.iTargetPlayerID != 0)
                {
                    goB = (currData.iTargetPlayerID <= 6) ? RedCard.parent : BlueCard.parent;
                    cardTargetPosB = (currData.iTargetPlayerID <= 6) ? RedCardTargetPos : BlueCardTargetPos;
                    cardTargetMoveOffset = (currData.iTargetPlayerID <= 6) ? RedCardTargetMoveOffset : BlueCardTargetMoveOffset;
                }

                // -1 marks "not set". A blocked hit fills iBlockHp, otherwise iCostHp is filled.
                // Event IDs 4 and 5 take the value from iDamageCount, all other IDs from
                // iEffectValue.
                int iCostHp = -1;
                int iBlockHp = -1;
                if (currData.bBlock)
                {
                    //当造成伤害为格挡的情况下,消耗HP为格挡的数值
                    if (currData.iEventTypeID == 4 || currData.iEventTypeID == 5)
                    {
                        iBlockHp = currData.iDamageCount;
                    }
                    else
                    {
                        iBlockHp = currData.iEffectValue;
                    }
                }
                else
                {
                    if (currData.iEventTypeID == 4 || currData.iEventTypeID == 5) //普通攻击 //技能攻击
                    {
                        iCostHp = currData.iDamageCount;
                    }
                    else
                    {
                        iCostHp = currData.iEffectValue;
                    }
                }
                
                // Event types with no case, and the empty relation and reward cases, are read but
                // not played.
                switch (type)
                {
                    case FightEvent.FightEventType.FET_FIGHTING_CHEIF:
                        UIDebug.LogError("是否是自己=" + currData.bSelf);
                      

                        // bSelf arrives as a number; only the value 1 counts as true.
                        FightSimulator.GetInstance().OnLeadSkill(0, currData, @"LeadSkill/9", (currData.bSelf == 1) ? true : false);
                        break;
                    case FightEvent.FightEventType.FET_PREFIGHT_HALO_ACTIVED:
                        FightSimulator.GetInstance().OnAuraRel_New(currData.iSourcePlayerID, currData);
                        break;

                    case FightEvent.FightEventType.FET_PREFIGHT_RELATION_ACTIVED:
                        break;
                    case FightEvent.FightEventType.FET_FIGHTING_CHARACTER_ENTER:
                        // Entry positions follow the source seat's side; seats up to 6 use the red
                        // set.
                        Vector3 midPos = (currData.iSourcePlayerID <= 6) ? RedCardMidPos : BlueCardMidPos;
                        Vector3 initPos = (currData.iSourcePlayerID <= 6) ? RedCardInitPos : BlueCardInitPos;
                        Vector3 targetPos = (currData.iSourcePlayerID <= 6) ? RedCardTargetPos : BlueCardTargetPos;
                        FightSimulator.GetInstance().OnPlayerJoin(currData, goA, midPos, initPos, targetPos, currData.iSourcePlayerID, midEffectPosA);
                        break;
                    case FightEvent.FightEventType.FET_FIGHTING_CHARACTER_LEAVE:
                        FightSimulator.GetInstance().OnPlayerLeave(currData, goA, currData.iSourcePlayerID, effectPos1, cardTargetPosA, cardLeavePos);
                        // Counts departures per side, using a split at 105 instead of the 6/7 seat
                        // split.
                        if (currData.iSourcePlayerID <= 105)
                            mCurrentRedIndex++;
                        else
                            mCurrentBlueIndex++;
                        break;
                    case FightEvent.FightEventType.FET_FIGHTING_ATTACK_NORMAL:
                        // Profession index is the seat's 0-based position on its side: seat - 1
                        // for red and seat - 7 for blue, so seat 9 reads blue index 2. The bool
                        // argument passed on is true for red attackers.
                        int nJob = 0;
                        if (currData.iSourcePlayerID <= 6)
                        {
                            nJob = BattleManager.GetInst().GetCurrentBattle().GetCardProfessionIndex(BattleQueueInfo.BattleQueueInfoType.BQIT_Red, currData.iSourcePlayerID - 1);
                        }
                        else
                        {
                            nJob = BattleManager.GetInst().GetCurrentBattle().GetCardProfessionIndex(BattleQueueInfo.BattleQueueInfoType.BQIT_Blue, currData.iSourcePlayerID - 7);
                        }
                        FightSimulator.GetInstance().OnPlayerAttack(currData, goA, goB, cardTargetPosA, cardTargetPosB, cardTargetMoveOffset, cardAttackMoveOffset, currData.iSourcePlayerID, nJob, effectPos2, (currData.iSourcePlayerID <= 6),midEffectPosA,midEffectPosB);
                        break;
                    case FightEvent.FightEventType.FET_FIGHTING_ATTACK_SKILL:
                        FightSimulator.GetInstance().OnPlayerSkillEffect(currData, goA, goB, currData.iSourcePlayerID, effectPos1, effectPos2, cardTargetPosA, cardTargetPosB, cardTargetMoveOffset, cardAttackMoveOffset, midEffectPosA, midEffectPosB);
                        break;
                    case FightEvent.FightEventType.FET_FIGHTING_ONE_BEGIN:
                        FightSimulator.GetInstance().OnOneBegin(currData, effectPos);
                        break;
                    case FightEvent.FightEventType.FET_FIGHTING_ONE_END:
                        FightSimulator.GetInstance().OnOneEnd(currData);
                        break;
                    case FightEvent.FightEventType.FET_FIGHTING_DROPITEM:
                        FightSimulator.GetInstance().OnDropItem(currData, effectPos2);
                        break;
                    case FightEvent.FightEventType.FET_FIGHTING_CHARACTER_DIE:
                        FightSimulator.GetInstance().OnPlayerDead(currData, goA, currData.iSourcePlayerID, effectPos1);
                        break;
                    case FightEvent.FightEventType.FET_FIGHTING_FINISH:
                        FightSimulator.GetInstance().OnFightFinish(currData, goA);
                        break;
                    case FightEvent.FightEventType.FET_FIGHTING_ALLREWARD:

                        break;
                    case FightEvent.FightEventType.FET_FIGHTING_ALLSTART:
                        FightSimulator.GetInstance().OnFightStart(currData, effectPos);
                        break;
                    case FightEvent.FightEventType.FET_FIGHTING_WARCARD:
                        // Warcard effects land on the down node when m_nDWho is below 7 and on the
                        // up node otherwise. This matches the red and blue choice of
                        // midEffectPosA.
                        FightSimulator.GetInstance().OnWarCardEffect(currData, (currData.warcraftData.m_nDWho < 7) ? mFightForm.GetEffectNodeDown() : mFightForm.GetEffectNodeUp());
                        break;
                    case FightEvent.FightEventType.FET_FIGHTING_BUF:
                        FightSimulator.GetInstance().OnPlayBuff(currData, goA, effectPos1, midEffectPosA);
                        break;
                    case FightEvent.FightEventType.FET_FIGHTING_SECRET_ACTIVED:
                        // The last argument is true when the source seat is on the blue side.
                        FightSimulator.GetInstance().OnJunShiSkill(currData,string.Empty ,(currData.iSourcePlayerID > 6) );
                        break;
                    case FightEvent.FightEventType.FET_PREFIGHT_CARD_ATTRIB:
                        FightSimulator.GetInstance().OnAttAdjust(currData);
                        break;
                    case FightEvent.FightEventType.FET_FIGHTING_ATTACK_SP100:
                        // The anger-skill card object comes from the form's anger-skill panel on
                        // the source's side.
                        GameObject obj = null;
                        if (currData.iSourcePlayerID <= 6)
                        {
                            obj = GetFightForm().GetAngerSkill().getRedCard();
                        }
                        else
                        {
                            obj = GetFightForm().GetAngerSkill().getBlueCard();
                        }
                        FightSimulator.GetInstance().OnPlayerAngerSkill(currData, goA,obj, goB, effectPos1, effectPos2,  cardAttackMoveOffset, cardTargetMoveOffset, midEffectPosA, midEffectPosB);
                        break;
                    case FightEvent.FightEventType.FET_PREFIGHT_SPEED_GO:
                        FightSimulator.GetInstance().OnPlayerHeadMove(currData, effectPos);
                        break;
                    case FightEvent.FightEventType.FET_FIGHTING_MANY_BUF:
                        FightSimulator.GetInstance().OnPlayManyBuf(currData);
                        break;


                }
            }
        }
        // Broadcast even when nothing was dispatched, so listeners always learn that setup has
        // finished.
        MsgEventCenter.GetIns().BroadCastEvent(MsgEvent.UIMsg_InitFightEventFinish, null);
    }
#endregion
    #region 效果改变事件
    /// <summary>
    /// Records a seat's HP and max HP. When that seat later joins, OnComponentStart uses these
    /// values. A second call for the same seat updates the stored record in place; an entry that is
    /// not InitData is left untouched.
    /// </summary>
    private void OnAuraRefreshHP(int iTagCode,float hp,float hpMax) {
        if (!mHtblAuradHp.Contains(iTagCode))
        {
            InitData tmpData = new InitData();
            tmpData.currentHP = hp;
            tmpData.maxHP = hpMax;
            mHtblAuradHp.Add(iTagCode, tmpData);
        }
        else
        {
            InitData tmpData = mHtblAuradHp[iTagCode] as InitData;
            if (tmpData != null)
            {
                tmpData.currentHP = hp;
                tmpData.maxHP = hpMax;
            }
        }
    }

    /// <summary>
    /// Applies a direct-effect change to a card panel. A negative tag flips the side: tag 3 picks
    /// the red card, -3 the blue card, 9 the blue card and -9 the red card. Tag 0 matches neither
    /// range, so nothing changes. Effect names are compared in upper case: the speed name adds to
    /// the card's speed, and the three HP names change the panel's HP by the value truncated to
    /// int.
    /// </summary>
    private void OnEffectAttackHPChanged(int iTagCode, float changedValue, string effectType)
    {
        OFightCard card = null;
        OCardInfo info = null;
        int iSourCode = iTagCode > 0 ? iTagCode : -iTagCode;
        if (iTagCode < 0)
        {
            if (iSourCode >= 1 && iSourCode < 7)
            {
                card = mFightForm.GetBlueCard();
                info = mFightForm.GetBlueCardInfo();
            }
            if (iSourCode >= 7)
            {
                card = mFightForm.GetRedCard();
                info = mFightForm.GetRedCardInfo();
            }

        }
        else
        {
            if (iSourCode >= 1 && iSourCode < 7)
            {
                card = mFightForm.GetRedCard();
                info = mFightForm.GetRedCardInfo();
            }
            if (iSourCode >= 7)
            {
                card = mFightForm.GetBlueCard();
                info = mFightForm.GetBlueCardInfo();
            }
        }
        if (card != null && info != null)
        {
            
            if (effectType.ToUpper().CompareTo("SIA_DIR_ADJUST_ATTACT") == 0)
            {
            }
            if (effectType.ToUpper().CompareTo("SIA_DIR_ADJUST_CURRENT_SPEED") == 0)
            {
                card.SetSpeedAddValue((int)changedValue);
            }
            if (effectType.ToUpper().CompareTo("SIA_DIR_ADJUST_CURRENT_HEALTH_ABS") == 0
                || effectType.ToUpper().CompareTo("SIA_DIR_ADJUST_ADDITIONAL_DAMAGE") == 0
                || effectType.ToUpper().CompareTo("SIA_DIR_ADJUST_CURRENT_HEALTH_LEVEL") == 0)
            {
                info.ChangeCurHp((int)changedValue);
            }
        }
    }

    /// <summary>
    /// The seat is the attacker, so the opposite panel changes: seats 1..6 hit blue and 7 and up
    /// hit red. Only the additional-damage type applies, and its value is negated, so 30 lowers HP
    /// by 30. Tags of 0 or below change nothing.
    /// </summary>
    private void OnNormalAttackHPChanged(int iTagCode, float changedValue, string effectType)
    {
        OCardInfo info = null;
        if (iTagCode >= 1 && iTagCode < 7) info = mFightForm.GetBlueCardInfo();
        if (iTagCode >= 7) info = mFightForm.GetRedCardInfo();
        if (info != null )
        {
            if (effectType.ToUpper().CompareTo("SIA_DIR_ADJUST_ADDITIONAL_DAMAGE") == 0)
            {
                info.ChangeCurHp((int)changedValue*-1);
            }
        }
    }

    /// <summary>
    /// Handler added in InitDelegates for attack, skill and anger-skill changes. HP and MP types
    /// pass the value to the chosen panel unchanged; speed types are ignored.
    /// </summary>
    public void OnEffectChanged(int nTagCode, int nChangeValue, FightEnum.EffectType effectType)
    {
        OCardInfo info = getTargetCard(nTagCode, effectType);

        switch (effectType)
        {
            case FightEnum.EffectType.EffectType_AttackHp:
            case FightEnum.EffectType.EffectType_TargetHp:
                info.ChangeCurHp(nChangeValue);
                break;
            case FightEnum.EffectType.EffectType_AttackMp:
            case FightEnum.EffectType.EffectType_TargetMp:
                info.ChangeCurMp(nChangeValue);
                break;
            case FightEnum.EffectType.EffectType_AttackSpeed:
            case FightEnum.EffectType.EffectType_TargetSpeed:
                break;
        }
    }

    /// <summary>
    /// The effect type's numeric parity chooses the side. An even value keeps the tag seat's own
    /// side and an odd value picks the opposite side. For example, seat 3 with an even type gives
    /// red, seat 8 with an even type gives blue, and seat 8 with an odd type gives red. Tags of 6
    /// or below, including 0 and negatives, count as red.
    /// </summary>
    public OCardInfo getTargetCard(int nTagCode, FightEnum.EffectType effectType)
    {
        if (nTagCode <= 6)
        {
            if ((byte)effectType % 2 == 0)
            {
                return GetFightForm().GetRedCardInfo();
            }
            else
            {
                return GetFightForm().GetBlueCardInfo();
            }
        }
        else
        {
            if ((byte)effectType % 2 == 0)
            {
                return GetFightForm().GetBlueCardInfo();
            }
            else
            {
                return GetFightForm().GetRedCardInfo();
            }

        }
    }

    /// <summary>
    /// Red panel for seats up to 6 (0 and negatives included), blue for any higher seat.
    /// </summary>
    public OCardInfo getCardInfo(int nIndex)
    {
        if (nIndex <= 6)
        {
            return GetFightForm().GetRedCardInfo();
        }
        else
        {
            return GetFightForm().GetBlueCardInfo();
        }
    }
    #endregion
    /// <summary>
    /// Fills or clears the shared red and blue panels when a join, death or leave component starts.
    /// Only one card per side is shown at a time, so each join overwrites that side's panel with
    /// the new seat's data.
    /// </summary>
    private void OnComponentStart(ComponentBase.ComponentType type, int iTagCode)
    {
        OFightCard redCard = mFightForm.GetRedCard();
        OFightCard blueCard = mFightForm.GetBlueCard();
        switch (type)
        {
            case ComponentBase.ComponentType.CT_PlayerJoin:
                // Red seats 1..6 outside test mode. Seat numbers become red indices by subtracting
                // 1.
                if (iTagCode >= RedStartIndex && iTagCode < BlueStartIndex && !mFightForm.TestMode)
                {
                    int redHp=0;
                    int redMaxHp=0;
                    int redMp=0;
                    int redMaxMp=100;
                    // Stored aura HP wins over the battle data. In that branch the MP maximum
                    // keeps its default of 100.
                    if (mHtblAuradHp.Contains(iTagCode))
                    {
                        InitData tmpInfo = mHtblAuradHp[iTagCode] as InitData;
                        if (tmpInfo != null)
                        {
                            redHp = (int)tmpInfo.currentHP;
                            redMaxHp = (int)tmpInfo.maxHP;
                        }
                    }
                    else
                    {
                        redHp = BattleManager.GetInst().GetCurrentBattle().GetCardHp(BattleQueueInfo.BattleQueueInfoType.BQIT_Red, iTagCode - 1);
                        redMaxHp = BattleManager.GetInst().GetCurrentBattle().GetCardMaxHp(BattleQueueInfo.BattleQueueInfoType.BQIT_Red, iTagCode - 1);
                        redMp = BattleManager.GetInst().GetCurrentBattle().GetCardMp(     BattleQueueInfo.BattleQueueInfoType.BQIT_Red, iTagCode - 1);
                        redMaxMp = BattleManager.GetInst().GetCurrentBattle().GetCardMpMax(BattleQueueInfo.BattleQueueInfoType.BQIT_Red, iTagCode - 1);

                    }
                    // The HP limits and MP are set before the name, image, speed and buff icons
                    // for the new seat.
                    mFightForm.GetRedCardInfo().initHp(redHp, redMaxHp);
                    mFightForm.GetRedCardInfo().SetSkillMpCost(BattleManager.GetInst().GetCurrentBattle().GetCardMpCost(iTagCode-1));
                    mFightForm.GetRedCardInfo().initMp(redMaxMp, 0);
                    int redCarImageID = BattleManager.GetInst().GetCurrentBattle().GetCardImageID(BattleQueueInfo.BattleQueueInfoType.BQIT_Red, iTagCode - 1);
                    redCard.SetRoleImage(BattleManager.GetInst().GetCurrentBattle().GetCardImageName(BattleQueueInfo.BattleQueueInfoType.BQIT_Red, iTagCode - 1));
                    redCard.SetBuffActive(true);
                    int i = BattleManager.GetInst().GetCurrentBattle().GetCardImageID(BattleQueueInfo.BattleQueueInfoType.BQIT_Red, iTagCode - 1);

                    mFightForm.GetRedCardInfo().SetName(BattleManager.GetInst().GetCurrentBattle().GetCardNames(BattleQueueInfo.BattleQueueInfoType.BQIT_Red, iTagCode - 1));
                    int redCountryIndex = BattleManager.GetInst().GetCurrentBattle().GetCardCountryIndex(BattleQueueInfo.BattleQueueInfoType.BQIT_Red, iTagCode - 1);
                    int redProfessionIndex = BattleManager.GetInst().GetCurrentBattle().GetCardProfessionIndex(BattleQueueInfo.BattleQueueInfoType.BQIT_Red, iTagCode - 1);
                    int redSpeed = BattleManager.GetInst().GetCurrentBattle().GetCardSpeed(BattleQueueInfo.BattleQueueInfoType.BQIT_Red, iTagCode - 1);
                    mFightForm.GetRedCardInfo().SetSpeed(redSpeed);
                    mFightForm.GetRedCardInfo().setCardInfo(redCountryIndex, redProfessionIndex);
                    mFightForm.GetFightSpeed().setRedTexture(BattleManager.GetInst().GetCurrentBattle().GetCardIconName(BattleQueueInfo.BattleQueueInfoType.BQIT_Red, iTagCode - 1));
                    mFightForm.GetRedBuff().refBuffIcon(BuffManager.getInstance().getBuffIconList(iTagCode));
                }

                // Seats 7 and up outside test mode. Blue side indices are seat - 7, so seat 7 is
                // blue index 0.
                if (iTagCode >= BlueStartIndex && !mFightForm.TestMode)
                {
                    int blueHp = 0;
                    int blueMaxHp = 0;
                    int blueMp = 0;
                    int blueMaxMp = 100;
                    if (mHtblAuradHp.Contains(iTagCode))
                    {
                        InitData tmpInfo = mHtblAuradHp[iTagCode] as InitData;
                        if (tmpInfo != null)
                        {
                            blueHp = (int)tmpInfo.currentHP;
                            blueMaxHp = (int)tmpInfo.maxHP;
                        }
                    }
                    else
                    {
                        blueHp = BattleManager.GetInst().GetCurrentBattle().GetCardHp(BattleQueueInfo.BattleQueueInfoType.BQIT_Blue, iTagCode - 7);
                        blueMaxHp = BattleManager.GetInst().GetCurrentBattle().GetCardMaxHp(BattleQueueInfo.BattleQueueInfoType.BQIT_Blue, iTagCode - 7);
                        blueMp = BattleManager.GetInst().GetCurrentBattle().GetCardMp(BattleQueueInfo.BattleQueueInfoType.BQIT_Blue, iTagCode - 7);
                        blueMaxMp = BattleManager.GetInst().GetCurrentBattle().GetCardMpMax(BattleQueueInfo.BattleQueueInfoType.BQIT_Blue, iTagCode - 7);

                    }
                    mFightForm.GetBlueCardInfo().initHp(blueHp, blueMaxHp);
                    mFightForm.GetBlueCardInfo().SetSkillMpCost(BattleManager.GetInst().GetCurrentBattle().GetCardMpCost(iTagCode - 1));
                    mFightForm.GetBlueCardInfo().initMp(blueMaxMp, 0);
                    blueCard.SetRoleImage(BattleManager.GetInst().GetCurrentBattle().GetCardImageName(BattleQueueInfo.BattleQueueInfoType.BQIT_Blue, iTagCode - 7));
                    blueCard.SetBuffActive(true);
                    int i = BattleManager.GetInst().GetCurrentBattle().GetCardImageID(BattleQueueInfo.BattleQueueInfoType.BQIT_Blue, iTagCode - 7);

                    mFightForm.GetBlueCardInfo().SetName(BattleManager.GetInst().GetCurrentBattle().GetCardNames(BattleQueueInfo.BattleQueueInfoType.BQIT_Blue, iTagCode - 7));
                    int blueCountryIndex = BattleManager.GetInst().GetCurrentBattle().GetCardCountryIndex(BattleQueueInfo.BattleQueueInfoType.BQIT_Blue, iTagCode - 7);
                    int blueProfessionIndex = BattleManager.GetInst().GetCurrentBattle().GetCardProfessionIndex(BattleQueueInfo.BattleQueueInfoType.BQIT_Blue, iTagCode - 7);
                    int blueSpeed = BattleManager.GetInst().GetCurrentBattle().GetCardSpeed(BattleQueueInfo.BattleQueueInfoType.BQIT_Blue, iTagCode - 7);
                    mFightForm.GetBlueCardInfo().SetSpeed(blueSpeed);
                    mFightForm.GetBlueCardInfo().setCardInfo(blueCountryIndex, blueProfessionIndex);
                    mFightForm.GetFightSpeed().setBlueTexture(BattleManager.GetInst().GetCurrentBattle().GetCardIconName(BattleQueueInfo.BattleQueueInfoType.BQIT_Blue, iTagCode - 7));
                    mFightForm.GetBlueBuff().refBuffIcon(BuffManager.getInstance().getBuffIconList(iTagCode));
                }
                break;
            // Seats 1..6 reset the red buff panel and effects. Any other tag is treated as blue.
            case ComponentBase.ComponentType.CT_PlayerDead:
                if (iTagCode >= RedStartIndex && iTagCode <= RedEndIndex)
                {
                    GetFightForm().GetRedBuff().resetBuff();
                    ClearBuff(GetFightForm().GetRedCard().parent);
                }
                else
                {
                    GetFightForm().GetBlueBuff().resetBuff();
                    ClearBuff(GetFightForm().GetBlueCard().parent);
                }
                break;
            // Plays the side's move-out animation, clears its buffs and greys the seat on the mini
            // board. The board is index / 2 with even indices in the first slot: red seat 4 gives
            // index 3, board 1, second slot, and blue seat 10 gives the same place on the blue
            // side.
            case ComponentBase.ComponentType.CT_PlayerLeave:
                if (iTagCode >= RedStartIndex && iTagCode < BlueStartIndex)
                {
                    mFightForm.GetRedCardInfo().addAni("Fight/Fight_RoleInfoLeft_MoveOut", FightEffectManager.GetInst().FightEffectSpeedScale);
                    GetFightForm().GetRedBuff().resetBuff();
                    ClearBuff(GetFightForm().GetRedCard().parent);
                    int index = iTagCode - 1;
                    if (index % 2 == 0)
                        mFightForm.GetRedMiniBoard(index / 2).setFirstRoleGreyImg();
                    else
                        mFightForm.GetRedMiniBoard(index / 2).setSecondRoleGreyImg();
                }
                else 
                {
                    mFightForm.GetBlueCardInfo().addAni("Fight/Fight_RoleInfoRight_MoveOut", FightEffectManager.GetInst().FightEffectSpeedScale);
                    int index = iTagCode - 7;
                    if (index % 2 == 0)
                        mFightForm.GetBlueMiniBoard(index / 2).setFirstRoleGreyImg();
                    else
                        mFightForm.GetBlueMiniBoard(index / 2).setSecondRoleGreyImg();
                    GetFightForm().GetBlueBuff().resetBuff();
                    ClearBuff(GetFightForm().GetBlueCard().parent);
                }
                break;
        }

    }

    /// <summary>
    /// Every finished component broadcasts UIMsg_EffectDone. A finished fight then also broadcasts
    /// UIMsg_BattleSettle, in that order.
    /// </summary>
    private void OnComponentDone(int iHashCode, ComponentBase.ComponentType type, int iTagCode, int iCustomValue1, int iCustomValue2)
    {
        MsgEventCenter.GetIns().BroadCastEvent(MsgEvent.UIMsg_EffectDone, null);
        mTestComponentDone = true;
        switch (type)
        {
            case ComponentBase.ComponentType.CT_FightFinish:
                MsgEventCenter.GetIns().BroadCastEvent(MsgEvent.UIMsg_BattleSettle, null);
                break;
        }
    }
    /// <summary>
    /// Raises the event only when it has subscribers.
    /// </summary>
    public void showFightAccount(AccountBase accountBase) {
        if (EvnShowAccount != null) {
            EvnShowAccount(accountBase);
        }
    }
    /// <summary>
    /// Destroys every child under the card's "BuffEffect" child; Unity's Destroy takes effect at
    /// the end of the frame. If the card has no such child, nothing happens.
    /// </summary>
    private void ClearBuff(GameObject mCardObj)
    {
        GameObject mBuffEfct = UIHelper.GetChildByName(mCardObj, "BuffEffect", false);
        if (mBuffEfct != null)
        {
            List<GameObject> mBuffObjArray = UIHelper.GetAllChildren(mBuffEfct);
            foreach (GameObject obj in mBuffObjArray)
            {
                Destroy(obj);
            }
        }
    }

    /// <summary>
    /// Resets the form controls, both card panels, the leave counters and the test seat indices.
    /// mInit is cleared in every case, so the next Initialize loads events and starts playback
    /// again. The aura HP table and the parser are kept.
    /// </summary>
    public void ResetFight()
    {
        if (mFightForm == null)
        {
            mFightForm = GetFightForm();
        }
        if (mFightForm != null)
        {
            mFightForm.ResetControls();
            mFightForm.GetRedCardInfo().ResetCardInfo();
            mFightForm.GetBlueCardInfo().ResetCardInfo();
            mCurrentRedIndex = 0;
            mCurrentBlueIndex = 0;

            mTestRedJoinBoardIndex = 1;
            mTestBlueJoinBoardIndex = 7;
        }

        mInit = false;
    }
}
