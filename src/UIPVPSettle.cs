/*
 * Shows the result screen after a fight, where type 5 selects the points panel and any other type
 * the treasure-grab panel. UpdateUI stores the message, resets the grab flag, switches between the
 * two sub-panels, sets names, leader heads and the win or lose mark, and starts the star
 * animation. It then fills either the grab outcome or the points and rewards. OnCloseBtn hides the
 * panel and opens the next screen, chosen by the flags UpdateUI left behind. The lineup button
 * loads the both-sides lineup under mPVPLineupParent and slides this panel aside until that lineup
 * calls back to close.
 */
using UnityEngine;
using System.Collections.Generic;
using CardGame.Enums;
using CardGame;
using System.Collections;
using Assets.Script.Common;

public class UIPVPSettle : MonoBehaviour
{	
	public GameObject mWin;
	public GameObject mLose;
    public UILabel mRedName;   
    public UILabel mBlueName;
	public UIPrefab mRedHead;
	public UIPrefab mBlueHead;
	public List<GameObject> mStarList = new List<GameObject>();
	public List<GameObject> mStarEffectList = new List<GameObject>();
	public float StarEffectDurationTime = 0.3f;
	public UILabel mPVPPoint;
	public UILabel mPVPPointTittle;
	public UILabel wuXunBase;
	public UILabel wuXunAdd;
	public UILabel wuXunTotal;

	public GameObject mPVPLineupParent;
	
	public GameObject mRewardRoot;
    public GameObject mRewardBakcground;

	/// <summary>
	/// The last message passed to UpdateUI; SetPvpPoint, SetPvpReward and PlayFightEvaluate read
	/// it, so they rely on UpdateUI having run.
	/// </summary>
	CardGame.Enums.TaskBattleRequest mMsg;
	
	bool isWuDou = false;
	/// <summary>
	/// Piece id from a successful grab, passed to the compose screen on close.
	/// </summary>
	int m_iTreasurePieceID = 0;

    public GameObject mPVPLineupBtn;
    public GameObject mCloseBtn;

    public GameObject panelWuDou;
    public GameObject panelTreasure;
    public UILabel mLabelGrabNum;
    public UILabel mLabelGrabName;
    public GameObject mObjectFailTip;
    public GameObject mGrabIcon;
    public GameObject mObjectTreasureFail;
    public GameObject mObjectTreasurePieceName;
    public GameObject mObjectTreasureIcon;
    public GameObject mobjectSuccess;
    public GameObject mThisPanel;
    public UITable m_Table;

	/// <summary>
	/// Set only by the resultInt 2 branch; it decides the close navigation.
	/// </summary>
	bool m_bGrabSuccess = false;
	void Start()
	{
        UIEventListener.Get(mCloseBtn).onClick = OnCloseBtn;
        UIEventListener.Get(mPVPLineupBtn).onClick = OnPVPLineupPanel;
	}

    public void UpdateUI(CardGame.Enums.TaskBattleRequest mResult, CardGame.Enums.PlunderPVPResult grabTreasure)
	{
        mMsg = mResult;       
		m_bGrabSuccess = false;
		isWuDou = false;

		foreach (GameObject obj in mStarList)
		{
			obj.SetActive(false);
		}

        // A fight type of 5 selects the points panel; any other type selects the treasure panel.
        isWuDou = mResult.fightType == 5;
        panelWuDou.SetActive(isWuDou);
        panelTreasure.SetActive(!isWuDou);
		
		mRedName.text = mResult.redPlayerName;
		mBlueName.text = mResult.bluePlayerName;
		
		// The leader is found by using the leader position as an index into that side's template
		// ids; for example, redLearderPos 2 shows the head of redTIDs[2].
		UIHelper.SetCardHead(mRedHead, (int)mResult.result.redTIDs[(int)mResult.result.redLearderPos]);
		UIHelper.SetCardHead(mBlueHead, (int)mResult.result.blueTIDs[(int)mResult.result.blueLearderPos]);
		
		mWin.SetActive(mResult.result.result == (int)FightResult.eRedWin);
		mLose.SetActive(mResult.result.result != (int)FightResult.eRedWin);
		
		// The coroutine reads mMsg, which is why the message is stored first.
		StartCoroutine(PlayFightEvaluate());
		
        mObjectTreasureIcon.SetActive(false);
        // 显示夺宝数据
        if (!isWuDou)
		{
            // Without a grab result or the grab label, the treasure widgets are left unchanged and
            // TreasureBefall is skipped.
            if (mLabelGrabNum != null && grabTreasure != null)
            {
                  
                mPVPPoint.text = string.Empty;

                // resultInt 1 is a failure that still lists the battle rewards; 2 is a success
                // whose first reward entry is the grabbed piece; 0 is a failure with the fail tip
                // and no rewards. Other values change none of these widgets.
                if (grabTreasure.resultInt == 1)
                {
                    SetPvpReward(mRewardRoot);
                    mPVPPointTittle.text = UIHelper.GetString(ErrCodeEnum.TreasureGrabFail);
                    mObjectTreasureFail.SetActive(true);
                    mobjectSuccess.SetActive(false);
                    mObjectTreasurePieceName.SetActive(false);
                    mObjectFailTip.SetActive(false);
                    mObjectTreasureIcon.SetActive(false);
                }
                else if (grabTreasure.resultInt == 2)
                {

                      
                    List<DialogAwardInfo> lReward = UIHelper.GetRewardInfo(grabTreasure.rewardStr);
                    // Assumes the reward string yields at least one entry and that its id has an
                    // item template.
                    DialogAwardInfo mTreasure = lReward[0];
                    Assets.Script.Item.Model.BaseItem pItem = Assets.Script.Item.ItemManager.getInstance().getItemTemplate((int)mTreasure.mID);
                    m_iTreasurePieceID = (int)mTreasure.mID ;
                    UIHelper.SetHeadIconSprite(mGrabIcon, pItem.nImage);
                    mLabelGrabName.text = pItem.name;
                    mLabelGrabNum.text = string.Empty;
                    mPVPPointTittle.text = UIHelper.GetString(ErrCodeEnum.TreasureGrabSucccesss);
                    mObjectTreasureFail.SetActive(false);
                    mobjectSuccess.SetActive(true);
                    mObjectTreasurePieceName.SetActive(true);
                    mObjectFailTip.SetActive(false);
                    mObjectTreasureIcon.SetActive(true);
                    m_bGrabSuccess = true;
                }
                else if (grabTreasure.resultInt == 0)
                {
                    mPVPPointTittle.text = UIHelper.GetString(ErrCodeEnum.TreasureGrabFail);
                    mObjectTreasureFail.SetActive(true);
                    mobjectSuccess.SetActive(false);
                    mObjectTreasurePieceName.SetActive(false);
                    mObjectFailTip.SetActive(true);
                    mObjectTreasureIcon.SetActive(false);
                }
                // Runs for every result value, including ones matched by no branch above.
                TreasureBefall(mResult);
            }
		}
        else if (isWuDou)
        {
            SetPvpPoint();
            SetPvpReward(mRewardRoot);
            mObjectTreasureFail.SetActive(false);
            mPVPPointTittle.text = UIHelper.GetString(ErrCodeEnum.PVPPoint) + mResult.rewardResult.rwPVPPoint.ToString();
        }
        // Repositions the table after widgets were switched on or off, so the layout follows the
        // visible set.
        m_Table.repositionNow = true;
	}
	
	private void SetPvpPoint()
	{       
		wuXunBase.text = mMsg.rewardResult.rwPVPPoint.ToString();
    }
	
	private void SetPvpReward(GameObject GObj)
	{
		// Collects rewards in a fixed order: roles and equipment with a count of 1, props with
		// their own count, silver and gold under fixed item ids when above zero, and then entries
		// parsed from the reward string.
		List<DialogAwardInfo> awardInfoList = new List<DialogAwardInfo>();
		int[] roleIdArray = mMsg.rewardResult.rwRole;
        int[] equipIdArray = mMsg.rewardResult.rwEquip;
        IDNum[] propIdNumArray = mMsg.rewardResult.rwLikeProp;
        string strItemReward = mMsg.rewardResult.strReward;

		if (roleIdArray != null && roleIdArray.Length > 0)
		{
			for (int i = 0; i < roleIdArray.Length; ++i)
			{
				awardInfoList.Add(new DialogAwardInfo(UIHelper.GetAwardTypeByID(roleIdArray[i]), roleIdArray[i], 1, false));
			}
		}
		
		if (equipIdArray != null && equipIdArray.Length > 0)
		{
			for (int i = 0; i < equipIdArray.Length; i ++)
			{
                awardInfoList.Add(new DialogAwardInfo(UIHelper.GetAwardTypeByID(equipIdArray[i]), equipIdArray[i], 1, false));
			}
		}
		
        if (propIdNumArray != null && propIdNumArray.Length > 0)
        {
            for (int i = 0; i < propIdNumArray.Length; i++)
            {
                awardInfoList.Add(new DialogAwardInfo(UIHelper.GetAwardTypeByID(propIdNumArray[i].ID), propIdNumArray[i].ID, propIdNumArray[i].Num, false));
            }
        }

		if (mMsg.rewardResult.rwSilver > 0)
		{
			awardInfoList.Add(new DialogAwardInfo(UIHelper.GetAwardTypeByID(5100030), 5100030, mMsg.rewardResult.rwSilver, false));
		}
		
		if (mMsg.rewardResult.rwGold > 0)
		{
			awardInfoList.Add(new DialogAwardInfo(UIHelper.GetAwardTypeByID(5100031), 5100031, mMsg.rewardResult.rwGold, false));
		}

        if (strItemReward != null && strItemReward != string.Empty)
        {
            awardInfoList.AddRange(UIHelper.GetRewardInfo(strItemReward));
        }
		
		// With no entries, the background and root are hidden and each child of the root is also
		// deactivated.
		bool isActive = awardInfoList.Count > 0 ;
        mRewardBakcground.SetActive(isActive);
		GObj.SetActive(isActive);

        if (isActive)
		{
			UIHelper.SetDialogAward(GObj, awardInfoList, 110);
		}
		else
		{
			for (int i = 0; i < GObj.transform.childCount; i ++)
			{
				Transform tt = GObj.transform.GetChild(i);
				tt.gameObject.SetActive(false);
			}
		}
		 
	}
	/// <summary>
	/// 播放战斗评价动画
	/// </summary>
	/// <returns></returns>
	IEnumerator PlayFightEvaluate()
	{
		int nPlayIndex = 0;
		// fightSource sets how many stars light up, capped at three by the three blocks. For
		// example, 2 lights mStarList[0] and [1] with the first two sounds and effects, waits
		// StarEffectDurationTime after each, and skips the third; zero or less lights none.
		if (mMsg.result.fightSource > nPlayIndex)
		{
            GameObject mEffectZhandou_xingji = UIHelper.GetEffectZhandou_xingji1();
			mStarList[nPlayIndex].SetActive(true);
			GameObject obj = NGUITools.AddChild(mStarList[nPlayIndex], mEffectZhandou_xingji);
			mStarEffectList.Add(obj);
			++nPlayIndex;
			AudioPlayer.GetIns().PlayEffectSound("Media/Sound/Win_star1");
			yield return new WaitForSeconds(StarEffectDurationTime);
			DestroyImmediate(mEffectZhandou_xingji);
		}

		if (mMsg.result.fightSource > nPlayIndex)
		{
            GameObject mEffectZhandou_xingji = UIHelper.GetEffectZhandou_xingji2();
			mStarList[nPlayIndex].SetActive(true);
			GameObject obj = NGUITools.AddChild(mStarList[nPlayIndex], mEffectZhandou_xingji);
			mStarEffectList.Add(obj);
			++nPlayIndex;
			AudioPlayer.GetIns().PlayEffectSound("Media/Sound/Win_star2");
			yield return new WaitForSeconds(StarEffectDurationTime);
			DestroyImmediate(mEffectZhandou_xingji);
		}

		if (mMsg.result.fightSource > nPlayIndex)
		{
            GameObject mEffectZhandou_xingji = UIHelper.GetEffectZhandou_xingji3();
			mStarList[nPlayIndex].SetActive(true);
			GameObject obj = NGUITools.AddChild(mStarList[nPlayIndex], mEffectZhandou_xingji);
			mStarEffectList.Add(obj);
			++nPlayIndex;
			AudioPlayer.GetIns().PlayEffectSound("Media/Sound/Win_star3");
			yield return new WaitForSeconds(StarEffectDurationTime);
			DestroyImmediate(mEffectZhandou_xingji);
		}
	}
	
	protected void OnCloseBtn(GameObject obj)
	{
		gameObject.SetActive(false);

        TreasureGrabRefreshPlayer();

        // For a type 5 fight, the ask dialog is shown only when PVPManager reports WuDouCanAdd.
        if (isWuDou && PVPManager.GetIns().WuDouCanAdd)
        {
			UIPopupErrorManager.GetInst().ShowClientError(ErrCodeEnum.PVPAddContent, DialogType.AskAbout, null, ErrCodeEnum.PVPAddTitle, null);
        }
    }
	
	protected void OnPVPLineupPanel(GameObject obj)
	{
        UIPVPLineup pvUiLienup = UIHelper.LoadPrefabPanel<UIPVPLineup>(mPVPLineupParent, "NewUIPrefab/BothBattle");
        if (pvUiLienup == null)
		{
			return;
		}
		pvUiLienup.RegisterClosePanelEvent(OnClosePVPLineup);
		// UpdateUI is called with its defaults, type 0 and no role, so the lineup shows mOkBtn
		// rather than YwButton.
		ShowPVPLineup(true);
		pvUiLienup.UpdateUI();
	}
	
	private void OnClosePVPLineup()
	{
		ShowPVPLineup(false);
	}
	
	private void ShowPVPLineup(bool bVisible)
	{
		mPVPLineupParent.SetActive(bVisible);
		if (bVisible)
		{
			// While the lineup is shown this panel sits at x 700; closing it returns x to 0,
			// keeping y and z.
			mThisPanel.transform.position = new Vector3(700, mThisPanel.transform.position.y, mThisPanel.transform.position.z);
		}
		else
		{
			mThisPanel.transform.position = new Vector3(0, mThisPanel.transform.position.y, mThisPanel.transform.position.z);
		}
	}

    private void TreasureGrabRefreshPlayer()
    {
		// A successful grab opens HomePage and then TreasureCompose with the grabbed piece id;
		// otherwise a type 5 fight returns to PVP and anything else to GrabTreasure.
		if (m_bGrabSuccess)
		{
			UIManager.GetIns().ShowUI(SanGuo.Common.GameUIType.HomePage);
			UIManager.GetIns().ShowUI(SanGuo.Common.GameUIType.TreasureCompose, m_iTreasurePieceID);
		}
		else if (isWuDou)
		{
			UIManager.GetIns().ShowUI(SanGuo.Common.GameUIType.PVP);
		}
		else
		{
			UIManager.GetIns().ShowUI(SanGuo.Common.GameUIType.GrabTreasure);
		}
        
        
    }

    private void TreasureBefall(CardGame.Enums.TaskBattleRequest mResult)
    {
        // A non-empty befall string is parsed; if it yields entries, only the first is tagged
        // before the whole list goes to the award dialog.
        if (mResult.rewardResult.strTreasureBefall != string.Empty)
        {
            List<DialogAwardInfo> rewardList = UIHelper.GetRewardInfo(mResult.rewardResult.strTreasureBefall);
            if (rewardList.Count > 0)
            {
                rewardList[0].m_strDialogBoxDescript = "Award";
                UIPopupErrorManager.GetInst().ShowClientError(string.Empty, DialogType.Award, null, string.Empty, rewardList, 0);
            }
        }
    }

}
