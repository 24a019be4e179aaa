/*
 * Dialog that lists the possible rewards of the gift box for one VIP level. SetParam looks up the
 * box id for that level through VipManager, and InitGiftFrameInfo fills a pool of reward item
 * objects from the box's random award list, then hides the unused ones and lays out the grid
 * again.
 */
using UnityEngine;
using System.Collections.Generic;
using Assets.Script.Item;
using Assets.Script.Item.Model;

public class VipGiftBoxPanel : UIDialogTopBase
{

	public UIDraggablePanel m_DraggablePanelPopup;
	public UIGrid m_GridPopup;
	public GameObject m_GObjCloseBtn;
	public UINumber m_UINumberScript;
	
	private int m_iCurLookAtVipLv;
	private List<GameObject> m_GObjList = new List<GameObject>();

	// Use this for initialization
	void Awake ()
	{
		UIEventListener.Get (this.m_GObjCloseBtn).onClick = OnClickClose;
		
	}

	private void OnClickClose(GameObject sender)
	{
		this.gameObject.SetActive(false);
	}

	public override void SetParam (object param)
	{
		if(null != param)
		{
			// param must be a boxed int; null means level 0.
			int curLookAtVipLv = (int)param;
			m_iCurLookAtVipLv = curLookAtVipLv;
		}
		else
		{
			m_iCurLookAtVipLv = 0;
		}
		VipFunctionInfo curVipFunctionInfo = VipManager.GetInstance().GetVipFunctionInfo(m_iCurLookAtVipLv);
		InitGiftFrameInfo(curVipFunctionInfo.VIPBoxID);
	}
	
	private void InitGiftFrameInfo(int vipBoxId)
	{
		BaseItem boxItem = ItemManager.getInstance().getItemTemplate(vipBoxId);

		if (boxItem == null)
		{
			// An unknown box id leaves the items shown before unchanged.
			return;
		}

		ItemRandomInfo randomInfo = ItemManager.getInstance ().GetRandomInfo (boxItem.randomRange);

		List<DialogAwardInfo> vipRewardList = randomInfo.awardInfoList;
		m_UINumberScript.SetNumberInput(m_iCurLookAtVipLv.ToString());
		for(int i = 0; i < vipRewardList.Count; i++)
		{
			// Objects are reused by index and created only when the pool is shorter than the
			// reward list.
			if(i < m_GObjList.Count)
			{
				m_GObjList[i].SetActive(true);
			}
			else
			{
				GameObject vipItem = UIHelper.GetVipGiftBagItem(this.m_GridPopup.gameObject);
				if(null != vipItem)
				{
					m_GObjList.Add(vipItem);
				}
				m_GObjList[i].SetActive(true);
			}
			VipGiftItem tempTgtScirpt = m_GObjList[i].GetComponent<VipGiftItem>();
			if(null != tempTgtScirpt)
			{
				tempTgtScirpt.InitBaseInfo(vipRewardList[i]);
			}
		}
		// For example, with 3 rewards and 5 pooled objects, indices 3 and 4 are hidden.
		for(int i = vipRewardList.Count; i < m_GObjList.Count; i++)
		{
			m_GObjList[i].SetActive(false);
		}
		m_DraggablePanelPopup.m_bIsResetPositionNow = true;
		if(null != this.m_GridPopup)
		{
			this.m_GridPopup.Reposition();
		}
	}
}
