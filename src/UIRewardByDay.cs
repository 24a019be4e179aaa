/*
 * Drives the seven-day sign-in panel. Start fills the gift slots from the manager's table, gives
 * button i the day i + 1, and listens for UIMsg_Reward_7, so each stored reply redraws the buttons
 * through SetUITyId. A hot-update table event refills the slots while the panel is enabled.
 * Clicking the open day's button sends the claim and disables that button until the server reply
 * redraws it.
 */
using UnityEngine;
using CardGame.Enums;
using System.Collections.Generic;

public class UIRewardByDay : MonoBehaviour
{
    public GameObject[] mBtnGets;
    public GameObject mbtnClose;
    public GameObject msprFont;
    public GameObject rewardObj;
    public GameObject background;
	public List<UIDialogAwardItem> m_DialogAwardItemList = new List<UIDialogAwardItem>();

    int  clickDay = 0;
    // Use this for initialization
	void Start()
    {
        //加载显示事件侦听
        MsgEventCenter.GetIns().RegisterEvent(MsgEvent.UIMsg_Reward_7, SetDay7UI);

        SystemManager.GetInstance().RefreshMusic(null);
		ShowAllReward7Gift (null);
        // Button index i stands for day i + 1, and OnClickGet reads that day back from nData.
        for (int i = 0; i < mBtnGets.Length; i++)
        {
            UIEventListener.Get(mBtnGets[i]).onClick = OnClickGet;
            mBtnGets[i].GetComponent<UIUserData>().nData = i + 1;
        }
        UIEventListener.Get(mbtnClose).onClick = OnClose;

        // Runs the title scale animation every second, starting after a one-second wait.
        InvokeRepeating("SpriteFont", 1, 1);
    }
    void OnEnable()
    {
		MsgEventCenter.GetIns().RegisterEvent (MsgEvent.UIMsg_HotUdpateTable, ShowAllReward7Gift);
    }
    void OnDisable()
    {
		MsgEventCenter.GetIns().UnRegisterEvent (MsgEvent.UIMsg_HotUdpateTable, ShowAllReward7Gift);
    }
	private void ShowAllReward7Gift(MsgEventParam param)
	{
		// Assumes the table holds days 1 to Count with no gaps, and that the item list has at
		// least Count entries. Slot i - 1 shows day i.
		for (int i = 1; i <= RewardByDayManager.GetInst ().AllReward7Gift.Count; i++)
		{
            DialogAwardInfo awardInfo = RewardByDayManager.GetInst().GetReward7GiftByDay(i);
            
			m_DialogAwardItemList[i - 1].InitContent(awardInfo, AwardStyle.None);
		}
    }
    void OnDestroy()
    {
        MsgEventCenter.GetIns().UnRegisterEvent(MsgEvent.UIMsg_Reward_7, SetDay7UI);
    }
    void SetDay7UI(MsgEventParam param)
    {
        SetUITyId(RewardByDayManager.GetInst().RewardInfo7.ContinueDay, RewardByDayManager.GetInst().IsGeted7);
    }
    public void SetBtnOpen()
    {
        mbtnClose.SetActive(false);
        background.SetActive(false);
    }
	void OnClose(GameObject obj)
    {
        Destroy(gameObject);
        RewardByDayManager.GetInst().ContinueLead();
    }
    /// <summary>
    /// Past days show the claimed mark, future days show nothing, and only the current day can be
    /// clicked while it is unclaimed. For example, currDay 3 with isGeted false marks days 1 and 2,
    /// shows the effect on day 3 and enables only its collider.
    /// </summary>
    public void SetUITyId(int currDay, bool isGeted)
    {
        rewardObj.SetActive(true);
        GameObject geted = null;
        GameObject fx = null;
        for (int i = 0; i < mBtnGets.Length; i++ )
        {
            geted = mBtnGets[i].transform.FindChild("1 Geted").gameObject;
            fx = mBtnGets[i].transform.FindChild("2 Fx No").gameObject;

            // Every collider starts disabled, so a button is clickable only when the current-day
            // branch turns it back on.
            mBtnGets[i].collider.enabled = false;

            int day = i + 1;
            if (day < currDay)
            {
                geted.SetActive(true);
                fx.SetActive(false);
            }
            else if (day == currDay)
            {
                geted.SetActive(isGeted);
                fx.SetActive(!isGeted);
                if (!isGeted)
                {
                    mBtnGets[i].collider.enabled = true;
                }
               
            }
            else
            {
                geted.SetActive(false);
                fx.SetActive(false);
            }
        }
    }
    void OnClickGet(GameObject obj)
    {
		clickDay = obj.GetComponent<UIUserData>().nData;
        RewardByDayManager.GetInst().SendClickDay(clickDay);
        // Disabled at once so the day cannot be sent twice before the reply redraws the buttons.
        obj.collider.enabled = false;
        GameObject fx = obj.transform.FindChild("2 Fx No").gameObject;
        fx.SetActive(false);
    }
    void SpriteFont()
    {
        // Four tweens take the scale from 1 to 1.35, then 1.2, then 1.3 and back to 1. Each later
        // call's fifth argument is the sum of the earlier calls' fourth arguments (0, 6, 9, 12).
        TweenVector3.Begin(msprFont, new Vector3(1, 1, 1), new Vector3(1.35f, 1.35f, 1), 6, 0, VectorType.Scale, string.Empty, null);
        TweenVector3.Begin(msprFont, new Vector3(1.35f, 1.35f, 1), new Vector3(1.2f, 1.2f, 1), 3, 6, VectorType.Scale, string.Empty, null);
        TweenVector3.Begin(msprFont, new Vector3(1.2f, 1.2f, 1), new Vector3(1.3f, 1.3f, 1), 3, 9, VectorType.Scale, string.Empty, null);
        TweenVector3.Begin(msprFont, new Vector3(1.3f, 1.3f, 1), new Vector3(1, 1, 1), 3, 12, VectorType.Scale, string.Empty, null);
    }
}
