/*
 * Shows the daily progress bar and its reward boxes. Each enable, and each reward state change
 * while enabled, recounts completed day rewards, sets the label and rolls the slider from its
 * current value to the new percentage. A coroutine then hands each box its reward info. Start
 * positions the first three bar icons using countTotal, which the OnEnable refresh before it has
 * set.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;

public class UIRewardDay : MonoBehaviour
{
	public UILabel labProgress;
	public UISlider filProgress;
	public Transform[] traBarIcon;
	public UIRewardDayBox[] scrBoxs;

	float countDone;
	float countTotal;
	float start;
	float end;
	/// <summary>
	/// Thresholds used only to place the bar icons; the boxes take their own thresholds from reward
	/// data.
	/// </summary>
	int[] boxNeeds = new int[]{3,6,9,12};

	List<RewardManager.GameRewardInfo> m_TaskProgressList = new List<RewardManager.GameRewardInfo>();
	
	void Start()
	{
		// Places icons along a 490-unit bar; e.g. countTotal 12 puts icon 0 at 1470/12 = 122.5.
		traBarIcon[0].transform.localPosition = new Vector3(490*boxNeeds[0]/countTotal,0,0);
		traBarIcon[1].transform.localPosition = new Vector3(490*boxNeeds[1]/countTotal,0,0);
		traBarIcon[2].transform.localPosition = new Vector3(490*boxNeeds[2]/countTotal,0,0);
	}


	void OnEnable()
    {
        RefreshRewardDay(null);
        MsgEventCenter.GetIns().RegisterEvent(MsgEvent.UIMsg_RewardStateChange, RefreshRewardDay);
    }

    void OnDisable()
    {
        MsgEventCenter.GetIns().UnRegisterEvent(MsgEvent.UIMsg_RewardStateChange, RefreshRewardDay);
    }

    void RefreshRewardDay(MsgEventParam param)
    {
        m_TaskProgressList = RewardManager.getInstance().GetRewardListByTaskType(RewardTypeByProperties.EAwd_TaskBox);
        if (m_TaskProgressList == null || m_TaskProgressList.Count == 0)
        {
            return;
        }

        List<RewardManager.GameRewardInfo> dayRewardList = RewardManager.getInstance().GetRewardList(RewardType.Day);
		
        int totalDone = 0;
        
        foreach (var item in dayRewardList)
        {
            if (item.GetState() == RewardState.Done)
            {
                totalDone++;
            }
        }

        // The last box's threshold is taken as the full length of the bar.
        countTotal = m_TaskProgressList[m_TaskProgressList.Count - 1].m_nTotalProgress;
		// e.g. 7 done of 12 gives the label 7/12 and end 58.3, which is rolled as the int 58.
		countDone = Mathf.Clamp(totalDone, 0, countTotal);
        labProgress.text = countDone + "/" + countTotal;

        start = filProgress.sliderValue * 100;
		end = countDone / countTotal * 100;
		
		if(isFirstAnim)
		{
			UIHelper.AddRollDigital(filProgress.gameObject, (int)start, (int)end, 0f);
		}
        else
		{
			UIHelper.AddRollDigital(filProgress.gameObject, (int)start, (int)end, 0.3f);
		}
        

		StartCoroutine(WaitForRefreshBox(0.5f));
    }
	
	/// <summary>
	/// Cleared inside WaitForRefreshBox before its first yield, and StartCoroutine runs that part
	/// at once, so only the first refresh jumps without animation.
	/// </summary>
	bool isFirstAnim = true;
	IEnumerator WaitForRefreshBox(float waitTime)
	{
		if(isFirstAnim)
		{
			isFirstAnim=false;
			yield return new WaitForSeconds(0f);
		}
		else
		{
			// Half a second lets the 0.3 s roll finish before the boxes change.
			yield return new WaitForSeconds(waitTime);
		}

		for (int i = 0; i < (Mathf.Min(m_TaskProgressList.Count,scrBoxs.Length)); i++)
		{
			scrBoxs[i].SetBoxInfo(m_TaskProgressList[i]);
		}
	}
}
