/*
 * Shows one of four paged lists (bosses, awards, ranking, shop) fed by BossInvadeManager,
 * switching between them with tab buttons. Opening the popup or clicking a tab runs ShowNewList,
 * which hides every panel, shows the one matching listType and asks the manager for page 1 through
 * FindPageList. The manager answers through the onFindPage callback (OnFindPage), which fills
 * pooled row objects and updates the page labels. Finished drags and several broadcast messages
 * request a page again through OnDragFinished, and the drag direction is held in mDragonMode until
 * OnFindPage uses it. A boss row can expand friend-attack rows beneath it, pushing later rows down
 * by a fixed gap until the rows are collapsed again.
 */
using UnityEngine;
using System.Collections.Generic;
using SanGuo.Common;
using CardGame.Enums;

/// <summary>
/// 神魔降临列表界面
/// </summary>
public class UIBossInvadeList : UIPopupBase
{
	#region 组件

	/// <summary>
	/// ShowNewList deactivates all four tab buttons and reactivates only the one matching listType;
	/// AddEventListener binds their clicks once in Awake.
	/// </summary>
	public GameObject mBtnBossList;
	public GameObject mBtnAwardList;
	public GameObject mBtnRankList;
	public GameObject mBtnShopList;
	public GameObject mBtnClose;
	/// <summary>
	/// Hidden on every OnEnable, and handed to each boss row in CreateBossList.
	/// </summary>
	public GameObject mDialogAward;

	/// <summary>
	/// Empty-list hint, toggled by SetListNullUI from the manager's count for the active list;
	/// ShowNewList hides it first, and SetListNullUI has no Shop branch, so it stays hidden on the
	/// shop list.
	/// </summary>
	public GameObject mBossNullObject;
	public UILabel m_LabelBossNullDes;

	/// <summary>
	/// One panel per list type, and only the panel for listType is active at a time; its
	/// CurrentPage and TotalItem feed mlblPage and mlblCount in OnFindPage.
	/// </summary>
	public UIDraggablePanel m_UIDraggablePanelBoss;
	public UIDraggablePanel m_UIDraggablePanelAward;
	public UIDraggablePanel m_UIDraggablePanelRank;
	public UIDraggablePanel m_UIDraggablePanelShop;

	/// <summary>
	/// Always shows the manager's Rank; mlblValue and mlblValueName change with listType in
	/// ShowBossInvadeInfo.
	/// </summary>
	public UILabel mLblRank;
	public UILabel mlblValue;
	public UILabel mlblValueName;
	/// <summary>
	/// Shown as "current/total" pages, e.g. "2/5", and rewritten after every page result.
	/// </summary>
	public UILabel mlblPage;
	public UILabel mlblCount;

	/// <summary>
	/// Active only on the rank list, where rankPanelBtn opens the ranking explanation.
	/// </summary>
	public GameObject rankPanel;
	public GameObject rankPanelBtn;

	#endregion

	#region 变量
	/// <summary>
	/// Row pools, one per list, each filled once with ITEMCOUNT_PERPAGE objects by CreateItem and
	/// reused for every page; list order matches grid order, which the friend-row shifting relies
	/// on through IndexOf.
	/// </summary>
	private List<GameObject> bossItemList = new List<GameObject>();
	private List<GameObject> awardItemList = new List<GameObject>();
	private List<GameObject> rankItemList = new List<GameObject>();
	private List<GameObject> shopItemList = new List<GameObject>();

	/// <summary>
	/// Read once in OnFindPage and then reset to None; ShowNewList does not set it, so the first
	/// page result after opening uses this initial Left value and calls RightBack.
	/// </summary>
	private UIDraggablePanel.DragonMode mDragonMode = UIDraggablePanel.DragonMode.Left;

	/// <summary>
	/// Set from a BIListType param or a tab click; OnDisable does not reset it, so reopening the
	/// popup keeps the last list.
	/// </summary>
	private BIListType listType;

	//是否已经生成该列表
	private bool isCreateBoss = false;
	/// <summary>
	/// Each flag lets CreateItem run only once per list; without them every page result would add
	/// another grid and another full set of rows.
	/// </summary>
	private bool isCreateAward = false;
	private bool isCreateRank = false;
	private bool isCreateShop = false;

	/// <summary>
	/// True between OnEnable and OnDisable; SetParam uses it to rerun OnEnable when a param arrives
	/// while the popup is already showing.
	/// </summary>
	public bool mIsEnable = false;
	/// <summary>
	/// Cleared in OnDisable so a param is not applied again the next time the popup opens.
	/// </summary>
	private object mObjectParam;

	/// <summary>
	/// Vertical spacing per friend row: with 3 friends, later boss rows move down 3 * 120 = 360 and
	/// the first friend row's background grows by 2 * 120 = 240 on its y scale.
	/// </summary>
	private int friendAttackItemGap = 120;

	#endregion

	#region 功能函数
	/// <summary>
	/// Runs once, so handlers are bound once; the onFindPage assignment replaces any handler
	/// already set on the shared manager.
	/// </summary>
	void Awake()
	{
		AddEventListener();
	}

	void Start()
	{
		// Start runs after the first OnEnable, so after the first activation mIsEnable is false
		// and SetParam only stores its param until the next OnEnable.
		mIsEnable = false;
	}

	public override void ShowControls()
	{
		base.ShowControls();
		// Each registration here has a matching UnRegisterEvent in OnDisable; the player-info
		// refresh reuses OnBossInvadeSysSend so values such as shop points redraw.
		MsgEventCenter.GetIns().RegisterEvent(MsgEvent.UIMsg_BossInvadeReceiveAward, OnResceiveAward);
		MsgEventCenter.GetIns().RegisterEvent(MsgEvent.UIMsg_BossInvadeSysSend, OnBossInvadeSysSend);
		MsgEventCenter.GetIns().RegisterEvent(MsgEvent.UIMsg_BossInvadeBossListUpdate, OnBossInvadeList);
		MsgEventCenter.GetIns().RegisterEvent(MsgEvent.UIMsg_BossInvadeFriendAttack, OnFriendAttack);
		MsgEventCenter.GetIns().RegisterEvent(MsgEvent.UIMsg_RefreshMainPlayerInfo, OnBossInvadeSysSend);
		MsgEventCenter.GetIns().RegisterEvent(MsgEvent.UIMsg_BossInvadeBossChange, OnBossInvadeChange);
	}
	void OnEnable()
	{
        // ShowBossInvadeInfo runs before listType is taken from the param, but ShowNewList calls
        // it again at its end, so the final labels match the chosen list.
        CommonToolScript.SetGameObjectActive(mDialogAward, false);
        UIManager.GetIns().ShowMainInfoUI(true, true);
        UIManager.GetIns().ShowMainBtnBar(true); 
		ShowBossInvadeInfo();
		// Only a BIListType param changes the list; any other value leaves the previous listType
		// in place.
		if (mObjectParam != null && (mObjectParam is BIListType))
		{
			listType = (BIListType)mObjectParam;
		}
		// Restarts the chosen list at page 1 and requests its data.
		ShowNewList();

		mIsEnable = true;
	}
	/// <summary>
	/// 设置列表为空的提示文字
	/// </summary>
	private void SetListNullUI()
	{
		// Stays NULL for the shop list, where no branch below applies and the hint keeps its
		// current state.
		ErrCodeEnum mErrorCode = ErrCodeEnum.NULL;
		if(listType == BIListType.Boss)
		{
			mBossNullObject.SetActive(BossInvadeManager.GetInstance().BossCount<=0);
            mErrorCode = ErrCodeEnum.CurrentHaveNoGui;
		}
		else if(listType == BIListType.Award)
		{
			mErrorCode = ErrCodeEnum.HaveNoBossAward;
			mBossNullObject.SetActive(BossInvadeManager.GetInstance().AwardCount<=0);
		}
		else if(listType == BIListType.Rank)
		{
			mErrorCode = ErrCodeEnum.NoPlayerInRank;
			mBossNullObject.SetActive(BossInvadeManager.GetInstance().RankCount<=0);
		}
        // The text is looked up only while the hint is showing, and only when the label is
        // assigned.
        if (mBossNullObject.activeSelf && null != m_LabelBossNullDes)
        {
            m_LabelBossNullDes.text = UIHelper.GetString(mErrorCode);
        }
	}
	void OnDisable()
	{
		MsgEventCenter.GetIns().UnRegisterEvent(MsgEvent.UIMsg_BossInvadeReceiveAward, OnResceiveAward);
		MsgEventCenter.GetIns().UnRegisterEvent(MsgEvent.UIMsg_BossInvadeSysSend, OnBossInvadeSysSend);
		MsgEventCenter.GetIns().UnRegisterEvent(MsgEvent.UIMsg_BossInvadeBossListUpdate, OnBossInvadeList);
		MsgEventCenter.GetIns().UnRegisterEvent(MsgEvent.UIMsg_BossInvadeFriendAttack, OnFriendAttack);
		MsgEventCenter.GetIns().UnRegisterEvent(MsgEvent.UIMsg_RefreshMainPlayerInfo, OnBossInvadeSysSend);
		MsgEventCenter.GetIns().UnRegisterEvent(MsgEvent.UIMsg_BossInvadeBossChange, OnBossInvadeChange);

		mIsEnable = false;
		mObjectParam = null;
	}
	/// <summary>
	/// If the popup is already enabled, OnEnable runs again, re-reads the param and starts the list
	/// over at page 1.
	/// </summary>
	public override void SetParam(object param)
	{
		mObjectParam = param;
		if (mIsEnable)
		{
			OnEnable();
		}
	}


	private void AddEventListener()
	{
		// Plain assignment replaces any earlier click handler instead of adding one.
		UIEventListener.Get(mBtnBossList).onClick = OnClickBoss;
		UIEventListener.Get(mBtnAwardList).onClick = OnClickAward;
		UIEventListener.Get(mBtnRankList).onClick = OnClickRank;
		UIEventListener.Get(mBtnShopList).onClick = OnClickShop;
		UIEventListener.Get(mBtnClose).onClick = OnClickClose;

		BossInvadeManager.GetInstance().onFindPage = OnFindPage;

		// The shop panel gets no drag-finished handler here, so shop pages are not requested
		// through OnDragFinished.
		m_UIDraggablePanelBoss.onDragFinished = OnDragFinished;
		m_UIDraggablePanelAward.onDragFinished = OnDragFinished;
		m_UIDraggablePanelRank.onDragFinished = OnDragFinished;
	}

	/// <summary>
	/// Close goes back to the home page or the level chooser when either one opened this popup; the
	/// boss-invasion screens listed below go to BossInvadeMain, and any other caller goes to
	/// BackPreUI.
	/// </summary>
	void OnClickClose(GameObject go)
	{
		if (PreUIType == GameUIType.HomePage)
		{
			UIManager.GetIns().ShowUI(GameUIType.HomePage);
		}
		else if (PreUIType == GameUIType.Task_ChooseLev)
		{
			UIManager.GetIns().ShowUI(GameUIType.Task_ChooseLev);
		}
        else if (PreUIType == GameUIType.BossInvadeEnd || PreUIType == GameUIType.BossInvade || PreUIType == GameUIType.Fight_StartBoss)
        {
            UIManager.GetIns().ShowUI(GameUIType.BossInvadeMain);
        }
        else
        {
            BackPreUI();
        }
	}
	void OnClickBoss(GameObject go)
	{
		// Clicking the active tab does nothing, so the current page is not reset to 1.
		if (listType == BIListType.Boss)
		{
			return;
		}
		listType = BIListType.Boss;
		ShowNewList();

		// Repeats the hint toggle that SetListNullUI already did inside ShowNewList.
		mBossNullObject.SetActive(BossInvadeManager.GetInstance().BossCount <= 0);
	}

	void OnClickAward(GameObject go)
	{
		if (listType == BIListType.Award)
		{
			return;
		}
		listType = BIListType.Award;
		ShowNewList();
	}
	void OnClickRank(GameObject go)
	{
		if (listType == BIListType.Rank)
		{
			return;
		}
		listType = BIListType.Rank;
		ShowNewList();
	}
	void OnClickShop(GameObject go)
	{
		if (listType == BIListType.Shop)
		{
			return;
		}
		listType = BIListType.Shop;
		ShowNewList();
	}

	/// <summary>
	/// Reloads the current award page with direction None, so the panel does not slide; ignored
	/// while hidden or on another list.
	/// </summary>
	void OnResceiveAward( MsgEventParam parma)
	{
		if (!IsVisible||listType!=BIListType.Award)
			return;
		OnDragFinished(UIDraggablePanel.DragonMode.None,m_UIDraggablePanelAward.CurrentPage);
	}

	void OnFriendAttack(MsgEventParam param)
	{
		if (IsVisible&&listType == BIListType.Boss)
		{
			// The payload is a List<object> holding the boss id at index 0, compared as a string
			// with m_BossId, and the friend list at index 1.
			string bossId = ((List<object>)param.objParam)[0].ToString();
			List<BIFriendAttackInfo> friendAttackList = (List<BIFriendAttackInfo>)((List<object>)param.objParam)[1];
			if (friendAttackList.Count == 0)
			{
				return;
			}
			// Only rows on the current page are searched; if the boss is not on this page, no
			// friend rows are built.
			GameObject bossItem = null;
			foreach (GameObject go in bossItemList)
			{
				UIBossInvadeListItemBoss bossItemScript = go.GetComponent<UIBossInvadeListItemBoss>();
				if (bossItemScript.mBossInfo != null && bossItemScript.mBossInfo.m_BossId == bossId)
				{
					bossItem = go;
					break;
				}
			}
			if (bossItem != null)
			{
				CreateAttackList(bossItem, friendAttackList);
			}
		}
	}
	/// <summary>
	/// 神魔降临信息同步
	/// </summary>
	void OnBossInvadeSysSend(MsgEventParam param)
	{
		if (!IsVisible)
		{
			return;
		}
		ShowBossInvadeInfo();
	}
	/// <summary>
	/// Shows the received card as a one-item award dialog (count 1) taken from the request's
	/// heroID.
	/// </summary>
	void OnBossInvadeChange(MsgEventParam param)
	{
		if (!IsVisible)
		{
			return;
		}
		BossPaiShopRequest res = (BossPaiShopRequest)param.objParam;
		List<DialogAwardInfo> assetList = new List<DialogAwardInfo>();
		assetList.Add(new DialogAwardInfo(AwardType.Card, res.heroID, 1, 0, 0, string.Empty, 0));
        UIPopupErrorManager.GetInst().ShowClientError(string.Empty, DialogType.Award, (string[])null, (string)null, assetList);
	}

	/// <summary>
	/// 神魔降临boss列表同步方法
	/// </summary>
	/// <param name="param"></param>
	void OnBossInvadeList(MsgEventParam param)
	{
		// Re-requests the boss page currently shown, with no slide, after the boss list changes.
		if (listType == BIListType.Boss)
		{
			//设置为当前的页数
			OnDragFinished(UIDraggablePanel.DragonMode.None, m_UIDraggablePanelBoss.CurrentPage);
		}
	}
	void OnDragFinished(UIDraggablePanel.DragonMode dragonMode, int page)
	{
		// On the boss list, open friend rows are collapsed before the page changes, and TotalItem
		// is updated before CheckIsMax, so the page check uses the current boss count.
		if (listType == BIListType.Boss)
		{
			//设置boss列表数量
			CloseAttackList();
			m_UIDraggablePanelBoss.TotalItem = BossInvadeManager.GetInstance().BossCount;
			page = m_UIDraggablePanelBoss.CheckIsMax(page);
		}

		// Kept until the page result arrives, so OnFindPage knows which way to slide.
		mDragonMode = dragonMode;
		BossInvadeManager.GetInstance().FindPageList(listType, page);
	}

	/// <summary>
	/// 查询到某页回调的方法
	/// </summary>
	/// <param name="page"></param>
	/// <param name="biType"></param>
	/// <param name="dic"></param>
	void OnFindPage(int page, BIListType biType, object dic)
	{
		// The hint follows listType, while the rows below follow the biType passed in by the
		// manager.
		SetListNullUI();

		UIDraggablePanel draggablePanel = null;
		int itemSum = 0;
		switch (biType)
		{
			case BIListType.Boss:
				CreateBossList(dic);
				draggablePanel = m_UIDraggablePanelBoss;
				itemSum = BossInvadeManager.GetInstance().BossCount;
				break;
			case BIListType.Award:
				CreateAwardList(dic);
				draggablePanel = m_UIDraggablePanelAward;
				itemSum = BossInvadeManager.GetInstance().AwardCount;
				break;
			case BIListType.Rank:
				CreateRankList(dic);
				draggablePanel = m_UIDraggablePanelRank;
				itemSum = BossInvadeManager.GetInstance().RankCount;
				break;
			case BIListType.Shop:
				CreateShopList(dic);
				draggablePanel = m_UIDraggablePanelShop;
				itemSum = BossInvadeManager.GetInstance().ShopCount;
				break;
			default:
				break;
		}
		// A Left drag calls RightBack and a Right drag calls LeftBack; None leaves the panel where
		// it is.
		if (mDragonMode == UIDraggablePanel.DragonMode.Left)
		{
			draggablePanel.RightBack();
		}
		else if (mDragonMode == UIDraggablePanel.DragonMode.Right)
		{
			draggablePanel.LeftBack();
		}

		mDragonMode = UIDraggablePanel.DragonMode.None;

		// Page is clamped to at least 1 and the total to at least 0 before the labels are written,
		// e.g. page 0 shows as "1/TotalPage".
		draggablePanel.CurrentPage = Mathf.Max(1, page);
		draggablePanel.TotalItem = Mathf.Max(0, itemSum);
		mlblPage.text = draggablePanel.CurrentPage + "/" + draggablePanel.TotalPage;
		mlblCount.text = draggablePanel.TotalItem.ToString();
		//平滑过渡回去
		draggablePanel.gameObject.transform.FindChild("UIGrid").GetComponent<UIGrid>().repositionNow = true;
	}

	/// <summary>
	/// 显示玩家神魔降临信息
	/// </summary>
	void ShowBossInvadeInfo()
	{
		// The value label depends on the list: shop shows the player's mBossPaiPoint, rank shows
		// the rank or a not-ranked text, and boss and award show BossPoint; large numbers go
		// through BigNumChangeToW.
		mLblRank.text = BossInvadeManager.GetInstance().Rank.ToString();
		if (listType == BIListType.Shop)
		{
			mlblValue.text = UIHelper.BigNumChangeToW(CharacterManager.GetInst().GetCharacterInfo().mBossPaiPoint);
			mlblValueName.text = UIHelper.GetString(ErrCodeEnum.GuiCard);
		}
		else if (listType == BIListType.Rank)
		{
			if (BossInvadeManager.GetInstance().IsInBossRank())
			{
				mlblValue.text = BossInvadeManager.GetInstance().Rank.ToString();
			}
			else
			{
				mlblValue.text = UIHelper.GetString(ErrCodeEnum.NotInRanking);
			}
			mlblValueName.text = UIHelper.GetString(ErrCodeEnum.MyRanking);
		}
		else
		{
			mlblValue.text = UIHelper.BigNumChangeToW(BossInvadeManager.GetInstance().BossPoint);
			mlblValueName.text = UIHelper.GetString(ErrCodeEnum.FightPoint);
		}
	}

	#region new funtion

	/// <summary>
	/// The page dots and highlight are switched together with the panel, so a hidden list leaves no
	/// page indicator behind.
	/// </summary>
	private void SetDraggablePanelActive(UIDraggablePanel draggablePanel, bool b)
	{
		CommonToolScript.SetGameObjectActive(draggablePanel.m_PagetPointGrid.gameObject, b);
		CommonToolScript.SetGameObjectActive(draggablePanel.m_PageHighLightPoint, b);
		draggablePanel.gameObject.SetActive(b);
	}

	/// <summary>
	/// 显示该列表对应的物体
	/// </summary>
	private void ShowNewList()
	{
		UIDraggablePanel draggablePanel = null;

		// Everything is hidden first, so only the selected list's button, panel and extras end up
		// active.
		mBtnBossList.SetActive(false);
		mBtnAwardList.SetActive(false);
		mBtnRankList.SetActive(false);
		mBtnShopList.SetActive(false);

		SetDraggablePanelActive(m_UIDraggablePanelAward, false);
		SetDraggablePanelActive(m_UIDraggablePanelBoss, false);
		SetDraggablePanelActive(m_UIDraggablePanelRank, false);
		SetDraggablePanelActive(m_UIDraggablePanelShop, false);

		mBossNullObject.SetActive(false);

		rankPanel.SetActive(false);
		// Removing the handler before the rank branch may add it again keeps repeated calls from
		// stacking several OnClickExplain handlers on the button.
		UIEventListener.Get(rankPanelBtn).onClick -= OnClickExplain;
		switch (listType)
		{
			case BIListType.Boss:
				mBtnBossList.SetActive(true);
				SetDraggablePanelActive(m_UIDraggablePanelBoss, true);
				draggablePanel = m_UIDraggablePanelBoss;
				SetListNullUI();
				break;
			case BIListType.Award:
				mBtnAwardList.SetActive(true);
				SetDraggablePanelActive(m_UIDraggablePanelAward, true);
				draggablePanel = m_UIDraggablePanelAward;
				SetListNullUI();
				break;
			case BIListType.Rank:
				rankPanel.SetActive(true);
				UIEventListener.Get(rankPanelBtn).onClick += OnClickExplain;
				mBtnRankList.SetActive(true);
				SetDraggablePanelActive(m_UIDraggablePanelRank, true);
				draggablePanel = m_UIDraggablePanelRank;
				SetListNullUI();
				break;
			case BIListType.Shop:
				mBtnShopList.SetActive(true);
				SetDraggablePanelActive(m_UIDraggablePanelShop, true);
				draggablePanel = m_UIDraggablePanelShop;
				break;
			default:
				UIDebug.LogError("错误的列表类型");
				break;
		}
		//从第一页开始选择
		draggablePanel.CurrentPage = 1;
		CloseAttackList();
		BossInvadeManager.GetInstance().FindPageList(listType, 1);

		ShowBossInvadeInfo();
	}

	private void OnClickExplain(GameObject obj)
	{
		UIPopupErrorManager.GetInst().ShowClientError(ErrCodeEnum.ServerRanking, DialogType.Point, (ErrCodeEnum[])null, ErrCodeEnum.FightExplain, null);
	}

	/// <summary>
	/// 获取列表的页数
	/// </summary>
	/// <returns></returns>
	private int GetListPageNum()
	{
		// Returns 0 for the shop list and any other type not listed.
		int pageSum = 0;
		switch (listType)
		{
			case BIListType.Boss:
				pageSum = m_UIDraggablePanelBoss.TotalPage;
				break;
			case BIListType.Award:
				pageSum = m_UIDraggablePanelAward.TotalPage;
				break;
			case BIListType.Rank:
				pageSum = m_UIDraggablePanelRank.TotalPage;
				break;
			default:
				pageSum = 0;
				break;
		}
		return pageSum;
	}
	/// <summary>
	/// 获取当前列表正在浏览的页数
	/// </summary>
	/// <returns></returns>
	private int GetCurrentPage()
	{
		// Returns 0 for the shop list and any other type not listed, like GetListPageNum.
		int currentPage = 0;
		switch (listType)
		{
			case BIListType.Boss:
				currentPage = m_UIDraggablePanelBoss.CurrentPage;
				break;
			case BIListType.Award:
				currentPage = m_UIDraggablePanelAward.CurrentPage;
				break;
			case BIListType.Rank:
				currentPage = m_UIDraggablePanelRank.CurrentPage;
				break;
			default:
				currentPage = 0;
				break;
		}
		return currentPage;

	}

	/// <summary>
	/// 创建显示boss界面
	/// </summary>
	/// <param name="objectList">传进来的集合</param>
	private void CreateBossList(object objectList)
	{
		// ReSort reorders this list in place before rows are filled, so rows show the sorted
		// order.
		List<BIBossInfo> bossInfoList = (List<BIBossInfo>)objectList;
		ReSort(ref bossInfoList);
		//是否已经生成好了
		if (!isCreateBoss)
		{
			isCreateBoss = true;
			CreateItem(bossItemList, "BossInvade_Info", m_UIDraggablePanelBoss);
		}
		int bossInfoCount = bossInfoList.Count;
		int pageItemSum = GameCommonData.ITEMCOUNT_PERPAGE; //每页物体的数量

		GameObject itemObject = null;
		for (int index = 0; index < pageItemSum; index++)
		{
			// Indexing assumes the pool holds ITEMCOUNT_PERPAGE rows from CreateItem; data entries
			// past the page size are ignored, and rows past the data count are hidden.
			itemObject = bossItemList[index];
			if (index < bossInfoCount)
			{
				itemObject.SetActive(true);

				UIBossInvadeListItemBoss itemBoss = itemObject.GetComponent<UIBossInvadeListItemBoss>();
				itemBoss.InitControls(bossInfoList[index]);
				itemBoss.mDialogAward = mDialogAward;
				itemBoss.m_BossInvadeListPanel = m_UIDraggablePanelBoss.GetComponent<UIPanel>(); 

				UIEventListener.Get(itemObject).onClick = OnClickBossItem;
				//boss item 好友攻击列表
				if (itemBoss.mIsOpenFriendAttack)
				{
					// A reused row that still has friend rows open is collapsed, so its shifted
					// neighbours move back before new data is shown.
					DestroyAttackList(itemObject);
				}
			}
			else
			{
				//超出数量则关闭显示
				itemObject.SetActive(false);
			}
		}
		// TotalItem is the manager's full boss count, not the number of entries on this page.
		m_UIDraggablePanelBoss.TotalItem = BossInvadeManager.GetInstance().BossCount;
		m_UIDraggablePanelBoss.m_bIsResetPositionNow = true;
	}

	void OnClickBossItem(GameObject go)
	{
		UIBossInvadeListItemBoss bossItem =  go.GetComponent<UIBossInvadeListItemBoss>();
		// A collapsed row asks the manager for friend attacks only when the player owns the boss;
		// the rows are built later in CreateAttackList, once OnFriendAttack receives data.
		if (!bossItem.mIsOpenFriendAttack)
		{
			if (CharacterManager.GetInst().GetCharacterInfo().mId == bossItem.mBossInfo.m_RoleId)
			{
				//点击展开好友攻击列表
				BossInvadeManager.GetInstance().RequestList(GhostRequest.RequestType.RequestType_FriendAttack, 0, bossItem.mBossInfo.m_BossId);
			}
			else
			{
				UIPopupErrorManager.GetInst().ShowClientError(ErrCodeEnum.NotYourseltBoss, DialogType.Error, (ErrCodeEnum[])null, ErrCodeEnum.NULL, null);
			}
		}
		else
		{
			//关闭列表
			DestroyAttackList(go);
		}
	}
	/// <summary>
	/// 创建显示奖励界面
	/// </summary>
	/// <param name="objectList">传进来的集合</param>
	private void CreateAwardList(object objectList)
	{
		// Same pooled fill as the boss list, but without sorting and without per-row click
		// handlers.
		List<BIBossAwardInfo> awardInfoList = (List<BIBossAwardInfo>)objectList;

		//是否已经生成好了
		if (!isCreateAward)
		{
			isCreateAward = true;
			CreateItem(awardItemList, "BossInvade_Award", m_UIDraggablePanelAward);
		}
		int awardInfoCount = awardInfoList.Count;
		int pageItemSum = GameCommonData.ITEMCOUNT_PERPAGE; //每页物体的数量

		GameObject itemObject = null;
		for (int index = 0; index < pageItemSum; index++)
		{
			itemObject = awardItemList[index];
			if (index < awardInfoCount)
			{
				itemObject.SetActive(true);

				itemObject.GetComponent<UIBossInvadeListItemAward>().InitControls(awardInfoList[index]);
			}
			else
			{
				//超出数量则关闭显示
				itemObject.SetActive(false);
			}
		}
		m_UIDraggablePanelAward.TotalItem = BossInvadeManager.GetInstance().AwardCount;
		m_UIDraggablePanelAward.m_bIsResetPositionNow = true;
	}

	
	/// <summary>
	/// 创建显示排行榜界面
	/// </summary>
	/// <param name="objectList">传进来的集合</param>
	private void CreateRankList(object objectList)
	{
		// Same pooled fill as the award list, using the rank count as the total.
		List<BIRankInfo> rankInfoList = (List<BIRankInfo>)objectList;

		//是否已经生成好了
		if (!isCreateRank)
		{
			isCreateRank = true;
			CreateItem(rankItemList, "BossInvade_Rank", m_UIDraggablePanelRank);
		}
		int rankInfoCount = rankInfoList.Count;
		int pageItemSum = GameCommonData.ITEMCOUNT_PERPAGE; //每页物体的数量

		GameObject itemObject = null;
		for (int index = 0; index < pageItemSum; index++)
		{
			itemObject = rankItemList[index];
			if (index < rankInfoCount)
			{
				itemObject.SetActive(true);

				itemObject.GetComponent<UIBossInvadeListItemRank>().InitControls(rankInfoList[index]);
			}
			else
			{
				//超出数量则关闭显示
				itemObject.SetActive(false);
			}
		}
		m_UIDraggablePanelRank.TotalItem = BossInvadeManager.GetInstance().RankCount;
		m_UIDraggablePanelRank.m_bIsResetPositionNow = true;
	}

	private void CreateShopList(object objectList)
	{
		// Same pooled fill, using ShopCount as the total; the prefab name is used exactly as
		// written.
		List<BIBossChangeShopInfo> shopInfoList = (List<BIBossChangeShopInfo>)objectList;

		//是否已经生成好了
		if (!isCreateShop)
		{
			isCreateShop = true;
			CreateItem(shopItemList, "BossInavde_HeroShop", m_UIDraggablePanelShop);
		}
		int shopInfoCount = shopInfoList.Count;
		int pageItemSum = GameCommonData.ITEMCOUNT_PERPAGE; //每页物体的数量

		GameObject itemObject = null;
		for (int index = 0; index < pageItemSum; index++)
		{
			itemObject = shopItemList[index];
			if (index < shopInfoCount)
			{
				itemObject.SetActive(true);

				itemObject.GetComponent<UIBossInvadeListItemShop>().InitControls(shopInfoList[index]);
			}
			else
			{
				//超出数量则关闭显示
				itemObject.SetActive(false);
			}
		}
		m_UIDraggablePanelShop.TotalItem = BossInvadeManager.GetInstance().ShopCount;
		m_UIDraggablePanelShop.m_bIsResetPositionNow = true;
	}

	/// <summary>
	/// 生成物品
	/// </summary>
	/// <param name="itemList">显示物体列表</param>
	/// <param name="prefabName">生成物体的名字</param>
	private void CreateItem(List<GameObject> itemList, string prefabName,UIDraggablePanel gridParent)
	{
		// Loads the prefab from NewUIPrefab/ by name, builds a new UIGrid child under the panel,
		// and creates one page of rows at local z -10.
		int pageItemCount = GameCommonData.ITEMCOUNT_PERPAGE; //每页物体的数量
		Object itemObj = Resources.Load("NewUIPrefab/" + prefabName);
		GameObject uiGridGameObject = CreateUIGrid(gridParent);
		GameObject itemObject = null;
		UIDragPanelContents dragPanelContents = null;
		for (int index = 0; index < pageItemCount; index++)
		{
			itemObject = (GameObject)GameObject.Instantiate(itemObj);
			itemObject.transform.parent = uiGridGameObject.gameObject.transform;
			itemObject.transform.localPosition = new Vector3(0f, 0f, -10);
			itemObject.transform.localScale = Vector3.one;
			itemList.Add(itemObject);
			
			// Each row gets UIDragPanelContents pointing at the panel, so dragging a row drags the
			// list.
			dragPanelContents = itemObject.GetComponent<UIDragPanelContents>();
			if( null==dragPanelContents)
				dragPanelContents= itemObject.AddComponent<UIDragPanelContents>();
			dragPanelContents.draggablePanel = gridParent;
		}

		UIGrid uiGrid = uiGridGameObject.GetComponent<UIGrid>();
		//若物体没有该组件则添加该组件
		if (uiGrid == null)
		{
			uiGrid = uiGridGameObject.AddComponent<UIGrid>();
		}
		// Rows are stacked vertically 130 apart; friend rows use their own 120 gap instead.
		uiGrid.arrangement = UIGrid.Arrangement.Vertical;
		uiGrid.cellHeight = 130;
		uiGrid.cellWidth = 0;
		uiGrid.repositionNow = true;
		gridParent.m_bIsResetPositionNow = true;
	}

	private GameObject CreateUIGrid(UIDraggablePanel gridParent)
	{
		// The name "UIGrid" is what OnFindPage and CreateAttackList look up with FindChild, so
		// renaming it breaks both.
		GameObject go =
			new GameObject
			{
				name = "UIGrid",
				transform =
				{
					parent = gridParent.gameObject.transform,
					localPosition = Vector3.zero,
					localScale = Vector3.one
				}
			};
		return go;
	}

	/// <summary>
	/// Makes sure the panel has a UIDraggablePanel that pages on left or right drags, plus a
	/// SpringPanel for the bounce back.
	/// </summary>
	private void PanelAddDrag(UIPanel uiPanels)
	{
		//添加拖拽
		UIDraggablePanel dragPanel = uiPanels.gameObject.GetComponent<UIDraggablePanel>();
		if (null == dragPanel)
			dragPanel = uiPanels.gameObject.AddComponent<UIDraggablePanel>();
		dragPanel.scale = new Vector3(1, 1, 0);
		dragPanel.mDragLeftOrRightIsPage = true;

		//拖拽回弹效果
		SpringPanel springPanel = uiPanels.gameObject.GetComponent<SpringPanel>();
		if (null == springPanel)
			springPanel = uiPanels.gameObject.AddComponent<SpringPanel>();
	}

	#region 好友列表

	/// <summary>
	/// 创建boss战的好友战斗列表
	/// </summary>
	/// <param name="bossItem">点击的目标物体</param>
	/// <param name="friendAttackList">好友列表</param>
	private void CreateAttackList(GameObject bossItem, List<BIFriendAttackInfo> friendAttackList)
	{
		// Closing first keeps at most one boss row expanded, which CloseAttackList depends on.
		CloseAttackList();
		int friendSum = friendAttackList.Count;
		Object itemObj = Resources.Load("NewUIPrefab/BossInvade_Friend");

		GameObject itemObject = null;
		UIDragPanelContents dragPanelContents = null;
		UIBossInvadeListItemBoss bossScript = bossItem.GetComponent<UIBossInvadeListItemBoss>();
		UIBossInvadeItemFriend friendScript = null;
		GameObject uiGridGameObject = (m_UIDraggablePanelBoss.transform.FindChild("UIGrid")).gameObject;
		//UIGrid列表
		for (int i = 0; i < friendSum; i++)
		{
			itemObject = (GameObject)GameObject.Instantiate(itemObj);
			itemObject.transform.parent = uiGridGameObject.gameObject.transform;
			itemObject.transform.localPosition = bossItem.transform.localPosition;
			itemObject.transform.localScale = Vector3.one;
			// Friend row i sits 50 to the right of the boss row and (i+1)*120 below it, e.g. the
			// third friend sits 360 lower.
			itemObject.transform.localPosition = new Vector3(itemObject.transform.localPosition.x + 50, itemObject.transform.localPosition.y - (i + 1) * friendAttackItemGap, -10);
			friendScript = itemObject.GetComponent<UIBossInvadeItemFriend>();
			friendScript.InitControls(friendAttackList[i]);
			UIEventListener.Get(itemObject).onClick = OnClickFriendObject;
			//弹出底为最下方的一个
			if (i == 0)
			{
				CommonToolScript.SetGameObjectActive(friendScript.m_GObjItemOutBg, true);
				// Only the first friend row's background is stretched, by (n-1)*120 on y, so one
				// background spans all n friend rows.
				friendScript.m_GObjItemOutBg.transform.localScale += new Vector3(0, (friendSum - 1) * friendAttackItemGap, 0);
			}
			dragPanelContents = itemObject.GetComponent<UIDragPanelContents>();
			if (null == dragPanelContents)
				dragPanelContents = itemObject.AddComponent<UIDragPanelContents>();
			dragPanelContents.draggablePanel = m_UIDraggablePanelBoss;
			// Friend rows are recorded on the boss row so DestroyAttackList can remove them and
			// undo the shift.
			bossScript.mFirendAttackList.Add(itemObject);
		}
		//往后推列表后面的列表
		//求出当前boss位置
		int currentNum = bossItemList.IndexOf(bossItem);
		int itemSum = GameCommonData.ITEMCOUNT_PERPAGE;
		for (int i = currentNum + 1; i < itemSum; i++)
		{
			bossItemList[i].transform.localPosition = new Vector3(bossItemList[i].transform.localPosition.x
				, bossItemList[i].transform.localPosition.y - friendSum * friendAttackItemGap, bossItemList[i].transform.localPosition.z);
		}


		bossScript.mIsOpenFriendAttack = true;
	}

	/// <summary>
	/// 点击好友物体
	/// </summary>
	/// <param name="go"></param>
	private void OnClickFriendObject(GameObject go)
	{
		UIBossInvadeItemFriend itemScript = go.GetComponent<UIBossInvadeItemFriend>();
		if (itemScript != null)
		{
			//切换布阵正常请求的标准，第一个id是存储玩家的id或者是机器人id；
			UIManager.GetIns().ShowUI(GameUIType.BattleLineup, itemScript.mFriendAttackInfo.m_RoleId);
		}
	}

	/// <summary>
	/// 关闭打开的列表
	/// </summary>
	private void CloseAttackList()
	{
		foreach (GameObject go in bossItemList)
		{
			UIBossInvadeListItemBoss script = go.GetComponent<UIBossInvadeListItemBoss>();
			if (script.mIsOpenFriendAttack)
			{	
				// Stops at the first open row, relying on CreateAttackList never leaving more than
				// one open.
				DestroyAttackList(go);
				break;
			}
		}
	}

	/// <summary>
	/// 销毁一个物体的子物体
	/// </summary>
	/// <param name="bossItem"></param>
	private void DestroyAttackList(GameObject bossItem)
	{
		UIBossInvadeListItemBoss script = bossItem.GetComponent<UIBossInvadeListItemBoss>();
		// The count is read before the list is replaced, so the rows below move back up by exactly
		// the amount they were pushed down.
		int friendSum = script.mFirendAttackList.Count;
		foreach (GameObject go in script.mFirendAttackList)
		{
			UnityEngine.Object.Destroy(go);
		}
		// A fresh list replaces the old one; Destroy removes the objects later, at the end of the
		// frame.
		script.mFirendAttackList = new List<GameObject>();
		//复原列表物体位置
		int currentNum = bossItemList.IndexOf(bossItem);
		int itemSum = GameCommonData.ITEMCOUNT_PERPAGE;
		for (int i = currentNum + 1; i < itemSum; i++)
		{
			bossItemList[i].transform.localPosition = new Vector3(bossItemList[i].transform.localPosition.x
				, bossItemList[i].transform.localPosition.y + friendSum * friendAttackItemGap, bossItemList[i].transform.localPosition.z);
		}
		// Cleared last so the row's next click expands it again.
		script.mIsOpenFriendAttack = false;
	}
	#endregion 

	#endregion 

	//重新排序
	private void ReSort(ref List<BIBossInfo> bossInfoList)
	{
		// Groups bosses with 0 HP first, then living ones with ResTime above 0, then living ones
		// with ResTime 0, keeping order within each group; e.g. [A hp5 res0, B hp0, C hp3 res10]
		// becomes [B, C, A], and entries fitting no group are dropped.
		List<BIBossInfo> bossInfoSwap0 = new List<BIBossInfo>();
		List<BIBossInfo> bossInfoSwap1 = new List<BIBossInfo>();
		List<BIBossInfo> bossInfoSwap2 = new List<BIBossInfo>();
		foreach (BIBossInfo item in bossInfoList)
		{
			if (item.m_Hp == 0)
			{
				bossInfoSwap0.Add(item);
			}
			else if (item.m_Hp > 0 && item.m_ResTime > 0)
			{
				bossInfoSwap1.Add(item);
			}
			else if (item.m_Hp > 0 && item.m_ResTime == 0)
			{
				bossInfoSwap2.Add(item);
			}
		}
		bossInfoList.Clear();
		bossInfoList.AddRange(bossInfoSwap0);
		bossInfoList.AddRange(bossInfoSwap1);
		bossInfoList.AddRange(bossInfoSwap2);
	}
	#endregion
}
