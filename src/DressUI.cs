/*
 * Runs the bag popup that shows equipment, treasure and fragment pages, switches between them, and
 * drives a sell mode in which chosen cards are gathered, priced and sent for sale. Setup waits in
 * 0.1 s coroutine retries until each of the three pages holds ITEMCOUNT_PERPAGE rows built by
 * LoadResource, then sets isReady and hooks up the buttons; the sort and refresh coroutines poll
 * that flag the same way. SetParamWhenActive picks the page and list state from EquipManager's
 * select flags or from the param array, and ChangeUI goes through ChangeUIWait to ChangePanel and
 * ChangeItem. mSellSelectList holds the rids to sell and mSellItemList the icon built for each of
 * them in the same order, which OnClickDelItem relies on when it removes both by one index.
 */
using SanGuo.Common;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class DressUI : UIPopupBase
{
    public EquipUI scrEquip;
    public TreasureUI scrTreasure;
    public ChipUI scrChip;
    public GameObject btnConfirm;
    public GameObject bagObj;
    /// <summary>
    /// Page now shown. Most routing methods branch on it, and the chip page has no branch in
    /// ChangeItem, ShowItem, SetNeedCount, AddSelectCard or ClearSelect, so those calls do nothing
    /// to the lists while the chip page is up.
    /// </summary>
    private EquipUIType currUIType;
    /// <summary>
    /// Set by WaitAwake once all three pages have their rows; the sort and refresh coroutines retry
    /// every wait interval until it is true.
    /// </summary>
    public bool isReady = false;
    public UIPanel scrEquipList;
    public UIPanel scrTreasureList;
    public List<GameObject> btnUIs = new List<GameObject>();
    public List<GameObject> objPanels = new List<GameObject>();
    public GameObject m_GObjRefineSparBtn;
    public GameObject m_GObjPrompt;
    public UILabel m_LabelPromptText; //展示界面空背包提示
    /// <summary>
    /// Last text given to SetPromptText; only the equipment and treasure pages show it, the chip
    /// page uses its own fragment message.
    /// </summary>
    private String m_strPromptText;
    /// <summary>
    /// Number of sell picks whose template quality is 6 or above; rebuilt from zero in
    /// OnClickSellList, lowered in OnClickDelItem, and the warning label stays visible while it is
    /// not zero.
    /// </summary>
    private int m_iHighGualityCardCount = 0;

    public GameObject m_GObjClipCompose;

    /// <summary>
    /// Signature of the callback that receives the chosen cards when the confirm button is pressed
    /// in select mode.
    /// </summary>
    public delegate void Deleg_BtnOK(List<NewCardInstanceInfo> cardList);


    /// <summary>
    /// Holds a single handler, since RegisterBtnOK assigns rather than adds.
    /// </summary>
    protected event Deleg_BtnOK Event_BtnOK;

    public GameObject btnSell;
    public GameObject btnSellList;
    public GameObject btnEnter;
    public GameObject btnCancel;
    

    public GameObject objSellInfo;
    public GameObject objSellList;
    public UILabel labSellNum;
    public UILabel labSellPrice;
    public UILabel labSellDesc;
    public UILabel labSellWarn;

    public UILock m_LockSell;
    // 出售装备、宝物、碎片时，UIDraggablePanel 的跳转 begin
    public UIDraggablePanel scrDrag;  
    public UIGrid scrGrid;
    // 出售装备、宝物、碎片时，UIDraggablePanel 的跳转 end
    public List<long> mSellSelectList = new List<long>();

    public List<GameObject> mSellItemList = new List<GameObject>();

    /// <summary>
    /// Follows the list state in ChangeItem: true while the current page's list is in Sell state.
    /// </summary>
    public bool isSell = false;

    public GameObject sortBtn;
    public GameObject sortPanel;
    /// <summary>
    /// The sort panel's "BackObject" child, found in WaitAwake; clicking it closes the sort panel.
    /// </summary>
    private GameObject sortBackground;
    public List<GameObject> sortBtnList = new List<GameObject>();
    void Awake()
    {
        // The refine button is hooked at once; WaitAwake calls Awake again on each retry, which
        // just reassigns this same handler and starts a new wait.
        UIEventListener.Get(m_GObjRefineSparBtn).onClick = OnClickOpenRefinePanel;
        StartCoroutine(WaitAwake());
    }

    void OnDestroy()
    {
    }

    private IEnumerator WaitAwake()
    {
        // Each retry waits 0.1 s and calls Awake, which starts a fresh coroutine, so the check
        // repeats until every page holds at least a full page of rows; only then are the tabs,
        // sell buttons, confirm button and sort controls wired.
        if (scrEquip.objItems.Count < GameCommonData.ITEMCOUNT_PERPAGE
            || scrTreasure.objItems.Count < GameCommonData.ITEMCOUNT_PERPAGE
            || scrChip.objItems.Count < GameCommonData.ITEMCOUNT_PERPAGE)
        {
            yield return new WaitForSeconds(0.1f);
            Awake();
        }
        else
        {
            isReady = true;

            foreach (var objUI in btnUIs)
            {
                UIEventListener.Get(objUI).onClick = OnClickChangeUI;
            }
            UIEventListener.Get(btnSell).onClick = OnClickSell;
            UIEventListener.Get(btnSellList).onClick = OnClickSellList;
            UIEventListener.Get(btnEnter).onClick = OnClickEnter;
            UIEventListener.Get(btnCancel).onClick = OnClickCancel;
            UIEventListener.Get(btnConfirm).onClick = OnClickOK;
            sortBackground = sortPanel.transform.FindChild("BackObject").gameObject;
            foreach (var sort in sortBtnList)
            {
                UIEventListener.Get(sort).onClick = OnAfterClickSort;
            }
            UIEventListener.Get(sortBtn).onClick = OnClickSort;
            UIEventListener.Get(sortBackground).onClick = OnClickSorClose;
        }
    }

    // 判断是否可以碎片合成
    private void BagChange(MsgEventParam param)
    {
        // Runs on each UIMsg_AllItemRefresh while enabled: the compose button shows when fragments
        // can be composed, the empty prompt shows when there are no fragment items, and the prompt
        // text is set to the fragment message whatever page is shown.
        bool bCompaseFlag = OfficersManger.GetInstance().IsCanComposeHero(Assets.Script.Item.ItemType.ItemType_EquipPiece);

        CommonToolScript.SetGameObjectActive(m_GObjClipCompose, bCompaseFlag);
        CommonToolScript.SetGameObjectActive(
            m_GObjPrompt, 
            Assets.Script.Item.ItemManager.getInstance().getItemList(Assets.Script.Item.ItemType.ItemType_EquipPiece).Count == 0);
        m_LabelPromptText.text = UIHelper.GetString(ErrCodeEnum.HaveNotEquipClip);
    }

    void OnEnable()
    {
        // Registered here and removed in OnDisable, so the handler runs only while the popup is
        // active; the direct call with null fills in the compose button and prompt at once instead
        // of waiting for the next refresh.
        MsgEventCenter.GetIns().RegisterEvent(MsgEvent.UIMsg_AllItemRefresh, BagChange);

        BagChange(null);
    }

    void OnDisable()
    {
        MsgEventCenter.GetIns().UnRegisterEvent(MsgEvent.UIMsg_AllItemRefresh, BagChange);
        // Leaving resets EquipManager's select flags and the sell flag, so the next open starts in
        // normal mode unless a caller sets isSelectBag again first.
        EquipManager.GetInst().isSelectBag = false;
        EquipManager.GetInst().selectTeamCardId = 0;
        isSell = false;
        // Puts back the operation mode that ChangeSellUI switches to HideDownUI on entering sell
        // mode.
        m_ShowOperation = ShowOperation.ShowUpDownUI;
    }

    void OnClickChangeUI(GameObject sender)
    {
        // Each tab carries a UISonType whose currUI names the page it opens.
        EquipUIType btnType = sender.GetComponent<UISonType>().currUI;
        ChangeUI(btnType);
    }

    void ChangeUI(EquipUIType btnType)
    {
        // Goes through the coroutine so the switch waits until the rows exist.
        StartCoroutine(ChangeUIWait(btnType));
    }

    void ChangePanel(EquipUIType btnType)
    {
        currUIType = btnType;
        // The refine button appears only on the equipment page and only outside select mode.
        m_GObjRefineSparBtn.SetActive(currUIType == EquipUIType.Equip && !EquipManager.GetInst().isSelectBag);
        foreach (var objPanel in objPanels)
        {
            objPanel.SetActive(currUIType == objPanel.GetComponent<UISonType>().currUI);
        }

        // SetPromptText reads currUIType, so it must run after the assignment above; the chip page
        // sets no sell lock, as it has no sell mode.
        if(currUIType == EquipUIType.Equip)
        {
            m_LockSell.SetNewLock(LockName.NameSellEquip);
            SetPromptText(UIHelper.GetString(ErrCodeEnum.HaveNotEquip));
        }
        else if(currUIType == EquipUIType.Chip)
        {
            SetPromptText(UIHelper.GetString(ErrCodeEnum.HaveNotEquipClip));
        }
        else if(currUIType == EquipUIType.Treasure)
        {
            m_LockSell.SetNewLock(LockName.NameTreasureSell);
            SetPromptText(UIHelper.GetString(ErrCodeEnum.HaveNotTreasure));
        }

        foreach (var btnUI in btnUIs)
        {
            // Highlights the tab whose page is now current and dims the rest.
            UIHelper.ShowPanel(btnUI, currUIType == btnUI.GetComponent<UISonType>().currUI, false);
        }
    }

    private IEnumerator ChangeUIWait(EquipUIType btnType)
    {
        // Same readiness check as WaitAwake, retried every 0.1 s through ChangeUI.
        if (scrEquip.objItems.Count < GameCommonData.ITEMCOUNT_PERPAGE
            || scrTreasure.objItems.Count < GameCommonData.ITEMCOUNT_PERPAGE
            || scrChip.objItems.Count < GameCommonData.ITEMCOUNT_PERPAGE)
        {
            yield return new WaitForSeconds(0.1f);
            ChangeUI(btnType);
        }
        else
        {
            ChangePanel(btnType);
            // Passing true keeps the list's current state and only re-applies it to the rows and
            // the sell bar.
            ChangeItem(true);
            ClearSelect(false, false);
            // The chip page hides the bag object and shows the main button bar, since it has no
            // sell bar that would hide it.
            if (currUIType == EquipUIType.Chip)
            {
                bagObj.SetActive(false);
                UIManager.GetIns().ShowMainBtnBar(true);
            }
            else
            {
                bagObj.SetActive(true);
            }
        }
    }

    /// <summary>
    /// With isRefreshOnly false, flips the current page's list between Normal and Sell; any other
    /// state, such as Select, is left as it is. isSell then follows the state, and any state other
    /// than Normal or Sell keeps the previous isSell. Example: equipment list in Normal,
    /// ChangeItem(false) gives Sell, isSell true, and ChangeSellUI relabels the button to Return.
    /// </summary>
    private void ChangeItem(bool isRefreshOnly)
    {
        if (currUIType == EquipUIType.Equip)
        {
            if (!isRefreshOnly)
            {
                if (scrEquip.currState == EquipItemState.Normal)
                {
                    scrEquip.currState = EquipItemState.Sell;
                }
                else if (scrEquip.currState == EquipItemState.Sell)
                {
                    scrEquip.currState = EquipItemState.Normal;
                }
            }
            if (scrEquip.currState == EquipItemState.Normal)
            {
                isSell = false;
            }
            else if (scrEquip.currState == EquipItemState.Sell)
            {
                isSell = true;
            }
            foreach (var objEquip in scrEquip.objItems)
            {
                objEquip.GetComponent<EquipItem>().ChangeStateEuqip(scrEquip.currState);//item切换状态
            }
        }
        else if (currUIType == EquipUIType.Treasure)
        {
            if (!isRefreshOnly)
            {
                if (scrTreasure.currState == EquipItemState.Normal)
                {
                    scrTreasure.currState = EquipItemState.Sell;
                }
                else if (scrTreasure.currState == EquipItemState.Sell)
                {
                    scrTreasure.currState = EquipItemState.Normal;
                }
            }
            if (scrTreasure.currState == EquipItemState.Normal)
            {
                isSell = false;
            }
            else if (scrTreasure.currState == EquipItemState.Sell)
            {
                isSell = true;
            }
            foreach (var objTreasure in scrTreasure.objItems)
            {
                objTreasure.GetComponent<TreasureItem>().ChangeStateTreasure(scrTreasure.currState);
            }
        }
        ChangeSellUI(isSell);
    }

    void OnClickSell(GameObject obj)
    {
        // Clears the current page's selection with both flags set before the toggle, so entering
        // or leaving sell mode starts without page picks.
        ClearSelect(true, true);

        ChangeItem(false);
        // On entering sell mode, equipment is reordered by selling price, the page is re-applied
        // through ChangeUI and its rows are shown in Sell layout.
        if (isSell)
        {
            if (currUIType == EquipUIType.Equip)
            {
                Assets.Script.Bag.NewBagManager.getInstance().EquipSellingPriceSort();
            }
            ChangeUI(currUIType);
            ShowItem(EquipBagType.Sell);
        }
        // Count and price labels are refreshed in both directions of the toggle.
        SetSellInfo();
    }

    /// <summary>
    /// Entering sell mode asks the list for a full page of picks, shows the sell bar, hides the
    /// main button bar and relabels the sell button to Return; leaving hides the bar, shows the
    /// main buttons and puts back the Sell label. HideDownUI is set only on entry here, and
    /// OnDisable restores ShowUpDownUI.
    /// </summary>
    void ChangeSellUI(bool isSell)
    {
        if (isSell)
        {
            SetNeedCount(GameCommonData.ITEMCOUNT_PERPAGE);
        }
        objSellInfo.SetActive(isSell);
        if (isSell)
        {
            m_ShowOperation = ShowOperation.HideDownUI;
        }
        UIManager.GetIns().ShowMainBtnBar(!isSell);
        if (isSell)
        {
            btnSell.transform.FindChild("Label").GetComponent<UILabel>().text = UIHelper.GetString(ErrCodeEnum.Return);
        }
        else
        {
            btnSell.transform.FindChild("Label").GetComponent<UILabel>().text = UIHelper.GetString(ErrCodeEnum.Sell);
        }
    }

    void OnClickSellList(GameObject obj)
    {
        // Opening the list with no picks shows an error and changes nothing.
        if (mSellSelectList.Count == 0)
        {
            UIPopupErrorManager.GetInst().ShowClientError(ErrCodeEnum.SelectSellCard, DialogType.Error);
            return;
        }
        // This toggles the list. The old icons are cleared first, so the loop below leaves one
        // icon per selected card in the grid.
        objSellList.SetActive(!objSellList.activeSelf);
        DpsSellItem();
        m_iHighGualityCardCount = 0;
        // Each pick gets one removable icon whose delete button calls OnClickDelItem, and picks of
        // quality 6 or above are counted for the warning label.
        foreach (int id in mSellSelectList)
        {
            NewCardInstanceInfo info = Assets.Script.Bag.NewBagManager.getInstance().getCard(id);
            if (info.equipTemplate.quality >= 6)
            {
                m_iHighGualityCardCount++;
            }
            GameObject equipObj = UIHelper.GetEquipKuang(scrGrid.gameObject);
            equipObj.SetActive(true);
            UIEquipment scr = equipObj.GetComponent<UIEquipment>();
            scr.InitEquipIconLv(info,false,true);
            scr.ShowDelBtn(true,false);
            scr.ClickBtnOK = this.OnClickDelItem;
            mSellItemList.Add(equipObj);
        }
        labSellWarn.gameObject.SetActive(m_iHighGualityCardCount != 0);
        // 出售装备、宝物、碎片时，UIDraggablePanel 的跳转
        scrGrid.repositionNow = true;
        // Flags the grid to lay out the new icons and the drag panel to reset its position.
        scrDrag.m_bIsResetPositionNow = true;
    }

    /// <summary>
    /// Removes one card from the sale by its rid and returns quietly if the icon has no card or the
    /// rid is no longer picked. Because icons were added in the same order as mSellSelectList, one
    /// index removes both entries; the row on the page is then unticked and the totals redone.
    /// </summary>
    public void OnClickDelItem(GameObject go, bool bRepeatClick = false)
    {
        NewCardInstanceInfo info = go.GetComponent<UIEquipment>().CurrInfo;
        if (info == null) return;
        Int32 rid = (Int32)info.rid;
        Int32 index = mSellSelectList.IndexOf(rid);
        if (index == -1) return;
        if (info.equipTemplate.quality >= 6)
        {
            m_iHighGualityCardCount--;
            labSellWarn.gameObject.SetActive(m_iHighGualityCardCount != 0);
        }
        mSellSelectList.RemoveAt(index);
        DestroyImmediate(go);
        DestroyImmediate((GameObject)mSellItemList[index]);
        mSellItemList.RemoveAt(index);
        if (currUIType == EquipUIType.Equip)
        {
            scrEquip.SetCheck(rid, false);
        }
        else if (currUIType == EquipUIType.Treasure)
        {
            scrTreasure.SetCheck(rid, false);
        }
        SetSellInfo();
        scrGrid.repositionNow = true;
        // Removing the last pick closes the list through OnClickCancel.
        if(mSellSelectList.Count == 0)
        {
            OnClickCancel(null);
        }
    }

    void OnClickEnter(GameObject obj)
    {
        // The call comes before Clear, since it is handed the list itself.
        Assets.Script.Bag.NewBagManager.getInstance().ReqestCardSale(mSellSelectList, true);
        mSellSelectList.Clear();
        // Clears the page's list marks but leaves the selection info, then closes the icon list
        // and zeroes the shown totals.
        ClearSelect(false, true);
        OnClickCancel(null);
        SetSellInfo();
    }

    void OnClickCancel(GameObject obj)
    {
        // Only hides and destroys the icons; mSellSelectList is kept, so the picks survive closing
        // the list.
        objSellList.SetActive(false);
        DpsSellItem();
    }

    public void SetSellInfo()
    {
        // Example: two picks priced 100 and 250 show 2 and 350 here and in the SellCardTotal
        // sentence.
        labSellNum.text = mSellSelectList.Count.ToString();
        labSellPrice.text = GetSellSliver().ToString();
        labSellDesc.text = UIHelper.GetString(ErrCodeEnum.SellCardTotal,new string[] { mSellSelectList.Count.ToString(), GetSellSliver().ToString() });
    }

    /// <summary>
    /// Sums GetEquipSellPrice over the picks; a rid the bag no longer holds (getCard gives null)
    /// adds nothing, and an empty list gives 0.
    /// </summary>
    private long GetSellSliver()
    {
        long price = 0;
        foreach (int id in mSellSelectList)
        {
            NewCardInstanceInfo info = Assets.Script.Bag.NewBagManager.getInstance().getCard(id);
            if (info != null)
            {
                price += info.GetEquipSellPrice();
            }
        }
        return price;
    }

    void DpsSellItem()
    {
        // Unity's Destroy removes the object at the end of the frame, so the handler reset on the
        // next line still reaches a live object.
        foreach (var id in mSellItemList)
        {
            Destroy(id);
            UIEventListener.Get(id).onClick = null;
        }
        mSellItemList.Clear();
    }

    /// <summary>
    /// Lays items out five to a row, 100 apart, starting at x -200; index 7 gives column 2 and row
    /// 1, so (0, -100, -200).
    /// </summary>
    Vector3 GetItemObjectPos(int index)
    {
        float x = -200 + (index % 5) * 100;
        float y = -( Mathf.FloorToInt(index / 5f) * 100);
        return new Vector3(x, y, -200);
    }
    protected void OnClickSort(GameObject sender)
    {
        StartCoroutine(WaitForClick());
    }

    private IEnumerator WaitForClick()
    {
        // Shows the sort panel and its backdrop and tweens the panel to x 0, keeping y and z;
        // before setup is done it retries after WAIT_TIME.
        if (isReady)
        {
            sortPanel.SetActive(true);
            sortPanel.transform.FindChild("BackObject").gameObject.SetActive(true);
            TweenVector3.Begin(sortPanel, sortPanel.transform.localPosition, new Vector3(0f, sortPanel.transform.localPosition.y, sortPanel.transform.localPosition.z), 10);
        }
        else
        {
            yield return new WaitForSeconds(GameCommonData.WAIT_TIME);
            OnClickSort(null);
        }
    }

    protected void OnClickSorClose(GameObject sender)
    {
        StartCoroutine(WaitForClose());
    }
    private IEnumerator WaitForClose()
    {
        // Clicking the backdrop closes the panel through SetPanelSort, retrying after WAIT_TIME
        // until ready.
        if (isReady)
        {
            SetPanelSort();
        }
        else
        {
            yield return new WaitForSeconds(GameCommonData.WAIT_TIME);
            OnClickSorClose(null);
        }
    }
    private void SetPanelSort()
    {
        StartCoroutine(WaitForSort());
    }

    private IEnumerator WaitForSort()
    {
        if (isReady)
        {
            // Snaps the panel back to x 220, hides the backdrop and removes the open tween from
            // the panel.
            sortPanel.transform.localPosition = new Vector3(220f, sortPanel.transform.localPosition.y, sortPanel.transform.localPosition.z);
            sortPanel.transform.FindChild("BackObject").gameObject.SetActive(false);
            TweenVector3.DelTweenVector3(sortPanel);
        }
        else
        {
            yield return new WaitForSeconds(GameCommonData.WAIT_TIME);
            SetPanelSort();
        }
    } 

    protected void OnAfterClickSort(GameObject sender)
    {
        StartCoroutine(WaitForAfter(sender));
    }

    private IEnumerator WaitForAfter(GameObject sender)
    {
        if (isReady)
        {
            Assets.Script.Controls.NewUICode.Bag.UIBagSort uiBagSort = sender.GetComponent<Assets.Script.Controls.NewUICode.Bag.UIBagSort>();
            // A sort button without UIBagSort does nothing.
            if (uiBagSort == null)
            {
                yield break;
            }
            if (currUIType == EquipUIType.Equip)
            {
                // The equipment page passes false and the treasure page true as the last bagSort
                // argument; each list then reloads from page 1. The chip page sorts nothing.
                Assets.Script.Bag.NewBagManager.getInstance().bagSort(uiBagSort.GetSortType, true, false);
                scrEquip.RefreshList(1);
            }
            else if (currUIType == EquipUIType.Treasure)
            {
                Assets.Script.Bag.NewBagManager.getInstance().bagSort(uiBagSort.GetSortType, true, true);
                scrTreasure.RefreshList(1);
            }
            // The rows now show other pieces: the ticks go back onto the chosen ones, as after a
            // page turn.
            ClearSelect(false, false);
            SetSelectCard();
            // The sort panel closes after every applied sort.
            SetPanelSort();
        }
        else
        {
            yield return new WaitForSeconds(GameCommonData.WAIT_TIME);
            OnAfterClickSort(sender);
        }
    }

    public void RegisterBtnOK(Deleg_BtnOK deleg_BtnOK)
    {
        // Assignment replaces any earlier handler, so OnClickOK calls only the latest one.
        Event_BtnOK = deleg_BtnOK;
    }
    public override void ShowControls()
    {
        base.ShowControls();
    }

    /// <summary>
    /// In select mode the tabs, sell and refine buttons are hidden, confirm is shown, both lists
    /// move up 35 with a clip height of 550 instead of 480, and the page opens in Select state by
    /// isSelectTreasure. Otherwise both lists reset to Normal; a null param sorts and shows
    /// equipment, and an object[] param gives the page as a boxed int plus an optional bool that
    /// enters sell mode.
    /// </summary>
    public override void SetParamWhenActive(object param)
    {
        UIDebug.LogWarning("进入装备背包！");
        base.SetParam(param);

        //根据是否是选择界面
        foreach (var btn in btnUIs)
        {
            btn.SetActive(!EquipManager.GetInst().isSelectBag);
        }

        btnConfirm.SetActive(EquipManager.GetInst().isSelectBag);
        btnSell.SetActive(!EquipManager.GetInst().isSelectBag);

        m_GObjRefineSparBtn.SetActive(!EquipManager.GetInst().isSelectBag);


        if (EquipManager.GetInst().isSelectBag)
        {
            scrTreasureList.transform.localPosition = new Vector3(0, 35, 0);
            scrTreasureList.clipRange = new Vector4(0, 0, 640, 550);

            scrEquipList.transform.localPosition = new Vector3(0, 35, 0);
            scrEquipList.clipRange = new Vector4(0, 0, 640, 550);
        }
        else
        {
            scrTreasureList.transform.localPosition = new Vector3(0, 0, 0);
            scrTreasureList.clipRange = new Vector4(0, 0, 640, 480);

            scrEquipList.transform.localPosition = new Vector3(0, 0, 0);
            scrEquipList.clipRange = new Vector4(0, 0, 640, 480);
        }


        if (EquipManager.GetInst().isSelectBag)
        {
            if (EquipManager.GetInst().isSelectTreasure)
            {
                scrTreasure.currState = EquipItemState.Select;
                ChangeUI(EquipUIType.Treasure);
            }
            else
            {
                scrEquip.currState = EquipItemState.Select;
                ChangeUI(EquipUIType.Equip);
            }
        }
        else
        {
            object[] arrayParam = null;
            scrEquip.currState = EquipItemState.Normal;
            scrTreasure.currState = EquipItemState.Normal;
            if (param == null)
            {
                Assets.Script.Bag.NewBagManager.getInstance().EquipSort();
                ChangeUI(EquipUIType.Equip);
            }
            else
            {
                arrayParam = (object[])param;
                // The first element must be a boxed int; a page other than equipment or treasure
                // skips sorting.
                EquipUIType equipUI = (EquipUIType)((int)arrayParam[0]);
                if (equipUI == EquipUIType.Equip)
                {
                    Assets.Script.Bag.NewBagManager.getInstance().EquipSort();
                }
                else if (equipUI == EquipUIType.Treasure)
                {
                    Assets.Script.Bag.NewBagManager.getInstance().TreasureSort();
                }
                ChangeUI(equipUI);
            }
            // Reloads the current page's rows, waiting for readiness like the other coroutines.
            RefreshList();
            // currUIType is set directly because ChangeUI may apply the page only after a wait,
            // and OnClickSell must act on the requested page.
            if (arrayParam != null && arrayParam.Length > 1 && (bool)arrayParam[1])
            {
                currUIType = (EquipUIType)((int)arrayParam[0]);
                OnClickSell(null);
            }
        }

        
    }
    public override void LoadResource()
    {
        // Builds a full page of rows from each prefab into each page's grid; these are the counts
        // that WaitAwake and ChangeUIWait wait for.
        InstantiateList(ref scrEquip.objItems, scrEquip.scrGrid.transform,
            "NewUIPrefab/ItemEquip", GameCommonData.ITEMCOUNT_PERPAGE);
        InstantiateList(ref scrTreasure.objItems, scrTreasure.scrGrid.transform,
            "NewUIPrefab/ItemTreasure", GameCommonData.ITEMCOUNT_PERPAGE);
        InstantiateList(ref scrChip.objItems, scrChip.scrGrid.transform,
            "NewUIPrefab/ItemChip", GameCommonData.ITEMCOUNT_PERPAGE);
    }



    public void SetUIType(EquipPosition uiType)
    {
        // Clears the old page's selection first; any position other than Treasure maps to the
        // equipment page, and only the type is stored, no panel is shown.
        ClearSelect(true, true);
        if (uiType == EquipPosition.Treasure)
        {
            currUIType = EquipUIType.Treasure;
        }
        else
        {
            currUIType = EquipUIType.Equip;
        }
    }

    /// <summary>
    /// The empty prompt shows when the current page has nothing: equipment counts
    /// SortNotTreasureList, treasure SortTreasureList, and the chip page the fragment item list
    /// with its own text, ignoring the argument.
    /// </summary>
    public void SetPromptText(String strPromptText)
    {
        m_strPromptText = strPromptText;

        if (currUIType == EquipUIType.Equip) // 装备
        {
            // 按位置装备/道具
            int iEquipCount = Assets.Script.Bag.NewBagManager.getInstance().SortNotTreasureList.Count;
            CommonToolScript.SetGameObjectActive(m_GObjPrompt, iEquipCount == 0);
            m_LabelPromptText.text = m_strPromptText;
        }
        else if (currUIType == EquipUIType.Chip) // 碎片
        {
            CommonToolScript.SetGameObjectActive(
            m_GObjPrompt, 
            Assets.Script.Item.ItemManager.getInstance().getItemList(Assets.Script.Item.ItemType.ItemType_EquipPiece).Count == 0);
            m_LabelPromptText.text = UIHelper.GetString(ErrCodeEnum.HaveNotEquipClip);
        }
        else if (currUIType == EquipUIType.Treasure) // 宝物
        {
            int iTreasureCount = Assets.Script.Bag.NewBagManager.getInstance().SortTreasureList.Count;
            CommonToolScript.SetGameObjectActive(m_GObjPrompt, iTreasureCount == 0);
            m_LabelPromptText.text = m_strPromptText;
        }
    }

    /// <summary>
    /// Passes to the current page's list; the chip page is ignored, as in the routing methods
    /// below.
    /// </summary>
    public void ShowItem(EquipBagType type)
    {
        if (currUIType == EquipUIType.Equip)
        {
            scrEquip.ShowItem(type);
        }
        else if (currUIType == EquipUIType.Treasure)
        {
            scrTreasure.ShowItem(type);
        }
    }

    /// <summary>
    /// ChangeSellUI passes a full page count here and OnClickOK passes 0.
    /// </summary>
    public void SetNeedCount(int needCount)
    {
        if (currUIType == EquipUIType.Equip)
        {
            scrEquip.SetNeedCount(needCount);
        }
        else if (currUIType == EquipUIType.Treasure)
        {
            scrTreasure.SetNeedCount(needCount);
        }
    }

    public void AddSelectCard(List<NewCardInstanceInfo> cardInfo)
    {
        if (currUIType == EquipUIType.Equip)
        {
            scrEquip.AddSelectCard(cardInfo);
        }
        else if (currUIType == EquipUIType.Treasure)
        {
            scrTreasure.AddSelectCard(cardInfo);
        }
    }

    /// <summary>
    /// Marks the kept selection (and sell selection) again on the page now shown.
    /// </summary>
    public void SetSelectCard()
    {
        // Any page other than Treasure uses the equipment list, so on the chip page the equipment
        // list is marked.
        EquipUIBase scr = currUIType == EquipUIType.Treasure ? (EquipUIBase)scrTreasure : scrEquip;
        foreach (long rid in scr.selectList.Keys) scr.AddSelectCardBefore(rid, true);
        foreach (long rid in mSellSelectList) scr.AddSelectCardBefore(rid, true);
    }

    public void ClearSelect(bool isClearInfo,bool isClearList)
    {
        if (currUIType == EquipUIType.Equip)
        {
            scrEquip.ClearSelect(isClearInfo, isClearList);
        }
        else if (currUIType == EquipUIType.Treasure)
        {
            scrTreasure.ClearSelect(isClearInfo, isClearList);
        }
    }

    /// <summary>
    /// 选中装备确定按钮
    /// </summary>
    public void OnClickOK(GameObject obj)
    {
        // Sets the need count to 0, then hands the current page's picked cards to the registered
        // handler; the chip page sends an empty list, and with no handler nothing is sent.
        SetNeedCount(0);
        List<NewCardInstanceInfo> selectList = new List<NewCardInstanceInfo>();
        if (currUIType == EquipUIType.Equip)
        {
            selectList.AddRange(scrEquip.selectList.Values);
        }
        else if (currUIType == EquipUIType.Treasure)
        {
            selectList.AddRange(scrTreasure.selectList.Values);
        }
        if (Event_BtnOK != null)
        {
            Event_BtnOK(selectList);
        }
    }
    public void RefreshList()
    {
        StartCoroutine(WaitForRefreshList());
    }
    private IEnumerator WaitForRefreshList()
    {
        // Reloads the current page's rows, retrying every 0.1 s until setup is done.
        if (isReady)
        {
            if (currUIType == EquipUIType.Equip)
            {
                scrEquip.OnBagChange(null);
            }
            else if (currUIType == EquipUIType.Treasure)
            {
                scrTreasure.OnBagChange(null);
            }
            else if (currUIType == EquipUIType.Chip)
            {
                scrChip.OnBagChange(null);
            }
        }
        else
        {
            yield return new WaitForSeconds(0.1f);
            RefreshList();
        }
    }

    private void OnClickOpenRefinePanel(GameObject sender)
    {
        // Sets the stove panel's back-button flag before opening that panel.
        EquipManager.GetInst().m_bShowBackBtnInStovePanel = true;
        UIManager.GetIns().ShowUI(GameUIType.StoveEquip, null);
    }
}
