/*
 * Purchase confirmation popup. Button 16001 notifies EvnBuyConfirm subscribers and button 16000
 * does nothing here. The money and goods-name setters write only to labels that are non-null.
 */
using System;
using UnityEngine;
using SanGuo.Common;

public class UIPopupBuyConfrim : UIPopupBase
{
	private UILabel mLabelMoney = null;
	private UILabel mLabelGoodsName = null;
	private string mLabelName_Money = "Label_BuyConfirm_money";
	private string mLabelName_GoodsName = "Label_BuyConfirm_GoodsName";

	public delegate void Delegate_BuyConfirm_ButtonConfirm();
	//购买确认按钮
	public event Delegate_BuyConfirm_ButtonConfirm EvnBuyConfirm;

	void Start()
	{
	}
	
	void Update()
	{
	}

	protected override void InitControls()
	{
	}

	void ChildButtonClicked(int index)
	{
		switch(index)
		{
		case 16000:
			break;

		case 16001:
			// The event is null when it has no subscribers, and invoking it then would throw.
			if (EvnBuyConfirm != null)
			{
				EvnBuyConfirm();
			}
			break;
		}
	}

	// 设置钱
	public void SetMoney(int money)
	{
		InitControls();

		if (mLabelMoney != null)
		{
			mLabelMoney.text = System.Convert.ToString(money);
		}
	}
	// 设置物品名
	public void SetGoodsName(string goodsName)
	{
		InitControls();

		if (mLabelGoodsName != null)
		{
			mLabelGoodsName.text = goodsName;
		}
	}
}
