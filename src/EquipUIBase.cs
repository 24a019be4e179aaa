/*
 * Drives a paged equipment-bag grid: it waits until a full page of item objects exists, runs
 * one-time setup in MyStart, and then on each enable hooks the bag-change message, refreshes the
 * count and page labels and resets the scroll position. Almost every public call goes through a
 * coroutine that, while isReady is false, waits and calls the same public method again, so calls
 * made too early are replayed rather than dropped. Selection state lives in selectList and is
 * mirrored onto the item views. In sell mode, clicks go to scrDress's sell lists instead, and bag
 * changes and list clears also reset those lists. itemMap and curCardList are only read in this
 * class.
 */
using System.Collections;
using System.Collections.Generic;
using SanGuo.Common;
using UnityEngine;

/// <summary>
/// 界面基类
/// </summary>
public class EquipUIBase : MonoBehaviour
{
    #region 公共变量定义
    /// <summary>
    /// Shared dress panel; bag changes, drags and clicks here read its sell flag and sell lists and
    /// drive its selection and sell-info routines.
    /// </summary>
    public DressUI scrDress;
    /// <summary>
    /// UI动态滚动对象
    /// </summary>
    public UIDraggablePanel scrDrag;
    /// <summary>
    /// UIGrid
    /// </summary>
    public UIGrid scrGrid;
    /// <summary>
    /// 装备背包显示Item对象
    /// </summary>
    public List<GameObject> objItems = new List<GameObject>();
    /// <summary>
    /// 装备背包显示Item对象
    /// </summary>
    public List<EquipItemBase> scrItems = new List<EquipItemBase>();
    /// <summary>
    /// Itme对象一览
    /// </summary>
    protected IDictionary<long, EquipItemBase> itemMap = new Dictionary<long, EquipItemBase>();
    /// <summary> 
    /// 数据列表
    /// </summary>
    protected IDictionary<long, NewCardInstanceInfo> curCardList = new Dictionary<long, NewCardInstanceInfo>();
    /// <summary>
    /// 装备的状态
    /// </summary>
    public EquipItemState currState = EquipItemState.Normal;
    /// <summary>
    /// 总数
    /// </summary>
    public UILabel labCount;
    /// <summary>
    /// 当前页
    /// </summary>
    public UILabel labPage;

    /// <summary>
    /// 背包类型
    /// </summary>
    public EquipBagType m_BagType = EquipBagType.None;

    #endregion 公共变量定义
    #region 私有变量定义

    /// <summary>
    /// 自己是否准备完毕
    /// </summary>
    private bool isReady = false;

    /// <summary>
    /// 可以选择的最大总数
    /// </summary>
    private int selectCountMax = 0;

    /// <summary>
    /// 最后选择的卡牌实例ID
    /// </summary>
    public long selectIdLast = 0;

    #endregion 私有变量定义
    #region 公共变量定义
    /// <summary>
    /// 已经选择的圣物卡牌实例id
    /// </summary>
    public IDictionary<long, NewCardInstanceInfo> selectList = new Dictionary<long, NewCardInstanceInfo>();
    #endregion 私有变量定义
    /// <summary>
    /// Handler type for a page change; only one handler is kept, since RegisterShowPage assigns it
    /// rather than adding it.
    /// </summary>
    public delegate void Deleg_ShowPage(int page);
    /// <summary>
    /// 显示Page
    /// </summary>
    protected event Deleg_ShowPage Event_ShowPage;

    /// <summary>
    /// 首次启用准备完毕时MyStart函数会被自动调用
    /// </summary>
    protected virtual void MyStart()
    {
        // Caches each item object's EquipItemBase into scrItems; MyStart is only called from
        // WaitForEnable under the isReady guard, so the list is not filled twice across enables.
        foreach (GameObject objItem in objItems)
        {
            scrItems.Add(objItem.GetComponent<EquipItemBase>());
        }

        // Sets the panel to page-sized steps, makes a left or right drag turn a whole page, and
        // starts on page 1.
        scrDrag.ItemPerPage = GameCommonData.ITEMCOUNT_PERPAGE;
        scrDrag.mDragLeftOrRightIsPage = true;
        scrDrag.CurrentPage = 1;

        // isReady is already true here, and a coroutine runs up to its first yield when started,
        // so both registrations take effect at once instead of retrying.
        this.RegisterClickSelect(OnClickSelect);
        this.RegisterTurnPage(OnDragFinished);
    }

    /// <summary>
    /// 当OnEnable函数开始调用，调用MyStart函数
    /// </summary>
    protected virtual void OnEnable()
    {
        // Each enable starts from page 1; the retry in WaitForEnable comes back through here, so
        // the reset repeats until the item objects are present.
        scrDrag.CurrentPage = 1;
        StartCoroutine(WaitForEnable());
    }
    IEnumerator WaitForEnable()
    {
        // Setup needs at least one page of item objects (ITEMCOUNT_PERPAGE); with fewer, it polls
        // every 0.1 s by running OnEnable again.
        if (objItems.Count < GameCommonData.ITEMCOUNT_PERPAGE)
        {
            yield return new WaitForSeconds(0.1f);
            OnEnable();
        }
        else
        {
            // MyStart runs once per component lifetime, while MyEnable runs on every enable once
            // the items are present.
            if (!isReady)
            {
                isReady = true;
                MyStart();
            }
            MyEnable();
        }
    }

    /// <summary>
    /// 当OnDisable函数开始调用，注销背包变化事件
    /// </summary>
    protected virtual void OnDisable()
    {
        // Clearing the bag type and unregistering pairs with the registration in MyEnable, so a
        // disabled panel receives no bag-change messages.
        m_BagType = EquipBagType.None;
        MsgEventCenter.GetIns().UnRegisterEvent(MsgEvent.UIMsg_BagItemsChange, OnBagChange);
    }

    protected virtual void MyEnable()
    {
        MsgEventCenter.GetIns().RegisterEvent(MsgEvent.UIMsg_BagItemsChange, OnBagChange);
        // Called with null to fill the view at once instead of waiting for the first message, so
        // overrides must accept a null parameter.
        OnBagChange(null);
        StartCoroutine(WaitForResetPosition());
    }

    IEnumerator WaitForResetPosition()
    {
        // Runs 0.1 s after MyEnable, so a total or page set in that window, for example through
        // ReflushPage, is what the labels then show before the grid and scroll view are
        // repositioned.
        yield return new WaitForSeconds(0.1f);
        RefreshPage();
        scrGrid.Reposition();
        scrDrag.ResetPosition();
    }

    /// <summary>
    /// 背包数据更新
    /// </summary>
    /// <param name="param"></param>
    public virtual void OnBagChange(MsgEventParam param)
    {
        // Both sell lists are cleared on any bag change, so a sell selection does not survive an
        // item change; in sell mode the sell view is shown again afterwards.
        RefreshPage();
        scrDress.mSellItemList.Clear();
        scrDress.mSellSelectList.Clear();
        scrDress.SetSellInfo();
        if (scrDress.isSell == true)
        {
            scrDress.ShowItem(EquipBagType.Sell);
        }
    }

    #region 相关控制
    public void RegisterTurnPage(UIDraggablePanel.OnDragFinished onDragFinished)
    {
        StartCoroutine(WaitForRegister(onDragFinished));
    }
    /// <summary>
    /// Replaces any earlier drag-finished handler on the panel, because the callback is assigned
    /// rather than combined.
    /// </summary>
    IEnumerator WaitForRegister(UIDraggablePanel.OnDragFinished onDragFinished)
    {
        if (isReady)
        {
            scrDrag.onDragFinished = onDragFinished;
        }
        else
        {
            yield return new WaitForSeconds(GameCommonData.WAIT_TIME);
            RegisterTurnPage(onDragFinished);
        }
    }
    public void ReflushPage(int nPage,int nCount)
    {
        StartCoroutine(WaitForFeflush(nPage,nCount));
    }

    /// <summary>
    /// Stores the item total and page on the panel once ready; a page set before setup is applied
    /// after MyStart has run.
    /// </summary>
    IEnumerator WaitForFeflush(int nPage, int nCount)
    {
        if (isReady)
        {
            scrDrag.mDragLeftOrRightIsPage = true;
            scrDrag.TotalItem = nCount;
            scrDrag.CurrentPage = nPage;
        }
        else
        {
            yield return new WaitForSeconds(GameCommonData.WAIT_TIME);
            ReflushPage(nPage, nCount);
        }
    }

    /// <summary>
    /// 拖动完成时
    /// </summary>
    /// <param name="dragonMode"></param>
    /// <param name="page"></param>
    private void OnDragFinished(UIDraggablePanel.DragonMode dragonMode, int page)
    {
        StartCoroutine(WaitForDrag(dragonMode, page));
    }

    /// <summary>
    /// After a drag ends, the registered handler draws the new page. The dress selection highlight
    /// is then cleared, without touching its lists or info, and reapplied. Without a registered
    /// handler, nothing is redrawn.
    /// </summary>
    IEnumerator WaitForDrag(UIDraggablePanel.DragonMode dragonMode, int page)
    {
        if (isReady)
        {
            if (this.Event_ShowPage != null)
            {
                this.Event_ShowPage(page);
                scrDress.ClearSelect(false,false);
                scrDress.SetSelectCard();
            }
            // A left drag is answered with RightBack and a right drag with LeftBack; other modes
            // leave the panel where it is.
            if (dragonMode == UIDraggablePanel.DragonMode.Left)
            {
                scrDrag.RightBack();
            }
            else if (dragonMode == UIDraggablePanel.DragonMode.Right)
            {
                scrDrag.LeftBack();
            }
        }
        else
        {
            yield return new WaitForSeconds(GameCommonData.WAIT_TIME);
            OnDragFinished(dragonMode, page);
        }
    }
    /// <summary>
    /// 刷新页数量显示
    /// </summary>
    protected void RefreshPage()
    {
        // Shows the item total over the character's bag capacity and the current page over the
        // total pages, for example 12/200 and 2/3.
        labCount.text = scrDrag.TotalItem.ToString() + "/" + CharacterManager.GetInst().GetCharacterInfo().EquipBagMaxCount;
        labPage.text = scrDrag.CurrentPage.ToString() + "/" + scrDrag.TotalPage.ToString();
    }
    #endregion

    #region 点击按钮处理
    /// <summary>
    /// 注册ShowPage
    /// </summary>
    /// <param name="deleg_ShowPage"></param>
    public void RegisterShowPage(Deleg_ShowPage deleg_ShowPage)
    {
        StartCoroutine(WaitForRegisterShowPage(deleg_ShowPage));
    }
    /// <summary>
    /// Only one page handler is kept: a later registration replaces the earlier one.
    /// </summary>
    IEnumerator WaitForRegisterShowPage(Deleg_ShowPage deleg_ShowPage)
    {
        if (isReady)
        {
            this.Event_ShowPage = deleg_ShowPage;
        }
        else
        {
            yield return new WaitForSeconds(GameCommonData.WAIT_TIME);
            RegisterShowPage(deleg_ShowPage);
        }
    }
    /// <summary>
    /// 注册点击物品
    /// </summary>
    public void RegisterClickSelect(EquipItemBase.Deleg_ClickSelect deleg_ClickSelect)
    {
        StartCoroutine(WaitForRegisterClickSelect(deleg_ClickSelect));
    }
    /// <summary>
    /// Registers the handler on every item object's component, looked up again here rather than
    /// taken from scrItems.
    /// </summary>
    IEnumerator WaitForRegisterClickSelect(EquipItemBase.Deleg_ClickSelect deleg_ClickSelect)
    {
        if (isReady)
        {
            foreach (GameObject objItem in this.objItems)
            {
                objItem.GetComponent<EquipItemBase>().RegisterClickSelect(deleg_ClickSelect);
            }
        }
        else
        {
            yield return new WaitForSeconds(0.1f);
            RegisterClickSelect(deleg_ClickSelect);
        }
    }
    #endregion 点击按钮处理

    #region 牌状态处理
    /// <summary>
    /// 设置牌锁定状态
    /// </summary>
    public void SetIsLockSelect(int rID, bool isLock)
    {
        StartCoroutine(WaitForSetIsLockSelect(rID, isLock));
    }
    /// <summary>
    /// rID widens to long for the itemMap lookup; ids not in itemMap are ignored, as in SetCheck.
    /// </summary>
    IEnumerator WaitForSetIsLockSelect(int rID, bool isLock)
    {
        if (isReady)
        {
            if (itemMap.ContainsKey(rID))
            {
                itemMap[rID].SetCheckLock(isLock);
            }
        }
        else
        {
            yield return new WaitForSeconds(0.1f);
            SetIsLockSelect(rID, isLock);
        }
    }
    /// <summary>
    /// 设置牌状态
    /// </summary>
    public void SetCheck(long rID, bool isCheck)
    {
        StartCoroutine(WaitForSetCheck(rID, isCheck));
    }
    IEnumerator WaitForSetCheck(long rID, bool isCheck)
    {
        if (isReady)
        {
            if (itemMap.ContainsKey(rID) == true)
            {
                itemMap[rID].SetCheckSelect(isCheck);
            }
        }
        else
        {
            yield return new WaitForSeconds(0.1f);
            SetCheck(rID, isCheck);
        }
    }
    public void SetShowPosition(EquipPosition pos)
    {
        StartCoroutine(WaitForSetShowPosition(pos));
    }

    IEnumerator WaitForSetShowPosition(EquipPosition pos)
    {
        if (isReady)
        {
            foreach (EquipItemBase item in scrItems)
            {
                item.SetShowPosition(pos);
            }
        }
        else
        {
            yield return new WaitForSeconds(GameCommonData.WAIT_TIME);
            SetShowPosition(pos);
        }
        
    }

    #endregion 牌状态处理
    #region 相关处理
   
    /// <summary>
    /// 增加选中卡牌
    /// </summary>
    /// <param name="cardInfo"></param>
    public void AddSelectCard(List<NewCardInstanceInfo> cardInfo)
    {
        StartCoroutine(WaitForAddSelectCard(cardInfo));
    }
    /// <summary>
    /// Each info becomes selectIdLast in turn, so after a list the last element counts as the
    /// latest selection. A rid already in selectList makes Dictionary.Add throw. SetCheck is itself
    /// deferred, and CheckSelectFull runs once after the loop.
    /// </summary>
    IEnumerator WaitForAddSelectCard(List<NewCardInstanceInfo> cardInfo)
    {
        if (isReady)
        {
            foreach(NewCardInstanceInfo info in cardInfo)
            {
                this.selectIdLast = info.rid;
                this.selectList.Add(info.rid,info);
                SetCheck(info.rid, true);
            }
            CheckSelectFull();
        }
        else
        {
            yield return new WaitForSeconds(GameCommonData.WAIT_TIME);
            AddSelectCard(cardInfo);
        }
    }

    public void AddSelectCardBefore(long cardId,bool bCheck)
    {
        StartCoroutine(WaitForAddSelectCardBefore(cardId,bCheck));
    }
    /// <summary>
    /// Unlike AddSelectCard, this only sets the item view's check mark and leaves selectList
    /// unchanged before fullness is checked again.
    /// </summary>
    IEnumerator WaitForAddSelectCardBefore(long cardId,bool bCheck)
    {
        if (isReady)
        {
            if (itemMap.ContainsKey(cardId))
            {
               itemMap[cardId].SetCheckSelect(bCheck);
            }
            CheckSelectFull();
        }
        else
        {
            yield return new WaitForSeconds(GameCommonData.WAIT_TIME);
            AddSelectCardBefore(cardId, bCheck);
        }
    }

    /// <summary>
    /// 设置需要选是物品总数
    /// </summary>
    /// <param name="needCount"></param>
    public void SetNeedCount(int needCount)
    {
        StartCoroutine(WaitForSetNeedCount(needCount));
    }
    IEnumerator WaitForSetNeedCount(int needCount)
    {
        if (isReady)
        {
            this.selectCountMax = needCount;
        }
        else
        {
            yield return new WaitForSeconds(GameCommonData.WAIT_TIME);
            SetNeedCount(needCount);
        }
    }
    /// <summary>
    /// 检查是否已经满了
    /// </summary>
    public void CheckSelectFull()
    {
        //当前选中数量为最大数量，则设置其他的为灰色。
        bool isFull = (selectCountMax > 1 && selectList.Count >= selectCountMax) ? true : false;
        // isFull needs selectCountMax above 1: with a maximum of 3 and 3 selected, every item is
        // told the list is full. A maximum of 0 or 1 never counts as full; single choice is
        // handled in OnClickSelect.
        foreach (EquipItemBase item in scrItems)
        {
            item.SetSelectIsFull(isFull, selectList);
        }
    }
    /// <summary>
    /// 强制要求显示的类型(身上牌，卖出，圣物选择)
    /// </summary>
    public void ShowItem(EquipBagType type)
    {
        // m_BagType is set at once, before readiness, so it already holds the requested type while
        // the item update is still waiting.
        m_BagType = type;
        this.StartCoroutine(WaitForShowItem(type));
    }
    IEnumerator WaitForShowItem(EquipBagType type)
    {
        if (isReady)
        {
            foreach (EquipItemBase item in scrItems)
            {
                item.ShowItem(type);
            }
        }
        else
        {
            yield return new WaitForSeconds(GameCommonData.WAIT_TIME);
            ShowItem(type);
        }
    }

    /// <summary>
    /// 清空选中信息
    /// </summary>
    public void ClearSelect(bool isClearInfo, bool isClearList)
    {
        this.StartCoroutine(WaitForClearSelect(isClearInfo, isClearList));
    }
    /// <summary>
    /// isClearList empties selectList and the dress sell-selection list. Every item is unchecked,
    /// and isClearInfo also clears each item's check info.
    /// </summary>
    IEnumerator WaitForClearSelect(bool isClearInfo, bool isClearList)
    {
        if (isReady)
        {
            if (isClearList)
            {
                selectList.Clear();
                scrDress.mSellSelectList.Clear();
            }
            foreach (EquipItemBase item in scrItems)
            {
                if (isClearInfo)
                {
                    item.ClearCheckInfo();
                }
                item.SetCheckSelect(false);
            }
        }
        else
        {
            yield return new WaitForSeconds(GameCommonData.WAIT_TIME);
            ClearSelect(isClearInfo,isClearList);
        }
    }

    /// <summary>
    /// 当选中物品时，处理操作
    /// </summary>
    protected void OnClickSelect(long rdId, bool bCheck)
    {
        // In sell mode a click only toggles rdId in the dress sell list and refreshes the sell
        // info; selectList and the selection cap are not touched.
        if (scrDress.isSell == true)
        {
            if (bCheck == true)
            {
                scrDress.mSellSelectList.Add(rdId);
            }
            else
            {
                scrDress.mSellSelectList.Remove(rdId);
            }
            scrDress.SetSellInfo();
        }//正常显示
        else
        {
            if (bCheck == true)
            {
                //提升实力界面只能选择一个，选中样后关闭窗口
                if (selectCountMax == 1)
                {
                    // With a cap of 1, the previous card is unchecked and dropped, the clicked one
                    // is added and the dialog is confirmed through OnClickOK. rdId must be a key
                    // of curCardList, or the indexer throws.
                    SetCheck(selectIdLast, false);
                    selectList.Remove(selectIdLast);
                    AddSelectCard(new List<NewCardInstanceInfo> { curCardList[rdId] });
                    scrDress.OnClickOK(null);
                }
                else
                {
                    AddSelectCard(new List<NewCardInstanceInfo> { curCardList[rdId] });
                }
            }
            else
            {
                // Unchecking removes the card from selectList; a rid that is not there is ignored
                // by Remove.
                selectList.Remove(rdId);
            }
            CheckSelectFull();
        }
    }
    #endregion 相关处理
}
