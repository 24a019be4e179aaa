/*
 * Holds a flat list of hero-to-assistant relations loaded from an XML text asset. Each relation
 * links a main hero ID to an assistant card ID in slot 0, 1 or 2, which the query methods read as
 * attack, HP and speed. Queries scan the whole list linearly. The two "best card" lookups first
 * change the last decimal digit of the main ID, while GetRelationList and isCardHasReletion match
 * the hero ID exactly. LoadRelation clears and refills the list, so it must run before queries
 * return anything.
 */
using UnityEngine;
using System.Xml;
using System.Collections.Generic;

/// <summary>
/// All fields default to -1, so a relation missing an element in the XML keeps -1 for that field.
/// </summary>
public class RelationInfo
{
    public int mHeroID = -1;
    public int mRelationPos = -1;
    public int mRelationID = -1;
    public int mAddProperty = -1;
}

public class RelationManager
{
    private List<RelationInfo> mRelationList = new List<RelationInfo>();

    private static RelationManager instance = new RelationManager();

    public static RelationManager GetInst()
    {
        return instance;
    }

    /// <summary>
    /// The constructor is public, so instances other than the shared one from GetInst can be
    /// created; each has its own empty list.
    /// </summary>
    public RelationManager()
    {
    }

    //根据主将的ID号获得最佳的卡牌ID
    public void GetBestCardIdFormMain(int mainId, ref int attackId, ref int hpId, ref int speedId)
    {
        // Replaces the last digit with 1. For example, 1234 becomes 123 and then 1231.
        mainId = mainId / 10;
        mainId = mainId * 10 + 1;

        // The ref outputs are written only when a match is found; otherwise they keep the caller's
        // values. A later matching relation in the same slot overwrites an earlier one.
        foreach (RelationInfo relation in mRelationList)
        {
            if (relation.mHeroID == mainId)
            {
                if (relation.mRelationPos == 0)
                {
                    attackId = relation.mRelationID;
                }
                else if (relation.mRelationPos == 1)
                {
                    hpId = relation.mRelationID;
                }
                else if (relation.mRelationPos == 2)
                {
                    speedId = relation.mRelationID;
                }
            }
        }
    }

    // 获得对应主将的绝对几号位上的最优解
    public int GetBestCardIdFromMain(int mainId, CUISecondHero.ESecondHeroType type)
    {
        // Replaces the last digit with 0. For example, 1234 becomes 1230. This differs from the
        // other lookup, which uses 1.
        mainId = mainId / 10;
        mainId = mainId * 10;

        // Returns the assistant ID of the first relation that matches both the hero and the slot
        // for the given type, or 0 if none does.
        foreach (RelationInfo relation in mRelationList)
        {
            if (relation.mHeroID == mainId)
            {
                if (CUISecondHero.ESecondHeroType.TypeAttack == type && relation.mRelationPos == 0)
                {
                    return relation.mRelationID;
                }
                else if (CUISecondHero.ESecondHeroType.TypeHP == type && relation.mRelationPos == 1)
                {
                    return relation.mRelationID;
                }
                else if (CUISecondHero.ESecondHeroType.TypeSpeed == type && relation.mRelationPos == 2)
                {
                    return relation.mRelationID;
                }
            }
        }

        return 0;
    }
    //根据主将的ID获取关系列表
    public List<RelationInfo> GetRelationList(int heroID)
    {
        // Returns a new list on every call, so callers can change it without touching the stored
        // relations. An unknown hero gives an empty list.
        List<RelationInfo> _list = new List<RelationInfo>();

        for (int i = 0; i < mRelationList.Count; i++)
        {
            if (mRelationList[i].mHeroID == heroID)
            {
                _list.Add(mRelationList[i]);
            }
        }

        return _list;
    }

    //判断指定的卡牌是否是添加这个关系的基础卡牌
    public bool isCardHasReletion(int heroId, int desCardId)
    {
        // Matches the hero ID exactly, with no digit change, and reports whether any of that
        // hero's relations names the given card.
        List<RelationInfo> relationList = GetRelationList(heroId);

        foreach (RelationInfo info in relationList)
        {
            if (info.mRelationID == desCardId)
            {
                return true;
            }
        }

        return false;
    }

    public void LoadRelation(string strFileName)
    {
        // Clearing first means reloading replaces the relations instead of appending to them.
        // Duplicates within one file are all kept.
        mRelationList.Clear();
        TextAsset text = (TextAsset)Resources.Load(strFileName, typeof(TextAsset));

        XmlDocument xmlDoc = new XmlDocument();
        xmlDoc.XmlResolver = null;
        xmlDoc.Load(new System.IO.StringReader(text.text));
        XmlNode rootNode = xmlDoc.DocumentElement;
        XmlNode node = rootNode.FirstChild;

        while (node != null)
        {
            XmlNode childNode = node.FirstChild;
            RelationInfo _relation = new RelationInfo();

            while (childNode != null)
            {
                switch (childNode.Name)
                        {
                            case "MainID":
                                _relation.mHeroID = System.Convert.ToInt32(childNode.InnerText);
                                break;

                            case "AssistantID":
                                _relation.mRelationID = System.Convert.ToInt32(childNode.InnerText);
                                break;

                            case "AssistantType":
                                _relation.mRelationPos = System.Convert.ToInt32(childNode.InnerText);
                                break;

                            case "Number":
                                _relation.mAddProperty = System.Convert.ToInt32(childNode.InnerText);
                                break;
                        }

                childNode = childNode.NextSibling;
            }

            mRelationList.Add(_relation);

            node = node.NextSibling;
        }
    }
}
