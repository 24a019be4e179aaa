/*
 * Shows both sides of the current battle taken from BattleManager: player name, level and fight
 * power, then per slot the card name, level and head, and per round a win or lose sprite. UpdateUI
 * must run before the buttons are used, because it stores the rival role and picks which button
 * group is shown. The view button registers for UIMsg_enemyBattle and sends a ladder request; when
 * that event fires, the handler unregisters itself and opens the enemy card dialog. Closing calls
 * the one registered close callback, then destroys this panel's GameObject.
 */
using UnityEngine;
using CardGame;
using System.Collections.Generic;
using Assets.Script.Common;
using Assets.Script.Controls.NewUICode.Head;
using Assets.Script.Friend;
using CardGame.Enums;

public class UIPVPLineup : MonoBehaviour
{
	public delegate void Delegate_OnClosePanel();
	
	/// <summary>
	/// Holds a single callback; RegisterClosePanelEvent replaces any earlier one, and it may stay
	/// null.
	/// </summary>
	private Delegate_OnClosePanel EvnOnClosePanel;	//注册关闭界面事件
    public List<UIHead> mRedUIHeadScriptList = new List<UIHead>();
    public List<UILabel> mRedNameList = new List<UILabel>();
    public List<UILabel> mRedLevelList = new List<UILabel>();
	public List<UISprite> mRedResultList = new List<UISprite>();
	
    public List<UIHead> mBlueUIHeadScriptList = new List<UIHead>();
	public List<UILabel> mBlueNameList = new List<UILabel>();
	public List<UILabel> mBlueLevelList = new List<UILabel>();
	public List<UISprite> mBlueResultList = new List<UISprite>();
	
	string sSucName = "特效字胜";
	string sLoseName = "特效字败";
	public UILabel mRedName;
	public UILabel mRedLevel;
	public UILabel mRedFightPower;
	public UILabel mBlueName;
	public UILabel mBlueLevel;
	public UILabel mBlueFightPower;
	
	public GameObject mOkBtn;
	public GameObject YwButton;
	public GameObject ywSeeEnemyRoleBtn;

    public GameObject yOkBtn;
	
    /// <summary>
    /// Set by UpdateUI; OnClickSeeBtn and SetbattleValue read it, so it must be non-null before the
    /// view button is clicked.
    /// </summary>
    private RankRoleInfo roleinfo;
	void Start()
	{
		UIEventListener.Get(mOkBtn).onClick = OnClickOkBtn;
        UIEventListener.Get(yOkBtn).onClick = OnClickOkBtn;
		UIEventListener.Get(ywSeeEnemyRoleBtn).onClick = OnClickSeeBtn;
		
	}
	void Update()
	{

	}

	private void OnClickSeeBtn(GameObject go)
	{
		// Registered before the request is sent so the reply event is caught; SetbattleValue
		// unregisters it, so each click listens for one event only.
		MsgEventCenter.GetIns().RegisterEvent(MsgEvent.UIMsg_enemyBattle, SetbattleValue);
		Dictionary<byte, object> parms = new Dictionary<byte, object>();
		LadderRequest request = new CardGame.Enums.LadderRequest(SanGuoLogin.UserName, roleinfo.rankNum, 6, 0, 0, roleinfo.nRoleId, roleinfo.sName, SanGuoLogin.SSECRET_KEY);
		request.ToDictionary(ref parms);
		bool isOk = SanGuoClient.GetActiveInst().Request((int)CardGame.Enums.RequestCode.RequestCode_ShowPVPCard, parms, true);
	}

	private void SetbattleValue(MsgEventParam param)
	{
		MsgEventCenter.GetIns().UnRegisterEvent(MsgEvent.UIMsg_enemyBattle, SetbattleValue);

		object[] obj = { roleinfo, param };
		UIPopupErrorManager.GetInst().ShowTopDialog(DialogType.EnemyCardDetail, obj);
	}

    /// <summary>
    /// 刷新战斗界面
    /// </summary>
    /// <param name="role">如果需要显示对手带的卡牌</param>
	public void UpdateUI(int type = 0, RankRoleInfo role = null)
	{
		roleinfo = role;
		UpdateRedUI();
		UpdateBlueUI();
		UpdateResult();
		// Type 1 shows YwButton instead of mOkBtn; any other value, including the default 0, shows
		// mOkBtn.
		if (type == 1)
		{
			YwButton.SetActive(true);
			mOkBtn.SetActive(false);
		}
		else
		{
			YwButton.SetActive(false);
			mOkBtn.SetActive(true);
		}
	}
	
	protected void UpdateRedUI()
	{
		// Returns without touching any widget when there is no current battle, leaving the
		// previous text in place.
		BattleQueueInfo pBattle = BattleManager.GetInst().GetCurrentBattle();
		if (pBattle == null)
		{
			return;
		}
		HeadInfo headInfo = new HeadInfo();
		
		mRedName.text = pBattle.redPlayerName;
		mRedLevel.text = pBattle.redPlayerLevel.ToString();
		mRedFightPower.text = pBattle.redFightingAbility.ToString();
		
		// The loop count comes from mRedLevelList, so the name and head lists need at least as
		// many entries.
		for (int nIndex = 0; nIndex < mRedLevelList.Count; ++nIndex)
		{
			mRedNameList[nIndex].text = pBattle.GetCardNames(BattleQueueInfo.BattleQueueInfoType.BQIT_Red, nIndex).ToString();
			mRedLevelList[nIndex].text = pBattle.GetCardLevelIndex(BattleQueueInfo.BattleQueueInfoType.BQIT_Red, nIndex).ToString();


            //阵营和标志
			headInfo.IconId = pBattle.GetCardIconName(BattleQueueInfo.BattleQueueInfoType.BQIT_Red, nIndex);
			headInfo.BingZhong = pBattle.arrayRedProfessionIndex[nIndex];
			headInfo.Country = pBattle.arrayRedCountryIndex[nIndex];
			
			//品质
			NewCardInfo tmpCard = NewCardManager.GetInst().GetCardByHeadId(headInfo.IconId);
			// Quality is filled from the card's mReliveMax only when a card matches the icon id.
			if (tmpCard != null)
			{
				headInfo.ICardQuality = tmpCard.mReliveMax;
			}
			mRedUIHeadScriptList[nIndex].SetShowHead(headInfo);
		}
	}
	
	protected void UpdateBlueUI()
	{
		BattleQueueInfo pBattle = BattleManager.GetInst().GetCurrentBattle();
		if (pBattle == null)
		{
			return;
		}
		HeadInfo headInfo = new HeadInfo();
		
		mBlueName.text = pBattle.bluePlayerName;
		mBlueLevel.text = pBattle.bluePlayerLevel.ToString();
		mBlueFightPower.text = pBattle.blueFightingAbility.ToString();
		
		// Mirror of UpdateRedUI for the blue side, bounded by mBlueLevelList.Count.
		for (int nIndex = 0; nIndex < mBlueLevelList.Count; ++nIndex)
		{
			mBlueNameList[nIndex].text = pBattle.GetCardNames(BattleQueueInfo.BattleQueueInfoType.BQIT_Blue, nIndex).ToString();
			mBlueLevelList[nIndex].text = pBattle.GetCardLevelIndex(BattleQueueInfo.BattleQueueInfoType.BQIT_Blue, nIndex).ToString();
			
			//阵营和标志
			headInfo.IconId = pBattle.GetCardIconName(BattleQueueInfo.BattleQueueInfoType.BQIT_Blue, nIndex);
			headInfo.BingZhong = pBattle.arrayBlueProfessionIndex[nIndex];
			headInfo.Country = pBattle.arrayBlueCountryIndex[nIndex];
			
			//品质
			NewCardInfo tmpCard = NewCardManager.GetInst().GetCardByHeadId(headInfo.IconId);
			if (tmpCard != null)
			{
				headInfo.ICardQuality = tmpCard.mReliveMax;
			}
			mBlueUIHeadScriptList[nIndex].SetShowHead(headInfo);
		}
	}
	
	protected void UpdateResult()
	{
		BattleQueueInfo pBattle = BattleManager.GetInst().GetCurrentBattle();
		if (pBattle == null)
		{
			return;
		}
		
		// Each round has exactly one winner here: a result of 1 marks red as winner, and any other
		// value marks blue. For example, result 1 gives red the win sprite at full white and blue
		// the lose sprite tinted grey at 0.39.
		for (int nIndex = 0; nIndex < mRedResultList.Count; ++nIndex)
		{
			bool bRedSuc = pBattle.GetZhenResult(nIndex) == 1;
			
			UISprite pRedSprite = mRedResultList[nIndex];
			// mBlueResultList is indexed with the same count, so it must be at least as long as
			// mRedResultList.
			UISprite pBlueSprite = mBlueResultList[nIndex];
			
			pRedSprite.spriteName = bRedSuc ? sSucName : sLoseName;
			pRedSprite.color = bRedSuc ? new Color(1, 1, 1) : new Color((float)0.39, (float)0.39, (float)0.39);
			
			pBlueSprite.spriteName = !bRedSuc ? sSucName : sLoseName;
			pBlueSprite.color = !bRedSuc ? new Color(1, 1, 1) : new Color((float)0.39, (float)0.39, (float)0.39);
		}
	}
	
	protected void OnClickOkBtn(GameObject obj)
	{
		if (EvnOnClosePanel != null)
		{
			EvnOnClosePanel();
		}
		// The callback runs before the destroy, so the owner can restore its own layout while this
		// panel still exists.
		Destroy(gameObject);
	}
	
	public void RegisterClosePanelEvent(Delegate_OnClosePanel EvnClosePanel)
	{
		EvnOnClosePanel = EvnClosePanel;
	}
}
