/*
 * Drives a three-tab reward window (day, normal task, achievement) over one fixed pool of row
 * objects. LoadResource builds the pool once, and RefreshRewardList fills it from RewardManager
 * for the tab held in curPageType. Each tab click handler sets panel offsets before calling
 * RefreshRewardList. While the window is enabled, two message events rerun the fill for the
 * current tab and refresh the three badge counts. Awake records the scroll panel's untouched
 * position and clip, and OnDisable puts them back and resets curPageType, so the default tab
 * reopens from a known layout.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System.Collections.Generic;
using SanGuo.Common;

public class UIReward : UIPopupBase
{
    /// <summary>
    /// Row pool filled by LoadResource with ITEMCOUNT_PERPAGE instances; RefreshRewardList indexes
    /// it by slot up to that count, so it must hold at least that many entries.
    /// </summary>
    private List<GameObject> mGoList = new List<GameObject>();
    private GameObject[] mBtnRewardType;
    public UIDraggablePanel mUIDragPanel;

    public UIGrid mGrid;

	public GameObject mBtnDayReward;
	public GameObject mBtnNormalReward;
	public GameObject mBtnAchiReward;
	/// <summary>
	/// Tab currently shown; the tab handlers compare against it to skip re-layout when the same tab
	/// is clicked again, and UpdateRewardList reloads it.
	/// </summary>
	RewardType curPageType;

	public GameObject mGoDayTip;
	public GameObject mGoNormalTip;
	public GameObject mGoAchiTip;

	Vector3 oriPanelPos = new Vector3();
	Vector4 oriPanelClipCenter = new Vector4();

	public GameObject objDayPanel;

	void Awake()
	{
		UIEventListener.Get(mBtnDayReward).onClick += OnClickDayReward;

		UIEventListener.Get(mBtnNormalReward).onClick += OnClickNormalReward;
		UIEventListener.Get(mBtnAchiReward).onClick += OnClickAchiReward;
		// Read in Awake, before any tab handler has shifted the panel, so these are the prefab's
		// own values that OnDisable restores.
		oriPanelPos = mGrid.transform.parent.GetComponent<UIPanel>().transform.localPosition;
		oriPanelClipCenter = mGrid.transform.parent.GetComponent<UIPanel>().clipRange;
	}

    public override void LoadResource()
    {
		InstantiateList(ref mGoList, mGrid.transform, "NewUIPrefab/Reward/jianglikuang", GameCommonData.ITEMCOUNT_PERPAGE);
    }

    public override void DoInitUILogic()
    {
		// Fills rows and badges right away; the coroutine then switches to the day tab at the end
		// of the frame.
		UpdateRewardList(null);
        StartCoroutine(WaitForDefaultPage());
    }

	void OnEnable()
	{
		MsgEventCenter.GetIns().RegisterEvent(MsgEvent.UIMsg_HotUdpateTable, UpdateRewardList);
		MsgEventCenter.GetIns().RegisterEvent(MsgEvent.UIMsg_RewardStateChange, UpdateRewardList);
		// A reopening starts from the untouched layout OnDisable left, so the default tab is opened again.
		if (!mIsFirstShow)
			StartCoroutine(WaitForDefaultPage());
	}

    /// <summary>
    /// Defers the day-tab click to the end of the current frame; passing mBtnDayReward makes it
    /// highlight that tab as a real click would.
    /// </summary>
    IEnumerator WaitForDefaultPage()
    {
        yield return new WaitForEndOfFrame();
        OnClickDayReward(mBtnDayReward);
    }


    void OnDisable()
    {
		// Pairs with the registration in OnEnable so a hidden window receives no refresh events.
		MsgEventCenter.GetIns().UnRegisterEvent(MsgEvent.UIMsg_HotUdpateTable, UpdateRewardList);
        MsgEventCenter.GetIns().UnRegisterEvent(MsgEvent.UIMsg_RewardStateChange, UpdateRewardList);
		
		
		mGrid.transform.parent.GetComponent<UIPanel>().transform.localPosition = oriPanelPos;
		mGrid.transform.parent.GetComponent<UIPanel>().clipRange = oriPanelClipCenter;
		// The layout is back to its untouched state, so no tab's offsets are applied any more.
		curPageType = RewardType.NormalTask;
    }

	/// <summary>
	/// Without obj (an event refresh) the tab highlights stay as they are; with obj all three tab
	/// buttons get ShowPanel false and only obj gets true, together with its child named go.
	/// </summary>
	void RefreshRewardList(RewardType type,GameObject obj = null)
    {
		curPageType =  type;
		if(obj != null)
		{
			UIHelper.ShowPanel(mBtnAchiReward,false,mGoAchiTip);
			UIHelper.ShowPanel(mBtnDayReward, false, mGoDayTip);
			UIHelper.ShowPanel(mBtnNormalReward, false, mGoNormalTip);
			UIHelper.ShowPanel(obj,true, UIHelper.GetChildByName(obj,"go"));
		}
        List<RewardManager.GameRewardInfo> rewardList = RewardManager.getInstance().GetNoDoneRewardList(type);
        // Claimable (Finish) rewards sort first; any other pair compares equal, and since
        // List.Sort is unstable their relative order is not kept.
        rewardList.Sort((a, b) =>
            {
                if (a.GetState() == b.GetState()) return 0;
                if (a.GetState() == RewardState.Finish) return -1;
                else if (b.GetState() == RewardState.Finish) return 1;
                return 0;
            });

        // Fills the first ITEMCOUNT_PERPAGE slots; e.g. with 3 rewards, slots 0 to 2 get content
        // and the rest are hidden, and rewards past the slot count are not shown.
        for (int i = 0; i < GameCommonData.ITEMCOUNT_PERPAGE; i++)
        {
			if (i < rewardList.Count)
			{
				RewardManager.GameRewardInfo rinfo = rewardList[i];
				RewardState rs = rinfo.GetState();
                GameObject go = mGoList[i];
                if (go != null)
				{
					UIRewardItem item = go.GetComponent<UIRewardItem>();
                    if(item != null)
                    {
                        item.InitContent(rinfo, rs);
                    }

                    // Assigned with = rather than +=, so repeated refreshes of a reused row leave
                    // a single handler.
                    UIEventListener.Get(item.mGoFinishFlag).onClick = OnGetReward;

                    UIUserData ud = null;
                    ud= go.GetComponent<UIUserData>();
                    if (ud == null)
                    {
                        go.AddComponent<UIUserData>();
                        ud = go.GetComponent<UIUserData>();
                    }
                    // The id is stored on both the row and its claim button; OnGetReward reads it
                    // from the clicked button.
                    ud.nData = rinfo.m_nId;


                    //按钮用

                    UIUserData ver = item.mGoFinishFlag.GetComponent<UIUserData>();
                    if (ver == null)
                    {
                        ver = item.mGoFinishFlag.AddComponent<UIUserData>();
                    }
                    ver.nData = rinfo.m_nId;
					go.SetActive(true);

				}
			}
			else
			{
                GameObject go = mGoList[i];
                if (go != null)
				{
					go.SetActive(false);
				}
			}
        }

		// Makes the grid lay the active rows out again, since rows may have been shown or hidden.
		mGrid.repositionNow = true;
	}



    /// <summary>
    /// Looks the reward up again by id and requests the claim only while it is still in Finish
    /// state, so a button showing an old state does nothing.
    /// </summary>
    void OnGetReward(GameObject go)
    {
		UIUserData ud = go.GetComponent<UIUserData>();
        if (ud != null)
        {
            int nId = ud.nData;

            RewardManager.GameRewardInfo m_rewardInfo = RewardManager.getInstance().GetReward(nId);

            if (m_rewardInfo != null
                && m_rewardInfo.GetState() == RewardState.Finish)
            {
                RewardManager.getInstance().RequestReward(nId);
            }
        }
    }

	/// <summary>
	/// Layout and reload run only when switching tabs; ResetPosition runs on every click and
	/// scrolls the list back.
	/// </summary>
	void OnClickDayReward(GameObject go)
	{
        if (curPageType != RewardType.Day)
        {objDayPanel.gameObject.SetActive(true);
        
			
			
			
			// Compared with the achievement tab, the parent sits 60 lower and the clip is 120
			// shorter, so with the clip centred on the panel its bottom edge stays put (-97-247.5
			// = -37-307.5 = -344.5) while the top drops 120 to make room for the day panel.
			mUIDragPanel.transform.parent.localPosition = new Vector3(mUIDragPanel.transform.localPosition.x, -97f, mUIDragPanel.transform.localPosition.z);
			mUIDragPanel.panel.clipRange = new Vector4(mUIDragPanel.panel.clipRange.x, mUIDragPanel.panel.clipRange.y, mUIDragPanel.panel.clipRange.z, 495f);
			RefreshRewardList(RewardType.Day,go);
        }
		mUIDragPanel.ResetPosition ();
	}

	void OnClickAchiReward(GameObject go)
	{
        if (curPageType != RewardType.Achi)
        {
            objDayPanel.gameObject.SetActive(false);


			mUIDragPanel.transform.parent.localPosition = new Vector3(mUIDragPanel.transform.localPosition.x, -37f, mUIDragPanel.transform.localPosition.z);
			mUIDragPanel.panel.clipRange = new Vector4(mUIDragPanel.panel.clipRange.x, mUIDragPanel.panel.clipRange.y, mUIDragPanel.panel.clipRange.z, 615f);
			RefreshRewardList(RewardType.Achi, go);
        }
		mUIDragPanel.ResetPosition ();
	}

	void OnClickNormalReward(GameObject go)
	{
		if(curPageType != RewardType.NormalTask)
        {
			// This tab moves the drag panel itself rather than its parent, and keeps whichever
			// clip range the previous tab set.
			mUIDragPanel.transform.localPosition = new Vector3(mUIDragPanel.transform.localPosition.x, 115f, mUIDragPanel.transform.localPosition.z);
            objDayPanel.gameObject.SetActive(false);
            RefreshRewardList(RewardType.NormalTask, go);
        }
        mUIDragPanel.ResetPosition();
	}
	
	/// <summary>
	/// For each tab, counts rewards ready to claim; a nonzero count shows the badge with that
	/// number in its child label Tips, and zero hides it.
	/// </summary>
	void RefreshRewardTips()
	{
		List<RewardManager.GameRewardInfo> rewardList = RewardManager.getInstance().GetFinishRewardList(RewardType.Day);
		if(rewardList.Count > 0)
		{
			mGoDayTip.SetActive(true);
			UILabel lb = UIHelper.GetChildByName(mGoDayTip.gameObject, "Tips").GetComponent<UILabel>();
			
			UIHelper.SetTipCount(lb,rewardList.Count);
		}
		else
			mGoDayTip.SetActive(false);
		
		rewardList = RewardManager.getInstance().GetFinishRewardList(RewardType.NormalTask);
		if(rewardList.Count > 0)
		{
			mGoNormalTip.SetActive(true);
			UILabel lb = UIHelper.GetChildByName(mGoNormalTip.gameObject, "Tips").GetComponent<UILabel>();
			
			UIHelper.SetTipCount(lb,rewardList.Count);
		}
		else
			mGoNormalTip.SetActive(false);
		
		rewardList = RewardManager.getInstance().GetFinishRewardList(RewardType.Achi);
		if(rewardList.Count > 0)
		{
			mGoAchiTip.SetActive(true);
			UILabel lb = UIHelper.GetChildByName(mGoAchiTip.gameObject, "Tips").GetComponent<UILabel>();
			
			UIHelper.SetTipCount(lb,rewardList.Count);
		}
		else
			mGoAchiTip.SetActive(false);
	}
	
	/// <summary>
	/// Handler for table hot updates and reward state changes; parma is not read, which is why
	/// DoInitUILogic can pass null.
	/// </summary>
	void UpdateRewardList(MsgEventParam parma)
	{
		RefreshRewardList(curPageType);
		RefreshRewardTips();
	}
}
