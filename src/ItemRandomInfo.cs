/*
 * Holds an entry with an ID, a name, an independence flag and eight fixed award slots, and exposes
 * the filled slots as a list.
 */
using UnityEngine;
using System.Collections.Generic;

public class ItemRandomInfo
{
	public int ID;
	public string Name = string.Empty;
	public DialogAwardInfo awardInfo1 = new DialogAwardInfo();
	public DialogAwardInfo awardInfo2 = new DialogAwardInfo();
	public DialogAwardInfo awardInfo3 = new DialogAwardInfo();
	public DialogAwardInfo awardInfo4 = new DialogAwardInfo();
	public DialogAwardInfo awardInfo5 = new DialogAwardInfo();
	public DialogAwardInfo awardInfo6 = new DialogAwardInfo();
	public DialogAwardInfo awardInfo7 = new DialogAwardInfo();
	public DialogAwardInfo awardInfo8 = new DialogAwardInfo();
	public bool IsIndependence;
	
	/// <summary>
	/// Builds a new list on every read, keeping slot order and skipping slots whose mType is 0. For
	/// example, with only slots 2 and 5 set it returns those two, in that order. Adding to or
	/// removing from the returned list leaves the slots unchanged.
	/// </summary>
	public List<DialogAwardInfo> awardInfoList
	{
		get
		{
			List<DialogAwardInfo> list = new List<DialogAwardInfo>();
			if (awardInfo1.mType != 0)
				list.Add(awardInfo1);
			if (awardInfo2.mType != 0)
				list.Add(awardInfo2);
			if (awardInfo3.mType != 0)
				list.Add(awardInfo3);
			if (awardInfo4.mType != 0)
				list.Add(awardInfo4);
			if (awardInfo5.mType != 0)
				list.Add(awardInfo5);
			if (awardInfo6.mType != 0)
				list.Add(awardInfo6);
			if (awardInfo7.mType != 0)
				list.Add(awardInfo7);
			if (awardInfo8.mType != 0)
				list.Add(awardInfo8);
			return list;
		}
	}
}
