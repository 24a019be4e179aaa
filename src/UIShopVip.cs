/*
 * Builds a scrolling list of VIP purchase options three at a time, one batch per frame, then keeps
 * it in step with the player's VIP level and reports purchase results. Awake sets how many options
 * to show. Update keeps calling InitItemList until that many are built, then sets the finished
 * flag. Only once that flag is set do OnEnable and the player-info event refresh or extend the
 * list. OnDisable unregisters both events and resets the batch start index.
 */
using UnityEngine;
using System.Collections.Generic;

public class UIShopVip : UIChildPopup
{
	public UIDraggablePanel scrDrag; 
	public UIGrid scrGrid;
	private int m_iStartIdx;
	private bool m_bIsCloneFinish = false; //复制结束标志 
	private int m_iOriginCount = 0; //原始的购买选项个数

	//记录当前选项列表
	private List<GameObject> objItems = new List<GameObject>();

	//创建子列表之间的同步标志  
	private bool m_bIsClonePartFinish = true;

	/// <summary>
	/// Shows VIP level plus three options, capped at the number of entries: level 2 with 10 entries
	/// gives 5, level 9 gives 10.
	/// </summary>
	private void Awake()
	{
		//获取原本的VIP选项的个数  
		m_iOriginCount = Mathf.Clamp(VipManager.GetInstance().VipLevel + 3, 0, VipManager.GetInstance().AllVipFunctionInfo.Count);
	}
	
	void Update()
	{
		// InitItemList sets this flag again before returning, so each frame builds at most one
		// batch.
		if ( m_bIsClonePartFinish )
		{
			m_bIsClonePartFinish = false;

			if ( m_iStartIdx < m_iOriginCount && !m_bIsCloneFinish )
			{
				InitItemList();
			}
			else
			{
				m_bIsCloneFinish = true;
			}
		}
	}

	/// <summary>
	/// 初始化当前所有选项
	/// </summary>
	void InitItemList()
	{
		//创建新列表之前,将列表移动到顶部  
		scrDrag.m_bIsResetPositionNow = true;

		// Builds up to three indices from the start index: a start of 3 with a count of 5 builds
		// indices 3 and 4.
		for ( int i = m_iStartIdx; i < m_iOriginCount && i < m_iStartIdx + 3; i++ )
		{
			GameObject obj = null;

			//复用UI元素  
			if ( i < objItems.Count )
			{
				// Items made before a disable stay in the list, so they are filled again instead
				// of created anew.
				obj = objItems[i];
			}
			else
			{
				//动态生成选项元素
				obj = UIHelper.GetItemShopVip(scrGrid.gameObject);
				//给UI元素位置赋值  
				obj.transform.localPosition = new Vector3(0, -scrGrid.cellHeight * i);
				//保存UI元素
				objItems.Add(obj);
			}
			if ( obj != null )
			{
				//给选项赋值 
				UIItemShopVip itemVip = obj.GetComponent<UIItemShopVip>();
				itemVip.InitInfo(VipManager.GetInstance().AllVipFunctionInfo[i]);
			}
		}
		
		m_iStartIdx += 3; 

		//重生成标记  
		m_bIsClonePartFinish = true;

		//重载列表 
		scrGrid.repositionNow = true;
	}

	override protected void OnEnable()
	{
		base.OnEnable();
		
		//重置界面排列 
		if ( m_bIsCloneFinish )
		{
			scrDrag.ResetPosition();
			RefreshList(null);
		}

		//注册事件  
		MsgEventCenter.GetIns().RegisterEvent(MsgEvent.UIMsg_RefreshMainPlayerInfo, RefreshList);
		MsgEventCenter.GetIns().RegisterEvent(MsgEvent.UIMsg_ShopVip, RefreshResult);
	}

	override protected void OnDisable()
	{
		MsgEventCenter.GetIns().UnRegisterEvent(MsgEvent.UIMsg_RefreshMainPlayerInfo, RefreshList);
		MsgEventCenter.GetIns().UnRegisterEvent(MsgEvent.UIMsg_ShopVip, RefreshResult);
		m_iStartIdx = 0;
	}
	
	/// <summary>
	/// 创建或者刷新列表
	/// </summary>
	void RefreshList(MsgEventParam param)
	{
		if ( !m_bIsCloneFinish )
		{
			return;
		}
		// The lower bound of the current count stops the list shrinking: if level 2 rises to 4,
		// the count goes from 5 to 7 and items 5 and 6 are created.
		int iCloneCount = Mathf.Clamp(VipManager.GetInstance().VipLevel + 3, m_iOriginCount, VipManager.GetInstance().AllVipFunctionInfo.Count);
		int iNewOriginCount = m_iOriginCount;

		for ( int i = 0; i < iCloneCount; i++ )
		{
			if (i < m_iOriginCount)
			{
				objItems[i].GetComponent<UIItemShopVip>().InitInfo(VipManager.GetInstance().AllVipFunctionInfo[i]);
			}
			else
			{
				GameObject itemObj = UIHelper.GetItemShopVip(scrGrid.gameObject);
				if (itemObj != null)
				{
					// The count grows only for items actually created.
					iNewOriginCount++;
					//给UI元素位置赋值  
					itemObj.transform.localPosition = new Vector3(0, -scrGrid.cellHeight * i);
					//保存UI元素
					objItems.Add(itemObj);
					
					//给选项赋值 
					UIItemShopVip itemVip = itemObj.GetComponent<UIItemShopVip>();
					itemVip.InitInfo(VipManager.GetInstance().AllVipFunctionInfo[i]);
				}
			}
		}

		m_iOriginCount = iNewOriginCount;
	}
	
	void RefreshResult(MsgEventParam param)
	{
		UIDebug.Log("购买VIP礼包返回：" + ShopVipManager.GetInst().currInfo.resId, UIDebugLogType.Debug);
		// A result code of 0 shows the success message, and any other code shows nothing here.
		if (ShopVipManager.GetInst().currInfo.errorCode == 0)
		{
			UIPopupErrorManager.GetInst().ShowClientError(
				ErrCodeEnum.BuySuccess, DialogType.Error);
		}
	}
}
