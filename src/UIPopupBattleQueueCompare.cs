/*
 * Shows player and enemy level, queue attack and base attack side by side. UpdateData runs
 * InitControls when any of the six labels is still unset, then writes the six integers in a fixed
 * order.
 */
using System;
using UnityEngine;
using SanGuo.Common;

public class UIPopupBattleQueueCompare : MonoBehaviour
{
	// obj
	private UILabel mLabelLevel_Player              = null;
	private UILabel mLabelLevel_Enemy               = null;
	private UILabel mLabelQueueAttack_Player        = null;
	private UILabel mLabelQueueAttack_Enemy         = null;
	private UILabel mLabelQueueBaseAttack_Player    = null;
	private UILabel mLabelQueueBaseAttack_Enemy     = null;

	// obj节点名称
	private string mLabelName_Level_Player            = "Label_BattleQueueCompare_Level_Player";
	private string mLabelName_Level_Enemy             = "Label_BattleQueueCompare_Level_Enemy";
	private string mLabelName_QueueAttack_Player      = "Label_BattleQueueCompare_QueueAttack_Player";
	private string mLabelName_QueueAttack_Enemy       = "Label_BattleQueueCompare_QueueAttack_Enemy";
	private string mLabelName_QueueBaseAttack_Player  = "Label_BattleQueueCompare_BaseAttack_Player";
	private string mLabelName_QueueBaseAttack_Enemy   = "Label_BattleQueueCompare_BaseAttack_Enemy";

	// 外部调用刷新
	public void UpdateData(int level1
	                       ,int level2
	                       ,int queueAttack1
	                       ,int queueAttack2
	                       ,int baseAttack1
	                       ,int baseAttack2)
	{
		if (mLabelLevel_Player == null 
		    || mLabelLevel_Enemy == null
		    || mLabelQueueAttack_Player == null
		    || mLabelQueueAttack_Enemy == null
		    || mLabelQueueBaseAttack_Player == null
		    || mLabelQueueBaseAttack_Enemy == null) 
		{
			// Once all six labels are found, the search is skipped on later calls.
			InitControls();
		}

		// A label that was not found makes its assignment throw, and the empty catch swallows the
		// exception. The labels after it in this order keep their old text. For example, if the
		// enemy queue attack label is missing, the levels and player queue attack update but both
		// base attacks do not.
		try 
		{
			mLabelLevel_Player.text  = System.Convert.ToString(level1);
			mLabelLevel_Enemy.text   = System.Convert.ToString(level2);
			mLabelQueueAttack_Player.text = System.Convert.ToString(queueAttack1);
			mLabelQueueAttack_Enemy.text  = System.Convert.ToString(queueAttack2);
			mLabelQueueBaseAttack_Player.text = System.Convert.ToString(baseAttack1);
			mLabelQueueBaseAttack_Enemy.text  = System.Convert.ToString(baseAttack2);
		}
		catch
		{

		}
		
	}
	
	void Start()
	{
		
	}
	
	void Update()
	{
		
	}
	
	void InitControls()
	{
		// Only labels on active child objects are returned, and a later label with the same name
		// replaces an earlier match.
		UILabel[] labels = GetComponentsInChildren<UILabel>();
		
		foreach(UILabel label in labels)
		{
			if (label != null)
			{
				if (label.name.CompareTo(mLabelName_Level_Player) == 0)
				{
					mLabelLevel_Player = label;
				}
				
				if (label.name.CompareTo(mLabelName_Level_Enemy) == 0)
				{
					mLabelLevel_Enemy = label;
				}
				
				if (label.name.CompareTo(mLabelName_QueueAttack_Player) == 0)
				{
					mLabelQueueAttack_Player = label;
				}
				
				if (label.name.CompareTo(mLabelName_QueueAttack_Enemy) == 0)
				{
					mLabelQueueAttack_Enemy = label;
				}
				
				if (label.name.CompareTo(mLabelName_QueueBaseAttack_Player) == 0)
				{
					mLabelQueueBaseAttack_Player = label;
				}
				
				if (label.name.CompareTo(mLabelName_QueueBaseAttack_Enemy) == 0)
				{
					mLabelQueueBaseAttack_Enemy = label;
				}
			}
		}
	}
}
