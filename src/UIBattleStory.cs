/*
 * Runs a popup with two views: a list of opponents from PVPManager and a points shop filtered by
 * page type, plus a special-reward panel and a preview popup for it. OnEnable subscribes to
 * message events, which OnDisable removes, shows the opponent view, and either requests the list
 * or builds it from cached data. Clicking the shop button switches views and wires the drag panel
 * so that page changes call RefreshShop, which fills a pool of cells created in LoadResource.
 * Update redraws the refresh cooldown, and GetTime hooks a CTimeManage countdown into the recovery
 * label. The canRefreshPVPList flag is cleared when a battle starts, which blocks list and point
 * redraws until the next OnEnable.
 */
using Assets.Script;
using Assets.Script.Common;
using Assets.Script.Controls.NewUICode.Head;
using Assets.Script.Friend;
using Assets.Script.Item;
using Assets.Script.Item.Model;
using SanGuo.Common;
using System;
using System.Collections.Generic;
using UnityEngine;
using Assets.Script.CombatSystem;

public class UIBattleStory : UIPopupBase
{
    /// <summary>
    /// Selected shop tab. It sets the button highlight, the page size (GetPerPageCount) and the
    /// clip layout. OnEnable does not reset it, so the last tab is still highlighted when the popup
    /// reopens.
    /// </summary>
    private BattleStoryShopManager.PageType currentPageType = BattleStoryShopManager.PageType.Em_All;

    public bool m_bDragUpdate;
    public UIDraggablePanel m_DragPanel;
    public UILabel m_LbName;  // 玩家姓名
    public UILabel m_LbFightValue; // 玩家战力
    public UILabel m_LbDayTimes; // 剩余次数
    public UILabel m_LbRecoverTime; // 恢复时间
    public UILabel m_LbCoolTime; // 刷新冷却时间
    /// <summary>
    /// Last time Update redrew the cooldown, in whole seconds since DateTime's epoch.
    /// </summary>
    private long m_lLastUpdateTime = 0;

    public UnityEngine.GameObject m_btnBack;
    public UnityEngine.GameObject m_btnStory;
    public UnityEngine.GameObject m_btnShop;
    public TweenPosition m_TweenPos;
    /// <summary>
    /// Battle button of the last row built by RefreshPVPList. FinishItemMove passes it to the guide
    /// manager.
    /// </summary>
    private UnityEngine.GameObject  m_objectNewHand = null;

    public UILabel m_LblPVPPoint;
    public UILabel m_LblPVPPoint2;
    public UnityEngine.GameObject m_btnFresh;
    public UnityEngine.GameObject m_goStoryFreshPanel;
    public UnityEngine.GameObject m_goStoryGrid;
    public UnityEngine.GameObject[] m_goText1;
    public UnityEngine.GameObject m_goText2;
    public UISprite m_spWinCount;
    public UnityEngine.GameObject[] m_btnType;

    /// <summary>
    /// Still 8 when LoadResource builds the cell pool, so the pool has eight cells. RefreshShop and
    /// OnClickShop later overwrite it with 6 or 8, which never exceeds the pool size.
    /// </summary>
    private int nPerPageCount = 8;
    public UIDraggablePanel shopDragPanel;
    public UnityEngine.GameObject m_goShopGrid;
    /// <summary>
    /// Reused shop cells. RefreshShop fills or hides each of them on every page change instead of
    /// creating new ones.
    /// </summary>
    private List<GameObject> objItems = new List<GameObject>();
    /// <summary>
    /// Layout passed to ResetShopClipPanel: x becomes the panel's local y, y becomes the clip
    /// centre y, and z becomes the clip height. This one is used for the Em_All tab and the other
    /// for the remaining tabs.
    /// </summary>
    public  UnityEngine.Vector3 m_Vec3Value1 = new Vector3(-135,90.0f,440.0f);
    public  UnityEngine.Vector3 m_Vec3Value2 = new Vector3(15,-45.0f,710.0f);
    public UILabel pageLb;
    /// <summary>
    /// Tells OnClickBack which view is showing: true for the opponent list, false for the shop.
    /// </summary>
    private bool bInStoryPage = true;
    /// <summary>
    /// Count of opponents whose bFightable is false, rebuilt by RefreshPVPList. It picks the "JP_n"
    /// sprite and decides whether a list refresh goes through the charge check.
    /// </summary>
    private int nWinCount = 0;
    /// <summary>
    /// Special-reward entries, reloaded by both RefreshSpcialReward and OnClickPreviewSpcialReward.
    /// RefreshShop declares a local list of shop items that hides this field inside that method.
    /// </summary>
    private List<RewardManager.GameRewardInfo> list = new List<RewardManager.GameRewardInfo>();
    public UISpecialCommondity rewardUIScript;

    /// <summary>
    /// OnClickShop assigns RefreshShop here with "=", so it is the only subscriber. DragFinish
    /// raises it with the page reached by a drag.
    /// </summary>
    protected event Deleg_ShowPage Event_ShowPage;
    public delegate void Deleg_ShowPage(int page);


    /// <summary>
    /// Dialog indices compared in the select callbacks, so a selection made in any other dialog is
    /// ignored.
    /// </summary>
    private int mBuyCountIndex = 0;
    private int mOnSelectIndex = 0;

    void Awake()
    {
        // Button handlers are bound once here. The view and event state is reset in OnEnable
        // instead, because the popup may be shown many times.
        UIEventListener.Get(m_btnFresh).onClick = OnClickRequestPVPLisst;
        UIEventListener.Get(m_btnShop).onClick = OnClickShop;
        UIEventListener.Get(m_btnBack).onClick = OnClickBack;
        UIEventListener.Get(m_GObjBtnCloseCommodityPopup).onClick = OnClickClosePopup;
        // Starts with the reward preview popup closed.
        OnClickClosePopup(null);
        objItems.Clear();
        // m_btnType needs at least four entries, in the same order of All, Weapon, Coat and Ride
        // that SetBtnState uses.
        UIEventListener.Get(m_btnType[0]).onClick = OnClickAll;
        UIEventListener.Get(m_btnType[1]).onClick = OnClickWeapon;
        UIEventListener.Get(m_btnType[2]).onClick = OnClickWear;
        UIEventListener.Get(m_btnType[3]).onClick = OnClickRide;
        
        // The countdown text comes later from SetTime through GetTime.
        m_LbRecoverTime.text = string.Empty;
    }

    public override void LoadResource()
    {
        // Creates nPerPageCount copies of the shop cell prefab under the shop grid and stores them
        // in objItems.
        InstantiateList(ref objItems, m_goShopGrid.transform, "NewUIPrefab/BattleStory/Shop_commodity", nPerPageCount,0);
    }

    /// <summary>
    /// 设置按钮状态
    /// </summary>
    /// <param name="type"></param>
    private void SetBtnState(BattleStoryShopManager.PageType type)
    {
        // Of the four tab buttons, only the one matching type gets true.
        UIHelper.ShowPanel(m_btnType[0], BattleStoryShopManager.PageType.Em_All == type, true);
        UIHelper.ShowPanel(m_btnType[1], BattleStoryShopManager.PageType.Em_Weapon == type, true);
        UIHelper.ShowPanel(m_btnType[2], BattleStoryShopManager.PageType.Em_Coat == type, true);
        UIHelper.ShowPanel(m_btnType[3], BattleStoryShopManager.PageType.Em_Ride == type, true);
       
    }

    private void ShowShopType(BattleStoryShopManager.PageType type)
    {
        // Clears the page total before the tab changes. RefreshShop then recomputes it from the
        // new item count, starting at page 1.
        shopDragPanel.ICurTotalPage = 0;
        SetBtnState(type);
        currentPageType = type;
        shopDragPanel.CurrentPage = 1;
        RefreshShop(shopDragPanel.CurrentPage);
    }

    /// <summary>
    /// 全部
    /// </summary>
    /// <param name="go"></param>
    private void OnClickAll(UnityEngine.GameObject go)
    {
        // Only the All tab reloads the reward data. RefreshShop, called next, makes the reward
        // panel active just for Em_All.
        RefreshSpcialReward(null);
        ShowShopType(BattleStoryShopManager.PageType.Em_All);

    }

    /// <summary>
    /// 武器
    /// </summary>
    /// <param name="go"></param>
    private void OnClickWeapon(UnityEngine.GameObject go)
    {
        ShowShopType(BattleStoryShopManager.PageType.Em_Weapon);

    }

    /// <summary>
    /// 衣服
    /// </summary>
    /// <param name="go"></param>
    private void OnClickWear(UnityEngine.GameObject go)
    {
        ShowShopType(BattleStoryShopManager.PageType.Em_Coat);
    }

    /// <summary>
    /// 坐骑
    /// </summary>
    /// <param name="go"></param>
    private void OnClickRide(UnityEngine.GameObject go)
    {
        ShowShopType(BattleStoryShopManager.PageType.Em_Ride);
    }

    /// <summary>
    /// 新手引导-拖动
    /// </summary>
    /// <param name="info"></param>
    private void DragItem(NewhandLeadInfo info)
    {
        // Slides the drag panel to local y 150 over half a second, keeping x and z.
        m_TweenPos.from = m_DragPanel.gameObject.transform.localPosition;
        m_TweenPos.to = new Vector3(m_TweenPos.from.x, 150.0f, m_TweenPos.from.z);
        m_TweenPos.duration = 0.5f;
        m_TweenPos.enabled = true;
        // NGUI calls the method named in callWhenFinished on eventReceiver when the tween ends.
        // Renaming FinishItemMove silently breaks this string-based call.
        m_TweenPos.eventReceiver = this.gameObject;
        m_TweenPos.callWhenFinished = "FinishItemMove";
    }

    private void FinishItemMove()
    {
        // Points the guide at the battle button found in the last RefreshPVPList. This is null if
        // the list has never been built.
        NewhandLeadManager.GetInstance().currentUIBtn = m_objectNewHand;
    }

    void Update()
    {
        // DateTime ticks are 100 ns, so multiplying by 10^-7 gives whole seconds.
        long a = (long)((DateTime.Now.Ticks) * Math.Pow(10, -7));
        // Redraws only when the difference exceeds 1. For example, with a last value of 100, a
        // time of 101 skips and 102 redraws, so updates happen about every two seconds.
        if (a - m_lLastUpdateTime > 1)
        {
            long lTime = PVPManager.GetIns().NextRefreshTime;
            // Time left until the free refresh, in the same units as NextRefreshTime. The next
            // lines treat it as ticks.
            long span = lTime - TimeManager.GetIns().GetTime();
            if (lTime != 0 && span > 0)
            {

                m_LbCoolTime.text = TimeManager.GetIns().ConvertTime(span);
                // Ticks are converted to seconds, then divided by 3600 with integer division. For
                // example, 54,000,000,000 ticks is 5400 s, which gives 1: a red timer and the
                // paid-refresh label. Thirty minutes gives 0: a white timer and the plain label.
                if ((long)((span) * Math.Pow(10, -7)) / 3600 >= 1)
                {
                    m_LbCoolTime.color = UnityEngine.Color.red;
                    m_btnFresh.transform.FindChild("Label").GetComponent<UILabel>().text =
                        UIHelper.GetString(ErrCodeEnum.LabRefreshGold);
                }
                else
                {
                    m_LbCoolTime.color = UnityEngine.Color.white;
                    m_btnFresh.transform.FindChild("Label").GetComponent<UILabel>().text =
                        UIHelper.GetString(ErrCodeEnum.LabRefresh);
                }
            }
            else
            {
                // No refresh time is set, or it has already passed, so the ready text is shown.
                m_LbCoolTime.text = UIHelper.GetString(ErrCodeEnum.RefreshNow);
                m_LbCoolTime.color = UnityEngine.Color.white;
            }

            m_lLastUpdateTime = a;
        }
    }

    void OnEnable()
    {
        // Re-allows list and point redraws, which OnClickBattle turns off before leaving for a
        // fight.
        canRefreshPVPList = true;
        bInStoryPage = true;
        m_goStoryFreshPanel.SetActive(true);
        // Every registration here has a matching UnRegisterEvent in OnDisable. A new event must be
        // added in both places.
        MsgEventCenter.GetIns().RegisterEvent(MsgEvent.UIMsg_RefreshPVPUI, RefreshPVPList);
        MsgEventCenter.GetIns().RegisterEvent(MsgEvent.UIMsg_RefreshMainPlayerInfo, RefreshPVPPoint);
        MsgEventCenter.GetIns().RegisterEvent(MsgEvent.UIMsg_RefUseItem, OnUseItem);
        MsgEventCenter.GetIns().RegisterEvent(MsgEvent.UIMsg_RewardStateChange, RefreshSpcialReward);
        MsgEventCenter.GetIns().RegisterEvent(MsgEvent.UIMsg_RecoverTime, GetTime);

        RefreshPVPPoint(null);
        m_LbName.text = SanGuoNick.Nickname; //角色姓名
        m_LbFightValue.text = TeamConfigManager.GetIns().GetTeamFightAfterAdd().ToString(); //角色战斗力
        // The grandparent of each grid is the root of that view. The opponent view is shown and
        // the shop is hidden.
        m_goStoryGrid.transform.parent.parent.gameObject.SetActive(true);
        m_goShopGrid.transform.parent.parent.gameObject.SetActive(false);
        // Turns the refresh button back on if its collider was left disabled.
        if (!m_btnFresh.collider.enabled)
        {
            UIHelper.SetBtnEnable(m_btnFresh, true, true, true, false);
        }

        // With no cached opponents, a request is sent. The list is drawn when RefreshPVPList runs
        // on UIMsg_RefreshPVPUI.
        if (PVPManager.GetIns().IsListEmpty())
        {
            PVPManager.GetIns().RequestPVPList();
        }
        else
        {
            RefreshPVPList(null);
        }

        // Sends the guide's drag step to DragItem.
        NewhandLeadManager.GetInstance().EventDragItem = DragItem;
        SetBtnState(currentPageType);
        // Hooks or clears the recovery countdown right away, without waiting for a
        // UIMsg_RecoverTime message.
        GetTime(null);
    }

    void OnDisable()
    {
        MsgEventCenter.GetIns().UnRegisterEvent(MsgEvent.UIMsg_RefreshPVPUI, RefreshPVPList);
        MsgEventCenter.GetIns().UnRegisterEvent(MsgEvent.UIMsg_RefreshMainPlayerInfo, RefreshPVPPoint);
        MsgEventCenter.GetIns().UnRegisterEvent(MsgEvent.UIMsg_RefUseItem, OnUseItem);
        MsgEventCenter.GetIns().UnRegisterEvent(MsgEvent.UIMsg_RewardStateChange, RefreshSpcialReward);
        MsgEventCenter.GetIns().UnRegisterEvent(MsgEvent.UIMsg_RecoverTime, GetTime);
    }

    void OnDestroy()
    {
        // Destroys the preview items that OnClickPreviewSpcialReward created and kept in
        // m_GObjList.
        foreach (UnityEngine.GameObject obj in m_GObjList)
        {
            UnityEngine.Object.Destroy(obj);
        }
    }

    /// <summary>
    /// 点击返回按钮
    /// </summary>
    /// <param name="go"></param>
    private void OnClickBack(UnityEngine.GameObject go)
    {
        // From the shop, returns to the opponent view and redraws the list. From the opponent
        // view, leaves for the home page.
        if (!bInStoryPage)
        {
            ChangeToBattleStory();
            RefreshPVPList(null);
        }
        else
        {
            UIManager.GetIns().ShowUI(GameUIType.HomePage, null);
        }
    }

    /// <summary>
    /// Cleared by OnClickBattle and set again by OnEnable. While false, RefreshPVPList and
    /// RefreshPVPPoint do nothing.
    /// </summary>
    private bool canRefreshPVPList = true;

    #region 刷新伍斗列表
    /// <summary>
    /// 刷新伍斗列表
    /// </summary>
    private void RefreshPVPList(MsgEventParam param)
    {
        if (!canRefreshPVPList)
        {
            return;
        }

        // Skips the rebuild while the popup is not visible.
        if (!IsVisible)
        {
            return;
        }

        // Unity's Destroy takes effect at the end of the frame. Detaching the children as well
        // removes the old rows from the grid before the reposition below.
        UIHelper.DestroyChildren(m_goStoryGrid);
        UIHelper.DetachChildren(m_goStoryGrid);
        nWinCount = 0;
        for (int i = 0; i < PVPManager.GetIns().m_pvpRoleList.Count; ++i)
        {
            PVPRoleInfo info = PVPManager.GetIns().m_pvpRoleList[i];
            // Null entries get no row, but the loop index still matches m_pvpRoleList. That keeps
            // userData.nData valid for OnClickBattle.
            if (info == null)
            {
                continue;
            }
            UnityEngine.GameObject player = (UnityEngine.GameObject)UnityEngine.Object.Instantiate(UnityEngine.Resources.Load("NewUIPrefab/BattleStory/Player"));
            player.transform.parent = m_goStoryGrid.transform;
            player.transform.localPosition = UnityEngine.Vector3.zero;
            player.transform.localScale = UnityEngine.Vector3.one;
           
            int nCardId = info.nLeadCard;
          
            NewCardInfo cardInfo = NewCardManager.GetInst().GetCard(nCardId);
            // If the lead card or the UIPVPRoleInfo component is missing, the instantiated row
            // stays in the grid with its prefab defaults and no click handler.
            if (cardInfo != null)
            {
                UIPVPRoleInfo uiScript = player.GetComponent<UIPVPRoleInfo>();
                if (null == uiScript)
                    continue;

                var headInfo = NewCardManager.GetInst().GetCardHeadInfo(cardInfo);
                uiScript.spHead.SetShowHead(headInfo);

                uiScript.lbFightValue.text = info.nFightPower + "";
                uiScript.lbName.text = info.sName;
                uiScript.SetEva(info);

                // Number of fights allowed against this opponent: 2 for SlotType_SuperStrong and 1
                // for every other slot type.
                int num = 1;
                switch ((SlotType)info.nSlotType)
                {
                    case SlotType.SlotType_SuperStrong:
                        num = 2;
                        break;
                    case SlotType.SlotType_Strong:
                    case SlotType.SlotType_General:
                    case SlotType.SlotType_Weak:
                    default:
                        num = 1;
                        break;
                }

                // A fightable opponent hides the state label. Any other opponent adds to
                // nWinCount.
                if (info.bFightable == true)
                {
                    uiScript.lblState.gameObject.SetActive(false);
                }
                else
                {
                    nWinCount++;
                }

                // The last index in the list gets the fight name and becomes the guide's target
                // button.
                if (i == PVPManager.GetIns().m_pvpRoleList.Count - 1)
                {
                    uiScript.SetFightName();
                    m_objectNewHand = uiScript.btnBattle;
                }


                // For example, a SuperStrong opponent fought once has 1 < 2 and can be fought.
                // After two fights it routes to OnClickNotBattle.
                if (info.byFightableTimes < num)
                {
                    UIEventListener.Get(uiScript.btnBattle).onClick = OnClickBattle;
                }
                else
                {
                    UIEventListener.Get(uiScript.btnBattle).onClick = OnClickNotBattle;
                }

                UIUserData userData = uiScript.btnBattle.GetComponent<UIUserData>();
                if (userData == null)
                {
                    userData = uiScript.btnBattle.AddComponent<UIUserData>();
                }
                // Stores the opponent's list index on the button. OnClickBattle reads it back to
                // pick the PVPRoleInfo.
                userData.nData = i;
            }
        }

        m_goStoryGrid.GetComponent<UIGrid>().repositionNow = true;
        m_goStoryGrid.transform.parent.GetComponent<UIDraggablePanel>().m_bIsResetPositionNow = true;
        // Sprite name from the count of non-fightable opponents, for example "JP_3".
        m_spWinCount.spriteName = "JP_" + nWinCount;

        // When every opponent is counted, m_goText2 replaces the pair in m_goText1. An empty list
        // also takes this branch, because 0 >= 0.
        if (nWinCount >= PVPManager.GetIns().m_pvpRoleList.Count)
        {
            m_goText1[0].SetActive(false);
            m_goText1[1].SetActive(false);
            m_goText2.SetActive(true);
        }
        else
        {
            m_goText1[0].SetActive(true);
            m_goText1[1].SetActive(true);
            m_goText2.SetActive(false);
        }
    }
    #endregion

    #region 刷新伍斗点数

    /// <summary>
    /// 刷新伍斗点数
    /// </summary>
    private void RefreshPVPPoint(MsgEventParam param)
    {
        // Shares the battle flag with RefreshPVPList, so the point labels also freeze while a
        // fight is starting.
        if (!canRefreshPVPList)
        {
            return;
        }
        // Both labels show the same point total.
        m_LblPVPPoint.text = CharacterManager.GetInst().GetCharacterInfo().mPVPoint + "";
        m_LblPVPPoint2.text = CharacterManager.GetInst().GetCharacterInfo().mPVPoint + "";
        m_LbDayTimes.text = UIHelper.GetString(ErrCodeEnum.Surplus, CharacterManager.GetInst().GetCharacterInfo().BattleStoryOveCount.ToString()); // 剩余次数
    }

    /// <summary>
    /// Using an item can change points and remaining attempts, so the labels are redrawn.
    /// </summary>
    private void OnUseItem(MsgEventParam param)
    {
        RefreshPVPPoint(null);
    }
    #endregion
    #region 挑战了伍斗
    /// <summary>
    /// 挑战
    /// </summary>
    /// <param name="sender"></param>
    private void OnClickNotBattle(UnityEngine.GameObject sender)
    {
        UIPopupErrorManager.GetInst().ShowClientError(ErrCodeEnum.HaveNotChallengeTimes, DialogType.Error);
    }

    private void OnClickBattle(UnityEngine.GameObject sender)
    {
        // Disables the clicked button for one second so a double tap cannot start two fights.
        StartCoroutine(UIHelper.SetBtnDisableByTime(sender, 1.0f));
        CharacterManager.CharacterInfo playerInfo = CharacterManager.GetInst().GetCharacterInfo();
        // Starts a fight only while remaining attempts are above zero. Otherwise an item-use tip
        // dialog is shown.
        if (playerInfo.BattleStoryOveCount > 0)
        {
            UIUserData userData = sender.GetComponent<UIUserData>();
            if (userData != null)
            {
                // Cleared before the fight UI opens, so refresh messages arriving meanwhile do not
                // rebuild this popup. OnEnable sets it again.
                canRefreshPVPList = false;

                PVPRoleInfo roleInfo = PVPManager.GetIns().m_pvpRoleList[userData.nData];
                roleInfo.battleReasonType = BattleReason.Battle_ForPVP;
                UIManager.GetIns().ShowUI(GameUIType.Fight_StartPK, roleInfo);

            }
        }
        else
        {
            UIPopupErrorManager.GetInst().ShowClientError(string.Empty, DialogType.TipItemUse, null,
                string.Empty, CUIDialogItemUse.EItemType.TypeZhanGu, 0);
        }

    }
    #endregion
    #region 购买挑战次数弹框

    /// <summary>
    /// 购买次数弹框
    /// </summary>
    private void OnDialogBuyCount(int index, SelectType type)
    {
        // One-shot handler: it unregisters itself on its own dialog index. Enter buys one attempt,
        // Enter2 buys BattleStoryBuyFullCount, and any other choice just closes.
        if (mBuyCountIndex == index)
        {
            UIPopupErrorManager.GetInst().RemoveOnDialogSelect(OnDialogBuyCount);
            if (type == SelectType.Enter)
            {
                PVPManager.GetIns().RequestFightCount(1);
            }
            else if (type == SelectType.Enter2)
            {
                PVPManager.GetIns().RequestFightCount(CharacterManager.GetInst().GetCharacterInfo().BattleStoryBuyFullCount);
            }
        }
    }
    #endregion

    #region 刷新伍斗列表
    /// <summary>
    /// 点击刷新列表
    /// </summary>
    /// <param name="sender"></param>
    private void OnClickRequestPVPLisst(UnityEngine.GameObject sender)
    {
        StartCoroutine(UIHelper.SetBtnDisableByTime(sender, 1.0f));
        long lTime = PVPManager.GetIns().NextRefreshTime;
        long span = lTime - TimeManager.GetIns().GetTime();
        // A span of zero or less keeps DateTime(0), whose Hour is 0, so the free refresh path is
        // taken.
        DateTime time = new DateTime(0);
        if (span > 0)
        {
            time = new DateTime(span);
        }

        // The charge path applies only when the remaining span, read as ticks, has an Hour of at
        // least 1 and some opponent is still fightable. For example, 90 minutes left gives Hour 1.
        // If everyone is beaten, the refresh request goes out directly.
        if (time.Hour >= 1 && nWinCount < PVPManager.GetIns().m_pvpRoleList.Count)
        {           
            // Below 20 gold, the generic select dialog opens instead of the confirmation.
            if (CharacterManager.GetInst().GetCharacterInfo().mGold < 20)
            {
                UIHelper.ShowDialogSelect();
            }
            else
            {
                // The returned index is kept so that OnDialogSelect reacts only to this
                // confirmation.
                mOnSelectIndex = UIPopupErrorManager.GetInst().ShowClientError(ErrCodeEnum.ConfirmRefresh, DialogType.AskAbout2);
                UIPopupErrorManager.GetInst().RegisterOnDialogSelect(OnDialogSelect);
            }
        }
        else
        {
            PVPManager.GetIns().RequestRefreshPVPList();
        }
    }

    /// <summary>
    /// 点击消耗金币刷新列表弹框
    /// </summary>
    /// <param name="index"></param>
    /// <param name="type"></param>
    private void OnDialogSelect(int index, SelectType type)
    {
        // Unregisters itself on a match. Only Enter sends the refresh request.
        if (mOnSelectIndex == index)
        {
            UIPopupErrorManager.GetInst().RemoveOnDialogSelect(OnDialogSelect);
            if (type == SelectType.Enter)
            {
                PVPManager.GetIns().RequestRefreshPVPList();
            }
        }
    }
    #endregion

    /// <summary>
    /// 重新定位
    /// </summary>
    private void ResetShopClipPanel(UnityEngine.Vector3 v3)
    {
        // Moves the panel's local y to v3.x.
        Vector3 v = shopDragPanel.transform.localPosition;
        v.y = v3.x; // 越小越往里面移
        shopDragPanel.transform.localPosition = v;

        UIPanel panel = shopDragPanel.gameObject.GetComponent<UIPanel>();
        if (null != panel)
        {
            // NGUI's clipRange holds the centre in x and y and the size in z and w. Only the
            // centre y and the height change here.
            Vector4 vRange = panel.clipRange;
            vRange.y = v3.y;//越小越往上移
            vRange.w = v3.z;//越大列表越高
            panel.clipRange = vRange;
        } 
    }

    #region 秘术寻宝-商店
    /// <summary>
    /// 刷新商店
    /// </summary>
    private void RefreshShop(int nPage)
    {
        //特殊奖励对应界面的全部界面
        if (currentPageType == BattleStoryShopManager.PageType.Em_All)
        {
            // Applies the layout for the current tab before filling the cells.
            ResetShopClipPanel(m_Vec3Value1);
        }
        else
        {
            ResetShopClipPanel(m_Vec3Value2);
        }

        // The reward panel shows only on the All tab.
        rewardUIScript.gameObject.SetActive(BattleStoryShopManager.PageType.Em_All == currentPageType);

        // Items for the current tab. The local variable hides the field of the same name.
        List<BattleShopItem> list = BattleStoryShopManager.GetIns().GetShopItemList(currentPageType); //获得商店物品列表

        // Offset into the item list for the first cell of this page.
        int nCurPageIndex = shopDragPanel.GetStartIndex(shopDragPanel.CurrentPage); //获得本页起始位置
        nPerPageCount = GetPerPageCount();
        shopDragPanel.ItemPerPage = nPerPageCount; //重新缮每页个数
        shopDragPanel.TotalItem = list.Count; // 总数
        
        for (int i = 0; i < objItems.Count; ++i)
        {
            UnityEngine.GameObject obj = objItems[i];
            // Only the first GetRangeCount cells are filled, with items at offset plus i. The
            // remaining cells are hidden.
            if (i < shopDragPanel.GetRangeCount(shopDragPanel.CurrentPage))
            {
                BattleShopItem item = list[(nCurPageIndex + i)];

                UIBattleStoryShopItem script = obj.GetComponent<UIBattleStoryShopItem>();

                script.lbNeedPoint.text = string.Empty + item.nPay;//需要点数
                script.lbLev.text = string.Empty + item.nBuyLev;//等级

                // The grade marker shows when the item's buy level is above the player's level.
                script.m_GObjGrade.SetActive(item.nBuyLev > CharacterManager.GetInst().GetCharacterInfo().mLevel);

                // The item with id 10004 gets its own button name.
                if (item.id == 10004)
                {
                    script.SetBtnName();
                }

                UIHead script1 = script.sp;

                // Types 6, 3, 7 and 4 take the icon from the item template, type 2 from the
                // equipment template, and type 1 from a card. For any other type only the labels
                // and price are updated.
                if (item.tType == 6 || item.tType == 3 || item.tType == 7 || item.tType == 4)
                {
                    BaseItem itemInfo = ItemManager.getInstance().getItemTemplate(item.tID);
                    if (itemInfo != null)
                    {
                        if (script1 != null)
                        {
                            // Cells are reused across pages, so a click handler left from an
                            // equipment or card item is removed. This branch does not register
                            // one.
                            script1.RemoveClickHeadDelegate(OnClickAwardIcon);
                            script1.GetItemInfo(itemInfo);
                            script1.SetShowItem(itemInfo.nImage);
                            EquipTemplateInfo info = EquipManager.GetInst().GetEquipTemplateInfo(itemInfo.cardId);
                            if(info != null)
                            {
                                script1.ShowQuality(info.quality);
                                script.lbJunGong.text = UIHelper.GetQualityColor((E_CardReliveMax)info.quality) + item.szName + "[-]";
                            }
                            else
                            {
                                script.lbJunGong.text = item.szName;
                            }
                            // The four piece item types get the clipped card icon.
                            if (itemInfo.itemType == ItemType.ItemType_EquipPiece || 
                                itemInfo.itemType == ItemType.ItemType_RolePiece ||
                                itemInfo.itemType == ItemType.ItemType_TreasurePiece ||
                                itemInfo.itemType == ItemType.ItemType_WarcraftPiece)
                            {
                                script1.SetClipCardIcon(true, itemInfo);
                            }
                            script1.UserData.bData = true;                           
                        }
                    }
                }
                else if (item.tType == 2)
                {
                    EquipTemplateInfo info = EquipManager.GetInst().GetEquipTemplateInfo(item.tID);
                    
                    // Clears what a previous page left in the reused cell before drawing the
                    // equipment.
                    script1.Clear();
                    script1.SetShowHead(info.imageHeadId);
                    script1.index = item.tID;
                    script1.m_AwardType = AwardType.Equip;
                    script1.ShowQuality(info.quality);
                    script.lbJunGong.text = UIHelper.GetQualityColor((E_CardReliveMax)info.quality) + item.szName + "[-]";
                    // Removing before registering leaves one handler even when the same cell is
                    // filled again.
                    script1.RemoveClickHeadDelegate(OnClickAwardIcon);
                    script1.RegisterClickHeadDelegate(OnClickAwardIcon);
                }
                else if (item.tType == 1)
                {
                    NewCardInfo card = NewCardManager.GetInst().GetCard(item.tID);

                    script1.Clear();
                    script1.SetShowHead(card.mHeadID);
                    script1.index = item.tID;
                    script1.m_AwardType = AwardType.Card;
                    script1.ShowQuality(card.mReliveMax);
                    script.lbJunGong.text = UIHelper.GetQualityColor((E_CardReliveMax)card.mReliveMax) + item.szName + "[-]";
                    script1.RemoveClickHeadDelegate(OnClickAwardIcon);
                    script1.RegisterClickHeadDelegate(OnClickAwardIcon);
                }

                // The price turns red when it is above the player's current points.
                if (item.nPay <= CharacterManager.GetInst().GetCharacterInfo().mPVPoint)
                {
                    script.lbNeedPoint.color = UnityEngine.Color.white;
                }
                else
                {
                    script.lbNeedPoint.color = UnityEngine.Color.red;
                }     

                UIUserData userData = obj.GetComponent<UIUserData>();
                if (userData == null)
                {
                    userData = obj.AddComponent<UIUserData>();
                }
                // Stores the shop item on the cell. OnClickShowBuyDlg reads it back on click.
                userData.objData = item;
                UIEventListener.Get(obj).onClick = OnClickShowBuyDlg;

                obj.SetActive(true);
            }
            else
            {
                obj.SetActive(false);
            }           
        }

        m_goShopGrid.GetComponent<UIGrid>().repositionNow = true;
        m_goShopGrid.transform.parent.GetComponent<UIDraggablePanel>().ResetPosition();
        // Page label such as "2/5", from the drag panel's current and total pages.
        pageLb.text = shopDragPanel.CurrentPage.ToString() + "/" + shopDragPanel.TotalPage.ToString();
    }

    /// <summary>
    /// 点击图标查看物品
    /// </summary>
    /// <param name="index"></param>
    /// <param name="awardType"></param>
    /// <param name="count"></param>
    /// <param name="onlyId"></param>
    private void OnClickAwardIcon(long index, AwardType awardType, long count, int onlyId)
    {
        // Opens the detail view for the clicked icon's award.
        UIPopupErrorManager.GetInst().OpenAwardDetail(index, count, awardType, onlyId);
    }

    /// <summary>
    /// 点击商店, 显示对话框:购买确认
    /// </summary>
    /// <param name="go"></param>
    private void OnClickShowBuyDlg(UnityEngine.GameObject go)
    {
        UIUserData userData = go.GetComponent<UIUserData>();
        // objData is the BattleShopItem that RefreshShop stored on this cell.
        BattleShopItem item = (BattleShopItem)userData.objData;
        // Below the item's buy level, an error naming the required level is shown. Otherwise the
        // buy panel opens with the id, image id and price.
        if (CharacterManager.GetInst().GetCharacterInfo().mLevel < item.nBuyLev)
        {
            UIPopupErrorManager.GetInst().ShowClientError(UIHelper.GetString(ErrCodeEnum.PVPExchangeLev, (item.nBuyLev + "")), DialogType.Error);
        }
        else
        {
            int id = item.id;
            int number = item.ImageID;
            int[] arrParam = { id, number, item.nPay };
            UnityEngine.GameObject temp = UIPopupErrorManager.GetInst().ShowTopDialog(DialogType.WuDouBuyPanel, arrParam);
        }
    }
    /// <summary>
    /// 滑动商店拖动条
    /// </summary>
    /// <param name="dragonMode"></param>
    /// <param name="page"></param>
    private void DragFinish(UIDraggablePanel.DragonMode dragonMode, int page)
    {
        // Redraws the shop for the page reached, then snaps the panel: a left drag calls RightBack
        // and a right drag calls LeftBack.
        if (Event_ShowPage != null)
        {
            Event_ShowPage(page);
        }
        if (dragonMode == UIDraggablePanel.DragonMode.Left)
        {
            shopDragPanel.RightBack();
        }
        else if (dragonMode == UIDraggablePanel.DragonMode.Right)
        {
            shopDragPanel.LeftBack();
        }
    }
    #endregion

    /// <summary>
    /// Reverses the view switch in OnClickShop. It does not redraw the list, so OnClickBack calls
    /// RefreshPVPList after it.
    /// </summary>
    private void ChangeToBattleStory()
    {
        m_goShopGrid.transform.parent.parent.gameObject.SetActive(false);
        m_goStoryGrid.transform.parent.parent.gameObject.SetActive(true);
        m_goStoryFreshPanel.SetActive(true);
        bInStoryPage = true;
    }

    /// <summary>
    /// 进入秘术寻宝界面
    /// </summary>
    /// <param name="sender"></param>
    private void OnClickShop(UnityEngine.GameObject sender)
    {
        m_goShopGrid.transform.parent.parent.gameObject.SetActive(true);
        m_goStoryGrid.transform.parent.parent.gameObject.SetActive(false);
        m_goStoryFreshPanel.SetActive(false);

        // Rewired each time the shop opens, so drags page through the shop and each page change
        // calls RefreshShop.
        shopDragPanel.onDragFinished = DragFinish;
        Event_ShowPage = RefreshShop;
        // Page size for the current tab, set before RefreshShop reads it, starting at page 1.
        nPerPageCount = GetPerPageCount();
        shopDragPanel.ItemPerPage = nPerPageCount;
        shopDragPanel.mDragLeftOrRightIsPage = true;
        shopDragPanel.CurrentPage = 1;

        RefreshSpcialReward(null);//刷新特殊奖励列表
        RefreshShop(shopDragPanel.CurrentPage); //刷新当前页内容
        // Set after the redraw. From now on, Back returns to the opponent list.
        bInStoryPage = false;
    }

    /// <summary>
    /// 刷新特殊奖励
    /// </summary>
    private void RefreshSpcialReward(MsgEventParam param)
    {
        // Shows the first reward that is Doing or Finish. Its claim button is enabled only when
        // the reward is Finish.
        list = RewardManager.getInstance().GetRewardListByTaskType(RewardTypeByProperties.EAwd_WX); //特殊奖励

        bool bShow = false;
        for (int i = 0; i < list.Count; ++i)
        {
            //未完成或者可领取的显示
            if (list[i].GetState() == RewardState.Doing || list[i].GetState() == RewardState.Finish)
            {
                UIHelper.SetBtnEnable(rewardUIScript.btnGetReward, list[i].GetState() == RewardState.Finish, false, false, false);
                CommonToolScript.SetGameObjectActive(rewardUIScript.btnGetReward, list[i].GetState() != RewardState.Done);
                //调用界面显示方法
                rewardUIScript.InitSpcialCommondity(list[i]);

                UIEventListener.Get(rewardUIScript.btnGetReward).onClick = OnClickGetSpcialReward;
                UIEventListener.Get(rewardUIScript.btnPreview).onClick = OnClickPreviewSpcialReward;
                bShow = true;
                break;
            }
        }
        // Hidden when no reward is Doing or Finish.
        rewardUIScript.gameObject.SetActive(bShow);
    }

    /// <summary>
    /// Six cells per page on the All tab and eight on the others. The eight-cell pool from
    /// LoadResource covers both.
    /// </summary>
    private int GetPerPageCount()
    {
        int nCount = 0;
        if (currentPageType == BattleStoryShopManager.PageType.Em_All)
        {
            nCount = 6;
        }
        else
        {
            nCount = 8;
        }
        return nCount;
    }

    /// <summary>
    /// 领取特殊奖励
    /// </summary>
    /// <param name="go"></param>
    private void OnClickGetSpcialReward(UnityEngine.GameObject go)
    {
        // Requests the reward only in the Finish state. Otherwise an error is shown with the
        // required total progress.
        if (rewardUIScript.curSpcialReward != null && rewardUIScript.curSpcialReward.GetState() == RewardState.Finish)
        {
            RewardManager.getInstance().RequestReward(rewardUIScript.curSpcialReward.m_nId);
        }
        else
        {
            UIPopupErrorManager.GetInst().ShowClientError(UIHelper.GetString(ErrCodeEnum.NeedWuDouDianValue,
                rewardUIScript.curSpcialReward.m_nTotalProgress.ToString()), DialogType.Error);
        }
    }

    /// <summary>
    /// Preview popup, opened by OnClickPreviewSpcialReward and closed by OnClickClosePopup.
    /// </summary>
    public UnityEngine.GameObject m_GObjCommodityPopup;
    public UnityEngine.GameObject m_GObjBtnCloseCommodityPopup;
    public UIDraggablePanel m_DraggablePanelOfWDD;
    public UIGrid m_GridOfWuDouAward;

    /// <summary>
    /// Lists every special reward, reusing the pooled items in m_GObjList and creating more through
    /// GetWuDouAwardItem when the list is longer.
    /// </summary>
    private void OnClickPreviewSpcialReward(UnityEngine.GameObject sender)
    {
        CommonToolScript.SetGameObjectActive(m_GObjCommodityPopup, true);
        list = RewardManager.getInstance().GetRewardListByTaskType(RewardTypeByProperties.EAwd_WX); //特殊奖励
        for (int i = 0; i < list.Count; i++)
        {
            if (i < m_GObjList.Count)
            {
                m_GObjList[i].SetActive(true);
            }
            else
            {
                UnityEngine.GameObject obj = UIHelper.GetWuDouAwardItem(m_GridOfWuDouAward.gameObject);
                if (null != obj)
                    m_GObjList.Add(obj);

                m_GObjList[i].SetActive(true);
            }
            UISpecialCommondity script = m_GObjList[i].GetComponent<UISpecialCommondity>();
            if (null != script)
            {
                script.InitSpcialCommondity(list[i]);
            }

        }
        // Hides pooled items beyond the current count. For example, with 5 pooled and 3 rewards,
        // items 3 and 4 are hidden.
        for (int i = list.Count; i < m_GObjList.Count; i++) 
        {
            m_GObjList[i].SetActive(false);
        }

        if (null != m_GridOfWuDouAward)
        {
            m_GridOfWuDouAward.Reposition();
        }
    }

    /// <summary>
    /// 关闭查看面板
    /// </summary>
    /// <param name="sender"></param>
    private void OnClickClosePopup(UnityEngine.GameObject sender)
    {
        CommonToolScript.SetGameObjectActive(m_GObjCommodityPopup, false);
    }

    /// <summary>
    /// Preview items owned by this popup. Items are added on demand and destroyed in OnDestroy.
    /// </summary>
    private List<UnityEngine.GameObject> m_GObjList = new List<UnityEngine.GameObject>();

    /// 时间操作
    #region 各种界面时间相关
    void GetTime(MsgEventParam param)
    {
        // While the timer exists and the remaining count is not 10, its finish and tick callbacks
        // point here. Otherwise the timer is removed and FinishTime writes the label.
        CTimeManage.CTimeBaseInfo baseInfo = CTimeManage.GetInstance().GetTimeInfo(CTimeManage.ETimeType.TypeWuDouAttack);
        if (baseInfo != null && CharacterManager.GetInst().GetCharacterInfo().BattleStoryOveCount != 10)
        {
            baseInfo.TimeFinish = FinishTime;
            baseInfo.TimeUpdate = SetTime;
        }
        else
        {
            CTimeManage.GetInstance().RemoveTimeType(CTimeManage.ETimeType.TypeWuDouAttack);
            FinishTime();
        }
    }

    void FinishTime()
    {
        // The label is written only when the count equals 10, by passing an empty string to
        // SetTime.
        if (CharacterManager.GetInst().GetCharacterInfo().BattleStoryOveCount == 10)
        {
            SetTime(string.Empty);
        }
    }
    private int hou = 0;
    private int min = 0;
    private int sec = 0;
    void SetTime(string strInfo)
    {
        // An empty string shows the full text. Any other string is formatted into the time-left
        // text.
        if (string.Empty == strInfo)
        {
            m_LbRecoverTime.text = UIHelper.GetString(ErrCodeEnum.WuDouIsFull);
        }
        else
        {
            m_LbRecoverTime.text = UIHelper.GetNewString(ErrCodeEnum.TreasureAddTimes, strInfo);
        }
    }
    #endregion
}
