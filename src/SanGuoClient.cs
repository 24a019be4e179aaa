/*
 * Owns the game scene's single Photon peer and routes traffic in both directions. Awake publishes
 * the instance, Start connects and hands the peer to every sending manager, and Update must call
 * Service each frame. Outgoing requests go through Request, which refuses to send while
 * unconnected and can raise a loading overlay. Replies and pushed events both land in HandleReply,
 * which hides that overlay; Dispatch then turns the operation code into a typed message for the
 * matching manager or a broadcast UI event.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using ExitGames.Client.Photon;
using CardGame.Enums;
using SanGuo.Common;
using Assets.Script.Bag;
using Assets.Script.CombatSystem;
using Assets.Script.Friend;
using Assets.Script.Item;
using Assets.Script.Strength;
using WSInterface.Model;

/// <summary>
/// 摘要: the game scene's connection to the game server. Sends the managers' requests and hands
///       every reply or event, by its operation code, to the code that handles it.
/// </summary>
public class SanGuoClient : MonoBehaviour, IPhotonPeerListener
{
    /// <summary>
    /// 升级动画预设
    /// </summary>
    public Transform AnimtionPlayer;

    /// <summary>
    /// 动画挂载的父节点
    /// </summary>
    public GameObject Parent;

    /// <summary>
    /// The application name passed to Connect, together with the address taken from SanGuoLogin.
    /// </summary>
    protected string serverApplication = "CardGame";

    /// <summary>
    /// 与游戏服务器通讯的对象
    /// </summary>
    protected SanGuoPeer peer;

    /// <summary>
    /// Set only by the Connect status and cleared by any failure status or by DisConnect; Request
    /// sends nothing while it is false.
    /// </summary>
    private bool m_bConnected = false;
    /// <summary>
    /// Set before every deliberate disconnect so the status change that follows shows no error
    /// popup; InitPhoton clears it again.
    /// </summary>
    private bool m_bUserDisConnect = false;
    /// <summary>
    /// True while a bWaiting request is outstanding. The next reply, event or disconnect hides the
    /// overlay and clears the flag, even if that message is unrelated to the request.
    /// </summary>
    private bool m_bWaitingReply = false;
    /// <summary>The player's level in the last profile of this game scene; 0 before the first.</summary>
    private int m_nLevel = 0;

    private static SanGuoClient inst = null;

    public static SanGuoClient GetActiveInst() { return inst; }

    void Awake()
    {
        // The latest Awake wins; OnDestroy clears inst only if it still points at this object, so
        // a newer scene's client is not wiped out.
        inst = this;
    }

    void Start()
    {
        InitPhoton();
    }

    void Update()
    {
        //维持Photon通讯，必须执行Service.
        if (peer != null)
        {
            peer.Service();
        }
    }

    void OnDestroy()
    {
        if (inst == this)
        {
            inst = null;
        }
        if (peer != null)
        {
            m_bUserDisConnect = true;
            peer.Disconnect();
        }
    }

    /// <summary>
    /// 建立连接, and hand the new peer to every manager that sends requests.
    /// </summary>
    private void InitPhoton()
    {
        m_bConnected = false;
        m_bUserDisConnect = false;
        peer = new SanGuoPeer(this);
        // 10 * 60 * 1000 gives 600000, the value handed to the peer's disconnect timeout.
        peer.DisconnectTimeout = 10 * 60 * 1000;
        // True here only means the attempt started; the connection itself is reported later
        // through OnStatusChanged. The managers receive the peer whether or not the attempt
        // started.
        if (!peer.Connect(SanGuoLogin.IPAddress, serverApplication))
        {
            UIDebug.LogError("Connect ERROR !!!" + SanGuoLogin.IPAddress);
        }

        // Each manager receives the new peer, so after a reconnect it sends through that peer
        // instead of the closed one.
        CharacterManager.GetInst().SetPeer(peer);
        NewCardManager.GetInst().SetPeer(peer);
        NewBagManager.getInstance().SetPeer(peer);
        TeamConfigManager.GetIns().SetPeer(peer);
        TalentManager.getInstance().SetPeer(peer);
        StrengthManager.GetInst().SetPeer(peer);
        NewSkillManager.GetInst().SetPeer(peer);
        ReliveManager.GetInst().SetPeer(peer);
        CombineManager.GetInst().SetPeer(peer);
        OfficersManger.GetInstance().SetPeer(peer);
        PVPManager.GetIns().SetPeer(peer);
        // PVPManager is initialised only after it has received the peer.
        PVPManager.GetIns().Init();
        BossInvadeManager.GetInstance().SetPeer(peer);
        MailManager.GetInstance().SetPeer(peer);
        MallManager.GetInst().SetPeer(peer);
        RechargeManager.GetInstance().SetPeer(peer);
        RewardManager.getInstance().SetPeer(peer);
        WlvrManager.GetInstance().SetPeer(peer);
        NewhandLeadManager.GetInstance().SetPeer(peer);
    }

    /// <summary>
    /// 取得游戏连接: the current one, or a new one when there is none or it was closed.
    /// </summary>
    public SanGuoPeer CreateNewPeer()
    {
        // A peer in any state other than Disconnected, including one that is still connecting, is
        // reused rather than replaced.
        if (peer == null || peer.PeerState == PeerStateValue.Disconnected)
        {
            InitPhoton();
        }
        return peer;
    }

    /// <summary>
    /// 断开连接
    /// </summary>
    public void DisConnect()
    {
        if (peer != null)
        {
            m_bUserDisConnect = true;
            peer.Disconnect();
        }
        m_bConnected = false;
    }

    /// <summary>
    /// 离开游戏, back to the login scene.
    /// </summary>
    public void LevelGame()
    {
        DisConnect();
        // The login scene starts anew: it brings its own loading screen and registers its own
        // login message handlers, so the kept loading screen and the old handlers go.
        if (SceneLoader.GetIns() != null)
        {
            Destroy(SceneLoader.GetIns().gameObject);
        }
        MessageMgr.sMessageMgr = new MessageMgr();
        if (SystemUI.Even_LeaveGame != null)
        {
            SystemUI.Even_LeaveGame();
        }
        Application.LoadLevel(GameCommonData.SCENE_LOGIN);
    }

    /// <summary>
    /// 发送请求; bWaiting shows the loading overlay until the server's next answer.
    /// </summary>
    public bool Request(int opCode, Dictionary<byte, object> parameters, bool sendReliable = true, byte channelId = 0, bool encrypt = false, bool bWaiting = false)
    {
        // The peer takes a byte code, so for example 256 is rejected and logged instead of
        // wrapping to 0.
        if (opCode < byte.MinValue || opCode > byte.MaxValue)
        {
            UIDebug.LogError("SanGuoClient: 错误的操作码 " + opCode);
            return false;
        }
        // Nothing is queued while unconnected; the caller learns of the refusal only from the
        // false return value.
        if (peer == null || !m_bConnected)
        {
            return false;
        }
        bool ret = peer.OpCustom((byte)opCode, parameters, sendReliable, channelId, encrypt);
        // The overlay is raised only when the send was accepted, so a refused send never leaves it
        // showing.
        if (ret && bWaiting)
        {
            m_bWaitingReply = true;
            MsgEventCenter.GetIns().BroadCastEvent(MsgEvent.UIMsg_Loading, null);
        }
        return ret;
    }

    /// <summary>
    /// Enum overload; the value is converted to int and goes through the same range and connection
    /// checks.
    /// </summary>
    public bool Request(OperationCode opCode, Dictionary<byte, object> parameters, bool sendReliable = true, byte channelId = 0, bool encrypt = false, bool bWaiting = false)
    {
        return Request((int)opCode, parameters, sendReliable, channelId, encrypt, bWaiting);
    }

    public void SetCustomText(string text)
    {
        UIPopupErrorManager.GetInst().ShowTipError(text);
    }

    public UIPopupCombine GetCombineControl()
    {
        UIPopupCombine[] combines = GetComponentsInChildren<UIPopupCombine>(true);
        // Includes inactive children and returns the first one found in hierarchy order, or null
        // if there is none.
        return combines.Length > 0 ? combines[0] : null;
    }

    public OGrid GetGridControl(string name)
    {
        return FindControl<OGrid>(name);
    }

    public DragPage GetDragPageControl(string name)
    {
        return FindControl<DragPage>(name);
    }

    public UIPopupBase GetUIPopupControl(string name)
    {
        return FindControl<UIPopupBase>(name);
    }

    public UIPopupLowAp GetPopupLowApControl(string name)
    {
        return FindControl<UIPopupLowAp>(name);
    }

    /// <summary>
    /// 按名字取得场景中的控件, inactive ones included.
    /// </summary>
    private T FindControl<T>(string name) where T : Component
    {
        foreach (T control in GetComponentsInChildren<T>(true))
        {
            // Returns the first child, inactive ones included, whose name compares equal through
            // CompareTo; later children with the same name are never found.
            if (control.name.CompareTo(name) == 0)
            {
                return control;
            }
        }
        return null;
    }

    public void DebugReturn(DebugLevel level, string message)
    {
        // Only levels at or below WARNING in the enum's order are logged; more verbose levels are
        // dropped.
        if (level <= DebugLevel.WARNING)
        {
            UIDebug.LogError(message);
        }
    }

    public void OnStatusChanged(StatusCode statusCode)
    {
        switch (statusCode)
        {
            case StatusCode.Connect:
                m_bConnected = true;
                // 新连接先做登陆验证
                if (UIPopupLogin.GetActiveInst() != null)
                {
                    UIPopupLogin.GetActiveInst().RequestPlayerLogin(SanGuoLogin.UserName, SanGuoLogin.UserID, SanGuoLogin.Key, peer);
                }
                break;

            case StatusCode.Disconnect:
            case StatusCode.DisconnectByServer:
            case StatusCode.DisconnectByServerLogic:
            case StatusCode.DisconnectByServerUserLimit:
            case StatusCode.TimeoutDisconnect:
            case StatusCode.ExceptionOnConnect:
            case StatusCode.SecurityExceptionOnConnect:
            case StatusCode.Exception:
            case StatusCode.SendError:
                // Any of these statuses counts as a lost connection: requests are refused from now
                // on, and a pending overlay is removed.
                m_bConnected = false;
                HideWaiting();
                // The popup is shown only for drops the client did not ask for, and only while the
                // login popup does not ask for them to be ignored.
                if (!m_bUserDisConnect && !UIPopupLogin.IgonDisconnect)
                {
                    // 2102: 与服务器的连接已断开
                    UIPopupErrorManager.GetInst().ShowClientError(2102);
                }
                break;

            default:
                break;
        }
    }

    public void OnOperationResponse(OperationResponse operationResponse)
    {
        // Responses and pushed events share one path, so an event code is read as an OperationCode
        // just like a response code.
        HandleReply(operationResponse.OperationCode, operationResponse.Parameters);
    }

    public void OnEvent(EventData eventData)
    {
        HandleReply(eventData.Code, eventData.Parameters);
    }

    /// <summary>
    /// 升级动画: a copy of AnimtionPlayer under Parent when a profile brings a higher level than
    /// the one before it.
    /// </summary>
    private void PlayLevelUp(int nLevel)
    {
        // Plays only when a level is already known and has risen. Going from 0 to 12 just records
        // 12, from 12 to 13 plays the animation, and from 13 to 13 does not; Parent must be set
        // whenever it plays.
        if (m_nLevel > 0 && nLevel > m_nLevel && AnimtionPlayer != null)
        {
            Transform anim = (Transform)Instantiate(AnimtionPlayer);
            anim.parent = Parent.transform;
            anim.gameObject.SetActive(true);
        }
        // Stored on every call, so a lower level also becomes the new baseline.
        m_nLevel = nLevel;
    }

    private void HideWaiting()
    {
        // The overlay is hidden only if this client raised it, and only once per raise.
        if (m_bWaitingReply)
        {
            m_bWaitingReply = false;
            MsgEventCenter.GetIns().BroadCastEvent(MsgEvent.UIMsg_HideLoading);
        }
    }

    private static void BroadCast(MsgEvent evt, object param)
    {
        // Wraps the object in a MsgEventParam; a null argument still produces a parameter object
        // that holds null.
        MsgEventCenter.GetIns().BroadCastEvent(evt, new MsgEventParam(param));
    }

    /// <summary>
    /// 按操作码分发服务器的回复与推送
    /// </summary>
    private void HandleReply(byte code, Dictionary<byte, object> dict)
    {
        // Any incoming message hides the overlay, even one unrelated to the request that raised
        // it.
        HideWaiting();
        // A null parameter table is replaced with an empty one, so the readers below see a missing
        // key instead of a null dictionary.
        if (dict == null)
        {
            dict = new Dictionary<byte, object>();
        }
        // An exception from one message's handler is logged here rather than escaping into the
        // peer's Service call in Update.
        try
        {
            Dispatch((OperationCode)code, dict);
        }
        catch (Exception e)
        {
            UIDebug.LogError("SanGuoClient reply " + code + ": " + e.ToString());
        }
    }

    private void Dispatch(OperationCode code, Dictionary<byte, object> dict)
    {
        switch (code)
        {
            case OperationCode.PlayerLogin:
                // 登陆验证通过后取玩家数据
                if (dict.ContainsKey((byte)0) && Convert.ToInt32(dict[(byte)0]) != 0)
                {
                    CharacterManager.GetInst().RequestCharacterInfo(SanGuoLogin.UserName);
                    CharacterManager.GetInst().RequestQueueInfo(SanGuoLogin.UserName);
                }
                else if (dict.ContainsKey((byte)2))
                {
                    UIPopupErrorManager.GetInst().ShowClientError((ErrCodeEnum)Convert.ToInt32(dict[(byte)2]));
                }
                break;

            case OperationCode.SetNickInfo:
                {
                    // 1: 角色创建成功, 随后以新ID做登陆验证
                    int nResult = Convert.ToInt32(dict[(byte)0]);
                    if (nResult == 1)
                    {
                        // The cast needs a boxed long; the id is stored before the login request
                        // that uses it.
                        SanGuoLogin.UserID = (long)dict[(byte)1];
                        if (UIPopupLogin.GetActiveInst() != null)
                        {
                            UIPopupLogin.GetActiveInst().RequestPlayerLogin(SanGuoLogin.UserName, SanGuoLogin.UserID, SanGuoLogin.Key, peer);
                        }
                    }
                    else
                    {
                        UIPopupErrorManager.GetInst().ShowClientError((ErrCodeEnum)nResult);
                    }
                }
                break;

            case OperationCode.VerifyNickName:
                {
                    int nResult = Convert.ToInt32(dict[(byte)0]);
                    if (nResult != 1)
                    {
                        UIPopupErrorManager.GetInst().ShowClientError((ErrCodeEnum)nResult);
                    }
                }
                break;

            case OperationCode.PlayerInfo:
                CharacterManager.GetInst().UpdateCharacterInfo(dict);
                // Must run after UpdateCharacterInfo so the new level is read; the first profile
                // in the scene only records that level.
                PlayLevelUp(CharacterManager.GetInst().GetCharacterInfo().mLevel);
                break;

            case OperationCode.NEWBIE_STEP:
                // 服务器保存的新手引导步骤: 进入游戏后从这一步开始 (引导已结束的: 七日签到、公告)
                NewhandLeadManager.GetInstance().SetNextStep(new NewIntroRequest(dict).nStep, true);
                break;

            case OperationCode.GetEquipInfo:
                CharacterManager.GetInst().UpdateChiefPlayerEquipInfo(dict);
                break;

            case OperationCode.CardList:
                {
                    CardListResponseInfo info = new CardListResponseInfo(dict);
                    // The bag manager is updated before the broadcast, so UIMsg_BagItemsChange
                    // listeners read the new contents.
                    NewBagManager.getInstance().receiveBagMsg(info.info, info.doType);
                    BroadCast(MsgEvent.UIMsg_BagItemsChange, info);
                }
                break;

            case OperationCode.LikePropInfo:
                ItemManager.getInstance().receiveMsg(new LikePropListResponseInfo(dict));
                BroadCast(MsgEvent.UIMsg_AllItemRefresh, null);
                break;

            case OperationCode.UsePropInfo:
                BroadCast(MsgEvent.UIMsg_RefUseItem, new UsePropRequestInfo(dict));
                break;

            case OperationCode.ErrorTishi:
                // 服务器拒绝请求时的提示
                UIPopupErrorManager.GetInst().ShowClientError(new ErrorTishiRequest(dict).errorCode);
                break;

            case OperationCode.GetQueueInfo:
                {
                    TroopInfoRequest info = new TroopInfoRequest(dict);
                    CharacterManager.GetInst().refQueueInfo(info);
                    // Both managers receive the same parsed object, with the character's queue
                    // refreshed first.
                    TeamConfigManager.GetIns().refQueueInfo(info);
                }
                break;

            case OperationCode.WarCardTroopInfo:
                TeamConfigManager.GetIns().RefreshWarcraftInfo(new TroopWarCard(dict));
                break;

            case OperationCode.warCardComInfo:
                // A combine is answered: the pieces may be combined again.
                ItemManager.getInstance().SetWarcraftPieceProduceState(true);
                break;

            case OperationCode.Strength:
                BroadCast(MsgEvent.UIMsg_StrengthSuc, new CardStrengthRequestInfo(dict));
                break;

            case OperationCode.Relive:
                ReliveManager.GetInst().ReliveCardSuc(new HeroCardReliveRequestInfo(dict).rid, 0);
                break;

            case OperationCode.TalentTransfer:
                TalentManager.getInstance().TalentChangeSuc(new TalentTransRequestInfo(dict));
                break;

            case OperationCode.ChiefSkillRandom:
            case OperationCode.ChiefSkillStudy:
                {
                    // A missing error key counts as 0, meaning success. Only the random reply
                    // carries a new chief skill id, and the refresh event is broadcast on both
                    // success and error.
                    int nError = dict.ContainsKey((byte)ChiefSkillRandomResult.ErrorCode) ? Convert.ToInt32(dict[(byte)ChiefSkillRandomResult.ErrorCode]) : 0;
                    if (nError != 0)
                    {
                        UIPopupErrorManager.GetInst().ShowClientError(nError);
                    }
                    else if (code == OperationCode.ChiefSkillRandom)
                    {
                        NewSkillManager.GetInst().ResetStudyLeadSkillSuc(Convert.ToInt32(dict[(byte)ChiefSkillRandomResult.ChiefSkillId]));
                    }
                    else
                    {
                        NewSkillManager.GetInst().StudyLeadSkillSuc();
                    }
                    BroadCast(MsgEvent.UIMsg_Skill_Ref, null);
                }
                break;

            case OperationCode.ChangePiecesCard:
                BroadCast(MsgEvent.UIMsg_OfficersChangeClip, new ChangePiecesCardRequestInfo(dict));
                break;

            case OperationCode.CombinePiecesCard:
                BroadCast(MsgEvent.UIMsg_HeroOfficersPiece, new CombinePiecesCardRequestInfo(dict));
                break;

            case OperationCode.SearchCard:
                BroadCast(MsgEvent.UIMsg_OfficersExplore, new SearchCardRequestInfo(dict));
                break;

            case OperationCode.EquipmentStrength:
                BroadCast(MsgEvent.UIMsg_EquipStrengthSuc, new EquipmentStrengthRequestInfo(dict));
                break;

            case OperationCode.EquipRefine:
                BroadCast(MsgEvent.UIMsg_EquipRefineSuc, new EquipRefineRequestInfo(dict));
                break;

            case OperationCode.TreasureCombine:
                BroadCast(MsgEvent.UIMsg_TreasurePieceComposeSuc, new CombinePiecesCardRequestInfo(dict));
                break;

            case OperationCode.TreasureAppInfo:
                // 开光面板按格子序号(从1起)播放特效
                BroadCast(MsgEvent.UIMsg_TreasureOpenLightSuc, new TreasureAppInfoRequest(dict).treAttNum);
                break;

            case OperationCode.EquipFuse:
                StoveEquipManager.GetInst().currInfo = new EquipFuseRequestInfo(dict);
                break;

            case OperationCode.TimeToEnd:
                BroadCast(MsgEvent.UIMsg_RecoverTime, new TimeToEndInfo(dict));
                break;

            case OperationCode.TimeCheck:
                // 服务器时间的接收者 (TimeManager) 在首次使用时才注册
                TimeManager.GetIns();
                MsgEventCenter.GetIns().BroadCastEvent(MsgEvent.Msg_ServerTimeChange, new MsgEventParam(new TimeCheckInfo(dict).timeCheck, null));
                break;

            case OperationCode.HotUpTable:
                CTableManage.GetTableMng().UpdateAllTable(new HotUpTableRequest(dict));
                break;

            case OperationCode.RoleDataDay:
                CharacterManager.GetInst().InitRoleDataDay(new RoleDataDay(dict));
                break;

            case OperationCode.DoTask:
            case OperationCode.BattleOp:
            case OperationCode.CRequestPVP:
            case OperationCode.CPlunderPVP:
            case OperationCode.LadderInfo:
            case OperationCode.GhostRequest:
                // 武斗、夺宝、天梯的挑战与攻打BOSS (GhostRequest.RequestType_AttackBoss) 与任务战斗同一回复
                BattleManager.GetInst().ReceiveBattle(dict);
                break;

            case OperationCode.TaskStar:
                {
                    TaskStarInfo info = new TaskStarInfo(dict);
                    // A null list skips the star updates, but the refresh is still broadcast.
                    if (info.vData != null)
                    {
                        foreach (TempTaskStar star in info.vData)
                        {
                            TaskManager.GetInst().UpTaskStar(star.nTaskType, star.nChapter, star.nValue);
                        }
                    }
                    BroadCast(MsgEvent.UIMsg_EliteTaskRefresh, info);
                }
                break;

            case OperationCode.RewardNumInfo:
                {
                    // FlagReward: 1为7天签到 (其登录标记), 0为30天登陆; Reward: 0为今日已领 (RewardByDayManager按此读取)
                    RewardNumInfoRequest info = new RewardNumInfoRequest(dict);
                    if (info.FlagReward == 1)
                    {
                        RewardByDayManager.GetInst().SetValue7(info);
                    }
                    else
                    {
                        RewardByDayManager.GetInst().RecordValue30(info);
                    }
                }
                break;

            case OperationCode.RewardDayAgree:
                ItemManager.getInstance().ShowAward(new RewardAgreeRequest(dict));
                break;

            case OperationCode.RewardDayTimes:
                {
                    // 各任务奖励的进度 (RewardManager.AWARD_END以上为已领取)
                    RewardTimesRequest info = new RewardTimesRequest(dict);
                    // The loop stops at rewardID's length, and doTimes is read with the same
                    // index, so doTimes must be at least as long. Unknown reward ids are skipped.
                    for (int i = 0; info.rewardID != null && i < info.rewardID.Length; i++)
                    {
                        RewardManager.GameRewardInfo reward = RewardManager.getInstance().GetReward(info.rewardID[i]);
                        if (reward != null)
                        {
                            reward.m_nCurProgress = info.doTimes[i];
                        }
                    }
                    MsgEventCenter.GetIns().BroadCastEvent(MsgEvent.UIMsg_RewardStateChange);
                }
                break;

            case OperationCode.GamblingRole:
                MallManager.GetInst().ReplyGoldAsk(new GamblingRoleRequest(dict));
                break;

            case OperationCode.GoldShop:
                {
                    // 金币购买成功: 记下购买次数 (体力的次数随每日数据而来), 随后的玩家信息刷新商店
                    CharacterManager.CharacterInfo info = CharacterManager.GetInst().GetCharacterInfo();
                    GoldShopRequestInfo bought = new GoldShopRequestInfo(dict);
                    // Buy types without a case, such as 1, change nothing here.
                    switch (bought.nBuyType)
                    {
                        case 2: info.mBuyHPCount++; break;
                        case 3: info.mBuyBagCount++; break;
                        case 4: info.mBuyFriendCount++; break;
                        case 5: info.MMonthCard = 1; break;
                        case 6: BattleManager.GetInst().ReceiveTaskTries(bought.nTaskId); break;
                    }
                }
                break;

            case OperationCode.RMBtoGold:
                BroadCast(MsgEvent.UIMsg_Recharge, new RMBRequestInfo(dict));
                break;

            case OperationCode.VIPGetInfo:
                {
                    // 0: 充值累计的现金币 (VIP等级由此而来), 1: VIP礼包的购买记录 (按位)
                    CharacterManager.CharacterInfo info = CharacterManager.GetInst().GetCharacterInfo();
                    // Both keys are cast directly and must hold boxed longs; a missing key throws
                    // into HandleReply's log.
                    info.mGoldAll = (long)dict[(byte)0];
                    UIHelper.ParseVipRecord(ref info.mVIPRecord, (long)dict[(byte)1]);
                }
                break;

            case OperationCode.VIPGiftBuy:
                // Three operation codes share VIPGiftBuyRequest as their reader, but each goes to
                // a different manager.
                ShopVipManager.GetInst().Receive(new VIPGiftBuyRequest(dict));
                break;

            case OperationCode.VIPGetWelfare:
                VipWearManager.GetInst().Receive(new VIPGiftBuyRequest(dict));
                break;

            case OperationCode.GetFirstGift:
                FirstGiftManager.GetInst().Receive(new VIPGiftBuyRequest(dict));
                break;

            case OperationCode.CPropShopBuy:
                ShopPropManager.GetInst().Receive(new PropShopBuyRequest(dict));
                break;

            case OperationCode.BroadCast:
                NoticeManager.GetInstance().receiveBagMsg(new BroadCastRequest(dict));
                break;

            case OperationCode.GMLogOpen:
                {
                    GMLogOpenRequest switches = new GMLogOpenRequest(dict);
                    SuperGMManager.Instance.SetGMLog(switches.gmOpen, switches.logOpen);
                }
                break;

            case OperationCode.MailPage:
                MailManager.GetInstance().RefSeachMailList(new MailSystemReply(dict));
                break;

            case OperationCode.SSendMail:
                MailManager.GetInstance().RefSeachMail(new MailSystemSend(dict));
                break;

            case OperationCode.SBossList:
                // The page asked for; the pushes below tell the list to ask again.
                BossInvadeManager.GetInstance().RefBossList(new GhostBossReply(dict));
                break;

            case OperationCode.SSendBossInfo:
                BossInvadeManager.GetInstance().RefAddBossInfo(new GhostBossReply(dict));
                // Each push first changes the stored boss list and then tells the list UI to
                // refresh.
                BroadCast(MsgEvent.UIMsg_BossInvadeBossListUpdate, null);
                break;

            case OperationCode.SDelBoss:
                BossInvadeManager.GetInstance().RefDelBossInfo(new GhostDelBossReply(dict).sBossId);
                BroadCast(MsgEvent.UIMsg_BossInvadeBossListUpdate, null);
                break;

            case OperationCode.SFriendAttack:
                {
                    GhostFriendAttackReply reply = new GhostFriendAttackReply(dict);
                    List<BIFriendAttackInfo> list = BossInvadeManager.GetInstance().RefFriendAttackList(reply);
                    // The event parameter is a two-item list: the boss id first, then the
                    // refreshed friend-attack list.
                    BroadCast(MsgEvent.UIMsg_BossInvadeFriendAttack, new List<object> { reply.sBossId, list });
                }
                break;

            case OperationCode.SFriendInfo:
                BroadCast(MsgEvent.UIMsg_ReceiveFriendInfo, BossInvadeManager.GetInstance().RefFriendInfo(new FiendInfoReply(dict)));
                break;

            case OperationCode.SBossRank:
                BossInvadeManager.GetInstance().RefRankList(new GhostRankReply(dict));
                break;

            case OperationCode.SBossReward:
                BossInvadeManager.GetInstance().RefAwardList(new GhostRewardReply(dict));
                break;

            case OperationCode.SReceiveRewardSuc:
                BossInvadeManager.GetInstance().ShowAward(new ReceiveRewardReply(dict));
                BroadCast(MsgEvent.UIMsg_BossInvadeReceiveAward, null);
                break;

            case OperationCode.SSendGhost:
                BossInvadeManager.GetInstance().RefSysSend(new GhostSysSend(dict));
                BroadCast(MsgEvent.UIMsg_BossInvadeSysSend, null);
                break;

            case OperationCode.BossPaiShop:
                BroadCast(MsgEvent.UIMsg_BossInvadeBossChange, new BossPaiShopRequest(dict));
                break;

            case OperationCode.SaveGirl:
                // 0: 今日已参加的时段 (按位)
                ActivitiesManager.GetInstance().MJoinCount = (int)dict[(byte)0];
                BroadCast(MsgEvent.UIMsg_ActivitiesRescueDiaoChan, null);
                break;

            case OperationCode.SchoolTimes:
                SchoolFieldManger.GetInstance().UpdateSchool(dict);
                break;

            case OperationCode.SPVPReply:
                BroadCast(MsgEvent.UIMsg_RefreshPVPList, new PVPSystemReply(dict));
                break;

            case OperationCode.SPlunderPVPReply:
                BroadCast(MsgEvent.UIMsg_RefreshGrabPlayerList, new PVPSystemReply(dict));
                // The list event is broadcast before the grab-treasure UI is shown.
                UIManager.GetIns().ShowUI(GameUIType.GrabTreasure);
                break;

            case OperationCode.SPlunderPVPResult:
                // 夺宝结果, 随后的战斗回复结算时显示
                BattleManager.GetInst().SetPlunderResult(new PlunderPVPResult(dict));
                break;

            case OperationCode.LadderList:
                // The rank UI receives the list as its show parameter instead of through a
                // broadcast.
                UIManager.GetIns().ShowUI(GameUIType.Rank, new MsgEventParam(new LadderListRequest(dict)));
                break;

            case OperationCode.LadderCardList:
                BroadCast(MsgEvent.UIMsg_enemyBattle, new LadderCardListResponseInfo(dict));
                break;

            case OperationCode.LadderLuckyRank:
                CharacterManager.GetInst().SetLuckRankData(new LadderLuckyRankRequest(dict));
                break;

            case OperationCode.TalkWorldMessage:
                ChatManager.instance.ReceiveWorldChatMessage(new ChatMessageList(dict));
                break;

            case OperationCode.TalkprivateMessage:
                ChatManager.instance.ReceivePrivateChatMessage(new ChatMessageList(dict));
                break;

            case OperationCode.TalkRoleMessage:
                ChatManager.instance.ReceiveTargetPlayerInfo(new TalkRoleMessage(dict));
                break;

            case OperationCode.GetRoleFriendInfo:
            case OperationCode.RequestFriends:
                // Two codes share one handler; the bool tells FriendMgr which of the two replies
                // it is reading.
                FriendMgr.GetInst().RefFriends(dict, code == OperationCode.GetRoleFriendInfo);
                break;

            case OperationCode.FightFriends:
                FriendMgr.GetInst().RefFightFriends(dict);
                break;

            // Codes without a case are ignored, after the overlay has already been hidden.
            default:
                break;
        }
    }
}
