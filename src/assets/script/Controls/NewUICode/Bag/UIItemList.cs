/*
 * Manages one page of up to 20 card rows inside a draggable panel. Rows are collected once
 * itemListObj holds PageMaxNum entries; until then Awake's coroutine waits and retries, and
 * isReady stays false. Most public methods start a coroutine that acts on the rows if isReady is
 * set, or else waits GameCommonData.WAIT_TIME and calls the same public method again.
 * reflushItemList binds cards to rows, maps card rids to rows for the check-state setters, and
 * records scroll targets. DragItem later uses those targets to spring the panel to a row and hand
 * that row's button to NewhandLeadManager.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using Assets.Script.Bag;
using UnityEngine;
using SanGuo.Common;
using Assets.Script.Common;

namespace Assets.Script.Controls.NewUICode.Bag
{
    class UIItemList : MonoBehaviour
    {
        public GameObject uiGrid;
        
        //默认panel位置
        private Vector3 vPanelLocalPosOri;
        //默认clipRange，默认情况为一个屏幕
        private Vector4 vPanelClipCenter;

        /// <summary>
        /// This flag is set only once, at the end of WaitForAwake after the rows are collected, and
        /// every deferred method polls it.
        /// </summary>
        public bool isReady = false;
        /// <summary>
        /// PageMaxNum is both the rows per page and the itemListObj count that Awake waits for. It
        /// is static, so all instances share it.
        /// </summary>
        static int PageMaxNum = 20;

        /// <summary>
        /// CPosInfo is a scroll target: the local Y the panel springs to and the button handed to
        /// NewhandLeadManager.currentUIBtn.
        /// </summary>
        public class CPosInfo
        {
            public float m_iPosY;
            public GameObject m_objectBtn;
        }
        
        /// <summary>
        /// itemList is filled from itemListObj once, in the same order. Row i shows entry i of the
        /// list passed to reflushItemList.
        /// </summary>
        public List<UIItem> itemList = new List<UIItem>();
        /// <summary>
        /// This class only reads itemListObj, so the Awake retry loop ends once PageMaxNum objects
        /// have been put into it from outside.
        /// </summary>
        public List<GameObject> itemListObj = new List<GameObject>();
        private NewhandLeadInfo m_NewHandInfo = new NewhandLeadInfo();
        /// <summary>
        /// This map holds, per card quality, the last row whose card is at max level but not max
        /// star and has a star of 1.
        /// </summary>
        private Dictionary<E_CardReliveMax, CPosInfo> m_dicPos = new Dictionary<E_CardReliveMax, CPosInfo>();
        /// <summary>
        /// This map holds, per card quality, the last row bound to a card of that quality.
        /// </summary>
        private Dictionary<E_CardReliveMax, CPosInfo> m_dicSkillPos = new Dictionary<E_CardReliveMax, CPosInfo>();
        /// <summary>
        /// This map holds, per profession, the first row whose mIsSellObject exists and is
        /// inactive.
        /// </summary>
        private Dictionary<E_SoldierProfessionType, CPosInfo> m_dicFriend = new Dictionary<E_SoldierProfessionType, CPosInfo>();

        /// <summary>
        /// Keys are card rids. A repeated rid in WaitForRefresh maps to the later card.
        /// </summary>
        private IDictionary<long, UIItem> itemMap = new Dictionary<long, UIItem>();      //key有可能重复

        void GetRoleCards()
        {
            Hashtable cardsByIdx = NewCardManager.GetInst().GetCardsTable();
            int Count = cardsByIdx.Count;
        }

        void Awake()
        {
            StartCoroutine(WaitForAwake());
        }

        IEnumerator WaitForAwake()
        {
            // Each retry waits the time UIHelper.GetWaitTime returns and then calls Awake again,
            // which starts a fresh coroutine. Polling goes on until the count reaches PageMaxNum.
            // Every object present then is collected, named Bag_Item0, Bag_Item1 and so on.
            if (itemListObj.Count < PageMaxNum)
            {
                yield return new WaitForSeconds(UIHelper.GetWaitTime(PageMaxNum, itemListObj.Count, GameCommonData.WAIT_TIME));
                Awake();
            }
            else
            {
                for (int i = 0; i < itemListObj.Count; i++)
                {
                    GameObject uiItem = itemListObj[i];
                    uiItem.name = "Bag_Item" + i;
                    itemList.Add(uiItem.GetComponent<UIItem>());
                }

                UIDraggablePanel dragPanl = gameObject.GetComponent<UIDraggablePanel>();
                dragPanl.ResetPosition();
                isReady = true;
            }
        }

        //注册翻页事件
        public void RegisterTurnPage(UIDraggablePanel.OnDragFinished onDragFinished)
        {
            StartCoroutine(WaitForRegister(onDragFinished));
        }
        
        IEnumerator WaitForRegister(UIDraggablePanel.OnDragFinished onDragFinished)
        {
            // The callback is assigned, not added, so the latest registration replaces any earlier
            // one.
            if (isReady==true)
            {
                UIDraggablePanel dragPanl = gameObject.GetComponent<UIDraggablePanel>();
                dragPanl.onDragFinished = onDragFinished;
            }
            else
            {
                yield return new WaitForSeconds(GameCommonData.WAIT_TIME);
                RegisterTurnPage(onDragFinished);
            }
        }

        /// <summary>
        /// 角色（武将和卡牌）重新刷新页数
        /// </summary>
        /// <param name="nPage"></param>
        public void ReflushPage(int nPage, int nCount)
        {
            StartCoroutine(WaitForFeflush(nPage,nCount));
        }

        IEnumerator WaitForFeflush(int nPage, int nCount)
        {
            if (isReady == true)
            {
                // The total card count, the 20-per-page size and the page-drag mode are written
                // before CurrentPage, so the panel can compute its page range.
                UIDraggablePanel dragPanl = gameObject.GetComponent<UIDraggablePanel>();
                dragPanl.TotalItem = nCount;
                dragPanl.ItemPerPage = PageMaxNum;
                dragPanl.mDragLeftOrRightIsPage = true;
                dragPanl.CurrentPage = nPage;
                nPage = dragPanl.CheckIsMax(nPage);             
            }
            else
            {
                yield return new WaitForSeconds(GameCommonData.WAIT_TIME);
                ReflushPage(nPage,nCount);
            }
        }

        public void registerClickSelect(UIItem.Delegate_OnClickSelect delegateOnClickSelect)
        {
            StartCoroutine(WaitForSelect(delegateOnClickSelect));
        }

        IEnumerator WaitForSelect(UIItem.Delegate_OnClickSelect delegateOnClickSelect)
        {
            if (isReady == true)
            {
                // Each retry re-enters through the public method, so a pending callback is
                // registered on every row once they are ready.
                foreach (UIItem item in itemList)
                {
                    item.registerClickSelect(delegateOnClickSelect);
                }
            }
            else
            {
                yield return new WaitForSeconds(GameCommonData.WAIT_TIME);
                registerClickSelect(delegateOnClickSelect);
            }
        }

        public void setItemType(UIItem.EItemType itemType)
        {
            StartCoroutine(WaitForSetItem(itemType));
        }

        IEnumerator WaitForSetItem(UIItem.EItemType itemType)
        {
            if (isReady == true)
            {
                foreach (UIItem item in itemList)
                {
                    item.showItem(itemType);
                }
            }
            else
            {
                yield return new WaitForSeconds(GameCommonData.WAIT_TIME);
                setItemType(itemType);
            }
        }
        public void ShowBaseInfo()
        {
            StartCoroutine(WaitForShowBase());
        }

        IEnumerator WaitForShowBase()
        {
            if (isReady == true)
            {
                foreach (UIItem item in itemList)
                {
                    item.ShowBaseInfo();
                }
            }
            else
            {
                yield return new WaitForSeconds(GameCommonData.WAIT_TIME);
                ShowBaseInfo();
            }
        }
        public void ShowTalentInfo()
        {
            StartCoroutine(WaitForShowTalent());
        }

        IEnumerator WaitForShowTalent()
        {
            if (isReady == true)
            {
                foreach (UIItem item in itemList)
                {
                    item.ShowTalentInfo();
                }
            }
            else
            {
                yield return new WaitForSeconds(GameCommonData.WAIT_TIME);
                ShowTalentInfo();
            }
        }

        /// <summary>
        /// 通过卡牌列表刷新武将列表
        /// </summary>
        /// <param name="cardList"></param>
        public void reflushItemList(List<NewCardInstanceInfo> cardList)
        {
            WaitForRefresh(cardList);
        }
        /// <summary>
        /// This method runs synchronously despite its name. All maps are cleared first, so only the
        /// new cards have rid entries or scroll targets.
        /// </summary>
        void WaitForRefresh(List<NewCardInstanceInfo> cardList)
        {
            itemMap.Clear();
            m_dicPos.Clear();
            m_dicSkillPos.Clear();
            m_dicFriend.Clear();
            // Slots past the card count are hidden, and cards past the row count are never shown.
            // For example, 25 cards on 20 rows shows the first 20.
            for (int i = 0; i < itemList.Count; i++)
            {
                if (i < cardList.Count)
                {
                    NewCardInstanceInfo okCard = cardList[i];
                    // A null entry still activates its row, but the row keeps its previous content
                    // and gets no rid entry or scroll target.
                    if (okCard != null)
                    {
                        itemMap[okCard.rid] = itemList[i];
                        itemList[i].setContent(okCard);
                        CPosInfo posInfo = new CPosInfo();
                        // For a cell height of 100, rows 0 to 2 all map to 100, row 3 to 200 and
                        // row 5 to 400.
                        posInfo.m_iPosY = i > 2 ? (i - 1) * uiGrid.GetComponent<UIGrid>().cellHeight : uiGrid.GetComponent<UIGrid>().cellHeight;
                        // The target button is the star-up button when it is active; otherwise it
                        // is the row's select box.
                        posInfo.m_objectBtn = itemList[i].btnStarUp.activeSelf == false ? itemList[i].mSelectBox.gameObject : itemList[i].btnStarUp;

                        if (NewCardManager.GetInst().IsMaxStarLevel(okCard) == false && okCard.Level== okCard.tempelateInfo.mMaxLevel)
                        {
                            if (UIHelper.GetCardStar(okCard.tempelateInfo.mCardID) == 1)
                            {
                                m_dicPos[okCard.tempelateInfo.GetCardQuality()] = posInfo;
                            }
                        }
                        m_dicSkillPos[okCard.tempelateInfo.GetCardQuality()] = posInfo;

                        // The ContainsKey check keeps the first eligible row per profession,
                        // unlike the two quality maps, which keep the last row.
                        if (!m_dicFriend.ContainsKey((E_SoldierProfessionType)okCard.tempelateInfo.mProfession))
                        {
                            if (itemList[i].mIsSellObject != null && itemList[i].mIsSellObject.activeSelf == false)
                                m_dicFriend[(E_SoldierProfessionType)okCard.tempelateInfo.mProfession] = posInfo;
                        }
                    }
                    itemList[i].gameObject.SetActive(true);

                }
                else
                {
                    itemList[i].gameObject.SetActive(false);
                }
            }

            uiGrid.GetComponent<UIGrid>().repositionNow = true;
            UIDraggablePanel dragPanl = gameObject.GetComponent<UIDraggablePanel>();
            dragPanl.ResetPosition();
            // The handler is hooked after the scroll targets are rebuilt, so a drag request uses
            // the cards from this refresh.
            NewhandLeadManager.GetInstance().EventDragItem = DragItem;
        }

        void DragItem(NewhandLeadInfo info)
        {
            m_NewHandInfo = info;
            StartCoroutine_Auto(FinishItemMove());
        }

        IEnumerator FinishItemMove()
        {
            CPosInfo posInfo = new CPosInfo();
            Dictionary<E_CardReliveMax, CPosInfo> dic = new Dictionary<E_CardReliveMax, CPosInfo>();
            // mUIObjType selects which target map to use. Any other value keeps the default
            // CPosInfo, which springs the panel to Y 0 and hands over a null button.
            if (m_NewHandInfo.mUIObjType == 11)
            {
                posInfo = SetPosMove(m_dicPos);
            }
            else if (m_NewHandInfo.mUIObjType == 12)
            {
                posInfo = SetPosMove(m_dicSkillPos);
            }
            else if (m_NewHandInfo.mUIObjType == 17)
            {
                posInfo = SetPosMove(m_dicFriend);
            }
            // The panel springs to the target Y while keeping its current X and Z. The button is
            // handed over only after 0.9 seconds, so the scroll has time to settle first.
            SpringPanel.Begin(gameObject, new Vector3(transform.localPosition.x, posInfo.m_iPosY, transform.localPosition.z), 13);
            yield return new WaitForSeconds(0.9f);
            NewhandLeadManager.GetInstance().currentUIBtn = posInfo.m_objectBtn;

        }

        /// <summary>
        /// The first quality present wins, checked in the order S, A, B, C. An empty map returns a
        /// new CPosInfo with Y 0 and no button.
        /// </summary>
        CPosInfo SetPosMove(Dictionary<E_CardReliveMax, CPosInfo> dic)
        {
            CPosInfo posInfo = new CPosInfo();
            if (dic.ContainsKey(E_CardReliveMax.S))
            {
                posInfo = dic[E_CardReliveMax.S];
            }
            else if (dic.ContainsKey(E_CardReliveMax.A))
            {
                posInfo = dic[E_CardReliveMax.A];
            }
            else if (dic.ContainsKey(E_CardReliveMax.B))
            {
                posInfo = dic[E_CardReliveMax.B];
            }
            else if (dic.ContainsKey(E_CardReliveMax.C))
            {
                posInfo = dic[E_CardReliveMax.C];
            }
        return posInfo;
        }
        /// <summary>
        /// The first profession present wins, checked in the order MouShi, BuBing, QiBing,
        /// GongBing. An empty map returns a default target.
        /// </summary>
        CPosInfo SetPosMove(Dictionary<E_SoldierProfessionType, CPosInfo> dic)
        {
            CPosInfo posInfo = new CPosInfo();
            if (dic.ContainsKey(E_SoldierProfessionType.MouShi))
            {
                posInfo = dic[E_SoldierProfessionType.MouShi];
            }
            else if (dic.ContainsKey(E_SoldierProfessionType.BuBing))
            {
                posInfo = dic[E_SoldierProfessionType.BuBing];
            }
            else if (dic.ContainsKey(E_SoldierProfessionType.QiBing))
            {
                posInfo = dic[E_SoldierProfessionType.QiBing];
            }
            else if (dic.ContainsKey(E_SoldierProfessionType.GongBing))
            {
                posInfo = dic[E_SoldierProfessionType.GongBing];
            }
            return posInfo;
        }
        /// <summary>
        /// 设置某个卡牌为选中标记状态
        /// </summary>
        /// <param name="cardId"></param>
        /// <param name="bCheck"></param>
        public void setCheck(long cardId, bool bCheck)
        {
            // A coroutine cannot start on an inactive object, so the call is dropped while hidden.
            // Retries also pass through setCheck, so a list hidden while waiting loses the
            // request.
            if (gameObject.activeInHierarchy == true)
            {
                StartCoroutine(WaitForSetCheck(cardId, bCheck));
            }
         }

        IEnumerator WaitForSetCheck(long cardId, bool bCheck)
        {
          
            if (isReady == true)
            {
                // A rid that is not in the current page's map is ignored.
                if (itemMap.ContainsKey(cardId))
                {
                    itemMap[cardId].setCheckState(bCheck);
                }
            }
            else
            {
                yield return new WaitForSeconds(GameCommonData.WAIT_TIME);
                setCheck(cardId, bCheck);
            }
        }

        /// <summary>
        /// 设置某个卡牌为非选中状态，技能研发界面使用，
        /// 不可选中的置灰，原本为选中的取消选中，置灰
        /// </summary>
        /// <param name="cardId"></param>
        public void setNotCheck(long cardId)
        {
            StartCoroutine(WaitForNotCheck(cardId));
        }

        IEnumerator WaitForNotCheck(long cardId)
        {
            if (isReady == true)
            {
                if (itemMap.ContainsKey(cardId))
                {
                    itemMap[cardId].setNotSelect();
                }
            }
            else
            {
                yield return new WaitForSeconds(GameCommonData.WAIT_TIME);
                setNotCheck(cardId);
            }
        }

        /// <summary>
        /// 设置某个item为显示选中标记，但是不设置状态
        /// </summary>
        /// <param name="cardId"></param>
        public void setShowCheck(long cardId)
        {
            StartCoroutine(WaitForCheck(cardId));
        }

        IEnumerator WaitForCheck(long cardId)
        {
            if (isReady == true)
            {
                if (itemMap.ContainsKey(cardId))
                {
                    itemMap[cardId].setShowCheck();
                }
            }
            else
            {
                yield return new WaitForSeconds(GameCommonData.WAIT_TIME);
                setShowCheck(cardId);
            }
        }
        private List<NewCardInstanceInfo> GetPageList(int page)
        {
            List<NewCardInstanceInfo> arrCardList = NewBagManager.getInstance().SortedCardList;
            UIDraggablePanel dragPanl = gameObject.GetComponent<UIDraggablePanel>();
            dragPanl.TotalItem = arrCardList.Count;
            dragPanl.ItemPerPage = PageMaxNum;
            dragPanl.mDragLeftOrRightIsPage = true;
            page = dragPanl.CheckIsMax(page);
            dragPanl.CurrentPage = page;
            // For 45 cards at page 3: firstItem is 40, and needTake shrinks from 20 to 5, so cards
            // 40 to 44 are returned.
            int firstItem = (page - 1) * PageMaxNum;
            int needTake = PageMaxNum;
            if ((firstItem + needTake) > arrCardList.Count)
            {
                needTake = arrCardList.Count - firstItem;
            }
            return arrCardList.GetRange(firstItem, needTake);
        }


        /// <summary>
        /// 设置item点击体力条的回调接口
        /// </summary>
        /// <param name="delegateOnClickStrength"></param>
        public void registerClickStrength(UIItem.Delegate_OnClickStrength delegateOnClickStrength)
        {
            // This call is not deferred. Before isReady it reaches only the rows already
            // collected, which may be none.
            foreach (UIItem item in itemList)
            {
                item.registerClickStrength(delegateOnClickStrength);
            }
        }


        //设置某一个武将的是否选 中状态 状态
        public void setShowState(int cardId, bool bState)
        {
            // The int id is widened to the long rid key. This call and the two below act
            // immediately, so before a refresh or before isReady they find no entry and do
            // nothing.
            if (!itemMap.ContainsKey(cardId))
                return;
            itemMap[cardId].setCheckState(bState);
        }

        //设置武将在编队界面的闪光状态，在战果界面，战报界面，武将领取技能界面使用
        public void setHeroInTeamState(int cardId)
        {
            if (!itemMap.ContainsKey(cardId))
                return;
            itemMap[cardId].setHeroInTeam(true);
        }


        //设置武将非可探索状态(不可探索的置灰)
        public void setNotExplore(int cardId, String codeName)
        {
            if (!itemMap.ContainsKey(cardId))
                return;
            itemMap[cardId].setNotExplore(codeName);
        }
    }
}
