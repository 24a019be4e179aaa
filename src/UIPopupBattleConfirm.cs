/*
 * Battle confirmation popup whose labels are filled by UpdateData and SetButtonText. The labels
 * are looked up by name in InitControls the first time they are needed. InitControls finds the
 * gold-on-loss label among this object's own children. All other labels are found under a separate
 * scene object located with GameObject.Find, so they stay null if that object is absent.
 * SetVisible shows or hides the popup only by moving it between two configured local positions.
 */
using System;
using UnityEngine;
using SanGuo.Common;

// 暂时没用，已经弃用
public class UIPopupBattleConfirm : MonoBehaviour
{
	// obj
	private UILabel mLabelPlayerName         = null;
	private UILabel mLabelEnemyName          = null;
	private UILabel mLabelAttackPlayer       = null;
	private UILabel mLabelAttackEnemy        = null;
	private UILabel mLabelRewardExpWin       = null;
	private UILabel mLabelRewardExpLose      = null;
	private UILabel mLabelRewardGoldWin      = null;
	private UILabel mLabelRewardGoldLose     = null;
	private UILabel mLabelButtonText         = null;

	// obj节点名称
	private string mLabelNamePlayerName  = "Label_BattleConfirm_PlayerName";
	private string mLabelNameEnemyName   = "Label_BattleConfirm_EnemyName";
	private string mLabelNameAttackPlayer= "Label(我方攻击力)";
	private string mLabelNameAttackEnemy = "Lable(敌方攻击力)";
	private string mLabelNameRewardExpWin= "Label(胜利EXP)";
	private string mLabelNameRewardExpLose="Label(失败EXP)";
	private string mLabelNameRewardGoldWin="Label(胜利金币)";
	private string mLabelNamerewardGoldLose="Label(失败金币)";
	private string mLabelNameButtonText  = "Label_PopupBattleConfrim_ButtonText";

	// 是否可见的参数
	public Vector3		VisiblePos = new Vector3(0.0f, 0.0f, 0.0f);
	public Vector3		HidePos    = new Vector3(0.0f, 0.0f, 0.0f);

	// 类型
	// 0 模拟战斗
	// 1 护送物品抢夺战斗
	// 2 公会战
	public int mType = 0;

	// 设置按钮
	public void SetButtonText(string text)
	{
		// The search runs only while the label is unset. If the label is still not found, the text
		// is dropped and the next call searches again.
		if (mLabelButtonText == null)
		{
			InitControls ();
		}
		if (mLabelButtonText != null)
		{
			mLabelButtonText.text = text;
		}
	}


	// 外部调用刷新
	public void UpdateData(string playerName
	                       ,string enemyName
	                       ,int attackPlayer
	                       ,int attackEnemy
	                       ,int rewardExpWin
	                       ,int rewardExpLose
	                       ,int rewardGoldWin
	                       ,int rewardGoldLose)
	{

		if (mLabelPlayerName == null 
		    || mLabelEnemyName == null
		    || mLabelAttackPlayer == null
		    || mLabelAttackEnemy == null
		    || mLabelRewardExpWin == null
		    || mLabelRewardExpLose == null
		    || mLabelRewardGoldWin == null
		    || mLabelRewardGoldLose) 
		{
			// Searching again is harmless: InitControls only reassigns labels whose names match
			// and leaves the others untouched.
			InitControls();
		}

		// Each label is written only if found, so a missing label skips its own value without
		// affecting the rest.
		if (mLabelPlayerName != null) 
		{
			mLabelPlayerName.text = playerName;
		}
		
		if (mLabelEnemyName != null) 
		{
			mLabelEnemyName.text = enemyName;
		}

		if (mLabelAttackPlayer != null) 
		{
			mLabelAttackPlayer.text = System.Convert.ToString(attackPlayer);
		}

		if (mLabelAttackEnemy != null) 
		{
			mLabelAttackEnemy.text = System.Convert.ToString(attackEnemy);
		}
		
		if (mLabelRewardExpWin != null) 
		{
			mLabelRewardExpWin.text = System.Convert.ToString(rewardExpWin);
		}

		if (mLabelRewardExpLose != null) 
		{
			mLabelRewardExpLose.text = System.Convert.ToString(rewardExpLose);
		}
		
		if (mLabelRewardGoldWin != null) 
		{
			mLabelRewardGoldWin.text = System.Convert.ToString(rewardGoldWin);
		}
		if (mLabelRewardGoldLose != null) 
		{
			mLabelRewardGoldLose.text = System.Convert.ToString(rewardGoldLose);
		}
	}

	void InitControls()
	{
		// GetComponentsInChildren without the include-inactive flag skips labels on inactive
		// objects. If two labels share a name, the last one visited is kept.
		UILabel[] labels = GetComponentsInChildren<UILabel>();

		foreach(UILabel label in labels)
		{
			if (label != null )
			{
				if (label.name.CompareTo(mLabelNamerewardGoldLose) == 0)
				{
					mLabelRewardGoldLose = label;
				}
			}
		}

		{
			// GameObject.Find returns an active object with exactly this name, or null. When it
			// returns null, only the gold-on-loss label can be set.
			GameObject List_ServerList = GameObject.Find("Label(服务器)");
			
			if( List_ServerList != null )
			{
				// The labels for player and enemy names, both attacks, win and loss experience,
				// gold on win and the button text come only from under this object.
				UILabel[] serverLabels = List_ServerList.GetComponentsInChildren<UILabel>();
				
				foreach(UILabel label in serverLabels)
				{
					if (label != null )
					{
						if (label.name.CompareTo(mLabelNamePlayerName) == 0)
						{
							mLabelPlayerName = label;
						}
						
						if (label.name.CompareTo(mLabelNameEnemyName) == 0)
						{
							mLabelEnemyName = label;
						}
						
						if (label.name.CompareTo(mLabelNameAttackPlayer) == 0)
						{
							mLabelAttackPlayer = label;
						}
						
						if (label.name.CompareTo(mLabelNameAttackEnemy) == 0)
						{
							mLabelAttackEnemy = label;
						}
						if (label.name.CompareTo(mLabelNameRewardExpWin) == 0)
						{
							mLabelRewardExpWin = label;
						}
						if (label.name.CompareTo(mLabelNameRewardExpLose) == 0)
						{
							mLabelRewardExpLose = label;
						}
						
						if (label.name.CompareTo(mLabelNameRewardGoldWin) == 0)
						{
							mLabelRewardGoldWin = label;
						}
						
						if (label.name.CompareTo(mLabelNameButtonText) == 0)
						{
							mLabelButtonText = label;
						}
					}
				}
			}
		}
	}
	
	void Start()
	{
	}
	
	void Update()
	{
	}

    public void SetVisible(bool visible)
    {
		if (visible)
		{
			// Both positions default to the origin, so they must be set to different values for
			// visibility to change.
			this.transform.localPosition = VisiblePos;

		}
		else
		{
			this.transform.localPosition = HidePos;
		}
    }
}
