/*
 * Shows the Arm school list: at least four item objects in a grid plus one final entry. Start and
 * OnEnable each retry after WAIT_TIME until four items are assigned. Start then renames the items,
 * and OnEnable registers the school-info event and fills each item from DicSchoolArmList.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class UISchoolFieldArm : UIChildPopup
{
	public UIGrid mGridObj;
	public UISchoolGroupItem finalScript;
	public List<GameObject> mItems = new List<GameObject>();
	
	void Start()
	{
		StartCoroutine(WaitStart());
	}
	
	IEnumerator WaitStart()
	{
		if (mItems.Count < 4)
		{
			yield return new WaitForSeconds(SanGuo.Common.GameCommonData.WAIT_TIME);
			// Calling Start again launches a fresh WaitStart; this coroutine ends after the call.
			Start();
		}
		else
		{
			CreateSchoolList();
		}
	}
	
	void OnEnable()
	{
		base.OnEnable();
		
		StartCoroutine(WaitEnable());
	}
	
	IEnumerator WaitEnable()
	{
		if (mItems.Count < 4)
		{
			yield return new WaitForSeconds(SanGuo.Common.GameCommonData.WAIT_TIME);
			OnEnable();
		}
		else
		{
			MsgEventCenter.GetIns().RegisterEvent(MsgEvent.UIMsg_SchoolInfoChange,UpdateSchoolList);
			UIManager.GetIns().ShowMainInfoUI(false,true);
			UpdateSchoolList(null);
		}
	}
	
	void OnDisable()
	{
		MsgEventCenter.GetIns().UnRegisterEvent(MsgEvent.UIMsg_SchoolInfoChange,UpdateSchoolList);
	}
	
	private void CreateSchoolList()
	{
		for (int i = 0; i < mItems.Count; i++)
		{
			mItems[i].transform.localScale = Vector3.one;
			mGridObj.repositionNow = true;
			// The index suffix keeps item names distinct.
			mItems[i].name = mItems[i].name + "_" + i;
		}
		
	}
	//军校状态修改，从服务端获取
	private void UpdateSchoolList(MsgEventParam parma)
	{		
		Dictionary<int, GameSchoolFieldInfo> dicData = SchoolFieldManger.GetInstance().DicSchoolArmList;
		foreach (GameSchoolFieldInfo info in dicData.Values)
		{
			// Entries whose type is final go to finalScript; any other entry has its name sprite
			// set and its child, found by name, filled.
			if (SchoolFieldManger.GetInstance().BoolItemIsFinal(info.m_type))
			{
				finalScript.InitContent(info);
			}
			else
			{
				int itemId = SchoolFieldManger.GetInstance().GetItemIdByType(info, SchoolType.Arm);
				// GetItemIdByType picks which entry of mItems receives this entry's name sprite
				// and child lookup.
				SchoolFieldManger.GetInstance().SetItemName(mItems[itemId].transform.FindChild("ItemName").GetComponent<UISprite>(), info);
				
				GameObject obj = mItems[itemId].transform.FindChild(
					SchoolFieldManger.GetInstance().GetDirllItemName(info.m_id, SchoolType.Arm)).gameObject;
				
				UISchoolGroupItem script = obj.GetComponent<UISchoolGroupItem>();
				
				script.InitContent(info);
			}
		
		}
	}
}
