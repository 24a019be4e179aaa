/*
 * Runs the ordinary bag screen. It switches between the hero card list and the piece view, and it
 * has a sell mode in which cards are ticked, gathered into a separate sell list and sent to
 * NewBagManager for sale. Awake wires the buttons and the page callback, and Start and OnEnable
 * show the hero page. The bag-change and refresh messages are registered in OnEnable and removed
 * in OnDisable. Before OnShowPage pulls one page of SortedCardList into itemList, NewBagManager
 * sorts the hero list in either normal or sell order. mSellSelectList holds the chosen card ids
 * and mSellItemList holds their heads in the same order, so an index in one list is the same card
 * in the other.
 */
using UnityEngine;
using System.Collections.Generic;
using Assets.Script.Item;
using Assets.Script.Bag;
using Assets.Script.Controls.NewUICode.Head;
using SanGuo.Common;
using Object = UnityEngine.Object;

namespace Assets.Script.Controls.NewUICode.Bag
{
    // 武将背包, 道具背包, 碎片背包
    internal class UINomalBag : UIBagBase
    {
        /// <summary>
        /// Shown on the piece view only when the player holds no role pieces, and always hidden on
        /// the hero view.
        /// </summary>
        public GameObject m_GObjPrompt;				// 导引_卡册_武将有碎片
        public GameObject mBagObject;

        public GameObject mClipObject;
        public GameObject mBottomObject;			// 底部隐藏用到的按钮和背景
        public GameObject mBtnCard;					// 武将按钮
        public GameObject mBtnProp;					// 道具按钮

        /// <summary>
        /// Button whose view is currently shown. OnClickHeroCard compares each click against it to
        /// ignore a repeat click on the same button.
        /// </summary>
        private GameObject m_CurHighLightBtn = null;

        public GameObject m_GObjClipCompose;		// 分解界面的武将碎片合成提示

        public GameObject mBtnItem;     			// 物品按钮
        public GameObject mBtnChange;   			// 属性/天赋股子按钮
        public GameObject m_GObjEnterBtn;           // 进入强化界面按钮

        public GameObject mBtnSell;     			// 出售按钮
        public GameObject mSellInfoObject;
        public GameObject mSellListObject;
        public UILabel mLblSellNum;
        public UILabel mLblSellSliver;
        public UILabel mLblSellDesc;
        public UILabel mLblSellWarn;				//出售卡牌获得银币提示

        public GameObject mBtnSellList;				// 出售列表按钮
        public GameObject mBtnEnter;				// 进入按钮
        public GameObject mBtnCansel;   			// 取消按钮
        public UIDraggablePanel mDragPanel;			// UI拖拽
        public UIGrid mUIGrid;          			// 栅格控件
        public GameObject uiGridItem;				// 栅格内容

        /// <summary>
        /// True while sell mode is on. OnClickSell flips it, and it decides the sort order, the
        /// item type, whether the lower UI is hidden and whether the main button bar is shown.
        /// </summary>
        private bool mIsSell = false;
        private bool mIsFirstRegist = true;			// 是否第一次注册itemList.registerClickSelect

        /// <summary>
        /// Ids of the cards ticked for sale, in the order they were ticked. When the sell list
        /// panel is open, entry i matches the head at mSellItemList[i].
        /// </summary>
        private readonly List<long> mSellSelectList = new List<long>();		// 卡牌列表
        private readonly List<GameObject> mSellItemList = new List<GameObject>();	// 卡牌物件列表

        protected new void Awake()
        {
            base.Awake();
            // Starts as the hero button. Start passes null, which always gets past the
            // repeat-click check.
            m_CurHighLightBtn = mBtnCard;
            if (mBtnCard != null)
            {
                UIEventListener.Get(mBtnCard).onClick = OnClickHeroCard;
            }
      
            if (mBtnProp)
            {
                // Both tab buttons share one handler, which picks the view by comparing the
                // clicked object with mBtnCard and mBtnProp.
                UIEventListener.Get(mBtnProp).onClick = OnClickHeroCard;
            }

            if (mBtnChange != null)
            {
                UIEventListener.Get(mBtnChange).onClick = OnClickChange;
            }

            if (mBtnSell != null)
            {
                UIEventListener.Get(mBtnSell).onClick = OnClickSell;
            }

            if (mBtnSellList != null)
            {
                UIEventListener.Get(mBtnSellList).onClick = OnClickSellList;
            }

            if (mBtnEnter != null)
            {
                UIEventListener.Get(mBtnEnter).onClick = OnClickEnter;
            }

            if (mBtnCansel != null)
            {
                UIEventListener.Get(mBtnCansel).onClick = OnClickCansel;
            }

            if (m_GObjEnterBtn != null)
            {
                UIEventListener.Get(m_GObjEnterBtn).onClick = OnClickEnterCardRefine;
            }

            // Gives OnShowPage to the base class as its page callback, so paging redraws through
            // this class.
            registerShowPage(OnShowPage);
        }

        private void Start()
        {
            OnStart();

            // The first showing always opens on the hero cards.
            OnClickHeroCard(null);	// 显示武将卡牌
        }

        public override void DoInitUILogic()
        {
            // Recomputes whether the piece compose hint should show.
            SetGObjClipCompose(null);
        }

        void OnEnable()
        {
            //init
            if (!mIsFirstShow)
            {
                // On later showings the hero page is rebuilt here, because Start only runs once.
                OnClickHeroCard(null);
            }

            // 出售状态
            if (mIsSell)
            {
                // OnClickSell flips mIsSell, so a panel that was disabled in sell mode comes back
                // out of sell mode, with its selection and heads cleared by ShowSellState.
                OnClickSell(null);
            }

            // Registered on enable and removed in OnDisable, so the handlers only run while the
            // panel is active.
            MsgEventCenter.GetIns().RegisterEvent(MsgEvent.UIMsg_BagItemsChange, OnBagChange);
            MsgEventCenter.GetIns().RegisterEvent(MsgEvent.UIMsg_AllItemRefresh, SetGObjClipCompose);
        }

        public override void SetParam(object param)
        {
            base.SetParam(param);
            if (param == null) return;

            // A true parameter enters sell mode, but only if sell mode is not already on. False
            // leaves the state unchanged.
            if ((bool) param && !mIsSell)
            {
                OnClickSell(null);
            }
        }

        protected new void OnDisable()
        {
            base.OnDisable();
            MsgEventCenter.GetIns().UnRegisterEvent(MsgEvent.UIMsg_BagItemsChange, OnBagChange);
            MsgEventCenter.GetIns().UnRegisterEvent(MsgEvent.UIMsg_AllItemRefresh, SetGObjClipCompose);
        }

        /// <summary>
        /// 点击武将卡牌
        /// </summary> <param name="go">传进来的对象</param>
        private void OnClickHeroCard(GameObject go)
        {
            // A null argument is always accepted, a click on the button already shown returns at
            // once, and a click on any other button becomes the current one.
            if (null == go || m_CurHighLightBtn != go)
            {
                m_CurHighLightBtn = go;
            }
            else
            {
                return;
            }

            if (null == m_CurHighLightBtn)
            {
                // Null means the hero button, as used by Start, OnEnable and OnClickSell.
                m_CurHighLightBtn = mBtnCard;
            }

            // The hero view is chosen unless NewBagManager has asked to jump straight to the piece
            // compose view.
            if (m_CurHighLightBtn == mBtnCard && !NewBagManager.getInstance().BIsSkipToCardCompoundPanel)
            {
                UIHelper.ShowPanel(mBtnCard, true);
                UIHelper.ShowPanel(mBtnProp, false);

                mBagObject.SetActive(true);
                mClipObject.SetActive(false);

                mBottomObject.SetActive(true);

                // The select callback is registered with itemList only once, so repeated tab
                // switches do not add it again.
                if (mIsFirstRegist)
                {
                    itemList.registerClickSelect(OnClickSelect);
                    mIsFirstRegist = false;
                }

                itemList.setItemType(UIItem.EItemType.EItemType_Normal);
                if (mIsSell)
                {
                    // In sell mode the lower UI is hidden and the list uses the sell ordering.
                    // Otherwise the normal ordering is used.
                    m_ShowOperation = ShowOperation.HideDownUI;
                    NewBagManager.getInstance().SellCardSort();
                }
                else
                {
                    m_ShowOperation = ShowOperation.ShowUpDownUI;
                    NewBagManager.getInstance().nomalBagSort();
                }

                UIManager.GetIns().ShowMainBtnBar(!mIsSell);

                showType = UIBagBase.ShowType.ShowType_Hero;
                // Switching to the hero tab always starts at page 1.
                OnShowPage(1);
                CommonToolScript.SetGameObjectActive(m_GObjPrompt, false);
            }
            else if (NewBagManager.getInstance().BIsSkipToCardCompoundPanel || m_CurHighLightBtn == mBtnProp)
            {
                // The jump flag is reset here, so it redirects only one call.
                NewBagManager.getInstance().BIsSkipToCardCompoundPanel = false;
                UIManager.GetIns().ShowMainBtnBar(true);
                UIHelper.ShowPanel(mBtnCard, false);
                UIHelper.ShowPanel(mBtnProp, true);

                mBagObject.SetActive(false);
                mClipObject.SetActive(true);

                // prompt state
                CommonToolScript.SetGameObjectActive(m_GObjPrompt, ItemManager.getInstance().getItemList(ItemType.ItemType_RolePiece).Count == 0);
            }
        }

        // ------------------------------分割线------------------------------ //
        void SetGObjClipCompose(MsgEventParam param)
        {
            // Also used as the UIMsg_AllItemRefresh handler, so the message parameter is ignored.
            // The hint shows when OfficersManger reports that a hero can be composed from role
            // pieces.
            bool bshow = OfficersManger.GetInstance().IsCanComposeHero(ItemType.ItemType_RolePiece);
            CommonToolScript.SetGameObjectActive(m_GObjClipCompose, bshow);
        }

        void OnBagChange(MsgEventParam param)
        {
            // Changes that arrive while the hero list is hidden are ignored. The list is rebuilt
            // the next time it is shown.
            if (!itemList.gameObject.activeSelf || !mBagObject.activeSelf)
            {
                return;
            }

            var dragPanel = itemList.GetComponent<UIDraggablePanel>();

            if (!mIsSell)
            {
                NewBagManager.getInstance().nomalBagSort();
            }
            else
            {
                NewBagManager.getInstance().SellCardSort();
            }
            // The page is clamped after the count changes. For example, if the view is on page 3
            // and a sale leaves only 2 pages, CurrentPage becomes 2 before the redraw.
            dragPanel.TotalItem = NewBagManager.getInstance().SortedCardList.Count;
            if (dragPanel.CurrentPage > dragPanel.TotalPage)
            {
                dragPanel.CurrentPage = dragPanel.TotalPage;
            }
            OnShowPage(dragPanel.CurrentPage);
        }

        // 天赋/属性切换
        private void OnClickChange(GameObject go)
        {
            // isShowBase is shared with the base class, and each click flips between base stats
            // and talent info.
            if (!isShowBase)
            {
                isShowBase = true;
                itemList.ShowBaseInfo();
            }
            else
            {
                isShowBase = false;
                itemList.ShowTalentInfo();
            }
        }

        /// <summary>
        /// 出售
        /// </summary>
        /// <param name="go">传进来的对象</param>
        private void OnClickSell(GameObject go)
        {
            // 先重置卡牌，防止出售状态切换到普通状态时客户端卡牌位置显示错误
            var itemListPaner = itemList.GetComponent<UIDraggablePanel>();
            if (null != itemListPaner)
            {
                itemListPaner.ICurTotalPage = 0;
                itemListPaner.CurrentPage = 1;
            }

            // The same button both enters and leaves sell mode. ShowSellState swaps its label
            // between the Return and Sell strings.
            mIsSell = !mIsSell;
            // Shown on both entry and exit; when leaving, ShowSellState hides it again.
            mSellInfoObject.SetActive(true);
            UIManager.GetIns().ShowMainBtnBar(false);   //隐藏底部导航条

            //出售界面手工触发武将卡牌点击事件
            OnClickHeroCard(null);
            
            //出售状态
            ShowSellState();
            
        }

        /// <summary>
        /// 出售列表
        /// </summary>
        /// <param name="go">传进来的对象</param>
        private void OnClickSellList(GameObject go)
        {
            // With nothing selected, an error popup is shown and the list panel stays closed.
            if (mSellSelectList.Count == 0)
            {
                UIPopupErrorManager.GetInst().ShowClientError(ErrCodeEnum.SelectSellCard);
                return;
            }

            // Acts as a toggle. Closing destroys the heads, and opening builds one head per
            // selected id.
            mSellListObject.SetActive(!mSellListObject.activeSelf);
            if (!mSellListObject.activeSelf)
            {
                DpsSellItem();
                return;
            }
            int i = 0;
            foreach (int cardId in mSellSelectList)
            {
                // Each head is a pooled "kuang" prefab placed under uiGridItem at the grid slot
                // for its index.
                var cardObj = ResourceManager.GetIns().LoadFromPool("NewUIPrefab/kuang", false);
                cardObj.SetActive(true);
                var cardInfo = NewBagManager.getInstance().getCard(cardId);
                cardObj.transform.parent = uiGridItem.transform;
                cardObj.transform.localPosition = GetItemObjectPos(i);
                cardObj.transform.localScale = Vector3.one;
                var head = cardObj.GetComponent<UIHead>();
                head.SetShowHead(NewCardManager.GetInst().GetCardHeadInfo(cardInfo.tempelateInfo));
                head.ShowDelBtn(true);
                // Storing the card rid as the head index means OnClickDelItem receives the card id
                // as roleId.
                head.index = cardInfo.rid;
                head.RegisterClickHeadDelegate(OnClickDelItem);
                mSellItemList.Add(cardObj);
                i++;
                
                // Drag contents are added to both the frame and the head image, so dragging either
                // one scrolls mDragPanel.
                var dragPanelContents = cardObj.AddComponent<UIDragPanelContents>();
                dragPanelContents.draggablePanel = mDragPanel;

                dragPanelContents = head.mHead.AddComponent<UIDragPanelContents>();
                dragPanelContents.draggablePanel = mDragPanel;
            }

            // Scrolls back to the start after the heads are rebuilt.
            mDragPanel.ResetPosition();
        }

        /// <summary>
        /// 点击出售列表中的卡牌
        /// </summary>
        /// <param name="roleId"></param>
        /// <param name="awardType"></param>
        /// <param name="count"></param>
        /// <param name="onlyId"></param>
        public void OnClickDelItem(long roleId, AwardType awardType, long count, int onlyId)
        {
            //在出售列表的卡牌中删掉
            var id = roleId;
            // Both lists share indices, so the id's position also finds its head. An id that is
            // not in the list is ignored.
            var index = mSellSelectList.IndexOf(id);
            if (index == -1)
            {
                return;
            }

            mSellSelectList.RemoveAt(index);
            Destroy(mSellItemList[index]);
            mSellItemList.RemoveAt(index);

            //在武将列表卡牌中删掉；
            itemList.setCheck(id, false);
            // Updates the count, silver and warning labels for the shorter selection.
            SetSellInfo();

            //重排序出售列表
            int totalItem = mSellSelectList.Count;
            // Every head after the removed one is now one slot earlier, so each is tweened to its
            // new slot over 0.1 s. For example, removing index 2 of 7 moves the heads now at 2 to
            // 5.
            for (int i = index; i < totalItem; i++)
            {
                var cardObj = mSellItemList[i];
                // Any running tween is removed first, so a fast second removal does not leave two
                // moves on one head.
                if (cardObj.GetComponent<iTween>() != null)
                {
                    Object.Destroy(cardObj.GetComponent<iTween>());
                }
                // iTween is given a world position, converted from the local grid slot.
                var moveTo = UIHelper.LocalToWorldPosition(cardObj, GetItemObjectPos(i));
                iTween.MoveTo(cardObj,
                    iTween.Hash(
                        iTween.Position, moveTo,
                        iTween.Times, 0.1f
                    )
                );
            }

            // Removing the last card closes the sell list panel and clears its heads.
            if (mSellSelectList.Count == 0)
            {
                //出售列表为空
                OnClickCansel(null);
            }
        }

        // 出售item位置
        private Vector3 GetItemObjectPos(int index)
        {
            // Five columns 100 units apart from x = -200 to 200, with each row 100 lower. For
            // index 7, x = -200 + 2*100 = 0, y = -floor(1.4)*100 = -100, and z is always -200.
            int x = -200 + index % 5 * 100;
            int y = -Mathf.FloorToInt(index / 5f) * 100;

            return new Vector3(x, y, -200);
        }

        /// <summary>
        /// 进入出售
        /// </summary>
        /// <param name="go">传进来的对象</param>
        private void OnClickEnter(GameObject go)
        {
            // Sends the ids for sale and then clears the selection. Sell mode itself stays on.
            NewBagManager.getInstance().ReqestCardSale(mSellSelectList, false);
            mSellSelectList.Clear();

            // 点击取消，清空物品,回出售状态
            OnClickCansel(null);

            // Resets the labels to an empty selection.
            SetSellInfo();  // 清空已选物品
        }

        /// <summary>
        /// 取消出售
        /// </summary>
        /// <param name="go">传进来的对象</param>
        private void OnClickCansel(GameObject go)
        {
            mSellListObject.SetActive(false);
            DpsSellItem();
        }

        /// <summary>
        ///  显示当前激活的页
        /// </summary>
        /// <param name="page">当前激活的页码</param>
        private void OnShowPage(int page)
        {
            // Only the hero branch redraws itemList.
            if (showType == UIBagBase.ShowType.ShowType_Hero)
            {
                List<NewCardInstanceInfo> cardList = NewBagManager.getInstance().getCardByPage(page);
                // The full sorted count is passed so paging knows the total number of cards.
                ReflushItemList(cardList, page, NewBagManager.getInstance().SortedCardList.Count);
                if (mIsSell)
                {
                    itemList.setItemType(UIItem.EItemType.EItemType_Sell);
                }
                else
                {
                    itemList.setItemType(UIItem.EItemType.EItemType_Normal);
                }

                // Re-ticks the selected ids on the page just drawn, so selections survive page
                // changes in sell mode.
                SetSelectCard();    // 出售界面的选中卡牌
            }
            else if (showType == UIBagBase.ShowType.ShowType_Item)
            {
                List<NewCardInstanceInfo> itemList = NewBagManager.getInstance().getGoodsByPage(page);
            }
        }

        /// <summary>
        /// 在出售界面点击卡牌
        /// </summary>
        /// <param name="rdId"></param>
        /// <param name="bCheck"></param>
        private void OnClickSelect(long rdId, bool bCheck)
        {
            if (bCheck)
            {
                // New ticks are accepted only while the sell list panel is closed. While it is
                // open, the tick is undone so the selection and the panel's heads stay in step.
                if (mSellSelectList.IndexOf(rdId) == -1 && !mSellListObject.activeSelf)
                {
                    mSellSelectList.Add(rdId);
                }
                else if(mSellListObject.activeSelf)
                {
                    itemList.setCheck(rdId, false);
                }
            }
            else
            {
                if (mSellListObject.activeSelf)
                {
                    // While the panel is open, OnClickDelItem removes the id and its head and
                    // slides the rest. The Remove that follows then finds nothing.
                    OnClickDelItem(rdId, default(AwardType), 0, 0);
                }
                mSellSelectList.Remove(rdId);
            }

            SetSellInfo();                      // 更新出售列表信息
        }

        /// <summary>
        /// 显示出售状态; 在出售不相关的地方调用此方法
        /// </summary>
        void ShowSellState()
        {
            // Entering sell mode switches the items to sell type and zeroes the labels. Leaving
            // unticks and clears every selection, hides both sell panels, restores the bar and
            // destroys the heads.
            if (mIsSell)
            {
                itemList.setItemType(UIItem.EItemType.EItemType_Sell);
                mLblSellNum.text = "0";
                mLblSellSliver.text = "0";
                mBtnSell.transform.FindChild("Label").GetComponent<UILabel>().text = UIHelper.GetString(ErrCodeEnum.Return);
               
            }
            else
            {
                itemList.setItemType(UIItem.EItemType.EItemType_Normal);
                mSellListObject.SetActive(false);
                mSellInfoObject.SetActive(false);
                UIManager.GetIns().ShowMainBtnBar(true);

                foreach (int cardId in mSellSelectList)
                {
                    itemList.setCheck(cardId, false);
                }

                mSellSelectList.Clear();
                mBtnSell.transform.FindChild("Label").GetComponent<UILabel>().text = UIHelper.GetString(ErrCodeEnum.Sell);
                DpsSellItem();
            }

            SetSellInfo();
        }

        private void SetSellInfo()
        {
            // GetSellSliver is computed twice, once for the silver label and once for the summary
            // text.
            mLblSellNum.text = mSellSelectList.Count.ToString();
            mLblSellSliver.text = GetSellSliver().ToString();
            mLblSellDesc.text = UIHelper.GetString(ErrCodeEnum.SellCardTotal,
                mSellSelectList.Count.ToString(),
                GetSellSliver().ToString());

            // 卡牌出售银币提示
            mLblSellWarn.gameObject.SetActive(false);
            // The warning shows as soon as any selected card has a maximum star count of 5 or
            // more.
            foreach (int it in mSellSelectList)
            {
                var cardInfo = NewBagManager.getInstance().getCard(it);
                if (UIHelper.GetCardStarMax((int)cardInfo.tempelateInfo.mCardID) >= 5)
                {
                    mLblSellWarn.gameObject.SetActive(true);
                    break;
                }
            }
        }

        private long GetSellSliver()
        {
            // Adds the silver each selected card gives, skipping ids getCard cannot find. An empty
            // selection gives 0.
            long totalSilverGive = 0;
            foreach (var it in mSellSelectList)
            {
                var selectCard = NewBagManager.getInstance().getCard(it);
                if (null != selectCard)
                {
                    totalSilverGive += selectCard.GetCardGiveSilver();
                }
            }

            return totalSilverGive;
        }

        private void SetSelectCard()
        {
            // Ticks are only restored in sell mode.
            if (!mIsSell)
            {
                return;
            }
            foreach (int cardId in mSellSelectList)
            {
                itemList.setCheck(cardId, true);
            }
        }

        // 销毁出售UI物件
        private void DpsSellItem()
        {
            // Destroys every head and empties the list, but does not change mSellSelectList.
            foreach (var it in mSellItemList)
            {
                Destroy(it);
                UIEventListener.Get(it).onClick = null;
            }

            mSellItemList.Clear();
        }

        //---------------------进入分解界面------------------//
        #region 进入分解界面
        void OnClickEnterCardRefine(GameObject sender)
        {
            // Tells the stove panel to show its back button before it is opened.
            EquipManager.GetInst().m_bShowBackBtnInStovePanel = true;
            UIManager.GetIns().ShowUI(GameUIType.Stove);
        }
        #endregion
    }
}
