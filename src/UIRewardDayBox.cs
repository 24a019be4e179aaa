/*
 * Shows one reward box on the daily progress bar. SetBoxInfo, called by UIRewardDay, stores the
 * box's reward and picks one of three visual states. Depending on that state, a click previews the
 * rewards, requests the claim, or reports that the reward was already taken.
 */
using UnityEngine;
using System.Collections.Generic;
public class UIRewardDayBox : MonoBehaviour
{
	public GameObject[] objStates;
	public UILabel labFinishCount;

	/// <summary>
	/// Stays GroupNoDone only until the first SetBoxInfo; a click then behaves as it does for
	/// Doing.
	/// </summary>
	public RewardState currState= RewardState.GroupNoDone;
	int done;
	int max;
	RewardManager.GameRewardInfo  rewardInfo;
	int boxId;
	bool isGeted;
	bool isFirst = true;

	void Start()
	{
		UIEventListener.Get(gameObject).onClick += ClickBox;
	}

	void OnEnable()
	{

	}
	
	void OnDisable()
	{

	}

	List<DialogAwardInfo> awardList = new List<DialogAwardInfo>();
	void ClickBox(GameObject obj)
	{
		if (currState == RewardState.GroupNoDone || currState == RewardState.Doing)
		{
			//弹出奖励信息
			string data = string.Empty;
			// Each nonzero slot adds type#id#num, later ones after a |; e.g. slots 1 and 3 give
			// t1#i1#n1|t3#i3#n3.
			if (rewardInfo.m_nRewardItemNum != 0)
			{
				data += rewardInfo.m_GiftType + "#" + rewardInfo.m_nRewardItemId + "#" + rewardInfo.m_nRewardItemNum;
			}
			if (rewardInfo.m_nRewardItemNum2 != 0)
			{
				data += "|" + rewardInfo.m_GiftType2 + "#" + rewardInfo.m_nRewardItemId2 + "#" + rewardInfo.m_nRewardItemNum2;
			}
			if (rewardInfo.m_nRewardItemNum3 != 0)
			{
				data += "|" + rewardInfo.m_GiftType3 + "#" + rewardInfo.m_nRewardItemId3 + "#" + rewardInfo.m_nRewardItemNum3;
			}
			awardList = UIHelper.GetRewardInfoCustom(data);
			UIPopupErrorManager.GetInst().ShowClientError(null, DialogType.Award, null, UIHelper.GetString(ErrCodeEnum.BoxDetail), awardList);
		}
		else if (currState == RewardState.Finish)
		{
			RewardManager.getInstance().RequestReward(boxId);
		}
        else if (currState == RewardState.Done)
        {
            UIPopupErrorManager.GetInst().ShowClientError(ErrCodeEnum.HaveGetDayReward, DialogType.Error, null, ErrCodeEnum.NULL, null);
        }
	}
	
	public void SetBoxInfo(RewardManager.GameRewardInfo rewardInfo)
	{
		this.rewardInfo = rewardInfo;
		done = rewardInfo.m_nCurProgress;
		max = rewardInfo.m_nTotalProgress;
		boxId = rewardInfo.m_nId;

		// Progress below the threshold counts as Doing whatever the reward reports; at or above
		// it, Finish means claimable and any other state is shown as claimed (Done).
		if (done < max)
		{
			SetUI(0);
			currState = RewardState.Doing;
		}
		else if (rewardInfo.GetState() == RewardState.Finish)
		{
			SetUI(1);
			currState = RewardState.Finish;
		}
		else
		{
			SetUI(2);
			currState = RewardState.Done;
		}

		// e.g. max 6 gives the TaskName text followed by X6.
		labFinishCount.text = UIHelper.GetString(ErrCodeEnum.TaskName) + " X" + max.ToString();
	}


	/// <summary>
	/// Activates only objStates[index] and hides the rest; the first UISprite found on it or below
	/// it gets alpha 1.
	/// </summary>
	void SetUI(int index)
	{

		for (int i = 0; i < objStates.Length; i++)
		{
			if (i == index)
			{
				objStates[i].SetActive(true);
				UISprite temp = objStates[i].GetComponentInChildren<UISprite>();
				if(null !=temp)
				{
					temp.alpha = 1f;
				}
			}
			else
			{
				objStates[i].SetActive(false);
			}
		}
	}
	
}
