/*
 * Popup with a message label and a protection-time label, both found by name among active children
 * in Start. A setter called before Start, or whose label is missing, does nothing.
 */
using System;
using UnityEngine;
using SanGuo.Common;

public class UIPopupBattleWaitTime : UIPopupBase
{
	private UILabel mLabelSaleText      = null;
	private UILabel mLabelProctTime      = null;
	private string mLabelErrorTextName = "BattleLabelText";
	private string mLabelName_ProtectTime = "LabelProtctTime";
	
	void Start()
	{
		UILabel[] labels = GetComponentsInChildren<UILabel>();
		
		foreach(UILabel label in labels)
		{
			if (label.name.CompareTo(mLabelErrorTextName) == 0)
			{
				mLabelSaleText = label;
			}
			
			if (label.name.CompareTo(mLabelName_ProtectTime) == 0)
			{
				mLabelProctTime = label;
			}
		}
	}
	
	//设置内容和按钮文字
	public void SetText(string SaleText)
	{
		if (mLabelSaleText != null)
		{
			mLabelSaleText.text = SaleText;
		}
	}
	public void SetProctTime(string ProTime)
	{
		if (mLabelProctTime != null)
		{
			mLabelProctTime.text = ProTime;
		}
	}

	private void ChildButtonClicked(int index)
	{
		switch(index)
		{
		case 54001: break;
		case 54002:
			// Button 54002 sets the current character's mProtect to 0, while 54001 takes no action
			// here.
			CharacterManager.GetInst().GetCharacterInfo().mProtect = 0;
			break;
		}
	}

	void Update()
	{
	}
}
