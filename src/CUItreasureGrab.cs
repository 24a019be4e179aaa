/*
 * Drives the treasure-grab popup. It shows the player's name, team power and the name of the
 * target piece, lists up to five opponents taken from PVPManager, and tracks how many grab
 * attempts remain. Start builds five reusable rows once, and RefreshPlayerList binds row i to grab
 * player i and hides the rest. SetTime reads the remaining count from the character info and hooks
 * the treasure-grab timer, so each finished countdown adds one attempt, capped at 15. OnEnable
 * registers the event handlers and OnDisable removes them, and the refresh button sends a PvP
 * request to the server.
 */
using System.Collections.Generic;
using UnityEngine;
using SanGuo.Common;
using CardGame.Enums;
using LitJson;
using Assets.Script.CombatSystem;

public class CUITreasureGrab : UIPopupBase
{
    public UILabel m_LabelPlayerName;         // 玩家名字
    public UILabel m_LabelFightCapacity;      // 战力
    public UILabel m_LabelLeaveDate;          // 剩余天数
    public UILabel m_LabelLeaveTimes;         // 剩余夺宝次数
    public UILabel m_LabelGrabTreasureDes;    // 夺宝说明
    public UILabel m_LabelTreasurePrieceName; // 宝物碎片名称
    public GameObject m_ObjectBtnBack;        // 返回按钮
    public GameObject m_ObjectBtnFresh;       // 刷新按鈕
    public GameObject m_ObjectGrabPlayer;     // 可夺取玩家列表
    public UIGrid m_UIGrid;
    /// <summary>
    /// Reloaded from the character info on every SetTime call, raised by one for each finished
    /// timer, and held at 15 or below by SetLeaveTimes.
    /// </summary>
    private int m_iLeaveGrabTime;             // 剩余夺宝的次數
    private int m_iCurrentLeaveTime;          // 下一次夺宝次数剩余剩余时间

    private int m_iCurrentTreasuerPieceID;    // 当前要夺取的宝物碎片

    /// <summary>
    /// Filled once in Start; the row order decides which grab player each row shows.
    /// </summary>
    private List<TreasureGrabItem> m_ListPlayerItem = new List<TreasureGrabItem>();

    private float m_fTempTime = 1f;

    private void Start()
    {
        // Unity calls OnEnable before Start the first time the popup is shown, so that first
        // RefreshPlayerList finds this list empty. The rows are only filled by the
        // RefreshPlayerList call made after they are built.
        for (int i = 0; i < 5; i++)
        {
            GameObject child = NGUITools.AddChild(m_ObjectGrabPlayer, Resources.Load("Item/TreasureGrabItem") as GameObject);
            TreasureGrabItem m_trItem = child.GetComponent<TreasureGrabItem>();
            if (m_trItem != null)
            {
                m_ListPlayerItem.Add(m_trItem);
            }
        }

        RefreshPlayerList(null);
        if (m_UIGrid != null)
        {
            // Asks the grid to lay out the rows that were just added.
            m_UIGrid.repositionNow = true;
        }

        // 夺宝次数
        SetTime(null);
    }

    /// <summary>
    /// 刷新玩家列表
    /// </summary>
    /// <param name="param"></param>
    private void RefreshPlayerList(MsgEventParam param)
    {
        if (param != null)
        {
            List<PVPRoleInfo> m_ListRoleInfo = (List<PVPRoleInfo>)param.objParam;

        }

        // Rows past the number of grab players are hidden. For example, with 3 players rows 0 to 2
        // show data and rows 3 and 4 are deactivated.
        for (int i = 0; i < m_ListPlayerItem.Count; i++)
        {
            TreasureGrabItem m_Item = m_ListPlayerItem[i];
            if (i < PVPManager.GetIns().GetGrabPlayers().Count)
            {
                PVPRoleInfo m_RoleInf = PVPManager.GetIns().GetGrabPlayers()[i];
                if (m_Item != null)
                {
                    m_Item.gameObject.SetActive(true);
                    m_Item.InitBaseData(m_RoleInf);
                }
            }
            else if (m_Item != null)
            {
                m_Item.gameObject.SetActive(false);
            }
        }

        // Sent after every refresh, including the ones called from Start and OnEnable.
        MsgEventCenter.GetIns().BroadCastEvent(MsgEvent.UIMsg_HideLoading);
    }

    private void SetTime(MsgEventParam param)
    {
        // Binds this popup's handlers to the shared timer entry. Assignment replaces any earlier
        // handlers, so calling this again from OnEnable or from the event does not stack them. If
        // no entry exists, the count is still read but nothing will add to it.
        CTimeManage.CTimeBaseInfo tempInfo = CTimeManage.GetInstance().GetTimeInfo(CTimeManage.ETimeType.TypeTreasureGrab);
        if (tempInfo != null)
        {
            tempInfo.TimeFinish = FinishGrabTime;
            tempInfo.TimeUpdate = UpdateTime;
        }

        m_iLeaveGrabTime = CharacterManager.GetInst().GetCharacterInfo().mTreasureGrabLeaveTimes;
        SetLeaveTimes();
    }

    private void UpdateTime(string strInfo)
    {
        // The timer calls this with its remaining-time text, which is inserted into the localized
        // string.
        m_LabelLeaveDate.text = UIHelper.GetNewString(ErrCodeEnum.TreasureAddTimes, strInfo);
    }

    private void FinishGrabTime()
    {
        m_iLeaveGrabTime++;
        SetLeaveTimes();
    }

    private void SetLeaveTimes()
    {
        // At 15 or more, the count is clamped to 15 and the countdown label shows the "full"
        // message instead of a remaining time.
        if (m_iLeaveGrabTime >= 15)
        {
            m_iLeaveGrabTime = 15;
            m_iCurrentLeaveTime = 0;
            m_LabelLeaveDate.text = UIHelper.GetString(ErrCodeEnum.TreasureGrabTimesFull);
            m_LabelLeaveTimes.text = UIHelper.GetNewString(ErrCodeEnum.TreasureLeaveGrabTimes, m_iLeaveGrabTime.ToString());
        }
        else
        {
            m_LabelLeaveTimes.text = UIHelper.GetNewString(ErrCodeEnum.TreasureLeaveGrabTimes, m_iLeaveGrabTime.ToString());
        }
    }

    private void OnEnable()
    {
        m_LabelPlayerName.text = SanGuoNick.Nickname;
        m_LabelFightCapacity.text = TeamConfigManager.GetIns().GetTeamFightAfterAdd().ToString();
        m_LabelGrabTreasureDes.text = UIHelper.GetString(ErrCodeEnum.TreasureGrabDescription);
        m_LabelTreasurePrieceName.text = Assets.Script.Item.ItemManager.getInstance().getItemTemplate(PVPManager.GetIns().CurrentTreasuerPieceID).name;
        SetTime(null);

        // Registered here and removed in OnDisable, so the popup only reacts to these broadcasts
        // while it is shown.
        MsgEventCenter.GetIns().RegisterEvent(MsgEvent.UIMsg_RefreshUIPlayerList, RefreshPlayerList);
        MsgEventCenter.GetIns().RegisterEvent(MsgEvent.UIMsg_TreasureGrabPlayerInfo, SetTime);

        // onClick is assigned rather than added to, so repeated enables keep a single handler on
        // each button.
        UIEventListener.Get(m_ObjectBtnBack).onClick = OnClickBack;
        UIEventListener.Get(m_ObjectBtnFresh).onClick = OnClickRefresh;
        RefreshPlayerList(null);
    }

    private void OnDisable()
    {
        MsgEventCenter.GetIns().UnRegisterEvent(MsgEvent.UIMsg_TreasureGrabPlayerInfo, SetTime);
        MsgEventCenter.GetIns().UnRegisterEvent(MsgEvent.UIMsg_RefreshUIPlayerList, RefreshPlayerList);
    }

    /// <summary>
    /// 返回夺宝界面
    /// </summary>
    /// <param name="go"></param>
    private void OnClickBack(GameObject go)
    {
        UIManager.GetIns().ShowUI(GameUIType.TreasureCompose, TreasureManager.GetInst().ITreasurePieceID);
    }

    /// <summary>
    /// 刷新
    /// </summary>
    /// <param name="go"></param>
    private void OnClickRefresh(GameObject go)
    {
        Dictionary<byte, object> parameters = new Dictionary<byte, object>();

        // The request carries the current piece ID and the refresh type. The rows only change when
        // RefreshPlayerList runs again.
        PVPRequest info = new PVPRequest(SanGuoLogin.UserName,
                                        PVPManager.GetIns().CurrentTreasuerPieceID,
                                        PVPRequest.RequestType.GRAB_PLAYER_REFRESH,
                                        0,
                                        null,
                                        SanGuoLogin.SSECRET_KEY);

        info.ToDictionary(ref parameters);

        bool sign = SanGuoClient.GetActiveInst().Request((int)KGFLoginNetSanguo.eSanguo.PvPOpt, parameters);
    }
}
