/*
 * Shows four country panels side by side in one sliding list, with tab buttons that select a
 * panel. Start and OnEnable each poll in a coroutine, waiting WAIT_TIME and calling themselves
 * again until at least four panels are assigned. Then Start wires the tabs, lays the panels out
 * 600 apart and selects the first tab, while OnEnable registers the school-info event and fills
 * the items. A tab click tweens the list to the chosen panel, keeps every panel active during the
 * slide and then hides all but the chosen one. Entries whose type is final go to finalScript;
 * every other entry goes to a named child in the panel the manager picks.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class UISchoolField : UIChildPopup
{
    public GameObject mListObj;
    public UISchoolGroupItem finalScript;

    public List<GameObject> mBtnTops = new List<GameObject>();
    public List<GameObject> countryPanels = new List<GameObject>();

    /// <summary>
    /// Index of the selected tab, read by WaitForShowHide after the tween to decide which panel
    /// stays visible.
    /// </summary>
    private int moveIndex = 0;
    private float moveTime = 0.4f;

    void Start()
    {
        StartCoroutine(WaitStart());
    }

    private IEnumerator WaitStart()
    {
        if (countryPanels.Count < 4)
        {
            yield return new WaitForSeconds(SanGuo.Common.GameCommonData.WAIT_TIME);
            // Calling Start again launches a fresh WaitStart; this coroutine ends after the call.
            Start();
        }
        else
        {
            for (int i = 0; i < mBtnTops.Count; i++)
            {
                UIEventListener.Get(mBtnTops[i]).onClick = OnClickCHangePanel;
            }
            CreateSchoolList();
            SetTopBtnUI(mBtnTops[0]);
        }
    }

    void OnEnable()
    {
        base.OnEnable();

		StartCoroutine (WaitEnable());
    }

	private IEnumerator WaitEnable()
	{
		if (countryPanels.Count < 4)
		{
			yield return new WaitForSeconds(SanGuo.Common.GameCommonData.WAIT_TIME);
			// The retry goes through OnEnable, so base.OnEnable runs again on each retry.
			OnEnable();
		}
		else
		{
			MsgEventCenter.GetIns().RegisterEvent(MsgEvent.UIMsg_SchoolInfoChange, UpdateSchoolList);
			UIManager.GetIns().ShowMainInfoUI(false, true);
			UpdateSchoolList(null);
		}
	}

    void OnDisable()
    {
        MsgEventCenter.GetIns().UnRegisterEvent(MsgEvent.UIMsg_SchoolInfoChange, UpdateSchoolList);
    }

    private void CreateSchoolList()
	{
		//创建每个国家的军校列表
		int movePositionX = 0;
		for (int i = 0; i < countryPanels.Count; i++)
        {
            countryPanels[i].transform.parent = mListObj.transform;
            countryPanels[i].transform.localScale = Vector3.one;
            countryPanels[i].transform.localPosition = new Vector3(movePositionX, 0, 0);
            // Panels sit at x = 0, 600, 1200 and 1800 under mListObj.
            movePositionX += 600;
            // The index suffix makes the four panel names distinct.
            countryPanels[i].name = countryPanels[i].name + "_" + i;

            if (i != 0)
                countryPanels[i].SetActive(false);
        }
    }

    private int SetTopBtnUI(GameObject sender)
    {
        int index = 0;
        for (int i = 0; i < mBtnTops.Count; i++)
        {
            // Every tab is disabled first and only the sender is enabled again. The sender's index
            // is returned, or 0 if the sender is not a tab.
            UIHelper.SetBtnEnable(mBtnTops[i], false, false, true);
            if (mBtnTops[i] == sender)
            {
                UIHelper.SetBtnEnable(mBtnTops[i], true, false, true);
                index = i;
            }
        }

        return index;
    }

    private void OnClickCHangePanel(GameObject sender)
    {
        moveTime = 0.4f;
        moveIndex = SetTopBtnUI(sender);

        // Stopping the earlier run keeps it from hiding panels after a newer tab has been chosen.
        StopCoroutine("WaitForShowHide");
        StartCoroutine("WaitForShowHide");

        if (sender == mBtnTops[0])
        {
            // The targets 315, -285, -885 and -1485 step by -600, matching the 600 panel spacing,
            // so each target brings panel i to the same spot; y is kept and z is set to -10.
            TweenPosition.Begin(mListObj, moveTime, new Vector3(315f, mListObj.transform.localPosition.y, -10f));
        }
        else if (sender == mBtnTops[1])
        {
            TweenPosition.Begin(mListObj, moveTime, new Vector3(-285f, mListObj.transform.localPosition.y, -10f));
        }
        else if (sender == mBtnTops[2])
        {
            TweenPosition.Begin(mListObj, moveTime, new Vector3(-885f, mListObj.transform.localPosition.y, -10f));
        }
        else if (sender == mBtnTops[3])
        {
            TweenPosition.Begin(mListObj, moveTime, new Vector3(-1485f, mListObj.transform.localPosition.y, -10f));
        }
    }

    private IEnumerator WaitForShowHide()
    {
        for (int i = 0; i < countryPanels.Count; i++)
        {
            countryPanels[i].SetActive(true);
        }
        // The wait equals the 0.4-second tween time, so panels other than moveIndex are hidden
        // only after the slide has ended.
        yield return new WaitForSeconds(moveTime);
        for (int i = 0; i < countryPanels.Count; i++)
        {
            if (i != moveIndex)
            {
                countryPanels[i].SetActive(false);
            }
        }
    }

    //军校状态修改，从服务端获取
    private void UpdateSchoolList(MsgEventParam parma)
    {
        Dictionary<int, GameSchoolFieldInfo> dicData = SchoolFieldManger.GetInstance().DicSchoolCountryList;
        foreach (GameSchoolFieldInfo info in dicData.Values)
        {
			// Non-final entries are found by the path Offset/UIGrid/Country/<item name> inside the
			// panel whose index GetItemIdByType returns.
			if (SchoolFieldManger.GetInstance().BoolItemIsFinal(info.m_type))
			{
				finalScript.InitContent(info);
			}
			else
			{
				int itemId = SchoolFieldManger.GetInstance().GetItemIdByType(info, SchoolType.Country);
				GameObject obj = countryPanels[itemId].transform.FindChild("Offset").FindChild("UIGrid").
					FindChild("Country").FindChild(SchoolFieldManger.GetInstance().GetDirllItemName(info.m_id, SchoolType.Country)).gameObject;
				
				UISchoolGroupItem script = obj.GetComponent<UISchoolGroupItem>();
				script.InitContent(info);
			}
		
        }
    }
}
