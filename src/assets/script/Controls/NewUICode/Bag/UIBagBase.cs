using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using SanGuo.Common;
using Assets.Script.Bag;

namespace Assets.Script.Controls.NewUICode.Bag
{
    /// <summary>
    /// Base of the card bags: one page of UIItem cards in itemList, the cards now on the page, the
    /// page-turn callback, the sort buttons and the property/talent view switch.
    /// </summary>
    internal class UIBagBase : UIPopupBase
    {
        public enum ShowType
        {
            ShowType_Hero,
            ShowType_Item,
        }

        public delegate void Delegate_ShowPage(int page);

        /// <summary>Cards of one page, as many as UIItemList waits for.</summary>
        const int PAGE_ITEM_COUNT = 20;
        const string ITEM_PATH = "NewUIPrefab/Bag_Hero";

        public UIItemList itemList;
        public GameObject sortPanel;

        /// <summary>Cards on the shown page, keyed by rid.</summary>
        protected IDictionary<long, NewCardInstanceInfo> curCardList = new Dictionary<long, NewCardInstanceInfo>();
        protected bool isShowBase = true;
        protected ShowType showType = ShowType.ShowType_Hero;

        private Delegate_ShowPage mShowPage;

        protected void Awake()
        {
            if (itemList == null)
            {
                itemList = GetComponentInChildren<UIItemList>();
            }
            if (sortPanel != null)
            {
                sortPanel.SetActive(false);
            }
            foreach (UIBagSort sort in GetComponentsInChildren<UIBagSort>(true))
            {
                UIEventListener.Get(sort.gameObject).onClick = OnClickSortType;
            }
        }

        /// <summary>A sort button of the bag (UIBagSort): the cards in its order, from the first page.</summary>
        void OnClickSortType(GameObject sender)
        {
            NewBagManager.getInstance().bagSort(sender.GetComponent<UIBagSort>().GetSortType, false);
            if (sortPanel != null)
            {
                sortPanel.SetActive(false);
            }
            if (mShowPage != null)
            {
                mShowPage(1);
            }
        }

        /// <summary>Called from the bags' Start: page turns of the list go to the registered page callback.</summary>
        protected void OnStart()
        {
            itemList.RegisterTurnPage(OnTurnPage);
        }

        protected override void OnDisable()
        {
            base.OnDisable();
            if (sortPanel != null)
            {
                sortPanel.SetActive(false);
            }
        }

        public override void LoadResource()
        {
            InstantiateList(ref itemList.itemListObj, itemList.uiGrid.transform, ITEM_PATH, PAGE_ITEM_COUNT);
        }

        /// <summary>The latest callback replaces the earlier one.</summary>
        public void registerShowPage(Delegate_ShowPage delegateShowPage)
        {
            mShowPage = delegateShowPage;
        }

        public void setItemType(UIItem.EItemType itemType)
        {
            itemList.setItemType(itemType);
        }

        public void ShowTalentInfo()
        {
            isShowBase = false;
            itemList.ShowTalentInfo();
        }

        /// <summary>Shows cardList as page nPage of nCount cards, once the list has its card objects.</summary>
        public void ReflushItemList(List<NewCardInstanceInfo> cardList, int nPage, int nCount)
        {
            curCardList.Clear();
            foreach (NewCardInstanceInfo card in cardList)
            {
                if (card != null)
                {
                    curCardList[card.rid] = card;
                }
            }
            StartCoroutine(WaitForReflush(cardList, nPage, nCount));
        }

        IEnumerator WaitForReflush(List<NewCardInstanceInfo> cardList, int nPage, int nCount)
        {
            while (!itemList.isReady)
            {
                yield return new WaitForSeconds(GameCommonData.WAIT_TIME);
            }
            itemList.reflushItemList(cardList);
            itemList.ReflushPage(nPage, nCount);
        }

        void OnTurnPage(UIDraggablePanel.DragonMode dragonMode, int page)
        {
            if (mShowPage != null)
            {
                mShowPage(page);
            }
        }
    }
}
