/*
 * Loads shop goods from an XML text resource into a table keyed by id, then builds four cached
 * lists: all items, and those whose page matches weapon, coat or ride. A single instance is
 * created by the static constructor and returned by GetIns. The per-page getter returns empty
 * lists until Load has run.
 */
using CardGame.Enums;
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Xml;
using UnityEngine;

public class BattleStoryShopManager
{
	/// <summary>
	/// Values match the Page element of an item; All is 1, so Weapon, Coat and Ride are 2, 3 and 4.
	/// </summary>
	public enum PageType
	{
		Em_All = 1,
		Em_Weapon,
		Em_Coat,
		Em_Ride
	}

	/// <summary>
	/// Maps item id to its item. The first item read for an id wins, and the table is never
	/// cleared, so a second Load adds only new ids.
	/// </summary>
	private Hashtable mHtblGoods = new Hashtable();

	public List<BattleShopItem> allList = new List<BattleShopItem>();

	public List<BattleShopItem> weaponList = new List<BattleShopItem>();

	public List<BattleShopItem> coatList = new List<BattleShopItem>();

	public List<BattleShopItem> rideList = new List<BattleShopItem>();

	private static BattleStoryShopManager mIns;

	static BattleStoryShopManager()
	{
		BattleStoryShopManager.mIns = new BattleStoryShopManager();
	}

	public BattleStoryShopManager()
	{
	}

	public static BattleStoryShopManager GetIns()
	{
		return BattleStoryShopManager.mIns;
	}

	private void Start()
	{
	}

	private void Update()
	{
	}

	/// <summary>
	/// Each root child is one item, and each of its child elements sets one field by tag name.
	/// Unknown tags are skipped and absent ones keep their defaults. A missing resource, or a
	/// non-numeric value in a numeric tag, makes this throw; otherwise it returns true.
	/// </summary>
	public bool Load(string strFileName)
	{
		TextAsset textAsset = (TextAsset)Resources.Load(strFileName, typeof(TextAsset));
		XmlDocument xmlDocument = new XmlDocument();
		xmlDocument.Load(new StringReader(textAsset.text));
		XmlNode documentElement = xmlDocument.DocumentElement;
		for (XmlNode nextSibling = documentElement.FirstChild; nextSibling != null; nextSibling = nextSibling.NextSibling)
		{
			XmlNode firstChild = nextSibling.FirstChild;
			BattleShopItem battleShopItem = new BattleShopItem();
			while (firstChild != null)
			{
				switch (firstChild.Name)
				{
				case "ID":
					battleShopItem.id = Convert.ToInt32(firstChild.InnerText);
					break;
				case "TradeName":
				{
					string innerText = firstChild.InnerText;
					battleShopItem.szName = Convert.ToString(innerText);
					break;
				}
				case "Pay":
					battleShopItem.nPay = Convert.ToInt32(firstChild.InnerText);
					break;
				case "ImageID":
					battleShopItem.ImageID = Convert.ToInt32(firstChild.InnerText);
					break;
				case "TradeID":
					battleShopItem.tID = Convert.ToInt32(firstChild.InnerText);
					break;
				case "TradeNum":
					battleShopItem.tCount = Convert.ToInt32(firstChild.InnerText);
					break;
				case "TradeType":
					battleShopItem.tType = Convert.ToInt32(firstChild.InnerText);
					break;
				case "Page":
					battleShopItem.nPage = Convert.ToInt32(firstChild.InnerText);
					break;
				case "Sort":
					battleShopItem.nSort = Convert.ToInt32(firstChild.InnerText);
					break;
				case "Describe":
				{
					string innerText2 = firstChild.InnerText;
					battleShopItem.szDesc = Convert.ToString(innerText2);
					break;
				}
				case "BuyLV":
					battleShopItem.nBuyLev = Convert.ToInt32(firstChild.InnerText);
					break;
				}
				firstChild = firstChild.NextSibling;
			}
			this.AddItem(battleShopItem.id, battleShopItem);
		}
		this.allList = this.SortShopItemList(BattleStoryShopManager.PageType.Em_All);
		this.weaponList = this.SortShopItemList(BattleStoryShopManager.PageType.Em_Weapon);
		this.coatList = this.SortShopItemList(BattleStoryShopManager.PageType.Em_Coat);
		this.rideList = this.SortShopItemList(BattleStoryShopManager.PageType.Em_Ride);
		return true;
	}

	private void AddItem(int nId, BattleShopItem item)
	{
		if (!this.mHtblGoods.Contains(nId))
		{
			this.mHtblGoods.Add(nId, item);
		}
	}

	/// <summary>
	/// Builds a new list of every item ordered by ascending id, independent of the cached page
	/// lists.
	/// </summary>
	public List<BattleShopItem> GetShopItemList()
	{
		List<BattleShopItem> list = new List<BattleShopItem>();
		foreach (BattleShopItem battleShopItem in this.mHtblGoods.Values)
		{
			list.Add(battleShopItem);
		}
		list.Sort(delegate(BattleShopItem a, BattleShopItem b)
		{
			if (a.id > b.id)
			{
				return 1;
			}
			if (a.id < b.id)
			{
				return -1;
			}
			return 0;
		});
		return list;
	}

	/// <summary>
	/// Items with nSort above zero are sorted ascending, then items with nSort zero or below are
	/// appended in table order; for example, keys 3, 0 and 1 give 1, 3, 0. All takes every item,
	/// while the other types keep only items whose nPage equals the type's number.
	/// </summary>
	public List<BattleShopItem> SortShopItemList(BattleStoryShopManager.PageType type)
	{
		List<BattleShopItem> list = new List<BattleShopItem>();
		List<BattleShopItem> list2 = new List<BattleShopItem>();
		foreach (BattleShopItem battleShopItem in this.mHtblGoods.Values)
		{
			if (type == BattleStoryShopManager.PageType.Em_All)
			{
				if (battleShopItem.nSort > 0)
				{
					list.Add(battleShopItem);
				}
				else
				{
					list2.Add(battleShopItem);
				}
			}
			else if (battleShopItem.nPage == (int)type)
			{
				if (battleShopItem.nSort > 0)
				{
					list.Add(battleShopItem);
				}
				else
				{
					list2.Add(battleShopItem);
				}
			}
		}
		list.Sort(delegate(BattleShopItem a, BattleShopItem b)
		{
			if (a.nSort > b.nSort)
			{
				return 1;
			}
			if (a.nSort < b.nSort)
			{
				return -1;
			}
			return 0;
		});
		foreach (BattleShopItem current in list2)
		{
			list.Add(current);
		}
		return list;
	}

	/// <summary>
	/// Returns the cached list itself, not a copy, so changes made by the caller show up in later
	/// calls; values outside 1 to 4 fall back to the All list.
	/// </summary>
	public List<BattleShopItem> GetShopItemList(BattleStoryShopManager.PageType type)
	{
		switch (type)
		{
		case BattleStoryShopManager.PageType.Em_All:
			return this.allList;
		case BattleStoryShopManager.PageType.Em_Weapon:
			return this.weaponList;
		case BattleStoryShopManager.PageType.Em_Coat:
			return this.coatList;
		case BattleStoryShopManager.PageType.Em_Ride:
			return this.rideList;
		default:
			return this.allList;
		}
	}

	/// <summary>
	/// Scans every item and returns null when no id matches.
	/// </summary>
	public BattleShopItem GetShopItem(int itemid)
	{
		foreach (BattleShopItem battleShopItem in this.mHtblGoods.Values)
		{
			if (battleShopItem.id == itemid)
			{
				return battleShopItem;
			}
		}
		return null;
	}
}
