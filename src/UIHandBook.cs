/*
 * Builds the handbook's hero-card list and shows it one page at a time in a fixed set of slot
 * objects driven by a UIDraggablePanel. Each time the object is enabled, InitItems rebuilds the
 * list from NewCardManager's table, collects owned card IDs from the bag, sorts the list and draws
 * the current page. ShowNewPanel reads allTables and userCardsId, so InitItems must run first;
 * Unity runs Awake before OnEnable, so dragPanel is already set by then.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[AddComponentMenu("UI/UIHandBook")]
public class UIHandBook : UIChildPopup
{
    public UINumber labelPage;
    public UINumber labelItem;
    public List<GameObject> itemsObj;
    public GameObject panelObj;
    public GameObject gridObj;
    private UIPanel uiPanel;
    private UIDraggablePanel dragPanel;
    List<GameObject> allObjs = new List<GameObject>();
    private List<NewCardInfo> allTables;//图鉴中全部
    NewCardInfo temp;
    /// <summary>
    /// 用户拥有武将Id
    /// </summary>
    List<int> userCardsId = new List<int>();
    private SpringPanel springPanel;
    private bool isHaveSpringPanel = false;

    private void Awake()
    {
        
        this.uiPanel = this.panelObj.GetComponent<UIPanel>() as UIPanel;
        this.dragPanel = this.uiPanel.GetComponent<UIDraggablePanel>() as UIDraggablePanel;
        this.dragPanel.onDragFinished = this.OnDragFinished;
    }

    private void OnDragFinished(UIDraggablePanel.DragonMode dragonMode, int page)
    {
        this.ShowNewPanel(page);

        // The new page is drawn first; then a drag reported as Left is followed by RightBack, and
        // a Right drag by LeftBack.
        if (dragonMode == UIDraggablePanel.DragonMode.Left)
        {
            this.dragPanel.RightBack();
        }
        else if (dragonMode == UIDraggablePanel.DragonMode.Right)
        {
            this.dragPanel.LeftBack();
        }
    }

    void OnEnable()
    {
        this.InitItems();
    }

    private void InitItems()
    {
        Hashtable ht = NewCardManager.GetInst().GetCardsTable();

        this.allTables = new List<NewCardInfo>(ht.Count);
        foreach (DictionaryEntry d in ht)
        {
            temp = d.Value as NewCardInfo;

            //只保留主角卡牌
            if (UIHelper.IsHeroCard(temp.mCardID))
            {
                this.allTables.Add(d.Value as NewCardInfo);
            }

        }

        //玩家键值对
        userCardsId.Clear();
        // Adds one entry per owned instance whose template ID is a key of the card table, so two
        // copies of a card add its ID twice and non-hero cards count too; this list feeds the
        // owned-count label and the slot brightness.
        foreach (NewCardInstanceInfo cardInstanceInfo in Assets.Script.Bag.NewBagManager.getInstance().AllCardList.Values)
        {
            int CardId = cardInstanceInfo.tempelateInfo.mCardID;
            if (ht.Contains(CardId))
            {
                userCardsId.Add(CardId);
            }
        }
        // These two are shared by every comparison in the sort below and are overwritten in each
        // one.
        int aProfession = 0;
        int bProfession = 0;
        //排序

        this.allTables.Sort(delegate(NewCardInfo a, NewCardInfo b)
        {
            //5.重生次数 从高到低
            int tempId = -a.mReliveMax.CompareTo(b.mReliveMax);
            if (tempId != 0)
            {
                return tempId;
            }
            //4.国家
            tempId = a.mNation.CompareTo(b.mNation);
            if (tempId != 0)
            {
                return tempId;
            }
            //3.职业
            aProfession = UIHelper.GetNewEmSoliderType(a.mProfession);
            bProfession = UIHelper.GetNewEmSoliderType(b.mProfession);

            tempId = aProfession.CompareTo(bProfession);
            if (tempId != 0)
            {
                return tempId;
            }
            //2.名字
            tempId = a.mCardName.CompareTo(b.mCardName);
            if (tempId != 0)
            {
                return tempId;
            }
            //1.星级
            return UIHelper.GetCardStar(a.mCardID).CompareTo(UIHelper.GetCardStar(b.mCardID));
        });

        // Stops UIGrid from reordering the slot children by name, so slot index keeps matching
        // list position.
        this.gridObj.GetComponent<UIGrid>().sorted = false;
        this.ShowNewPanel(this.dragPanel.CurrentPage);
    }

    /// <summary>
    /// 根据页码修改panel内容
    /// </summary>
    /// <param name="page"></param>
    public void ShowNewPanel(int page )
    {
        this.dragPanel.TotalItem = this.allTables.Count;
        this.dragPanel.mDragLeftOrRightIsPage = true;
        this.dragPanel.CurrentPage = this.dragPanel.CheckIsMax(page);

        // Slots past the page's range are hidden, and itemsObj needs at least ItemPerPage entries.
        // Slot index plus the page's start index picks the card: if GetStartIndex returns 8, slot
        // 2 shows allTables[10].
        for(int index = 0; index < this.dragPanel.ItemPerPage; index ++)
        {
            if (index < this.dragPanel.GetRangeCount(this.dragPanel.CurrentPage))
            {
                this.itemsObj[index].SetActive(true);
                this.itemsObj[index].GetComponent<UIHandBookInfo>().InitInfo(this.allTables[index + this.dragPanel.GetStartIndex(this.dragPanel.CurrentPage)], userCardsId);
            }
            else
            {
                this.itemsObj[index].SetActive(false);
            }
        }
        // The page label reads current/total pages, and the item label reads owned IDs over total
        // hero cards.
        labelPage.SetNumberInput(dragPanel.CurrentPage + "/" + dragPanel.TotalPage);
        labelItem.SetNumberInput(userCardsId.Count + "/" + dragPanel.TotalItem);
    }
}
