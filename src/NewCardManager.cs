/*
 * Holds one shared set of client-side card data tables and answers lookups against them. The
 * tables are card templates, level costs, partner pairings and rating texts, each loaded from an
 * XML text asset. LoadCards fills the template table, a head-icon map and a list of cards that
 * give experience, and most other methods read that table through GetCard or GetNewEquipmentCard.
 * Static helpers split a card ID into decimal digit fields, which drive the atlas filters and the
 * choice between the two stat tables. Other methods check the player's currency before passing a
 * summon request on to MallManager, or classify a card instance's slot state and upgrade limits
 * for the UI.
 */
using UnityEngine;
using System.Collections;
using System.IO;
using System.Xml;
using System.Collections.Generic;
using System;
using Assets.Script.Friend;
using Assets.Script.Strength;

/// <summary>
/// Has no public constructor, so GetInst returns the only instance, and calls like
/// NewCardManager.GetInst().GetCard inside its methods reach the same tables as this.
/// </summary>
public class NewCardManager
{
    private SanGuoPeer SGPeer;
    /// <summary>
    /// The filter type and filter parameter are only stored and returned through CardFilterType and
    /// CardFilterParam; no method here reads them.
    /// </summary>
    private byte mCardFilterType;
    private int mCardFilterParam;
    /// <summary>
    /// Public flags that other code sets and reads; this class only gives them their defaults.
    /// </summary>
    public bool m_bFromTeamPanel = false;
    /// <summary>
    /// Defaults to NONO, whose value is 0.
    /// </summary>
    public E_AskCardType m_eAskCardType = E_AskCardType.NONO;

    public enum E_AskCard
    {
        AskCard_Gold = 0,
        AskCard_Friend = 1,
        AskCard_Ghost = 2,
    }

    /// <summary>
    /// The members' int values are 0, 1 and 10, so casting One or Ten to int gives 1 or 10.
    /// </summary>
    public enum E_AskCardType
    {
        NONO = 0,
        One = 1,
        Ten = 10,
    }
    /// <summary>
    /// These capacities are public and mutable, and GetArmyState reads them on every call, so
    /// changing one shifts every range built from them. With the defaults, usdStatus 1 to 6 is a
    /// troop slot, 7 to 9 a partner slot and 10 to 12 an equipment slot.
    /// </summary>
    public static int CUR_TROOP_CAPABILITY = 6;        //默认可用的兵力
    public static int CUR_RELATIVE_CAPABILITY = 3;     //默认可用的拍档
    public static int CUR_EQUIP_CAPABILITY = 3;        //默认可用的宝物
    public static int MAX_TROOP_VALUE = 12;          //每个卡牌的最大兵力
    private SanGuo.Common.BagType mCurrentRequestBagType = SanGuo.Common.BagType.Unknown;
    /// <summary>
    /// GetPiecesCard and GetEquipmentCard read these two tables; nothing in this class adds entries
    /// to them.
    /// </summary>
    private System.Collections.Hashtable mHtblPiecesCards = new System.Collections.Hashtable();
    private System.Collections.Hashtable mEquipmentCards = new System.Collections.Hashtable();
    /// <summary>
    /// Key is a card ID with its last decimal digit dropped (ID / 10), and the value is the highest
    /// full ID seen for that key. GetListCardId fills it and GetHaveID reads it.
    /// </summary>
    public Dictionary<int, int> m_DicHaveID = new Dictionary<int, int>();
    /// <summary>
    /// Created when the type is first used, before any caller can reach GetInst.
    /// </summary>
    private static NewCardManager instance = new NewCardManager();

/// <summary>
/// Merges owned card IDs into m_DicHaveID so that each ID / 10 group keeps only its largest ID. A
/// null array does nothing, and zero or negative IDs are skipped. For example, 1234561 and 1234563
/// both map to key 123456, and whichever order they arrive in, the entry ends as 1234563. Lower or
/// equal IDs leave an existing entry unchanged, and no entry is ever removed here.
/// </summary>
public void GetListCardId(int[] nArry)
    {
        for (int i = 0; nArry != null && i < nArry.Length; i++)
        {
            int iCardId = nArry[i];
            if (iCardId <= 0)
            {
                continue;
            }
            if (m_DicHaveID.ContainsKey(iCardId / 10) && m_DicHaveID[iCardId / 10] < iCardId)
            {
                m_DicHaveID[iCardId / 10] = iCardId;
            }
            else if (!m_DicHaveID.ContainsKey(iCardId / 10))
                m_DicHaveID.Add(iCardId / 10, iCardId);
        }
    }
    
   
    /// <summary>
    /// 获取玩家的最高等级的卡片信息
    /// </summary>
    /// <param name="IDType"></param>
    /// <returns></returns>
    public NewCardInfo GetHaveID(int IDType)
    {
        // IDType must be the ID / 10 key used by GetListCardId. An unknown key returns null
        // without logging. A known key whose template is missing returns null through GetCard,
        // which logs an error.
        if (m_DicHaveID.ContainsKey(IDType))
        {
            return this.GetCard(m_DicHaveID[IDType]);
        }
        return null;
    }

    /// <summary>
    /// Template table keyed by full card ID, with NewCardInfo values. Only AddCard inserts, so the
    /// first template stored for an ID is kept until RemoveCard or ReplaceCard.
    /// </summary>
    private System.Collections.Hashtable mHtblCards = new System.Collections.Hashtable();
    
    /// <summary>
    /// 头像map, key=头像ID value=卡牌ID
    /// </summary>
    private Dictionary<int, int> mHtblCardsHead = new Dictionary<int, int>();
    /// <summary>
    /// Equipment templates keyed by card ID. GetNewEquipmentCard reads it for every card whose type
    /// digit is not 1.
    /// </summary>
    private System.Collections.Hashtable mHtblEquipmentCards =  new System.Collections.Hashtable();
   
    /// <summary>
    /// Templates with a positive mSpecialexp, in insertion order until SortExpCard orders them by
    /// mSpecialexp descending.
    /// </summary>
    private List<NewCardInfo> allExpCard = new List<NewCardInfo>();
      
    public byte CardFilterType
    {
        get{ return mCardFilterType; }
        set{ mCardFilterType = value; }
    }
    

    public int  CardFilterParam
    {
        get{ return mCardFilterParam;}
        set{ mCardFilterParam = value; }
    }
  
    /// <summary>
    /// Level-cost rows keyed by their Level value; LoadCardLevelInfo rebuilds it and
    /// GetCardLevelInfo reads it.
    /// </summary>
    private Dictionary<int, CardLevelInfo> mDicCardLevel = new Dictionary<int,CardLevelInfo>();

    /// <summary>
    /// Every caller shares this one instance and therefore the same tables.
    /// </summary>
    public static NewCardManager GetInst()            
    {
        return instance;
    }
   

    private NewCardManager()
    {

    }

    /// <summary>
    /// Only stored and returned here; starts as BagType.Unknown.
    /// </summary>
    public SanGuo.Common.BagType CurrentRequestBagType
    {
        get { return mCurrentRequestBagType; }
        set { mCurrentRequestBagType = value; }
    }
    /// <summary>
    /// Stores the peer for this manager; no method shown here sends through it.
    /// </summary>
    public void SetPeer(SanGuoPeer peer)
    {
        SGPeer = peer;
    }
    /// <summary>
    /// Classifies a card instance by two slot numbers, using ranges built from the capacity
    /// constants. index is the troop slot the card holds, usdStatus is the slot it is used in, and
    /// relative is read only when the card holds no troop slot. For example, with the defaults,
    /// index 2 and usdStatus 8 give APS_BUSY_RELATIVE, and index 0 and usdStatus 11 with relative 2
    /// give APS_FREE_MAJOR.
    /// </summary>
    public ArymPosState GetArmyState(NewCardInstanceInfo cardInfo)
    {
        int curIndex = cardInfo.index;      //兵力位index
        int usdIndex = cardInfo.usdStatus;   //卡牌的使用状态
        long relative = cardInfo.relative;  //拍档id

        // A card holding troop slot 1..CUR_TROOP_CAPABILITY is always reported as busy in one way
        // or another.
        if (curIndex > 0 && curIndex <= CUR_TROOP_CAPABILITY)
        {
            if (usdIndex > CUR_TROOP_CAPABILITY && usdIndex <= CUR_TROOP_CAPABILITY + CUR_RELATIVE_CAPABILITY)
            {
                return ArymPosState.APS_BUSY_RELATIVE;
            }
            else if (usdIndex > CUR_TROOP_CAPABILITY + CUR_RELATIVE_CAPABILITY && usdIndex <= CUR_TROOP_CAPABILITY + CUR_RELATIVE_CAPABILITY + CUR_EQUIP_CAPABILITY)
            {
                return ArymPosState.APS_BUSY_EQUIPMENT;
            }
            else if (usdIndex == 1)
            {
                return ArymPosState.APS_BUSY_LEADER;
            }
            else
            {
                return ArymPosState.APS_BUSY_MAJOR;
            }
        }
        else
        {
            // With no troop slot, the state depends on whether relative is set. A usdStatus in the
            // partner range gives FREE_RELATIVE for any positive relative.
            if (usdIndex > CUR_TROOP_CAPABILITY && usdIndex <= CUR_TROOP_CAPABILITY + CUR_RELATIVE_CAPABILITY)
            {
                return relative > 0? ArymPosState.APS_FREE_RELATIVE : ArymPosState.APS_AVAILABLE;
            }
            else
            {
                // Outside the partner range, relative must lie in 1..CUR_RELATIVE_CAPABILITY to
                // give APS_FREE_MAJOR; with the default of 3, a relative of 4 gives APS_AVAILABLE.
                return relative > 0 && relative <= CUR_RELATIVE_CAPABILITY ? ArymPosState.APS_FREE_MAJOR : ArymPosState.APS_AVAILABLE;
            }    
        }

    }
    /// <summary>
    /// True only for the leader, major and partner busy states. APS_BUSY_EQUIPMENT and all free or
    /// available states give false.
    /// </summary>
    public bool IsTameUseCard(NewCardInstanceInfo cardInfo)
    {
        ArymPosState state = NewCardManager.GetInst().GetArmyState(cardInfo);
        if (state == ArymPosState.APS_BUSY_LEADER || state == ArymPosState.APS_BUSY_MAJOR || state == ArymPosState.APS_BUSY_RELATIVE)
        {
            return true;
        }
        return false;
    }
    /// <summary>
    /// Uses the millions place and above as the type, then turns type 2 into 3 when the last digit
    /// is non-zero. Example: for 2134563, iID = 134563 and nType = (2134563 − 134563) / 1000000 =
    /// 2. The last digit is 3, so the result is 3; for 2134560 it stays 2.
    /// </summary>
    public static int GetCardTypeByID(int iCardID)
    {
        //1 主公卡  2 兵种卡 3 宝物卡或者玩法卡 4 附加卡
        int iID = iCardID % (1000000);
        int nType = (iCardID - iID) / (1000000);
        //如果是卡牌2类型，但是个位数不是0，说明不是玩法卡，是宝物
        if (nType == 2 && iCardID % 10 != 0)
        {
            nType = 3;
        }
        return nType;
    }

    /// <summary>
    /// Isolates the hundred-thousands digit. Example: for 2134563, iTeamCardID = 34563 and iID =
    /// 134563, so nLevel = (2134563 − 34563 − 2000000) / 100000 = 1.
    /// </summary>
    public static int GetCardLevelByID(int iCardID)
    {
        int iTeamCardID = iCardID % (100000);
        int iID = iCardID % (1000000);
        int nLevel = (iCardID - iTeamCardID - (iCardID - iID)) / (100000);
        return nLevel;
    }
    //判断卡牌是否开启
    public bool IsOpen(int cardID, int openLevel)
    {

        // Compares the star value from UIHelper.GetCardStar with the required level, inclusively:
        // a star of 3 opens anything with openLevel 3 or lower.
        int level = UIHelper.GetCardStar(cardID, true);
        if (level >= openLevel)
        {
            return true;
        }
        return false;
    }

    //判断兵种之间的相生相克关系  1相生  -1相克  0无关系
    public int GetRestrainRelationship(E_SoldierProfessionType aType, E_SoldierProfessionType bType)
    {

        //骑克步
        if (aType == E_SoldierProfessionType.QiBing && bType == E_SoldierProfessionType.BuBing)
        {
            return 1;
        }
        if (aType == E_SoldierProfessionType.BuBing && bType == E_SoldierProfessionType.QiBing)
        {
            return -1;
        }

        //步克弓
        if (aType == E_SoldierProfessionType.BuBing && bType == E_SoldierProfessionType.GongBing)
        {
            return 1;
        }

        if (aType == E_SoldierProfessionType.GongBing && bType == E_SoldierProfessionType.BuBing)
        {
            return -1;
        }

        //弓克骑
        if (aType == E_SoldierProfessionType.GongBing && bType == E_SoldierProfessionType.QiBing)
        {
            return 1;
        }

        if (aType == E_SoldierProfessionType.QiBing && bType == E_SoldierProfessionType.GongBing)
        {
            return -1;
        }

        // Reached for every pair not listed above, including two equal types. For the three listed
        // types, swapping the arguments negates the result: QiBing against BuBing gives 1, and
        // BuBing against QiBing gives −1.
        return 0;
    }

    /// <summary>
    /// A type digit of 1 reads the base and growth factor from the card table. Any other type reads
    /// them from the equipment table, and the ID must exist in the table chosen or the dereference
    /// fails. Level 1 gives the base value unchanged.
    /// </summary>
    public float GetNewCardAttack(int iCardID, int level)
    {
        int cardType = GetCardTypeByID(iCardID);
        float attack = 0.0f;
        if (cardType == 1)
        {
            NewCardInfo item = NewCardManager.GetInst().GetCard(iCardID);

            // Compounds the growth factor once per level above 1. Example: mAtkScale 1.1, level 3
            // and mMinAtk 100 give 1.1² × 100 = 121.
            attack = Mathf.Pow(item.mAtkScale, level - 1) * item.mMinAtk;

        }
        else
        {
            NewEquipmentCardInfo item1 = NewCardManager.GetInst().GetNewEquipmentCard(iCardID);
            attack = Mathf.Pow(item1.mAtkScale, level - 1)*item1.mAttack;
        }
        return attack;
    }

    //获取卡牌的血量
    public float GetNewCardHp(int iCardID, int level)
    {
        // Same table choice and compounding as GetNewCardAttack, using mHPScale and mMinHP or the
        // equipment's mHpScale and mHp.
        int cardType = GetCardTypeByID(iCardID);
        float hp = 0.0f;
        if (cardType == 1)//蔺相如这样的卡牌是没有属性的，必须多一个类型判断阶段，兵种卡
        {
            NewCardInfo item = NewCardManager.GetInst().GetCard(iCardID);

            hp = Mathf.Pow(item.mHPScale, level-1);
            hp *= item.mMinHP;
            

        }
        else
        {
            NewEquipmentCardInfo item1 = NewCardManager.GetInst().GetNewEquipmentCard(iCardID);
            hp = Mathf.Pow(item1.mHpScale, level - 1) * item1.mHp;
        }
        return hp;
    }

    //获取卡牌的速度
    public float GetNewCardSpeed(int iCardID, int level)
    {
        // Same table choice and compounding as GetNewCardAttack, using the speed scale and base
        // speed.
        int cardType = GetCardTypeByID(iCardID);
        float speed = 0.0f;
        if (cardType == 1)//蔺相如这样的卡牌是没有属性的，必须多一个类型判断阶段，兵种卡
        {
            NewCardInfo item = NewCardManager.GetInst().GetCard(iCardID);
            speed = Mathf.Pow(item.mSpeedScale, level - 1) * item.mMinSpeed;
          

        }
        else
        {
            NewEquipmentCardInfo item1 = NewCardManager.GetInst().GetNewEquipmentCard(iCardID);
            speed = Mathf.Pow(item1.mSpeedScale, level - 1) * item1.mSpeed;
        }
        return speed;
    }

    /// <summary>
    /// Combines the three level-scaled stats into one power number, with HP weighted at a quarter.
    /// </summary>
    public int GetNewCardFight(int iCardID, int level)
    {
        float maxHp = 0f;
        float maxAtk = 0f;
        float maxSpd = 0f;
        float fight =  0f;
        maxSpd = NewCardManager.GetInst().GetNewCardSpeed(iCardID, level);
        maxAtk = NewCardManager.GetInst().GetNewCardAttack(iCardID, level);
        maxHp = NewCardManager.GetInst().GetNewCardHp(iCardID, level);
        // The cast to int truncates toward zero. Example: HP 402, speed 20.5 and attack 50 give
        // 100.5 + 20.5 + 50 = 171.
        fight = maxHp / 4 + maxSpd + maxAtk;
        return (int)fight;
    }




    /// <summary>
    /// 判断天赋是否解锁
    /// </summary>
    public bool IsTalentIsExistAndUnlock( NewCardInfo cardInfo, int talID, E_CardTalentUnlockLv unlockLevel)
    {
        // A null template logs only the talent ID and reports the talent as locked.
        if (cardInfo == null)
        {
            
            UIDebug.LogError(talID.ToString());
            return false;
        }
        // The talent must exist in TalentManager. Its own data is not checked further; only the
        // card's star is compared with the unlock level.
        TalentInfo talentInfo = TalentManager.getInstance().getTalent(talID);
        int star = UIHelper.GetCardStar(cardInfo.mCardID, true);
        if (talentInfo != null && star >= (int)unlockLevel)
        {
            return true;
        }
        return false;
    }

    // 获取卡牌的所属属性（魏，蜀，吴，群）
    public static int GetCardCampTypeByID(int iCardID)
    {
        // Isolates the ten-thousands digit. Example: for 2134563, iTeamCardID = 4563 and iID =
        // 34563, so the result is (2134563 − 4563 − 2100000) / 10000 = 3.
        int iTeamCardID = iCardID % (10000);
        int iID = iCardID % (100000);
        int nLevel = (iCardID - iTeamCardID - (iCardID - iID)) / (10000);
        return nLevel;
    }


    /// <summary>
    /// Builds a fresh HeadInfo from a template and returns null for a null template. ZhuanSheng is
    /// the last digit of the card ID, and the quality comes from mReliveMax. The star is read with
    /// false as GetCardStar's second argument, unlike IsOpen.
    /// </summary>
    public HeadInfo GetCardHeadInfo(NewCardInfo cardInfo)
    {
        if (cardInfo == null)
            return null;
        return new HeadInfo()
        {
            Star = UIHelper.GetCardStar(cardInfo.mCardID, false),
            Country = cardInfo.mNation,
            BingZhong = cardInfo.mProfession,
            IconId = cardInfo.mHeadID,
            ZhuanSheng = cardInfo.mCardID % 10,
            SCardName = cardInfo.mCardName,
            ICardQuality = cardInfo.mReliveMax,
        };
    }

    /// <summary>
    /// Returns the live table, not a copy, so changes made by the caller show up in every lookup
    /// here.
    /// </summary>
    public System.Collections.Hashtable GetCardsTable()
    {
        return mHtblCards;
    }


    public System.Collections.Hashtable GetEquipmentCardsTable()
    {
        return mHtblEquipmentCards;
    }


    /// <summary>
    /// Adds a template only if its ID is new and returns it; a duplicate ID leaves all tables
    /// unchanged and returns null.
    /// </summary>
    public NewCardInfo AddCard(int iCardID, NewCardInfo info)
    {
        if (!mHtblCards.Contains(iCardID))
        {
            mHtblCards.Add(iCardID, info);
            // If several cards share a head ID, the head map keeps the first one added.
            if (!mHtblCardsHead.ContainsKey(info.mHeadID))
            {
                mHtblCardsHead.Add(info.mHeadID, iCardID);
            }
            // Runs only on a successful insert, so a rejected duplicate never enters the exp list.
            RecordExpCard(info);
            return info;
        }
        return null;
    }

    /// <summary>
    /// Returns −1 when the head ID is unknown, because the Dictionary indexer throws. It also
    /// returns −1 when the mapped card ID is no longer in mHtblCards, because the Hashtable indexer
    /// returns null and reading mCardType then throws; both are caught.
    /// </summary>
    public int GetCardTypeByHeadId(int headId)
    {
        int id = 0;
        NewCardInfo info = new NewCardInfo();
        try
        {
            id = mHtblCardsHead[headId];
            info = (NewCardInfo)(mHtblCards[id]);
            return info.mCardType;
        }
        catch (System.Exception)
        {
            return -1;
        }
    }

    /// <summary>
    /// An unknown head ID is caught, logged and returns null. A head ID whose card was later
    /// removed returns null without logging, because the Hashtable indexer gives null and does not
    /// throw.
    /// </summary>
    public NewCardInfo GetCardByHeadId(int headId)
    {
        int id = 0;
        NewCardInfo info = new NewCardInfo();
        try
        {
            id = mHtblCardsHead[headId];
            info = (NewCardInfo)(mHtblCards[id]);
            return info;
        }
        catch (System.Exception)
        {
            UIDebug.LogError("找不到卡牌类型："+headId);
            return null;
        }
    }

    /// <summary>
    /// Exposes the internal list itself, so callers see the order left by SortExpCard.
    /// </summary>
    public List<NewCardInfo> AllExpCard
    {
        get { return allExpCard; }
    }

    /// <summary>
    /// Only templates whose mSpecialexp is above 0 are kept.
    /// </summary>
    public void RecordExpCard(NewCardInfo info)
    {
        if (info.mSpecialexp > 0)
        {
            allExpCard.Add(info);
        }
    }

    /// <summary>
    /// Negating CompareTo reverses the order, giving highest exp first: values 50, 200, 120 become
    /// 200, 120, 50. List.Sort is not stable, so ties may come out in any order.
    /// </summary>
    public void SortExpCard()
    {
        allExpCard.Sort(delegate(NewCardInfo a, NewCardInfo b)
        {
            return -a.mSpecialexp.CompareTo(b.mSpecialexp);             
        });
    }

    /// <summary>
    /// Same first-wins, null-on-duplicate rule as the template overload, without the head map or
    /// exp list.
    /// </summary>
    public NewEquipmentCardInfo AddCard(int iCardID, NewEquipmentCardInfo info)
    {
        if (!mHtblEquipmentCards.Contains(iCardID))
        {
            mHtblEquipmentCards.Add(iCardID, info);
            return info;
        }
        return null;
    }
    /// <summary>
    /// Logs an error on a miss, so callers that use a null result to test for existence, such as
    /// BoolBtnState, also produce a log line.
    /// </summary>
    public NewCardInfo GetCard(int iCardID)
    {
        if (mHtblCards.Contains(iCardID))
        {
            return mHtblCards[iCardID] as NewCardInfo;
        }
        UIDebug.LogError("card is null id::::" + iCardID);
        return null;
    }
    /// <summary>
    /// Logs and returns null when the ID is absent.
    /// </summary>
    public PiecesCardInfo GetPiecesCard(int cardID)
    {
        if (mHtblPiecesCards.Contains(cardID))
        {
            return mHtblPiecesCards[cardID] as PiecesCardInfo;
        }
        UIDebug.LogError("Pieces is null id::::" + cardID);

        return null;
    }

    /// <summary>
    /// Logs and returns null when the ID is absent.
    /// </summary>
    public EquipmentCardInfo GetEquipmentCard(int cardID)
    {
        if (mEquipmentCards.Contains(cardID))
        {
            return mEquipmentCards[cardID] as EquipmentCardInfo;
        }

        UIDebug.LogError("Equipment is null id::::"+cardID);
        return null;
    }

    

    /// <summary>
    /// Used by the stat formulas for every type digit other than 1; logs and returns null when
    /// absent.
    /// </summary>
    public NewEquipmentCardInfo GetNewEquipmentCard(int cardID)
    {
        if (mHtblEquipmentCards.Contains(cardID))
        {
            return mHtblEquipmentCards[cardID] as NewEquipmentCardInfo;
        }

        UIDebug.LogError("NewEquipmentCardInfo is null id::::" + cardID);
        return null;
    }


    /// <summary>
    /// Only the template table changes: mHtblCardsHead and allExpCard keep their entries for the
    /// removed ID.
    /// </summary>
    public bool RemoveCard(int iCardID)
    {
        if (!mHtblCards.Contains(iCardID))
        {
            return false;
        }

        mHtblCards.Remove(iCardID);
        return true;
    }

    /// <summary>
    /// Does nothing when the ID is absent; otherwise it overwrites the value without updating the
    /// head map or exp list.
    /// </summary>
    public void ReplaceCard(int iCardID, CardInfo info)
    {
        if (mHtblCards.Contains(iCardID))
        {
            mHtblCards[iCardID] = info;
        }
    }
    /// <summary>
    /// 通过国家分类  获取大将图鉴使用
    /// </summary>
    /// <param name="country"></param>
    /// <returns></returns>
    public List<NewCardInfo> GetAtlasHeroCardInfosByCountryID(int country)
    {
        // Collects templates whose camp digit equals country. The order follows Hashtable
        // enumeration, which is unspecified, so callers needing a fixed order must sort.
        List<NewCardInfo> pList = new List<NewCardInfo>();
        System.Collections.Hashtable mHtblCollection = GetCardsTable();
        System.Collections.IDictionaryEnumerator enumerator = mHtblCollection.GetEnumerator();
        while (enumerator.MoveNext())
        {
            NewCardInfo card = enumerator.Value as NewCardInfo;
            //魏  蜀  吴  群战班
            int campType = NewCardManager.GetCardCampTypeByID(card.mCardID);
            //符合条件的Info
            if (campType == country)
            {
                // Keeps only IDs whose last digit is 0 or 1, so higher entries of the same ID / 10
                // group are left out.
                if (card.mCardID % 10 < 2)
                {
                    pList.Add(card);
                }
            }
        }
        return pList;
    }

    /// <summary>
    /// Keeps equipment templates whose camp digit equals country, whose last digit is 0 and whose
    /// mCamp equals type. The order is again unspecified.
    /// </summary>
    public List<NewEquipmentCardInfo> GetAtlasEquipmentCardInfosByCountryIDAndType(int country, int type)
    {
        List<NewEquipmentCardInfo> pList = new List<NewEquipmentCardInfo>();
        System.Collections.Hashtable mHtblCollection = GetEquipmentCardsTable();
        System.Collections.IDictionaryEnumerator enumerator = mHtblCollection.GetEnumerator();
        while (enumerator.MoveNext())
        {
            NewEquipmentCardInfo card = enumerator.Value as NewEquipmentCardInfo;
            //魏  蜀  吴  群战班
            int campType = NewCardManager.GetCardCampTypeByID(card.mCardID);
            //符合条件的Info
            if (campType == country && card.mCardID % 10 == 0 && card.mCamp == type)
            {
                pList.Add(card);
            }
        }
        return pList;
    }

    /// <summary>
    /// Loads one card record per child of the XML root into the template table, through AddCard,
    /// then sorts the exp list once. strFileName is a Resources path and must name a TextAsset. The
    /// tables are not cleared first, so on a second load IDs already present keep their old
    /// template.
    /// </summary>
    public void LoadCards(string strFileName)
    {
        TextAsset t = (TextAsset)Resources.Load(strFileName,typeof(TextAsset));
        XmlDocument doc = new XmlDocument();
        doc.Load(new StringReader(t.text));
        XmlNode root = doc.DocumentElement;
        for (XmlNode myNode = root.FirstChild; myNode != null; myNode = myNode.NextSibling)
        {
            XmlNode node = myNode.FirstChild;
            NewCardInfo info = new NewCardInfo();
            
            for (; node != null; node = node.NextSibling)
            {
                // Element names not listed are ignored. Numeric fields use Convert, which throws
                // on text that is not a number and stops the whole load.
                switch (node.Name)
                {
                    case "cardid":
                        info.mCardID = Convert.ToInt32(node.InnerText);
                        break;

                    case "cardname":
                        info.mCardName = node.InnerText;
                        break;

                    case "contentID":
                        info.mContentID = node.InnerText;
                        break;

                    case "content":
                        info.mContent = node.InnerText;
                        break;

                    case "imageID":
                        info.mImageID = System.Convert.ToInt32(node.InnerText);
                        break;

                    case "headID":
                        info.mHeadID = System.Convert.ToInt32(node.InnerText);
                        break;

                    case "zhenfaiconID":
                        info.mZhengfaiconID = System.Convert.ToInt32(node.InnerText);
                        break;

                    case "faceID1":
                        info.mFaceID1 = System.Convert.ToInt32(node.InnerText);
                        break;
                    case "facePos1":
                        info.mFacePos1 = node.InnerText;
                        break;

                    case "faceID2":
                        info.mFaceID2 = System.Convert.ToInt32(node.InnerText);
                        break;
                    case "facePos2":
                        info.mFacePos2 = node.InnerText;
                        break;

                    case "profession":
                        info.mProfession = System.Convert.ToInt32(node.InnerText);
                        break;

                    case "minAtk":
                        info.mMinAtk = System.Convert.ToSingle(node.InnerText);
                        break;

                    case "maxAtk":
                        info.mMaxAtk = System.Convert.ToSingle(node.InnerText);
                        break;

                    case "minHP":
                        info.mMinHP = System.Convert.ToSingle(node.InnerText);
                        break;

                    case "maxHP":
                        info.mMaxHP = System.Convert.ToSingle(node.InnerText);
                        break;

                    case "minSpeed":
                        info.mMinSpeed = System.Convert.ToSingle(node.InnerText);
                        break;
                    case "maxSpeed":
                        info.mMaxSpeed = System.Convert.ToSingle(node.InnerText);
                        break;
                    case "hitRate":
                        info.mHitRate = System.Convert.ToSingle(node.InnerText);
                        break;
                    case "dodgeRate":
                        info.mDodgeRate = System.Convert.ToSingle(node.InnerText);
                        break;
                    case "criticaleRate":
                        info.mCriticaleRate = System.Convert.ToSingle(node.InnerText);
                        break;

                    case "armor":
                        info.mArmor = System.Convert.ToSingle(node.InnerText);
                        break;

                    case "toughness":
                        info.mToughness = System.Convert.ToSingle(node.InnerText);
                        break;

                    case "atkScale":
                        info.mAtkScale = System.Convert.ToSingle(node.InnerText);
                        break;
                    case "hpScale":
                        info.mHPScale = System.Convert.ToSingle(node.InnerText);
                        break;
                    case "speedScale":
                        info.mSpeedScale = System.Convert.ToSingle(node.InnerText);
                        break;

                    case "leadership":
                        info.mLeaderShip = System.Convert.ToInt32(node.InnerText);
                        break;

                    case "reliveTarget":
                        info.mReliveTarget = System.Convert.ToInt32(node.InnerText);
                        break;
                    case "firstSkillID":
                        info.mFirstSkillID = System.Convert.ToInt32(node.InnerText);
                        break;
                    case "firstSkillTimes":
                        info.mFitstSkillTimes = System.Convert.ToInt32(node.InnerText);
                        break;
                    case "secondSkillID":
                        info.mSecondSkillID = System.Convert.ToInt32(node.InnerText);
                        break;
                    case "secondSkillTimes":
                        info.mSecondSkillTimes = System.Convert.ToInt32(node.InnerText);
                        break;
                    case "relateSkillID":
                        info.mRelateSkillID = System.Convert.ToInt32(node.InnerText);
                        break;
                    case "reliveLevel":
                        info.mReliveLevel = System.Convert.ToInt32(node.InnerText);
                        break;
                    case "maxLevel":
                        info.mMaxLevel = System.Convert.ToInt32(node.InnerText);
                        break;
                    case "specialexp":
                        info.mSpecialexp = System.Convert.ToInt32(node.InnerText);
                        break;
                    case "specialmoney":
                        info.mSpecialMoney = System.Convert.ToInt32(node.InnerText);
                        break;
                    case "nation":
                        info.mNation = System.Convert.ToInt32(node.InnerText);
                        break;
                    case "reliveMax":
                        info.mReliveMax = System.Convert.ToInt32(node.InnerText);
                        break;
                    case "SoundID":
                        info.m_nSoundId = System.Convert.ToInt32(node.InnerText);
                        break;
                    case "CardType":
                        info.mCardType = System.Convert.ToInt32(node.InnerText);
                        break;
                    case "PartnerID":
                        info.m_StringPartnerIDs = node.InnerText;
                        // Splits on '|' and parses each part, so "101|102" adds 101 and 102. An
                        // empty string adds nothing, and a single value such as "101" adds just
                        // 101. Parts are added to m_ListPartnerIDs, not replacing what it held.
                        if (info.m_StringPartnerIDs.Contains("|"))
                        {
                            string[] arry = info.m_StringPartnerIDs.Split('|');
                            foreach (string s in arry)
                            {
                                info.m_ListPartnerIDs.Add(int.Parse(s));
                            }
                        }
                        else if (string.Empty != info.m_StringPartnerIDs)
                        {
                            info.m_ListPartnerIDs.Add(int.Parse(info.m_StringPartnerIDs));
                        }
                        break;
                    case "ExcludeID":
                        info.m_sExcludeIDs = node.InnerText;
                        // Same parsing as PartnerID, filling m_ListExcludeIDs.
                        if(info.m_sExcludeIDs.Contains("|"))
                        {
                            string[] arry = info.m_sExcludeIDs.Split('|');
                            foreach(string s in arry)
                            {
                                info.m_ListExcludeIDs.Add(int.Parse(s));
                            }
                        }
                        else if (string.Empty != info.m_sExcludeIDs)
                        {
                            info.m_ListExcludeIDs.Add(int.Parse(info.m_sExcludeIDs));
                        }
                        break;
                }
            }
            // Runs after every field of the record is read. A missing cardid element leaves
            // mCardID at its default, and a record repeating an earlier ID is dropped.
            AddCard(info.mCardID, info);
        }
        // Sorting once after all records avoids re-sorting on each insert.
        SortExpCard();
    }

    public CardLevelInfo GetCardLevelInfo(int level)
    {
        // Returns null for a level that has no row.
        if(mDicCardLevel.ContainsKey(level))
        {
            return mDicCardLevel[level];
        }
        return null;
    }
    public void LoadCardLevelInfo(string strFileName)
    {
        // Clearing first makes each call a full replace rather than a merge.
        mDicCardLevel.Clear();
        TextAsset t = (TextAsset)Resources.Load(strFileName, typeof(TextAsset));
        XmlDocument doc = new XmlDocument();
        doc.Load(new StringReader(t.text));
        XmlNode root = doc.DocumentElement;
        for (XmlNode myNode = root.FirstChild; myNode != null; myNode = myNode.NextSibling)
        {
            XmlNode node = myNode.FirstChild;
            CardLevelInfo info = new CardLevelInfo();

            for (; node != null; node = node.NextSibling)
            {
                switch (node.Name)
                {
                    case "Level":
                        info.mLevel = Convert.ToInt32(node.InnerText);
                        break;

                    case "LevelNeed":
                        // The element named LevelNeed fills mLevelNeedS; the A, B and C columns
                        // have matching names.
                        info.mLevelNeedS = Convert.ToInt64(node.InnerText);
                        break;

                    case "LevelNeedA":
                        info.mLevelNeedA = Convert.ToInt64(node.InnerText);
                        break;

                    case "LevelNeedB":
                        info.mLevelNeedB = Convert.ToInt64(node.InnerText);
                        break;

                    case "LevelNeedC":
                        info.mLevelNeedC = Convert.ToInt64(node.InnerText);
                        break;
                    case "CExp":
                        info.mCExp = Convert.ToInt64(node.InnerText);
                        break;
                    case "BExp":
                        info.mBExp = Convert.ToInt64(node.InnerText);
                        break;
                    case "AExp":
                        info.mAExp = Convert.ToInt64(node.InnerText);
                        break;
                    case "SExp":
                        info.mSExp = Convert.ToInt64(node.InnerText);
                        break;
                    case "OneStarSell":
                        info.mOneStarSell = Convert.ToInt64(node.InnerText);
                        break;
                    case "TwoStarSell":
                        info.mTwoStarSell = Convert.ToInt64(node.InnerText);
                        break;
                    case "ThreeStarSell":
                        info.mThreeStarSell = Convert.ToInt64(node.InnerText);
                        break;
                    case "FourStarSell":
                        info.mFourStarSell = Convert.ToInt64(node.InnerText);
                        break;
                    case "FiveStarSell":
                        info.mFiveStarSell = Convert.ToInt64(node.InnerText);
                        break;
                    case "SixStarSell":
                        info.mSixStarSell = Convert.ToInt64(node.InnerText);
                        break;
                    case "SevenStarSell":
                        info.mSevenStarSell = Convert.ToInt64(node.InnerText);
                        break;
                    case "EightStarSell":
                        info.mEightStarSell = Convert.ToInt64(node.InnerText);
                        break;
                    case "NineStarSell":
                        info.mNineStarSell = Convert.ToInt64(node.InnerText);
                        break;
                    case "TenStarSell":
                        info.mTenStarSell = Convert.ToInt64(node.InnerText);
                        break;
                    default:
                        break;

                }
            }
            // Dictionary.Add throws on a repeated Level, which stops the load partway through and
            // leaves only the earlier rows.
            mDicCardLevel.Add(info.mLevel, info);
        }

    }

    /// <summary>
    /// Partner pairing rows keyed by the ID column; filled by LoadPartnerInfo and read by
    /// GetPartnerInfoItem.
    /// </summary>
    private Dictionary<int, CardPartnerInfoItem> mDicCardPartnerInfo = new Dictionary<int, CardPartnerInfoItem>();
    public void LoadPartnerInfo(string strFileName)
    {
        // Cleared first so a reload replaces the table.
        mDicCardPartnerInfo.Clear();
        TextAsset t = (TextAsset)Resources.Load(strFileName, typeof(TextAsset));
        XmlDocument doc = new XmlDocument();
        doc.Load(new StringReader(t.text));
        XmlNode root = doc.DocumentElement;
        for (XmlNode myNode = root.FirstChild; myNode != null; myNode = myNode.NextSibling)
        {
            XmlNode node = myNode.FirstChild;
            CardPartnerInfoItem info = new CardPartnerInfoItem();

            for (; node != null; node = node.NextSibling)
            {
                switch (node.Name)
                {
                    case "ID":
                        info.m_iPartnerTableID = Convert.ToInt32(node.InnerText);
                        break;
                    case "HeroName1":
                        info.m_sSelfName = node.InnerText;
                        break;
                    case "Hero1ID":
                        info.m_iSelfID = Convert.ToInt32(node.InnerText);
                        break;
                    case "HeroImg1":
                        info.m_iSelfHeadImageID = Convert.ToInt32(node.InnerText);
                        break;
                    case "HeroName1_2":
                        info.m_sSelfName_2 = node.InnerText;
                        break;
                    case "Hero1ID_2":
                        info.m_iSelfID_2 = Convert.ToInt32(node.InnerText);
                        break;
                    case "HeroImg1_2":
                        info.m_iSelfHeadImageID_2 = Convert.ToInt32(node.InnerText);
                        break;
                    case "HeroName2":
                        info.m_sPartnerName = node.InnerText;
                        break;
                    case "Hero2ID":
                        info.m_iPartnerID = Convert.ToInt32(node.InnerText);
                        break;
                    case "HeroImg2":
                        info.m_iPartnerHeadImageID = Convert.ToInt32(node.InnerText);
                        break;
                    case "HeroName2_2":
                        info.m_sPartnerName_2 = node.InnerText;
                        break;
                    case "Hero2ID_2":
                        info.m_iPartnerID_2 = Convert.ToInt32(node.InnerText);
                        break;
                    case "HeroImg2_2":
                        info.m_iPartnerHeadImageID_2 = Convert.ToInt32(node.InnerText);
                        break;
                    case "PartnerName":
                        info.m_sCombiningName = node.InnerText;
                        break;
                    case "PartnerPSWord":
                        info.m_sIntroduce = node.InnerText;
                        break;
                    case "PartnerResultWord":
                        info.m_sSelfResult = node.InnerText;
                        break;
                    case "PartnerResultWord2":
                        info.m_sPartnerResult = node.InnerText;
                        break;
                    case "Hero1Type1":
                        info.m_sHero1Type1 = node.InnerText;
                        break;
                    case "Hero1Num1":
                        info.m_iHero1Num1 = Convert.ToInt32(node.InnerText);
                        break;
                    case "Hero2Type1":
                        info.m_sHero2Type1 = node.InnerText;
                        break;
                    case "Hero2Num1":
                        info.m_iHero2Num1 = Convert.ToInt32(node.InnerText);
                        break;
                    case "SkillName":
                        info.m_sSkillName = node.InnerText;
                        break;
                    case "SkillPS":
                        info.m_sSkillDes = node.InnerText;
                        break;
                    case "TeamSkill":
                        info.m_iSkillSign = Convert.ToInt32(node.InnerText);
                        break;
                    default:
                        break;

                }
            }
            // A repeated ID throws from Dictionary.Add, and rows after it are not loaded.
            mDicCardPartnerInfo.Add(info.m_iPartnerTableID, info);
        }

    }

    public CardPartnerInfoItem GetPartnerInfoItem(int id)
    {
        // Returns null for an unknown ID, without logging.
        if (mDicCardPartnerInfo.ContainsKey(id))
        {
            return mDicCardPartnerInfo[id];
        }
        return null;
    }

    /// <summary>
    /// Rating rows grouped by their Type column, each list kept in file order.
    /// </summary>
    private Dictionary<int, List<EvaluationItem>> mDicCardEvaluationInfo = new Dictionary<int, List<EvaluationItem>>();
    public void LoadEvaluationInfo(string strFileName)
    {
        TextAsset t = (TextAsset)Resources.Load(strFileName, typeof(TextAsset));
        XmlDocument doc = new XmlDocument();
        doc.Load(new StringReader(t.text));
        XmlNode root = doc.DocumentElement;
        // The clear comes after the asset is read and parsed, so a missing or malformed asset
        // throws before the old data is dropped.
        mDicCardEvaluationInfo.Clear();
        for (XmlNode myNode = root.FirstChild; myNode != null; myNode = myNode.NextSibling)
        {
            XmlNode node = myNode.FirstChild;
            EvaluationItem info = new EvaluationItem();

            for (; node != null; node = node.NextSibling)
            {
                switch (node.Name)
                {
                    case "ID":
                        info.m_iTableId = Convert.ToInt32(node.InnerText);
                        break;
                    case "Review":
                        info.m_sDescription = node.InnerText;
                        break;
                    case "Type":
                        info.m_iType = Convert.ToInt32(node.InnerText);
                        break;
                    case "Min":
                        info.m_iMinValue = Convert.ToInt32(node.InnerText);
                        break;
                    case "Max":
                        info.m_iMaxValue = Convert.ToInt32(node.InnerText);
                        break;
                    case "Colour":
                        info.m_iColorValue = Convert.ToInt32(node.InnerText);
                        break;
                    default:
                        break;
                }
            }
            // The first row of a Type creates its list and later rows append, so GetEvaluationText
            // checks ranges in file order.
            if (!mDicCardEvaluationInfo.ContainsKey(info.m_iType))
            {
                List<EvaluationItem> pList = new List<EvaluationItem>();
                pList.Add(info);
                mDicCardEvaluationInfo.Add(info.m_iType, pList);
            }
            else
            {
                mDicCardEvaluationInfo[info.m_iType].Add(info);
            }
        }
    }
    /// <summary>
    /// 通过类型 获取 评价数值
    /// </summary>
    /// <param name="key"></param>
    /// <returns></returns>
    public List<EvaluationItem> GetEvaluationItem(int key)
    {
        // A missing type logs a warning and returns null; GetEvaluationText then returns an empty
        // string.
        if (mDicCardEvaluationInfo.ContainsKey(key))
        {
            return mDicCardEvaluationInfo[key];
        }
        UIDebug.LogWarning("table Evaluation can not find key " + key);
        return null;
    }

    /// <summary>
    /// 获取评价字段
    /// </summary>
    /// <param name="key"></param>
    /// <param name="value"></param>
    /// <returns></returns>
    public string GetEvaluationText(int key, float value)
    {
        // Builds a colour-prefixed rating label for value from the first row of the type whose
        // range contains it. It returns an empty string when the type is unknown or no range
        // matches.
        string s = string.Empty;

        List<EvaluationItem> pList = GetEvaluationItem(key);
        if (pList == null)
        {
            return s;
        }
        foreach (EvaluationItem tmpItem in pList)
        {
            // Both bounds are inclusive integers compared with a float. With ranges 0–59 and
            // 60–100, a value of 60 takes the second row, but 59.5 matches neither and gives an
            // empty string. Where ranges overlap, the earlier row wins.
            if (value >= tmpItem.m_iMinValue && value <= tmpItem.m_iMaxValue)
            {
                // The text is GetColor's output, then the description, then "[-]"; the break means
                // only one row is used.
                s += TalentManager.getInstance().GetColor(tmpItem.m_iColorValue);
                s += tmpItem.m_sDescription;
                s += "[-]";
                break;
            }
        }
        return s;
    }

    /// <summary>
    /// 金币询唤武将。
    /// </summary>
    public bool GoldAskCard(int nCount = 1)
    {
        // A true result means the request went to MallManager, not that a card was received. With
        // too little gold, it opens the purchase dialog and sends nothing.
        int getCnt = GetNeedGold(nCount);
        if (CharacterManager.GetInst().GetCharacterInfo().mGold < getCnt)
        {
            UIHelper.ShowDialogSelect();        //金币不足以询唤卡牌，花钱购买。
            return false;

        }

        MallManager.GetInst().RequestGoldAsk(nCount);
        return true;
    }

    private int GetNeedGold(int nCount)
    {
        // Costs the cheaper of the ten-draw price and nCount single draws. Example: single 100 and
        // ten 900 give 900 for nCount 10, 100 for 1 and 900 for 12.
        return Mathf.Min(RewardManager.getInstance().GetJiangPrice(RewardManager.EJiangType.TypeGold, RewardManager.EJiangNum.Type_10), nCount * RewardManager.getInstance().GetJiangPrice(RewardManager.EJiangType.TypeGold, RewardManager.EJiangNum.Type_1));
    }

    /// <summary>
    /// 友情点询唤武将。
    /// </summary>
    public bool FriendAskCard(int nCount = 1)
    {
        // Friend points are checked against nCount times the single-draw price, with no ten-draw
        // cap, and an error popup is shown when short.
        if (CharacterManager.GetInst().GetCharacterInfo().mFriendPoint < nCount * RewardManager.getInstance().GetJiangPrice(RewardManager.EJiangType.TypeFriend, RewardManager.EJiangNum.Type_1))
        {
            UIPopupErrorManager.GetInst().ShowClientError(ErrCodeEnum.FriendPointLow, DialogType.Error);
            return false;

        }

        MallManager.GetInst().RequestFriendAsk(nCount);
        return true;
    }


    /// <summary>
    /// 赤魂询唤武将。
    /// </summary>
    public bool SoulAskCard(int nCount = 1)
    {
        // Same check as FriendAskCard against mSoulPoint and the TypeChiHun single price, with its
        // own error code.
        if (CharacterManager.GetInst().GetCharacterInfo().mSoulPoint < nCount * RewardManager.getInstance().GetJiangPrice(RewardManager.EJiangType.TypeChiHun, RewardManager.EJiangNum.Type_1))
        {
            UIPopupErrorManager.GetInst().ShowClientError(ErrCodeEnum.BossSoulLow, DialogType.Error);
            return false;

        }

        MallManager.GetInst().RequestSoulAsk(nCount);
        return true;
    }

    /// <summary>
    /// Needs at least four objects; with fewer it returns without changing anything. All objects
    /// are hidden first, so at most one of the first four ends up visible and any beyond four stay
    /// hidden.
    /// </summary>
    public void ShowQualityFrame(List<GameObject> list, int iQualityLevel)
    {
        if (list == null || list.Count < 4)
        {
            return;
        }

        foreach (GameObject go in list)
        {
            go.SetActive(false);
        }
        // C, B, A and S map to indexes 0 to 3, and any other value falls back to index 0.
        switch ((E_CardReliveMax)iQualityLevel)
        {
            case E_CardReliveMax.C:
                {
                    list[0].SetActive(true);
                    break;
                }
            case E_CardReliveMax.B:
                {
                    list[1].SetActive(true);
                    break;
                }
            case E_CardReliveMax.A:
                {
                    list[2].SetActive(true);
                    break;
                }
            case E_CardReliveMax.S:
                {
                    list[3].SetActive(true);
                    break;
                }
            default:
                {
                    list[0].SetActive(true);
                    break;
                }
        }

    }

    /// <summary>
    /// 判断是否为经验卡或铜钱卡
    /// </summary>
    /// <param name="cardType"></param>
    /// <param name="isShowErrorInfo"></param>
    /// <returns></returns>
    public bool IsExpCardOrMoneyCard(E_CardFunctionType cardType, bool isShowErrorInfo = false)
    {
        // The Exp, Money and ShengXing function types count as non-upgradable. The popup appears
        // only if isShowErrorInfo is set, and the result is true either way.
        if(cardType == E_CardFunctionType.Exp || cardType == E_CardFunctionType.Money || cardType == E_CardFunctionType.ShengXing)
        {
            if (isShowErrorInfo)
            {
                UIPopupErrorManager.GetInst().ShowClientError(ErrCodeEnum.StrengthCardDisable, DialogType.Error);
            }
            return true;
        }
        return false;
    }

    /// <summary>
    /// 获取按钮状态
    /// </summary>
    /// <returns></returns>
    private BtnState BoolBtnState(NewCardInstanceInfo curCardInfo)
    {
        // Below mMaxLevel the button is Strength. At mMaxLevel it is LevelUp if the mReliveTarget
        // template exists, otherwise LevelFull. A level above mMaxLevel also gives Strength, since
        // the test is equality.
        if (curCardInfo.Level == curCardInfo.tempelateInfo.mMaxLevel)
        {
            bool flag = true;
            // A missing target is also logged by GetCard before LevelFull is returned.
            NewCardInfo tmpCard = NewCardManager.GetInst().GetCard(curCardInfo.tempelateInfo.mReliveTarget);
            if (tmpCard == null)
            {
                flag = false;
            }
            if (flag)
            {
                return BtnState.LevelUp;
            }
            else
            {
                return BtnState.LevelFull;
            }
        }
        else
        {
            return BtnState.Strength;
        }
    }
    /// <summary>
    /// 检查卡牌是否最高星级
    /// </summary>
    public bool IsMaxStarLevel(NewCardInstanceInfo cardInfo, bool isShowError = false)
    {
        // Exp, money and ShengXing cards report as already at max star, so callers stop before any
        // star check.
        if(IsExpCardOrMoneyCard((E_CardFunctionType)cardInfo.tempelateInfo.mCardType, isShowError))
        {
            return true;
        }
        // The last digit of the template ID is compared with mReliveMax: an ID ending in 3 with
        // mReliveMax 3 is at max, and one ending in 2 is not.
        bool flag = (cardInfo.tempelateInfo.mCardID % 10 == cardInfo.tempelateInfo.mReliveMax);        //当前星级卡牌达到最大星级，法则弹框
        if (flag && isShowError)
        {
            UIPopupErrorManager.GetInst().ShowClientError(ErrCodeEnum.CardStarLvMax, DialogType.Error);
        }

        return flag;
    }


    /// <summary>
    /// 检查卡牌是否是最高等级
    /// </summary>
    public bool IsMaxFullLevel(NewCardInstanceInfo cardInfo, bool isShowError = false)
    {
        if (IsExpCardOrMoneyCard((E_CardFunctionType)cardInfo.tempelateInfo.mCardType, isShowError))
        {
            return true;
        }
        // Only LevelFull counts as full. A card at max level with an existing relive target gets
        // LevelUp and returns false, so it can still advance.
        BtnState state = BoolBtnState(cardInfo);
        if (state == BtnState.LevelFull)//卡牌已经满级
        {
            if (isShowError)
            {
                UIPopupErrorManager.GetInst().ShowClientError(ErrCodeEnum.CardLevelMax, DialogType.Error);
            }
            return true;
        }
        return false;
    }
}
