/*
 * Keeps the hero-explore table and the piece-card rules behind a singleton that is created on
 * first use. LoadOfficersExplore reads an XML text asset from Resources and groups its rows by
 * heroID into a dictionary of lists, which GetListByHeroID serves. Three request methods pack the
 * user name, key and ids into a message dictionary and send it through the active SanGuoClient.
 * The piece helpers map card IDs to item IDs by arithmetic (card×10 plus 0, 1 or 2) and read
 * counts from ItemManager to decide which cards can be composed and how the held cards are
 * ordered.
 */
using System.Collections.Generic;
using System.IO;
using System.Xml;
using System.Xml.Serialization;
using Assets.Script.Item;
using CardGame.Enums;
using UnityEngine;

/// <summary>
/// 武将挖掘 武将碎片管理器 
/// </summary>
public class OfficersManger
{
    #region  静态的 实例管理 功能

    //内存内部的 实例 指向处
    private static OfficersManger instance;

    private SanGuoPeer SGPeer;
  
    //公共的 实例申明函数 
    public static OfficersManger GetInstance()
    {
        if (instance == null)
            instance = new OfficersManger();

        return instance;
    }
    #endregion


    #region public 方法
    
    #region 矿场
    #region 武将挖掘
    public void SetPeer(SanGuoPeer peer)
    {
        SGPeer = peer;
    }


    //武将列表体
    private Dictionary<int, List<OfficersExploreInfo>> mDisOfficersExploreList = new Dictionary<int, List<OfficersExploreInfo>>();
    /// <summary>
    /// Keyed by heroID; each list holds that hero's rows in file order. The setter replaces the
    /// whole map.
    /// </summary>
    public Dictionary<int, List<OfficersExploreInfo>> MDisOfficersExploreList
    {
        get { return mDisOfficersExploreList; }
        set { mDisOfficersExploreList = value; }
    }

    public void RequestExplore(long rid)
    {
        Dictionary<byte, object> reqMessage = new Dictionary<byte, object>();
        // Each request carries the login user name and key along with the ids; ToDictionary fills
        // reqMessage by ref before the send.
        SearchCardRequestInfo info = new SearchCardRequestInfo(SanGuoLogin.UserName, rid, SanGuoLogin.SSECRET_KEY);
        info.ToDictionary(ref reqMessage);

        SanGuoClient.GetActiveInst().Request(149, reqMessage, true, 0, false, true);
    }

    public void RequestPiece(int cardID)
    {
        Dictionary<byte, object> reqMessage = new Dictionary<byte, object>();
        CombinePiecesCardRequestInfo info = new CombinePiecesCardRequestInfo(cardID, SanGuoLogin.UserName, SanGuoLogin.SSECRET_KEY);
        info.ToDictionary(ref reqMessage);

        SanGuoClient.GetActiveInst().Request(23, reqMessage, true, 0, false, true);
    }

    public void RequestChangeClip(int delPieceTID,int getPieceTID)
    {
        Dictionary<byte, object> reqMessage = new Dictionary<byte, object>();
        ChangePiecesCardRequestInfo info = new ChangePiecesCardRequestInfo(delPieceTID, getPieceTID, SanGuoLogin.UserName, SanGuoLogin.SSECRET_KEY);
        info.ToDictionary(ref reqMessage);

        SanGuoClient.GetActiveInst().Request(22, reqMessage, true, 0, false, true);
    }

    /// <summary>
    /// 解析data folder下的武将挖掘xml
    /// </summary>
    /// <param name="strFileName">xml资源名</param>
    public void LoadOfficersExplore(string strFileName)
    {
        XmlNode node = ReadXml(strFileName);
        // Clearing first makes a reload replace the table instead of adding to it.
        mDisOfficersExploreList.Clear();
        // node starts at the root's first child and walks its siblings, so each child element of
        // the root is one row.
        while (node != null)
        {
            XmlNode childNode = node.FirstChild;
            OfficersExploreInfo tmpInfo = new OfficersExploreInfo();
            while (childNode != null)
            {
                // Fields are matched by element name; unknown names are skipped and missing ones
                // leave 0 or null. Convert.ToInt32 throws FormatException on non-numeric text,
                // which ends the load with the table only partly filled, since it was already
                // cleared.
                switch (childNode.Name)
                {
                    case "heroID":
                        tmpInfo.heroID = System.Convert.ToInt32(childNode.InnerText);
                        break;
                    case "chipID":
                        tmpInfo.chipID = System.Convert.ToInt32(childNode.InnerText);
                        break;
                    case "heroName":
                        tmpInfo.heroName = System.Convert.ToString(childNode.InnerText);
                        break;
                    case "chipName":
                        tmpInfo.chipName = System.Convert.ToString(childNode.InnerText);
                        break;
                    default:
                        break;
                }
                childNode = childNode.NextSibling;
            }
            // Rows sharing a heroID are appended to the same list.
            AddOfficersExploreInfo(tmpInfo);
            node = node.NextSibling;
        }
    }
    private XmlNode ReadXml(string strFileName)
    {
        //加载游戏表格//assets/resources/
        TextAsset textAsset = (TextAsset)Resources.Load(strFileName, typeof(TextAsset));
        XmlDocument xd = new XmlDocument();
        // With a null resolver, the parser fetches no external DTDs or entities.
        xd.XmlResolver = null;
        // textAsset is null when nothing exists at that Resources path, and this line then throws.
        xd.Load(new StringReader(textAsset.text));

        XmlNode root = xd.DocumentElement;
        // Returns the first row rather than the root; this is null when the root has no children,
        // and the loader then leaves the table empty.
        XmlNode node = root.FirstChild;
        
        return node;
    }
    private void AddOfficersExploreInfo(OfficersExploreInfo newInfo)
    {
        List<OfficersExploreInfo> li = null;
        // A list is created and registered the first time a heroID appears.
        if (mDisOfficersExploreList.ContainsKey(newInfo.heroID))
        {
            // exist in dic
            li = mDisOfficersExploreList[newInfo.heroID];
        }
        else
        {
            // no in dic
            li = new List<OfficersExploreInfo>();
            mDisOfficersExploreList.Add(newInfo.heroID, li);
        }
        li.Add(newInfo);
    }

    public List<OfficersExploreInfo> GetListByHeroID(int heroID)
    {
        // Returns the stored list itself, so a caller's changes alter the table; an unknown hero
        // gives null.
        if (mDisOfficersExploreList.ContainsKey(heroID))
        {
            return mDisOfficersExploreList[heroID];
        }
        return null;
    }

    public string CheckCardIsExplore(NewCardInstanceInfo cardInfo)
    {
        string str = string.Empty;
        return str;
    }

    public bool IsCanComposeHero(ItemType type)
    {
        // True as soon as any held card is composable; false when no pieces of this type are held.
        List<int> li = GetPieceCard(type);
        foreach (int iTemp in li)
        {
            if (GetCardIsCompose(iTemp,type))
            {
                return true;
            }
        }
        return false;
    }

    public List<int> GetPieceCard(ItemType type)
    {
        List<int> li = new List<int>();
        List<ItemInfo> ii = ItemManager.getInstance().getItemList(type);
        foreach (ItemInfo itemTemp in ii)
        {
            // Items with a count of zero or less are skipped. Item IDs map to card IDs by dividing
            // by ten, so items 1230 and 1232 both give card 123, which is added once.
            if (itemTemp.getCount() <= 0)
            {
                continue;
            }
            int t = GetCardIDByItemID(itemTemp.getItem().tableId);
            if (li.IndexOf(t) == -1)
            { 
                //没有包含
                li.Add(t);
            }
        }

        // Zero or one card needs no sorting.
        if (li.Count <= 1)
        {
            return li;
        }


        // Composable cards come first. Between two cards of the same kind, ComposeByReliveMax
        // decides, and where it returns 0 (including when a template is missing) the card with
        // more pieces comes first.
        li.Sort(delegate(int cardID_1, int cardID_2)
                    {
                        /**
                         *   首先 需要进行 排序优先左排序  ：  可进行 Hero的合成  然后 在合成了的Hero之中 再进行  复活值 Max 大的靠左处理
                         *   再不可进行合成的 Hero 之中 排序  复活值 Max 大的靠左，复活值 Max 小 靠右
                         * */
                        bool iscom_1 = GetCardIsCompose(cardID_1, type);
                        bool iscom_2 = GetCardIsCompose(cardID_2, type);

                        if (iscom_1 && !iscom_2)
                            return -1;
                        if (iscom_2 && !iscom_1)
                            return 1;

                        if (ComposeByReliveMax(cardID_1, cardID_2, type) == 0)
                            return ComposeByNumber(cardID_1, cardID_2, type);

                        return ComposeByReliveMax(cardID_1, cardID_2, type);
                    });
        return li;
    }

    /// <summary>
    /// Comparator for Transform lists, ordering them by name with string.Compare.
    /// </summary>
    public static int SortByName(Transform a, Transform b)
    {
        return string.Compare(a.name, b.name);
    }

    /// <summary>
    /// 根据复活值进行排序
    /// </summary>
    /// <param name="cardID_1"></param>
    /// <param name="cardID_2"></param>
    /// <param name="type"></param>
    /// <returns></returns>
    public int ComposeByReliveMax(int cardID_1, int cardID_2,ItemType type)
    {
        // Role pieces compare the mReliveMax of the two card templates, and equip pieces compare
        // their quality. The values are compared as decimal text with the operands swapped, so the
        // greater text sorts left. Any other type or a missing template gives 0.
        if (type == ItemType.ItemType_RolePiece)
        {
            NewCardInfo cardInfo1 = NewCardManager.GetInst().GetCard(cardID_1);
            NewCardInfo cardInfo2 = NewCardManager.GetInst().GetCard(cardID_2); 
            if(cardInfo1==null||cardInfo2==null)
            {
                return 0;
            }
            return string.Compare(cardInfo2.mReliveMax.ToString(), cardInfo1.mReliveMax.ToString());
        }
        else if (type == ItemType.ItemType_EquipPiece)
        {
            EquipTemplateInfo equipInfo1 = EquipManager.GetInst().GetEquipTemplateInfo(cardID_1);
            EquipTemplateInfo equipInfo2 = EquipManager.GetInst().GetEquipTemplateInfo(cardID_2);
            if (equipInfo1 == null || equipInfo2 == null)
            {
                return 0;
            }

            return string.Compare(equipInfo2.quality.ToString(), equipInfo1.quality.ToString());
        }

        return 0;
    }

    /// <summary>
    /// 武将碎片 数量比较函数（bigger first）
    /// </summary>
    /// <param name="cardID_1"></param>
    /// <param name="cardID_2"></param>
    /// <param name="type"></param>
    /// <returns></returns>
    public int ComposeByNumber(int cardID_1, int cardID_2,ItemType type)
    {
        int nClipNumber1 = GetClipNumber(cardID_1, type);
        int nClipNumber2 = GetClipNumber(cardID_2, type);

        // Example: 5 pieces against 3 gives -1, so List.Sort keeps the first card to the left.
        if (nClipNumber1 == nClipNumber2)
            return 0;
        if (nClipNumber1 > nClipNumber2)
            return -1;
        return 1;
    }

    //获得一个武将的碎片总数
    private int GetClipNumber(int cardID, ItemType type)
    {
        // A role card sums its three item slots: card 123 reads items 1230, 1231 and 1232. An
        // equip card reads item card×10 only. Missing items add nothing, and other types give 0.
        int count = 0;
        if (type == ItemType.ItemType_RolePiece)
        {
            ItemInfo ii1 = ItemManager.getInstance().getItem(GetInstance().GetTianIDByCardID(cardID));
            ItemInfo ii2 = ItemManager.getInstance().getItem(GetInstance().GetDiIDByCardID(cardID));
            ItemInfo ii3 = ItemManager.getInstance().getItem(GetInstance().GetRenIDByCardID(cardID));
            if (ii1 != null)
                count += ii1.getCount();
            if (ii2 != null)
                count += ii2.getCount();
            if (ii3 != null)
                count += ii3.getCount();
        }
        else if(type == ItemType.ItemType_EquipPiece)
        {
            ItemInfo ii = ItemManager.getInstance().getItem(GetInstance().GetEquipIDByCardID(cardID));
            if (ii != null)
            {
                count += ii.getCount();
            }
        }
        
        return count;
    }

    public bool GetCardIsCompose(int cardID, ItemType type)
    {
        // A role card is composable only when each of its three items has at least one piece. An
        // equip card is composable when its single item's count reaches that item's NeedPieceNum:
        // 4 held against a NeedPieceNum of 5 gives false.
        if (type == ItemType.ItemType_RolePiece)
        {
            ItemInfo ii1 = ItemManager.getInstance().getItem(GetInstance().GetTianIDByCardID(cardID));
            ItemInfo ii2 = ItemManager.getInstance().getItem(GetInstance().GetDiIDByCardID(cardID));
            ItemInfo ii3 = ItemManager.getInstance().getItem(GetInstance().GetRenIDByCardID(cardID));
            if (ii1 != null && ii1.getCount() > 0 && ii2 != null && ii2.getCount() > 0 && ii3 != null && ii3.getCount() > 0)
            {
                return true;
            }
            return false;
        }
        else if (type == ItemType.ItemType_EquipPiece)
        {
            ItemInfo ii = ItemManager.getInstance().getItem(GetInstance().GetEquipIDByCardID(cardID));
            if (ii == null)
            {
                return false;
            }
            return ii.getCount() >= ii.getItem().NeedPieceNum;
        }
        return false;
    }

    public int GetCardIDByItemID(int itemID)
    {
        // Inverts the helpers below: 1232 / 10f is 123.2, floored to 123, so all three slots of a
        // card map back to it.
        return Mathf.FloorToInt(itemID / 10f);
    }

    public int GetTianIDByCardID(int cardID)
    {
        return cardID * 10;
    }
    
    /// <summary>
    /// Gives the same id as GetTianIDByCardID; callers choose between the two by ItemType.
    /// </summary>
    public int GetEquipIDByCardID(int cardId)
    {
        return cardId * 10;
    }

    public int GetDiIDByCardID(int cardID)
    {
        return cardID * 10 + 1;
    }

    public int GetRenIDByCardID(int cardID)
    {
        return cardID * 10 + 2;
    }
    #endregion
    #endregion
    #endregion
}
