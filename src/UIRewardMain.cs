/*
 * Hosts the daily reward panel, with its row of tab buttons, the matching child panels and a
 * red-dot tip per tab. On enable it computes the tips and button visibility at once, then keeps
 * them current through MsgEventCenter events, which it unregisters on disable. Clicking a tab asks
 * UIManager to show that UI type, and ChangeChild then activates the child panel whose type
 * matches the current UI and highlights its button. Showing or hiding a tab button repositions the
 * grid, and the month check also re-sets drag locking after a frame.
 */
using UnityEngine;
using System.Collections;
using SanGuo.Common;
using Assets.Script.Controls.NewUICode.Main;

/// <summary>
/// 每日奖励主面板
/// </summary>
public class UIRewardMain : UIPopupBase
{
    /// <summary>
    /// Values are used as indexes into m_SpriteBtnTips, so that array must be assigned in this
    /// order.
    /// </summary>
    private enum RewardTipsType
    {
        SignIn = 0,
        Login,
        GradeUp,
        FirstCharge,
        VIPWealfare,
    }
    #region public binding
    public UISprite[] m_SpriteBtnTips;      // 领奖图标
    public GameObject[] panelBtnObj;        // 按钮对象组
    public GameObject[] panelObj;           // 奖励面板对象组
    public UISprite spriteTitle;            // 标题图片
    public UIDraggablePanel scriptDrag;     // 拖拽面板
    public UIGrid scriptGrid;               // 表格面板
    public UIRewardByMonth monthScript;     // 月卡脚本
    #endregion

    /// <summary>
    /// 按钮添加事件
    /// </summary>
    void Start()
    {
        // Each button carries a UIShowUIType component, and ChangePanel reads the target UI from
        // it.
        for (int i = 0; i < panelBtnObj.Length; i++)
        {
            UIEventListener.Get(panelBtnObj[i]).onClick = ChangePanel;
        }
    }
    /// <summary>
    /// 注册
    /// </summary>
    void OnEnable()
    {
        // Runs every handler once before subscribing, so the panel is correct even if no event
        // arrives.
        ShowOrHideTips(null);

        IsShowRewardMonth(null);
        IsShowRewardWeal(null);
        IsShowFirstGift(null);

        // UIMsg_Reward_30 and UIMsg_RefreshMainPlayerInfo each have more than one handler.
        // OnDisable must remove exactly the same pairs so no handler outlives the panel.
        MsgEventCenter.GetIns().RegisterEvent(MsgEvent.UIMsg_Reward_30, IsShowRewardMonth);
        MsgEventCenter.GetIns().RegisterEvent(MsgEvent.UIMsg_RefreshMainPlayerInfo, IsShowRewardWeal);
        MsgEventCenter.GetIns().RegisterEvent(MsgEvent.UIMsg_RefreshMainPlayerInfo, IsShowFirstGift);

        MsgEventCenter.GetIns().RegisterEvent(MsgEvent.UIMsg_RewardStateChange, ShowOrHideTips);
        MsgEventCenter.GetIns().RegisterEvent(MsgEvent.UIMsg_Reward_7, ShowOrHideTips);
        MsgEventCenter.GetIns().RegisterEvent(MsgEvent.UIMsg_Reward_30, ShowOrHideTips);

        MsgEventCenter.GetIns().RegisterEvent(MsgEvent.UIMsg_AllItemRefresh, ShowOrHideTips);
        MsgEventCenter.GetIns().RegisterEvent(MsgEvent.UIMsg_RewardVip, ShowOrHideTips);
    }
    /// <summary>
    /// 一开始就判断处理
    /// </summary>
    void ShowOrHideTips(MsgEventParam param)
    {
        // The sign-in tip shows while the 7-day reward is not yet collected.
        m_SpriteBtnTips[(int)RewardTipsType.SignIn].enabled = (!RewardByDayManager.GetInst().IsGeted7);
        // The login tip needs both conditions: the month reward is unfinished and the 30-day
        // reward is not collected.
        m_SpriteBtnTips[(int)RewardTipsType.Login].enabled = ((!RewardByDayManager.GetInst().IsRewardMonthFinish) && (!RewardByDayManager.GetInst().IsGeted30));
        m_SpriteBtnTips[(int)RewardTipsType.GradeUp].enabled = true == RewardManager.getInstance().HaveNotGetedLevelReward ? true : false;
        m_SpriteBtnTips[(int)RewardTipsType.FirstCharge].enabled = CharacterManager.GetInst().GetCharacterInfo().HaveRecharged && !CharacterManager.GetInst().GetCharacterInfo().mFirstGift ? true : false;
        // The VIP tip shows only for a VIP level above 0 and when this mVIPRecord entry is false.
        m_SpriteBtnTips[(int)RewardTipsType.VIPWealfare].enabled = VipManager.GetInstance().VipLevel > 0 && !CharacterManager.GetInst().GetCharacterInfo().mVIPRecord[13] ? true : false;
    }
    /// <summary>
    /// 反注册
    /// </summary>
    void OnDisable()
    {
        // Mirrors the subscriptions in OnEnable one for one.
        MsgEventCenter.GetIns().UnRegisterEvent(MsgEvent.UIMsg_Reward_30, IsShowRewardMonth);
        MsgEventCenter.GetIns().UnRegisterEvent(MsgEvent.UIMsg_RefreshMainPlayerInfo, IsShowRewardWeal);
        MsgEventCenter.GetIns().UnRegisterEvent(MsgEvent.UIMsg_RefreshMainPlayerInfo, IsShowFirstGift);

        MsgEventCenter.GetIns().UnRegisterEvent(MsgEvent.UIMsg_RewardStateChange, ShowOrHideTips);
        MsgEventCenter.GetIns().UnRegisterEvent(MsgEvent.UIMsg_Reward_7, ShowOrHideTips);
        MsgEventCenter.GetIns().UnRegisterEvent(MsgEvent.UIMsg_Reward_30, ShowOrHideTips);

        MsgEventCenter.GetIns().UnRegisterEvent(MsgEvent.UIMsg_AllItemRefresh, ShowOrHideTips);
        MsgEventCenter.GetIns().UnRegisterEvent(MsgEvent.UIMsg_RewardVip, ShowOrHideTips);
    }
    /// <summary>
    /// 显示开服奖励
    /// </summary>
    void IsShowRewardMonth(MsgEventParam param)
    {
        // The month tab stays visible until the month reward is finished. The drag state is then
        // recomputed because the number of visible buttons may have changed.
        bool isShow = !RewardByDayManager.GetInst().IsRewardMonthFinish;
        ControlShowBtn(GameUIType.RewardMonth, isShow);
        ItemCountChanged();
    }
    /// <summary>
    /// 隐藏VIP福利的按钮
    /// </summary>
    void IsShowRewardWeal(MsgEventParam param)
    {
        // Always hides the VIP welfare button, whatever the event says.
        ControlShowBtn(GameUIType.VipWeal, false);
    }
    /// <summary>
    /// 隐藏首充礼包的按钮
    /// </summary>
    void IsShowFirstGift(MsgEventParam param)
    {
        ControlShowBtn(GameUIType.FirstGift, false);
    }
    /// <summary>
    /// 是否在显示状态(按钮组，显示，刷新)
    /// </summary>
    void ControlShowBtn(GameUIType uiType, bool isShow)
    {
        for (int i = 0; i < panelBtnObj.Length; i++)
        {
            // Acts only on the first button of the given type whose state differs from the target.
            // At most one button changes, and a button already in the target state causes no
            // reposition.
            if (panelBtnObj[i].activeSelf == (!isShow) && panelBtnObj[i].GetComponent<UIShowUIType>().UIType == uiType)
            {
                panelBtnObj[i].SetActive(isShow);
                scriptGrid.Reposition();
                break;
            }
        }
    }
    /// <summary>
    /// 数量发生变化
    /// </summary>
    void ItemCountChanged()
    {
        int showCount = 0;
        // Only active grid children are counted as visible tab buttons.
        for (int i = 0; i < scriptGrid.transform.childCount; i++)
        {
            if (scriptGrid.transform.GetChild(i).gameObject.activeSelf)
                showCount += 1;
        }
        // m_bHorizontalUnlock is set true when fewer than six buttons are visible and false at six
        // or more.
        bool islock = showCount < 6;
        scriptDrag.m_bHorizontalUnlock = islock;
        StartCoroutine(WaitForReset());
    }
    /// <summary>
    /// 等一帧，重置位置
    /// </summary>
    /// <returns></returns>
    IEnumerator WaitForReset()
    {
        // Waiting until the end of the frame lets the activation changes settle before the grid
        // and scroll position are reset.
        yield return new WaitForEndOfFrame();
        scriptGrid.Reposition();
        scriptDrag.ResetPosition();
    }

    /// <summary>
    /// 切换面板
    /// </summary>
    /// <param name="obj"></param>
    void ChangePanel(GameObject obj)
    {
        GameUIType ui = obj.GetComponent<UIShowUIType>().UIType;
        // UIManager then calls ChangeChild on this panel, which switches the visible child.
        UIManager.GetIns().ShowUI(ui);                          // 切换面板
    }
    /// <summary>
    /// 设置标题
    /// </summary>
    /// <param name="uiType"></param>
    void SetTitle(GameUIType uiType)
    {
        // Does nothing without a title sprite; UI types other than the three listed leave the
        // title unchanged.
        if (null != spriteTitle)
        {
            switch (uiType)
            {
                case GameUIType.RewardVip:
                    spriteTitle.spriteName = "VIP奖励文字";
                    break;
                case GameUIType.RewardLogin:
                    spriteTitle.spriteName = "连续登录奖励文字";
                    break;
                case GameUIType.RewardMonth:
                    spriteTitle.spriteName = "开服奖励文字";
                    break;
            }
        }
    }
    /// <summary>
    /// 切换子面板
    /// </summary>
    /// <param name="uiChildPopup"></param>
    public override void ChangeChild(UIChildPopup uiChildPopup)
    {
        // panelObj[i] and panelBtnObj[i] are treated as a pair, so both arrays must be in the same
        // order and panelBtnObj must be at least as long.
        for (int i = 0; i < panelObj.Length; i++)
        {
            // The UI type chosen through UIManager decides which child is shown. The uiChildPopup
            // argument is not consulted.
            GameUIType uiTypeMain = UIManager.GetIns().CurShowUI;
            GameUIType uiTypeChild = panelObj[i].GetComponent<UIChildPopup>().UIType;
            if (uiTypeMain == uiTypeChild)
            {
                panelObj[i].SetActive(true);
                // The selected tab is scaled up by 10% and shows its "Select" child; all others
                // are reset to normal scale.
                panelBtnObj[i].transform.localScale = new Vector3(1.1f, 1.1f, 1.1f);
                panelBtnObj[i].transform.FindChild("Select").gameObject.SetActive(true);
            }
            else
            {
                panelObj[i].SetActive(false);
                panelBtnObj[i].transform.localScale = Vector3.one;
                panelBtnObj[i].transform.FindChild("Select").gameObject.SetActive(false);
            }
        }
    }
    /// <summary>
    /// 加载资源
    /// </summary>
    public override void LoadResource()
    {
        ShowControls();
    }
}
