/*
 * Describes what one revive stage costs: up to two item requirements, a card stage and count, and
 * a gold cost.
 */
using UnityEngine;
using System.Collections.Generic;

public class ReliveInfo
{
	public int Id;
    public int ItemId;
    public int ItemCount;
    public int ItemId2;
    public int ItemCount2;
    public int CardStage;
    public int CardCount;
    public int Cost;

    /// <summary>
    /// Builds a new list on each access. An item slot is included only when its count is positive,
    /// so with ItemCount 0 and ItemCount2 5 the result is [ItemId2].
    /// </summary>
    public List<int> NeedItemIDList
    {
        get
        {
            List<int> lst = new List<int>();
            if (ItemCount > 0)
            {
                lst.Add(ItemId);
            }

            if (ItemCount2 > 0)
            {
                lst.Add(ItemId2);
            }
            return lst;
        }
    }

    /// <summary>
    /// Uses the same conditions as NeedItemIDList, so index i here is the count for index i there.
    /// In that example the result is [5].
    /// </summary>
    public List<int> NeedItemCountList
    {
        get
        {
            List<int> lst = new List<int>();
            if (ItemCount > 0)
            {
                lst.Add(ItemCount);
            }
            if (ItemCount2 > 0)
            {
                lst.Add(ItemCount2);
            }
            return lst;
        }
    }
}
