/*
 * Hosts the school popup: a row of tab buttons that each open a child screen, plus a header
 * showing the player's points, level, bonuses and a progress bar. OnEnable refreshes the header
 * and subscribes UpdateSchoolPoint to the main player info refresh event, and OnDisable
 * unsubscribes it. UpdateSchoolPoint reads the level info from SchoolFieldManger, unlocks the tabs
 * below info.lockPage, flashes a newly unlocked tab and animates the progress bar. LoadResource
 * fills the lists of the three child scripts from prefabs.
 */
using Assets.Script.Common;
using Assets.Script.Controls.NewUICode.Main;
using Assets.Script.Controls.NewUICode.UICoumon;
using SanGuo.Common;

using System.Collections;

using UnityEngine;

public class UISchoolParent : UIPopupBase {
	/// <summary>
	/// These arrays are indexed together with one shared index, so btnLockObjs, btnLockFX and
	/// objPanels must follow objBtns' order, and btnLockObjs needs at least objBtns.Length entries.
	/// </summary>
	public GameObject[] objBtns;
	public GameObject[] objPanels;
	public GameObject[] btnLockObjs;
	public GameObject[] btnLockFX;

	//--玩家相关提示
	public UILabel playerPointHave;     //玩家现有军功
	public UILabel playerPointNeed;     //玩家升级所需
	public UILabel playerAddTiLi;       //体力加成
	public UILabel playerAddJinLi;      //精力加成
	public UISliderMove playerProgress; //进度条
	public UILabel schoolLv;            //等级


	//--库位子界面
	public UISchoolField fieldScript;
	public UISchoolFieldArm armScript;
	public UISchoolFieldPosition posScript;

    #region 动画

    private float moveTime = 0.5f;
	public SchoolLevelInfo info = new SchoolLevelInfo();
	/// <summary>
	/// The level last reached by the progress animation. It is updated only at the end of
	/// WaitForExp, and the next refresh counts as a level up when info.lv exceeds it.
	/// </summary>
	private int currSchoolLevel;
	private float start;
	private float end;
	private bool isFirstAnim = true;
	private bool isLevelUp;

	private bool isFirstLock = true;

	/// <summary>
	/// The lockPage seen on the first refresh. A later, larger value means a new tab unlocked while
	/// the popup was in use.
	/// </summary>
	private int loginLockPage;

	#endregion



	void Start()
	{
		for(int i=0;i<objBtns.Length;i++)
		{
			UIEventListener.Get(objBtns[i]).onClick += OnClickBtns;
		}
	}

	#region 事件	

    


	void OnEnable()
	{
		UpdateSchoolPoint(null);
		MsgEventCenter.GetIns().RegisterEvent(MsgEvent.UIMsg_RefreshMainPlayerInfo, new EventMsg.OnEvent(UpdateSchoolPoint));
    
    }
	
	void OnDisable()
	{		
		MsgEventCenter.GetIns().UnRegisterEvent(MsgEvent.UIMsg_RefreshMainPlayerInfo, new EventMsg.OnEvent(UpdateSchoolPoint));
	}

	void OnClickBtns(GameObject sender)
	{
		// Finds the index of the sender; a sender that is not in objBtns falls back to index 0.
		int i=0;
		for(int j=0;j<objBtns.Length;j++)
		{
			if(sender==objBtns[j])
			{
				i=j;
			}
		}
		int openLevel = SchoolFieldManger.GetInstance().btnOpenLvArr[i];
		string[] str = new string[] { openLevel.ToString() };
		// Tabs at or past lockPage are refused with an error that names the level from
		// btnOpenLvArr. For example, a lockPage of 2 allows tabs 0 and 1 only.
		if (i >= info.lockPage)
		{
			UIPopupErrorManager.GetInst().ShowClientError(
				UIHelper.GetString(ErrCodeEnum.SchoolLevelOpen, str),
				DialogType.Error
				);
			return;
		}

		// The target screen comes from the UIShowUIType component on the button itself, not from
		// objPanels.
		GameUIType type = sender.GetComponent<UIShowUIType>().UIType;
		UIManager.GetIns().ShowUI(type);
    }
	
	#endregion	
	
	public override void ChangeChild (UIChildPopup uiChildPopup)
	{
		// Highlights the tab whose panel UIType matches UIManager's current screen and
		// unhighlights the others, so objPanels[i] must belong to objBtns[i].
		for(int i=0; i<objPanels.Length; i++)
		{
			GameUIType currType  = UIManager.GetIns().CurShowUI;
			GameUIType panelType = objPanels[i].GetComponent<UIChildPopup>().UIType;

			if(currType == panelType)
			{
				UIHelper.ShowPanel(objBtns[i],true,false);
			}
			else
			{
				UIHelper.ShowPanel(objBtns[i],false,false);
			}
		}
	}

	public override void ShowControls ()
	{
		base.ShowControls();
	}

	#region 资源加载
	public override void LoadResource ()
	{
		InstantiateList (ref fieldScript.countryPanels, fieldScript.mListObj.transform, "NewUIPrefab/SchoolCountry",4, 0.2f);
		InstantiateList (ref armScript.mItems, armScript.mGridObj.transform, "NewUIPrefab/SchoolArm",4, 0.2f);
		InstantiateList (ref posScript.mItems, posScript.mGridObj.transform, "NewUIPrefab/SchoolItem",3 , 0.3f);


	}

	#endregion

	private void UpdateSchoolPoint(MsgEventParam parma)
	{		
		//获取军功库位提示信息
		info = SchoolFieldManger.GetInstance().GetSchoolInfoByUsed();
        
		if (isFirstLock)
		{
			isFirstLock = false;
			loginLockPage = info.lockPage;
		}
        
		// A lockPage higher than before triggers the unlock flash and a level-up message.
		// loginLockPage is raised first, so the same unlock is not announced again.
		if (info.lockPage > loginLockPage)
		{
			loginLockPage = info.lockPage;
			StartCoroutine(WaitForFX(loginLockPage));
			UIPopupErrorManager.GetInst().ShowClientError(
				ErrCodeEnum.SchoolLevelUp, 
				DialogType.Error
				);
		}

        
		//军功值
		playerPointHave.text = CharacterManager.GetInst().mCharacterInfo.mSchoolPoint.ToString();

        
        //等级
        schoolLv.text = info.lv.ToString();
		// The points still needed: the next level's need minus mSchoolPointAll, for example 500 -
		// 320 = 180.
		int point         = (SchoolFieldManger.GetInstance().GetSchoolInfoByLv(info.lv+1).need - CharacterManager.GetInst().mCharacterInfo.mSchoolPointAll);
        
		playerPointNeed.text= point.ToString();

		playerAddTiLi.text  = info.addApMax.ToString();
		playerAddJinLi.text = info.addHpMax.ToString();

        
        

        #region 动画
		if (info.lv > currSchoolLevel)
		{
			isLevelUp = true;
		}
		else
		{
			isLevelUp = false;
		}

		start = playerProgress.GetComponent<UISlider>().sliderValue*100;
		// The bar target in percent is 1 - remaining / next level need; 180 remaining out of 400
		// gives 55.
		end   = (1.0f - (float)point / (float)SchoolFieldManger.GetInstance().GetNextLevelNeed(info.lv))* 100;

		// The first refresh jumps straight to the target with zero duration. Later refreshes
		// animate over moveTime, or run WaitForExp when the level went up.
		if (isFirstAnim)
		{
			isFirstAnim = false;
			UIHelper.AddRollDigital(playerProgress.gameObject, (int)start, (int)end, 0, null, string.Empty, null, true);
		}
		else
		{
			if (isLevelUp)
			{
				// Stopping by name before restarting keeps two fill animations from overlapping;
				// StopCoroutine with a string stops only coroutines that were started by name.
				StopCoroutine("WaitForExp");
				StartCoroutine("WaitForExp");
			}
			else
			{
				UIHelper.AddRollDigital(playerProgress.gameObject, (int)start, (int)end, moveTime, null, string.Empty, null, true);
			}
		}
		//--资源初始化
		for (int i = 0; i < objBtns.Length; i++)
		{
			if (i < info.lockPage)
			{
				btnLockObjs[i].SetActive(false);
			}
			else
			{
				btnLockObjs[i].SetActive(true);
			}
		}
        #endregion
    }

	IEnumerator WaitForFX(int index)
	{
		// lockPage counts the unlocked tabs, so the newest unlocked tab sits at index lockPage -
		// 1. Its flash is shown for three seconds.
		index     -= 1;
		int arrIndex = index;
		btnLockFX[arrIndex].SetActive(true);
		yield return new WaitForSeconds(3.0f);
		btnLockFX[arrIndex].SetActive(false);
	}

	IEnumerator WaitForExp()
	{
		// Fills the bar to 100, waits a little longer than the roll takes, then rolls from 0 to
		// the new target and records the level for later comparisons.
		UIHelper.AddRollDigital(playerProgress.gameObject, (int)start, 100, moveTime, null, string.Empty, null, true);
		yield return new WaitForSeconds(moveTime*1.2f);
		UIHelper.AddRollDigital(playerProgress.gameObject, 0, (int)end, moveTime, null, string.Empty, null, true);

		currSchoolLevel = info.lv;
	}
}
