/*
 * Shows the result of a ranked ladder fight: names, leader heads, win or lose, and the ladder
 * points won. UpdateUI also builds a RankRoleInfo for the blue side, which the lineup button hands
 * to UIPVPLineup so its view-enemy button can request that rival's cards. Closing hides the panel
 * and asks CharacterManager for the rank list again.
 */
using UnityEngine;
using CardGame.Enums;
using CardGame;
using Assets.Script.Common;

public class UIRankStory : MonoBehaviour
{	


	
	public GameObject mWin;

	public GameObject mLose;
	
    public UILabel mRedName;
    
    public UILabel mBlueName;
	
	public UIPrefab mRedHead;

	public UIPrefab mBlueHead;

	public UILabel mPVPPoint;

	public GameObject mPVPLineupBtn;
	public GameObject mCloseBtn;
	public GameObject mPVPLineupParent;
	
	CardGame.Enums.TaskBattleRequest mMsg;

	public GameObject mThisPanel;
	private RankRoleInfo enemy;
	void Start()
	{
		UIEventListener.Get(mCloseBtn).onClick = OnCloseBtn;
		UIEventListener.Get(mPVPLineupBtn).onClick = OnPVPLineupPanel;
	}

	public void UpdateUI(CardGame.Enums.TaskBattleRequest mResult, CardGame.Enums.PlunderPVPResult grabTreasure)
	{
		// The rival record takes the blue side's rank after the battle, its troop template ids,
		// its id and its name.
		enemy = new RankRoleInfo();
		enemy.rankNum = mResult.blueRankAfterBattle;
        enemy.m_iArrayTroop = mResult.result.blueTIDs;
		enemy.nRoleId = mResult.blueID;
		enemy.sName = mResult.bluePlayerName;

        mMsg = mResult;

		mPVPPoint.text = mMsg.rewardResult.rwWinLadderPoint.ToString();

		mRedName.text = mResult.redPlayerName;
		mBlueName.text = mResult.bluePlayerName;

		UIHelper.SetCardHead(mRedHead, (int)mResult.result.redTIDs[(int)mResult.result.redLearderPos]);
		UIHelper.SetCardHead(mBlueHead, (int)mResult.result.blueTIDs[(int)mResult.result.blueLearderPos]);

		mWin.SetActive(mResult.result.result == (int)FightResult.eRedWin);
		mLose.SetActive(mResult.result.result != (int)FightResult.eRedWin);
	}

	protected void OnCloseBtn(GameObject obj)
	{
		gameObject.SetActive(false);
        CharacterManager.GetInst().RequestRankList();
	}
	
	protected void OnPVPLineupPanel(GameObject obj)
	{
		UIPVPLineup pvUiLienup = UIHelper.LoadPrefabPanel<UIPVPLineup>(mPVPLineupParent, "NewUIPrefab/BothBattle");
        if (pvUiLienup == null)
		{
			return;
		}
		pvUiLienup.enabled = true;
		pvUiLienup.RegisterClosePanelEvent(OnClosePVPLineup);
		ShowPVPLineup(true);
		// Type 1 makes the lineup show YwButton and keep this rival record for its enemy card
		// request.
		pvUiLienup.UpdateUI(1, enemy);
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
			// Same layout shift as the settle panel: x 700 while the lineup shows, back to 0 when
			// its close callback fires.
			mThisPanel.transform.position = new Vector3(700, mThisPanel.transform.position.y, mThisPanel.transform.position.z);
		}
		else
		{
			mThisPanel.transform.position = new Vector3(0, mThisPanel.transform.position.y, mThisPanel.transform.position.z);
		}
	}


}
