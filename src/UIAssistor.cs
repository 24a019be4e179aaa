/*
 * Runs a help popup made of a main menu and six detail pages, with one of them visible at a time.
 * Awake wires each menu entry to a handler that hides whatever mGoCur points to, shows its own
 * page and stores that page in mGoCur. Every back button returns to mMain in the same way.
 * OnEnable resets the popup to the main menu each time it opens. The remaining buttons close the
 * popup and ask UIManager to show another screen, and some first set state that the next screen
 * reads.
 */
using UnityEngine;
using SanGuo.Common;

public class UIAssistor : UIPopupBase {
	public GameObject mMain;
	//显示
	public GameObject mGoGold;
	public GameObject mGoHero;
	public GameObject mGoTalent;
	public GameObject mGoWarcraft;
	public GameObject mGoLevUp;
	public GameObject mGoWash;
	public GameObject mExc;// 背景关闭按钮

	//详情界面
	public GameObject mGoGoldPage;
	public GameObject mBtnGoldBack;
	public GameObject mBtnTree;
	public GameObject mBtnTask;
	
	public GameObject mGoHeroPage;
	public GameObject mBtnHeroBack;
	public GameObject mBtnNeedHero;
	public GameObject mBtnTask2;
	
	public GameObject mGoTalentPage;
	public GameObject mBtnTalentBack;
	public GameObject mBtnWay;
	public GameObject mBtnMenJi;
	public GameObject mBtnLevelUp;
	
	public GameObject mGoWarcraftPage;
	public GameObject mBtnWarcraftBack;
	public GameObject mBtnTask3;
	
	public GameObject mGoLevUpPage;
	public GameObject mBtnLevUpBack;
	public GameObject mBtnTask4;
	public GameObject mBtnLevup;
	
	public GameObject mGoWashPage;
	public GameObject mBtnWashBack;
	public GameObject mBtnPayMoney;
	public GameObject mBtnLoginAward;

	/// <summary>
	/// Holds mMain or whichever detail page is showing. The switch handlers hide this object before
	/// they show the next one, so if it ever pointed at a hidden object, the page that is really
	/// visible would stay visible.
	/// </summary>
	private GameObject mGoCur;

	/// <summary>
	/// Listeners are bound once, in Awake, so every referenced object must be assigned in the
	/// inspector before the popup first wakes. Assigning with = replaces any onClick handler that
	/// object already had.
	/// </summary>
	void Awake()
	{
		UIEventListener.Get(this.mBtnGoldBack).onClick 		= OnClickBack;
		UIEventListener.Get(this.mBtnHeroBack).onClick 		= OnClickBack;
		UIEventListener.Get(this.mBtnLevUpBack).onClick 		= OnClickBack;
		UIEventListener.Get(this.mBtnTalentBack).onClick 	= OnClickBack;
		UIEventListener.Get(this.mBtnWarcraftBack).onClick 	= OnClickBack;
		UIEventListener.Get(this.mBtnWashBack).onClick 		= OnClickBack;

		UIEventListener.Get(this.mExc).onClick 				= OnClickHide;

		UIEventListener.Get(this.mGoGold).onClick 			= OnClickGold;
		UIEventListener.Get(this.mGoHero).onClick 			= OnClickHero;
		UIEventListener.Get(this.mGoTalent).onClick 			= OnClickTalent;
		UIEventListener.Get(this.mGoWarcraft).onClick 		= OnClickWarcraft;
		UIEventListener.Get(this.mGoLevUp).onClick 			= OnClickLevUp;
		UIEventListener.Get(this.mGoWash).onClick 			= OnClickWash;

		// Several buttons on different pages share one handler. For example, mBtnTree and mBtnWay
		// both open the Wlvr screen, and mBtnTask, mBtnTask3 and mBtnMenJi all open Task.
		UIEventListener.Get(this.mBtnTree).onClick 			= OnClickTaskUIWaiZhuan;
		UIEventListener.Get(this.mBtnTask).onClick 			= OnClickTaskUI;

		UIEventListener.Get(this.mBtnTask2).onClick 			= OnClickCardCompound;
		UIEventListener.Get(this.mBtnTask3).onClick 			= OnClickTaskUI;
		UIEventListener.Get(this.mBtnTask4).onClick 			= OnClickPVP;

		UIEventListener.Get(this.mBtnNeedHero).onClick 		= OnClickNeedHeroUI;
		UIEventListener.Get(this.mBtnWay).onClick 			= OnClickTaskUIWaiZhuan;
		UIEventListener.Get(this.mBtnMenJi).onClick 			= OnClickTaskUI;
		UIEventListener.Get(this.mBtnLevelUp).onClick 		= OnClickLevAdd;

		UIEventListener.Get(this.mBtnLevup).onClick 			= OnClickLevUpUI;

		UIEventListener.Get(this.mBtnPayMoney).onClick 		= OnClickMoney;
		UIEventListener.Get(this.mBtnLoginAward).onClick 	= OnClickAward;
	}

	void Update () {
	
	}

	void OnEnable()
	{
		// Reopening always lands on the main menu: every page is hidden and mGoCur is reset, so a
		// page left open when the popup was closed does not come back.
		mGoCur = mMain;
		mGoGoldPage.SetActive(false);
		mGoHeroPage.SetActive(false);
		mGoLevUpPage.SetActive(false);
		mGoTalentPage.SetActive(false);
		mGoWarcraftPage.SetActive(false);
		mGoWashPage.SetActive(false);

		mMain.SetActive(true);
	}

	void OnClickGold(GameObject go)
	{
		this.mGoCur.SetActive(false);
		this.mGoGoldPage.SetActive(true);
		this.mGoCur = this.mGoGoldPage;
	}

	void OnClickHero(GameObject go)
	{
		this.mGoCur.SetActive(false);
		this.mGoHeroPage.SetActive(true);
		this.mGoCur = this.mGoHeroPage;
	}

	void OnClickTalent(GameObject go)
	{
		this.mGoCur.SetActive(false);
		this.mGoTalentPage.SetActive(true);
		this.mGoCur = this.mGoTalentPage;
	}

	void OnClickWarcraft(GameObject go)
	{
		this.mGoCur.SetActive(false);
		this.mGoWarcraftPage.SetActive(true);
		this.mGoCur = this.mGoWarcraftPage;
	}
	/// <summary>
	/// Hides this popup, then opens StrengthUP with an argument array. The order true, null,
	/// HomePage must match what that screen reads from it.
	/// </summary>
	void OnClickLevAdd(GameObject go)
	{
		base.gameObject.SetActive(false);
		object[] ob=new object[]{true,null,GameUIType.HomePage};
		UIManager.GetIns().ShowUI(GameUIType.StrengthUP,ob);
	}
	void OnClickLevUp(GameObject go)
	{
		this.mGoCur.SetActive(false);
		this.mGoLevUpPage.SetActive(true);
		this.mGoCur = this.mGoLevUpPage;
	}

	void OnClickWash(GameObject go)
	{
		this.mGoCur.SetActive(false);
		this.mGoWashPage.SetActive(true);
		this.mGoCur = this.mGoWashPage;
	}
	/// <summary>
	/// All six back buttons share this handler. Because it works through mGoCur, it does not need
	/// to know which page is open.
	/// </summary>
	void OnClickBack(GameObject go)
	{
		this.mGoCur.SetActive(false);
		this.mMain.SetActive(true);
		this.mGoCur = this.mMain;
	}

	/// <summary>
	/// Closing from the background also brings up the Task_ChooseLev screen, but only when
	/// UIManager reports FightScene as the current UI.
	/// </summary>
	void OnClickHide(GameObject go)
	{
		base.gameObject.SetActive(false);
        
		if (UIManager.GetIns().CurShowUI==GameUIType.FightScene)
		{
			UIManager.GetIns().ShowUI(GameUIType.Task_ChooseLev);
		}

	}
	void OnClickBoss(GameObject go)
	{
		base.gameObject.SetActive(false);
		UIManager.GetIns().ShowUI(GameUIType.BossInvadeList);
	}

	/// <summary>
	/// Like the other jump handlers, the popup deactivates itself before ShowUI, so it is not left
	/// open over the screen that UIManager shows next.
	/// </summary>
	void OnClickTaskUI(GameObject go)
	{
		base.gameObject.SetActive(false);
		UIManager.GetIns().ShowUI(GameUIType.Task);
    }

	void OnClickPVP(GameObject go)
	{
		base.gameObject.SetActive(false);
		UIManager.GetIns().ShowUI(GameUIType.PVP);
    }

	void OnClickTaskUIWaiZhuan(GameObject go)
	{
		base.gameObject.SetActive(false);
		UIManager.GetIns().ShowUI(GameUIType.Wlvr);
		
	}

	void OnClickCardCompound(GameObject go)
	{
		base.gameObject.SetActive(false);

		// The flag on NewBagManager is raised before the bag screen is shown, so it is already set
		// by the time that screen opens.
		Assets.Script.Bag.NewBagManager.getInstance().BIsSkipToCardCompoundPanel = true;
        
		UIManager.GetIns().ShowUI(GameUIType.NormalBag);
    }

	void OnClickNeedHeroUI(GameObject go)
	{
		// Returns early and leaves the popup open when UIHelper reports the AskCard panel as
		// locked.
		if (UIHelper.IsLockedAskCardPanel(true)) return;		

		base.gameObject.SetActive(false);
		UIManager.GetIns().ShowUI(GameUIType.AskCard);
		
    }

	void OnClickTalentUI(GameObject GO)
	{
		base.gameObject.SetActive(false);
        UIManager.GetIns().ShowUI(GameUIType.Strength);
    }

	void OnClickLevUpUI(GameObject go)
	{
		base.gameObject.SetActive(false);
		UIManager.GetIns().ShowUI(GameUIType.Strength);

		// GetUI is called only after ShowUI, so the Strength screen has been shown before its
		// UIStrengthBack is told to select TopBar_ZhuanSheng.
		UIManager.GetIns().GetUI(GameUIType.Strength).GetComponent<Assets.Script.Controls.NewUICode.Strength.UIStrengthBack>().
			showUIPanel(Assets.Script.Controls.NewUICode.Strength.UIStrengthBack.TopBar.TopBar_ZhuanSheng);

	}

	void OnClickWashUI(GameObject go)
	{
		base.gameObject.SetActive(false);
		
		UIManager.GetIns().ShowUI(GameUIType.Strength);
	}
    
	void OnClickMoney(GameObject obj)
	{
		base.gameObject.SetActive(false);
        UIManager.GetIns().ShowUI(GameUIType.Recharge);
    }
	void OnClickAward(GameObject go)
	{
		base.gameObject.SetActive(false);
		UIManager.GetIns().ShowUI(GameUIType.RewardLogin);
	}

}
