/*
 * Loads equipment tables from XML text assets into dictionaries held by a lazily created
 * EquipManager singleton, and answers lookups and level arithmetic against them.
 * EquipTemplateInfo, EquipCollocationInfo and EquipRefineInfo each hold one parsed row, and
 * IEquipCompare orders templates for the treasure list. The Load methods must run before the
 * matching Get methods, because until then every dictionary is empty and the lookups return null
 * or an empty list. The request methods turn an equipment id into a request dictionary and hand it
 * to the game client. IsWeaponWithLuckTreasure combines the items the bag reports at a team
 * position with the collocation indexes to find a pairing bonus.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Xml;
using UnityEngine;
using CardGame.Enums;
using Assets.Script.Bag;
using assets.script.bag;

/// <summary>
/// One equipment row from the equipment XML, filled field by field by EquipManager.LoadEquipInfo;
/// fields whose element is missing keep the defaults declared here.
/// </summary>
public class EquipTemplateInfo
{
    /// <summary>
    /// ID
    /// </summary>
    public int id;
    /// <summary>
    /// 装备名称
    /// </summary>
    public string name = string.Empty;
    /// <summary>
    /// 装备描述 flag=-1为一文字制行
    /// </summary>
    public string psWord = string.Empty;
    /// <summary>
    /// 位置：1兵器、2衣甲、3坐骑、4宝物
    /// </summary>
    public EquipPosition pos = EquipPosition.None;
    /// <summary>
    /// 品质
    /// </summary>
    public int quality;
    public int imageId;
    public int imageHeadId;
    public int attack = 0;
    public int hp = 0;
    public int speed = 0;
    public int def = 0;
    public int accurate = 0;
    public int hedge = 0;
    public int bang = 0;
    public int ductility = 0;
    /// <summary>
    /// GetPurityIDInfo uses only the hundreds and above of this value, replacing the last two
    /// digits with fixed steps.
    /// </summary>
    public int purifyId = 0;
    /// <summary>
    /// Filled from the CollocationID element of the equipment XML.
    /// </summary>
    public int collitionId = 0;
    public int sellMoney = 0;
    public int treasureExp = 0;

    /// <summary>
    /// The loader relies on this empty constructor and then assigns each field as its element is
    /// read.
    /// </summary>
    public EquipTemplateInfo()
    { }

    /// <summary>
    /// Copies every field onto the given instance; the string fields end up shared by both objects,
    /// which is harmless because strings cannot be changed. A null target throws on the first
    /// assignment.
    /// </summary>
    public void CopyTo( EquipTemplateInfo info )
    {
        info.id = id;
        info.name = name;
        info.psWord = psWord;
        info.pos = pos;
        info.quality = quality;
        info.imageId = imageId;
        info.imageHeadId = imageHeadId;
        info.attack = attack;
        info.hp = hp;
        info.speed = speed;
        info.def = def;
        info.accurate = accurate;
        info.hedge = hedge;
        info.bang = bang;
        info.ductility = ductility;
        info.purifyId= purifyId;
        info.collitionId = collitionId;
        info.sellMoney = sellMoney;
        info.treasureExp = treasureExp;
    }

    public bool IsChip()
    {
        // The comparison is strict, so an id of exactly 10000000 is not treated as a chip.
        return id > 10000000;
    }
    /// <summary>
    /// 获得宝物名称，名称添加颜色
    /// </summary>
    /// <returns></returns>
    public string GetTreasureName()
    {
        // Only S, A and B qualities get a colour tag around the name, closed by "[-]"; every other
        // quality, including C, returns the bare name.
        if ( this.GetEquipQuality() == E_CardReliveMax.S )
        {
            return "[ef16e2]" + name + "[-]";
        }
        else if ( this.GetEquipQuality() == E_CardReliveMax.A )
        {
            return "[17bbff]" + name + "[-]";
        }
        else if ( this.GetEquipQuality() == E_CardReliveMax.B )
        {
            return "[00ff00]" + name + "[-]";
        }
        return this.name;
    }
	/// <summary>
	/// 获取装备的位置索引
	/// </summary>
	/// <returns></returns>
	public byte GetEquipTeamPos()
	{
        // Adds 10 to the position's underlying value and narrows the sum to a byte, so a position
        // whose value is 4 gives 14.
        return (byte)((byte)this.pos + 10);
	}

    /// <summary>
    /// Passes the quality enum to UIHelper.SetHeadFrameSprite and returns whatever sprite name that
    /// gives back.
    /// </summary>
    public string GetIconNameQuality()//根据品阶，获得品质品质头像框的sprite名字
    {
        return UIHelper.SetHeadFrameSprite(GetEquipQuality());
    }

    /// <summary>
    /// A plain cast, so a quality number with no named enum member still passes through unchanged
    /// and matches none of the cases that callers test.
    /// </summary>
    public E_CardReliveMax GetEquipQuality() //获取品质
    {
        return (E_CardReliveMax)quality;
    }

    /// <summary>
    /// Maps each of the four equipment positions to its slot sprite name; None or any other value
    /// gives an empty string.
    /// </summary>
    public string GetIconNamePosition()//获得位置sprite名字
    {
        switch (pos)
        {
            case EquipPosition.Weapon:
                return "装备_兵器";
            case EquipPosition.Panzer:
                return "装备_衣甲";
            case EquipPosition.Horse:
                return "装备_坐骑";
            case EquipPosition.Treasure:
                return "装备_宝物";
            default:
                return string.Empty;
        }
    }

    /// <summary>
    /// Only weapon, armour and horse have their own attribute icons; treasure, None and any other
    /// position all fall through to the same fallback sprite name.
    /// </summary>
    public string GetIconNameAdd()//根据装备位置，获取对应的属性Icon sprite
    {
        switch (pos)
        {
            case EquipPosition.Weapon:
                return "攻击值";
            case EquipPosition.Panzer:
                return "生命值";
            case EquipPosition.Horse:
                return "速度值";
            default:
                return "吴国衬底";
        }
    }

    /// <summary>
    /// 获取精炼的等级上限
    /// </summary>
    /// <returns></returns>
    public int GetStoveLevelMax()
    {
        // C gives 0, B gives 6, A gives 12 and S gives 15; any quality without a named case also
        // gives 0, so such equipment cannot be refined at all.
        switch ((E_CardReliveMax)quality)
        {
            case E_CardReliveMax.C:
            {
                return 0;
            }
            case E_CardReliveMax.B:
            {
                return 6;
            }
            case E_CardReliveMax.A:
            {
                return 12;
            }
            case E_CardReliveMax.S:
            {
                return 15;
            }
            default:
            {
                return 0;
            }
        }
    }

    /// <summary>
    /// Only the exact quality values 3, 6 and 9 have a level cap (10, 20 and 30); any other value,
    /// including ones in between, gives 0.
    /// </summary>
    public int GetMaxLevel()//根据品阶，获得最大等级
    {
        int maxlevel = 0;
        if (quality == 3)
        {
            maxlevel = 10;
        }
        else if (quality == 6)
        {
            maxlevel = 20;
        }
        else if (quality == 9)
        {
            maxlevel = 30;
        }
        return maxlevel;
    }

    /// <summary>
    /// Builds the refine ids that unlock with quality, for looking up in
    /// EquipManager.DictEquipRefineInfo. Quality 1 to 3 gives two ids, 4 to 6 gives four, and above
    /// 6 gives five; zero or negative gives an empty list.
    /// </summary>
    public List<int> GetPurityIDInfo()//获取精炼IDList
    {
        List<int> list = new List<int>();
        // Integer division drops the last two digits; purifyId 1234 gives a base of 1200, so
        // quality 9 yields 1203, 1206, 1209, 1212 and 1215.
        int random = purifyId / 100 * 100;
        if (quality > 0)
        {
            list.Add(random + 3);
            list.Add(random + 6);
        }
        if (quality > 3)
        {
            list.Add(random + 9);
            list.Add(random + 12);
        }
        if (quality > 6)
        {
            list.Add(random + 15);
        }
        return list;
    }

}

/// <summary>
/// Comparer for List.Sort that puts lower quality first and, within the same quality, higher id
/// first.
/// </summary>
public class IEquipCompare : IComparer<EquipTemplateInfo>
{

    public IEquipCompare()
    { }

    /// <summary>
    /// Neither argument is checked for null, so a list containing a null entry throws when it is
    /// sorted.
    /// </summary>
    public int Compare(EquipTemplateInfo a, EquipTemplateInfo b)
    {
        if (a.quality > b.quality)
        {
            return 1;
        }

        if (a.quality < b.quality)
        {
            return -1;
        }

        // The id test is the reverse of the quality test: with equal quality, a = id 5 and b = id
        // 9 returns 1, so id 9 sorts ahead of id 5.
        if (a.id < b.id)
        {
            return 1;
        }
        else if (a.id > b.id)
        {
            return -1;
        }
        return 0;
    }
}

//装备组成信息
public class EquipCollocationInfo
{
    /// <summary>
    /// Filled from the CollocationID element; LoadEquipCollocationInfo keys AllEquipCollocationInfo
    /// by it and keeps only the first row for a duplicate id.
    /// </summary>
    public int id;
    ///装备游戏ID
    public int equidID;
    /// <summary>
    /// Zero means the pairing is tied to a specific card in cardID; any other value makes
    /// getCollocationInfo match on the vocation argument instead.
    /// </summary>
    public int corpsType;
    ///武将游戏ID
    public int cardID;
    ///装备描述
    public string description = string.Empty;
    /// 属性类型1
    public string propertyType1 = string.Empty;
    /// 属性类型2
    public string propertyType2 = string.Empty;
    /// 属性类型3
    public string propertyType3 = string.Empty;
    /// <summary>
    /// getPropAdd applies a bonus only when this is 1; slots 2 and 3 are never read by the code
    /// here.
    /// </summary>
    public int type1;
    /// <summary>
    /// Read as a percentage by getPropAdd and copied as-is into addPercent by
    /// IsWeaponWithLuckTreasure.
    /// </summary>
    public int add1;
    public int type2;
    public int add2;
    public int type3;
    public int add3;

    public EquipCollocationInfo()
    { }


    /// <summary>
    /// Copies every field onto the given instance, which must not be null.
    /// </summary>
    public void CopyTo( EquipCollocationInfo info )
    {
        info.id = id;
        info.equidID = equidID;
        info.corpsType = corpsType;
        info.cardID = cardID;
        info.description = description;
        info.propertyType1 = propertyType1;
        info.type1 = type1;
        info.add1 = add1;
        info.propertyType2 = propertyType2;
        info.type2 = type2;
        info.add2 = add2;
        info.propertyType3 = propertyType3;
        info.type3 = type3;
        info.add3 = add3;
    }
}

/// <summary>
/// One refine row from the refine XML, keyed by m_iPurifyID in EquipManager.DictEquipRefineInfo;
/// GetPurityIDInfo on a template produces the keys used to find these rows.
/// </summary>
public class EquipRefineInfo
{
    ///精炼ID
    public int m_iPurifyID;
    ///精炼解锁等级
    public int m_iPurifyUnlockLv;
    ///精炼PS
    public string m_sPurifyPS = string.Empty;
    ///精炼名
    public string m_sPurifyName = string.Empty;
    /// 技能类型 MAX_ATK/FIXED_FACTOR/EXTRA_PERCENT/ PERCENT_FIXED
    public string m_sSkillType = string.Empty;
    ///数值1
    public int m_iNum1;
    ///数值2
    public int m_iNum2;
    ///数值3
    public int m_iNum3;
    ///数值4
    public int m_iNum4;

    public EquipRefineInfo()
    { }

    /// <summary>
    /// Assigns the id, unlock level, PS text and name onto the given instance, which must not be
    /// null.
    /// </summary>
    public void CopyTo( EquipRefineInfo info )
    {
        info.m_iPurifyID = m_iPurifyID;
        info.m_iPurifyUnlockLv = m_iPurifyUnlockLv;
        info.m_sPurifyPS = m_sPurifyPS;
        info.m_sPurifyName = m_sPurifyName;
    }
}



/// <summary>
/// Singleton that owns all equipment lookup tables. Each Load method clears and refills one group
/// of tables from an XML resource, and the Get methods read those tables by key.
/// </summary>
public class EquipManager
{
    ///处理当前互斥直接用一个currTeamdId作为标志，这样可能导致问题
    /// 当前武器移动的唯一标志
    public long selectTeamCardId;
    public bool m_bShowBackBtnInStovePanel = false;
	public bool isSelectBag = false;
	public bool isSelectTreasure = false;
	public SortType m_SortType;

    ///技能为武器、衣甲、坐骑
    private Dictionary<int, List<EquipCollocationInfo>> m_EquipAllCollocationInfo = new Dictionary<int, List<EquipCollocationInfo>>();
    /// <summary>
    /// Maps an equipment id to every collocation row naming that equipment; the lists are filled in
    /// XML order, and no duplicate check is made within them.
    /// </summary>
    public Dictionary<int, List<EquipCollocationInfo>> EquipAllCollocationInfo
    {
        get { return m_EquipAllCollocationInfo; }
        set { m_EquipAllCollocationInfo = value; }
    }
    //键为武将ID
    private Dictionary<int, List<EquipCollocationInfo>> m_EquipCollocationHeroKey = new Dictionary<int, List<EquipCollocationInfo>>();
    /// <summary>
    /// Maps a card id to every collocation row naming that card; the row objects are the same
    /// instances held in the other two collocation indexes.
    /// </summary>
    public Dictionary<int, List<EquipCollocationInfo>> EquipCollocationHeroKey
    {
        get { return m_EquipCollocationHeroKey; }
        set { m_EquipCollocationHeroKey = value; }
    }

    /// <summary>
    /// Maps a collocation id to one row; when ids repeat, the first row in the XML is the one kept.
    /// </summary>
    private Dictionary<int, EquipCollocationInfo> allEquipCollocationInfo = new Dictionary<int, EquipCollocationInfo>();
    public Dictionary<int, EquipCollocationInfo> AllEquipCollocationInfo
    {
        get { return allEquipCollocationInfo; }
        set { allEquipCollocationInfo = value; }
    }

    //开始所有装备模板信息
    private Dictionary<int, EquipTemplateInfo> allEquipTemplateInfo = new Dictionary<int, EquipTemplateInfo>();
    /// <summary>
    /// Read-only property; only LoadEquipInfo replaces the contents, and callers still receive the
    /// live dictionary.
    /// </summary>
    public Dictionary<int, EquipTemplateInfo> AllEquipTemplateInfo
    {
        get { return allEquipTemplateInfo; }
    }
    /// <summary>
    /// Holds only the templates whose position is Treasure; GetTreasureInfo copies and sorts these
    /// values.
    /// </summary>
    private Dictionary<int, EquipTemplateInfo> AllTreasureInfo = new Dictionary<int, EquipTemplateInfo>();

    //装备精炼信息
    private Dictionary<int, EquipRefineInfo> m_DictEquipRefineInfo = new Dictionary<int, EquipRefineInfo>();
    /// <summary>
    /// The setter replaces the whole table, after which GetEquipRefineInfo reads from the new
    /// dictionary.
    /// </summary>
    public Dictionary<int, EquipRefineInfo> DictEquipRefineInfo
    {
        get { return m_DictEquipRefineInfo; }
        set { m_DictEquipRefineInfo = value; }
    }

    //装备成长信息
    private Dictionary<int, EquipGrowUpInfo> m_DictEquipGrowUpInfo = new Dictionary<int, EquipGrowUpInfo>();
    /// <summary>
    /// Keyed by equipment level; the experience methods walk this table one level at a time.
    /// </summary>
    public Dictionary<int, EquipGrowUpInfo> DictEquipGrowUpInfo
    {
        get { return m_DictEquipGrowUpInfo; }
        set { m_DictEquipGrowUpInfo = value; }
    }

    //装备精炼条件
    private Dictionary<int, EquipRefineConditionInfo> m_DictEquipRefineConditionInfo = new Dictionary<int, EquipRefineConditionInfo>();
    /// <summary>
    /// Keyed by refine level; the first row for a level wins during loading.
    /// </summary>
    public Dictionary<int, EquipRefineConditionInfo> DictEquipRefineConditionInfo
    {
        get { return m_DictEquipRefineConditionInfo; }
        set { m_DictEquipRefineConditionInfo = value; }
    }
    public List<NewCardInstanceInfo> m_DisCardInstanceList = new List<NewCardInstanceInfo>();

    /// <summary>
    /// Private so that instances come only from GetInst.
    /// </summary>
    private EquipManager()
    {

    }

    private static EquipManager instance = null;
    /// <summary>
    /// Creates the instance on first call and returns that same instance afterwards, so every table
    /// loaded through it is shared by all callers.
    /// </summary>
    public static EquipManager GetInst()
    {
        if (instance == null)
        {
            instance = new EquipManager();
        }
        return instance;
    }


    /// <summary>
    /// Sends an equipment strengthen request: the user name, equipment id, a one-element zero
    /// material array, the auto flag and the login key go into a request object, which ToDictionary
    /// turns into byte-keyed parameters for the client.
    /// </summary>
    public void RequestEquipStrength(long equipId, byte isAuto)//装备精炼
    {
        // The material array always has one element at its default of zero; no card materials are
        // chosen here.
        int[] cardMtlArray = new int[1];
        CardGame.Enums.EquipmentStrengthRequestInfo request = new CardGame.Enums.EquipmentStrengthRequestInfo(SanGuoLogin.UserName,
            equipId, cardMtlArray, isAuto, SanGuoLogin.SSECRET_KEY);
        Dictionary<byte, object> info = new Dictionary<byte, object>();
        request.ToDictionary(ref info);
        // Sent under Signal.RmbEquimentStren through the active client instance; any reply is
        // handled outside this method.
        bool isSuccess = SanGuoClient.GetActiveInst().Request((byte)Signal.RmbEquimentStren, info, true, 0, false, true);
    }


    /// <summary>
    /// Sends a refine request for one equipment id with the same user name and key, using
    /// Signal.EquipPurify.
    /// </summary>
    public void RequestEquipRefining(long equipId)//精炼
    {
        CardGame.Enums.EquipRefineRequestInfo request = new CardGame.Enums.EquipRefineRequestInfo(SanGuoLogin.UserName, equipId, SanGuoLogin.SSECRET_KEY);
        Dictionary<byte, object> info = new Dictionary<byte, object>();
        request.ToDictionary(ref info);
        bool isSuccess = SanGuoClient.GetActiveInst().Request((byte)Signal.EquipPurify, info, true, 0, false, true);
    }
    #region 读取XML文件
    /// <summary>
    /// 加载装备成长XML
    /// </summary>
    /// <param name="strFileName"></param>
    public void LoadEquipGrowUpInfo(string strFileName)
    {
        // Resources.Load gives null when no text asset has this path, and the next line then
        // throws on buffer.text before any table is touched.
        TextAsset buffer = (TextAsset)Resources.Load(strFileName, typeof(TextAsset));

        XmlDocument XmlDoc = new XmlDocument();
        // The whole asset is parsed first, so a malformed document throws here and leaves the
        // previous table contents in place.
        XmlDoc.Load(new StringReader(buffer.text));

        XmlNode RootNode = XmlDoc.DocumentElement;
        // Each child of the root element is one row, and each child of a row is one field matched
        // by element name.
        XmlNode attr = RootNode.FirstChild;
        // Clearing happens after parsing succeeds; if a number conversion later throws, the table
        // is left holding only the rows read before the bad one.
        DictEquipGrowUpInfo.Clear();
        EquipGrowUpInfo ei = null;
        while (attr != null)
        {
            XmlNode ele2 = attr.FirstChild;
            // A fresh object per row, so fields missing from a row stay at their defaults instead
            // of carrying over from the previous row.
            ei = new EquipGrowUpInfo();


            while (ele2 != null)
            {
                // Element names not listed are ignored, and Convert.ToInt32 throws on empty or
                // non-numeric text.
                switch (ele2.Name)
                {
                    case "EquipLevel":
                        {
                            ei.m_iEquipLevel = Convert.ToInt32(ele2.InnerText);
                            break;
                        }

                    case "WeaponLevelupGrowNum":
                        {
                            ei.m_iWeaponLevelupGrowNum = Convert.ToInt32(ele2.InnerText);
                            break;
                        }
                    case "ArmourLevelupGrowNum":
                        {
                            ei.m_iArmourLevelupGrowNum = Convert.ToInt32(ele2.InnerText);
                            break;
                        }
                    case "HorseLevelupGrowNum":
                        {
                            ei.m_iHorseLevelupGrowNum = Convert.ToInt32(ele2.InnerText);
                            break;
                        }
                    case "WeaponLevelupGrowNumA":
                        {
                            ei.m_iWeaponLevelupGrowNumA = Convert.ToInt32(ele2.InnerText);
                            break;
                        }
                    case "ArmourLevelupGrowNumA":
                        {
                            ei.m_iArmourLevelupGrowNumA = Convert.ToInt32(ele2.InnerText);
                            break;
                        }
                    case "HorseLevelupGrowNumA":
                        {
                            ei.m_iHorseLevelupGrowNumA = Convert.ToInt32(ele2.InnerText);
                            break;
                        }
                    case "WeaponLevelupGrowNumB":
                        {
                            ei.m_iWeaponLevelupGrowNumB = Convert.ToInt32(ele2.InnerText);
                            break;
                        }
                    case "ArmourLevelupGrowNumB":
                        {
                            ei.m_iArmourLevelupGrowNumB = Convert.ToInt32(ele2.InnerText);
                            break;
                        }
                    case "HorseLevelupGrowNumB":
                        {
                            ei.m_iHorseLevelupGrowNumB = Convert.ToInt32(ele2.InnerText);
                            break;
                        }
                    case "WeaponLevelupGrowNumC":
                        {
                            ei.m_iWeaponLevelupGrowNumC = Convert.ToInt32(ele2.InnerText);
                            break;
                        }
                    case "ArmourLevelupGrowNumC":
                        {
                            ei.m_iArmourLevelupGrowNumC = Convert.ToInt32(ele2.InnerText);
                            break;
                        }
                    case "HorseLevelupGrowNumC":
                        {
                            ei.m_iHorseLevelupGrowNumC = Convert.ToInt32(ele2.InnerText);
                            break;
                        }
                    case "LevelupPayMoney":
                        {
                            ei.m_iLevelupPayMoney = Convert.ToInt32(ele2.InnerText);
                            break;
                        }
                    case "TreasuresEXP":
                        {
                            ei.m_iTreasuresEXP = Convert.ToInt32(ele2.InnerText);
                            break;
                        }

                    case "TreasuresGrowNum1":
                        {
                            ei.m_iTreasuresGrowNum1 = Convert.ToInt32(ele2.InnerText);
                            break;
                        }

                    case "TreasuresGrowNum2":
                        {
                            ei.m_iTreasuresGrowNum2 = Convert.ToInt32(ele2.InnerText);
                            break;
                        }

                    case "TreasuresGrowNum3":
                        {
                            ei.m_iTreasuresGrowNum3 = Convert.ToInt32(ele2.InnerText);
                            break;
                        }

                }
                ele2 = ele2.NextSibling;
            }

            // Keyed by level with the first row winning; a row with no EquipLevel element is
            // stored under level 0.
            if (!DictEquipGrowUpInfo.ContainsKey(ei.m_iEquipLevel))
            {
                DictEquipGrowUpInfo.Add(ei.m_iEquipLevel, ei);
            }
            attr = attr.NextSibling;
        }
    }

    /// <summary>
    /// 读取装备精炼XML
    /// </summary>
    /// <param name="strFileName"></param>
    public void LoadEquipRefineInfo(string strFileName)
    {
        // Same load and parse steps as the growth table, with the same failure points for a
        // missing asset or malformed XML.
        TextAsset buffer = (TextAsset)Resources.Load(strFileName, typeof(TextAsset));

        XmlDocument XmlDoc = new XmlDocument();
        XmlDoc.Load(new StringReader(buffer.text));

        XmlNode RootNode = XmlDoc.DocumentElement;
        XmlNode attr = RootNode.FirstChild;
        // Cleared only after the document has parsed.
        DictEquipRefineInfo.Clear();
        EquipRefineInfo ei = null;
        while (attr != null)
        {
            XmlNode ele2 = attr.FirstChild;
            ei = new EquipRefineInfo();


            while (ele2 != null)
            {
                switch (ele2.Name)
                {
                    case "PurifyID":
                        {
                            ei.m_iPurifyID = Convert.ToInt32(ele2.InnerText);
                            break;
                        }
                    case "PurifyUnlockLv":
                        {
                            ei.m_iPurifyUnlockLv = Convert.ToInt32(ele2.InnerText);
                            break;
                        }
                    case "PSWord":
                        {
                            ei.m_sPurifyPS = ele2.InnerText;
                            break;
                        }
                    case "SkillType":
                        {
                            ei.m_sSkillType = ele2.InnerText;
                            break;
                        }
                    case "Num1":
                        {
                            ei.m_iNum1 = Convert.ToInt32(ele2.InnerText);
                            break;
                        }
                    case "Num2":
                        {
                            ei.m_iNum2 = Convert.ToInt32(ele2.InnerText);

                            break;
                        }

                    case "Num3":
                        {
                            ei.m_iNum3 = Convert.ToInt32(ele2.InnerText);
                            break;
                        }
                    case "Num4":
                        {
                            ei.m_iNum4 = Convert.ToInt32(ele2.InnerText);
                            break;
                        }
                    case "PSName":
                        {
                            ei.m_sPurifyName = ele2.InnerText;
                            break;
                        }

                }
                ele2 = ele2.NextSibling;
            }

            // Rows lacking a PurifyID element land under key 0, and a later duplicate id is
            // dropped.
            if (!DictEquipRefineInfo.ContainsKey(ei.m_iPurifyID))
            {
                DictEquipRefineInfo.Add(ei.m_iPurifyID, ei);
            }
            attr = attr.NextSibling;
        }
    }

    /// <summary>
    /// 读取装备组合XML
    /// </summary>
    /// <param name="strFileName"></param>
    public void LoadEquipCollocationInfo( string strFileName )
    {
        // Same load and parse steps as the other tables; a missing asset throws before any index
        // is cleared.
        TextAsset buffer = (TextAsset)Resources.Load(strFileName, typeof(TextAsset));

        XmlDocument XmlDoc = new XmlDocument();
        XmlDoc.Load(new StringReader(buffer.text));

        XmlNode RootNode = XmlDoc.DocumentElement;
        XmlNode attr = RootNode.FirstChild;
        // All three collocation indexes are cleared together so they always describe the same set
        // of rows.
        AllEquipCollocationInfo.Clear();
        EquipAllCollocationInfo.Clear();
        EquipCollocationHeroKey.Clear();
        EquipCollocationInfo ei = null;
        while (attr != null)
        {
            XmlNode ele2 = attr.FirstChild;
            ei = new EquipCollocationInfo();

            while (ele2 != null)
            {
                switch (ele2.Name)
                {
                    case "CollocationID":
                        {
                            ei.id = Convert.ToInt32(ele2.InnerText);
                            break;
                        }
                    case "EquipID":
                        {
                            ei.equidID = Convert.ToInt32(ele2.InnerText);
                            break;
                        }
                    case "Corps":
                        {
                            ei.corpsType = Convert.ToInt32(ele2.InnerText);
                            break;
                        }
                    case "CardID":
                        {
                            ei.cardID = Convert.ToInt32(ele2.InnerText);
                            break;
                        }
                    case "Type1":
                        {
                            ei.type1 = Convert.ToInt32(ele2.InnerText);
                            break;
                        }
                    case "ResultID1":
                        {
                            ei.propertyType1 = ele2.InnerText;
                            break;
                        }
                    case "Num1":
                        {
                            ei.add1 = Convert.ToInt32(ele2.InnerText);
                            break;
                        }
                    case "Type2":
                        {
                            ei.type2 = Convert.ToInt32(ele2.InnerText);
                            break;
                        }
                    case "ResultID2":
                        {
                            ei.propertyType2 = ele2.InnerText;
                            break;
                        }
                    case "Num2":
                        {
                            ei.add2 = Convert.ToInt32(ele2.InnerText);
                            break;
                        }
                    case "Type3":
                        {
                            ei.type3 = Convert.ToInt32(ele2.InnerText);
                            break;
                        }
                    case "ResultID3":
                        {
                            ei.propertyType3 = ele2.InnerText;
                            break;
                        }
                    case "Num3":
                        {
                            ei.add3 = Convert.ToInt32(ele2.InnerText);
                            break;
                        }
                    case "PS1":
                        {
                            ei.description = ele2.InnerText;
                            break;
                        }
                }
                ele2 = ele2.NextSibling;
            }

            // The id index keeps the first row per collocation id, while the two list indexes
            // below keep every row, so a repeated id can appear in the lists but not here.
            if (!AllEquipCollocationInfo.ContainsKey(ei.id))
            {
                AllEquipCollocationInfo.Add(ei.id, ei);
            }

            // Creates the list on the first row for an equipment id and appends later rows,
            // keeping XML order.
            if (!EquipAllCollocationInfo.ContainsKey(ei.equidID))
            {
                List<EquipCollocationInfo> infolist = new List<EquipCollocationInfo>();
                infolist.Add(ei);
                EquipAllCollocationInfo.Add(ei.equidID, infolist);
            }
            else
            {
                EquipAllCollocationInfo[ei.equidID].Add(ei);
            }

            // Same grouping keyed by card id; rows with no CardID element collect under key 0.
            if (!EquipCollocationHeroKey.ContainsKey(ei.cardID))
            {
                List<EquipCollocationInfo> heroinfolist = new List<EquipCollocationInfo>();
                heroinfolist.Add(ei);
                EquipCollocationHeroKey.Add(ei.cardID, heroinfolist);
            }
            else
            {
                EquipCollocationHeroKey[ei.cardID].Add(ei);
            }
            attr = attr.NextSibling;
        }
    }

    /// <summary>
    /// 读取装备信息
    /// </summary>
    /// <param name="strFileName"></param>
    public void LoadEquipInfo(string strFileName)
    {
        // Loads the equipment template table; a missing asset or bad XML throws with the previous
        // contents kept.
        TextAsset buffer = (TextAsset)Resources.Load(strFileName, typeof(TextAsset));

        XmlDocument XmlDoc = new XmlDocument();
        XmlDoc.Load(new StringReader(buffer.text));

        XmlNode RootNode = XmlDoc.DocumentElement;
        XmlNode attr = RootNode.FirstChild;
        // Only the template dictionary is cleared here; AllTreasureInfo keeps entries from earlier
        // loads.
        allEquipTemplateInfo.Clear();
        EquipTemplateInfo ei = null;
        while (attr != null)
        {
            XmlNode ele2 = attr.FirstChild;
            ei = new EquipTemplateInfo();

            while (ele2 != null)
            {
                switch (ele2.Name)
                {
                    case "ID":
                        {
                            ei.id = Convert.ToInt32(ele2.InnerText);
                            break;
                        }

                    case "Name":
                        {
                            ei.name = ele2.InnerText;
                            break;
                        }

                    case "PSword":
                        {
                            ei.psWord = ele2.InnerText;
                            break;
                        }

                    case "Pos":
                        {
                            // The number is cast straight to EquipPosition, so values without a
                            // named member are stored as they are.
                            ei.pos = (EquipPosition)Convert.ToInt32(ele2.InnerText);
                            break;
                        }

                    case "Quality":
                        {
                            ei.quality = Convert.ToInt32(ele2.InnerText);
                            break;
                        }

                    case "ImageID":
                        {
                            ei.imageId = Convert.ToInt32(ele2.InnerText);
                            break;
                        }

                    case "ImageHeadID":
                        {
                            ei.imageHeadId = Convert.ToInt32(ele2.InnerText);
                            break;
                        }

                    case "Attack":
                        {
                            ei.attack = Convert.ToInt32(ele2.InnerText);
                            break;
                        }

                    case "HP":
                        {
                            ei.hp = Convert.ToInt32(ele2.InnerText);
                            break;
                        }

                    case "Speed":
                        {
                            ei.speed = Convert.ToInt32(ele2.InnerText);
                            break;
                        }

                    case "Def":
                        {
                            ei.def = Convert.ToInt32(ele2.InnerText);
                            break;
                        }

                    case "Accurate":
                        {
                            ei.accurate = Convert.ToInt32(ele2.InnerText);
                            break;
                        }

                    case "Hedge":
                        {
                            ei.hedge = Convert.ToInt32(ele2.InnerText);
                            break;
                        }

                    case "Bang":
                        {
                            ei.bang = Convert.ToInt32(ele2.InnerText);
                            break;
                        }

                    case "Ductility":
                        {
                            ei.ductility = Convert.ToInt32(ele2.InnerText);
                            break;
                        }

                    case "PurifyID":
                        {
                            ei.purifyId = Convert.ToInt32(ele2.InnerText);
                            break;
                        }

                    case "CollocationID":
                        {
                            ei.collitionId = Convert.ToInt32(ele2.InnerText);
                            break;
                        }

                    case "SellMoney":
                        {
                            ei.sellMoney = Convert.ToInt32(ele2.InnerText);
                            break;
                        }

                    case "TreasureExp":
                        {
                            ei.treasureExp = Convert.ToInt32(ele2.InnerText);
                            break;
                        }
                }
                ele2 = ele2.NextSibling;
            }

            // The first template read for an id is kept and later duplicates are skipped.
            if (!allEquipTemplateInfo.ContainsKey( ei.id ))
            {
                allEquipTemplateInfo.Add( ei.id, ei );
            }

            // Treasure entries are written by indexer, so for a repeated treasure id the last row
            // read is the one stored here.
            if (ei.pos == EquipPosition.Treasure)
            {
                AllTreasureInfo[ei.id] = ei;
            }

            attr = attr.NextSibling;
        }

        // Logs how many templates are held after loading.
        UIDebug.LogWarning("装备模版信息个数=" + allEquipTemplateInfo.Count);
    }

    /// <summary>
    /// 加载装备精炼条件XML
    /// </summary>
    /// <param name="strFileName"></param>
    public void LoadEquipRefineConditionInfo(string strFileName)
    {
        // Loads refine conditions per refine level; a missing asset throws before the table is
        // cleared.
        TextAsset buffer = (TextAsset)Resources.Load(strFileName, typeof(TextAsset));

        XmlDocument XmlDoc = new XmlDocument();
        XmlDoc.Load(new StringReader(buffer.text));

        XmlNode RootNode = XmlDoc.DocumentElement;
        XmlNode attr = RootNode.FirstChild;
        DictEquipRefineConditionInfo.Clear();
        EquipRefineConditionInfo ei = null;
        while (attr != null)
        {
            XmlNode ele2 = attr.FirstChild;
            ei = new EquipRefineConditionInfo();

            while (ele2 != null)
            {

                switch (ele2.Name)
                {
                    case "Lv":
                        {
                            ei.m_iEquipRefineLevel = Convert.ToInt32(ele2.InnerText);
                            break;
                        }

                    case "NeedItemID":
                        {
                            ei.m_iMaterailID = Convert.ToInt32(ele2.InnerText);
                            break;
                        }
                    case "NeedNum":
                        {
                            ei.m_iMaterailNum = Convert.ToInt32(ele2.InnerText);
                            break;
                        }
                    case "WeaponPurifyGrowNum":
                        {
                            ei.m_iWeaponPurifyGrowNum = Convert.ToInt32(ele2.InnerText);
                            break;
                        }
                    case "ArmourPurifyGrowNum":
                        {
                            ei.m_iArmourPurifyGrowNum = Convert.ToInt32(ele2.InnerText);
                            break;
                        }
                    case "HorsePurifyGrowNum":
                        {
                            ei.m_iHorsePurifyGrowNum = Convert.ToInt32(ele2.InnerText);
                            break;
                        }
                }
                ele2 = ele2.NextSibling;
            }

            // First row per level wins; a row without a Lv element is stored under level 0.
            if (!DictEquipRefineConditionInfo.ContainsKey(ei.m_iEquipRefineLevel))
            {
                DictEquipRefineConditionInfo.Add(ei.m_iEquipRefineLevel, ei);
            }

            attr = attr.NextSibling;
        }

        UIDebug.LogWarning("装备精炼条件信息个数=" + DictEquipRefineConditionInfo.Count);
    }
    #endregion

    #region 获取信息
    /// <summary>
    /// 获取装备
    /// </summary>
    /// <param name="id"></param>
    /// <returns></returns>
    public EquipTemplateInfo GetEquipTemplateInfo(int id)
    {
        // Returns null for an unknown id, which includes every id before LoadEquipInfo has run.
        if (allEquipTemplateInfo.ContainsKey(id))
        {
            return allEquipTemplateInfo[id];
        }
        return null;
    }

    /// <summary>
    /// 获取装备技能组合
    /// </summary>
    /// <param name="equipID"></param>
    /// <returns></returns>
    public List<EquipCollocationInfo> GetEquipCollocationInfo(int equipID)
    {
        // Returns the stored list itself, not a copy, so a caller that adds or removes items
        // changes the shared index.
        if (EquipAllCollocationInfo.ContainsKey(equipID))
        {
            return EquipAllCollocationInfo[equipID];
        }
        return null;
    }

    /// <summary>
    /// 通过武将ID(基础卡 或者 英雄卡)获取技能组合
    /// </summary>
    /// <param name="equipID"></param>
    /// <returns></returns>
    public List<EquipCollocationInfo> GetCollocationWithHeroID(int cardID, bool isHeroCardID)
    {
        // Only when isHeroCardID is true is the id rounded down to a multiple of ten before
        // lookup.
        if (isHeroCardID)
        {
            // Integer division clears the last digit, so 10235 becomes 10230 and all cards that
            // differ only in that digit share one entry.
            cardID = cardID / 10 * 10;//救命，旧客户端 存在lvl 卡后各个武将的英雄ID尾数 都修改了~由于只有commander显示组合技能，所以直接做特例修复，如果别的地方调用，还是需要查一下cardID~
        }
        if (EquipCollocationHeroKey.ContainsKey(cardID))
        {
            return EquipCollocationHeroKey[cardID];
        }

        // A miss is logged and returns null, so callers must check for null before iterating.
        UIDebug.LogWarning("do not find hero id ::: " + cardID);

        return null;
    }

    /// <summary>
    /// 获取精炼信息
    /// </summary>
    /// <param name="refineId"></param>
    /// <returns></returns>
    public EquipRefineInfo GetEquipRefineInfo(int refineId)
    {
        // Returns null when the refine id has no row.
        if (m_DictEquipRefineInfo.ContainsKey(refineId))
        {
            return m_DictEquipRefineInfo[refineId];
        }
        return null;
    }

    /// <summary>
    /// 获取所有宝物信息
    /// </summary>
    /// <returns></returns>
    public List<EquipTemplateInfo> GetTreasureInfo()
    {
        // Copies the values so that sorting does not affect the stored dictionary; an empty table
        // gives an empty list.
        List<EquipTemplateInfo> tempInfo = new List<EquipTemplateInfo>(AllTreasureInfo.Values);
        // IEquipCompare puts lowest quality first and higher ids first within a quality.
        tempInfo.Sort(new IEquipCompare());
        return tempInfo;
    }

    /// <summary>
    /// 获取装备等级成长信息
    /// </summary>
    /// <param name="growLevel"></param>
    /// <returns></returns>
    public EquipGrowUpInfo GetEquipGrowUpInfo(int growLevel)
    {
        // Returns null for a level that has no growth row.
        if (DictEquipGrowUpInfo.ContainsKey(growLevel))
        {
            return DictEquipGrowUpInfo[growLevel];
        }
        return null;
    }

    /// <summary>
    /// 获取精炼条件信息
    /// </summary>
    /// <param name="refineLevel"></param>
    /// <returns></returns>
    public EquipRefineConditionInfo GetEquipRefineConditionInfo(int refineLevel)
    {
        // Returns null for a refine level that has no condition row.
        if (DictEquipRefineConditionInfo.ContainsKey(refineLevel))
        {
            return DictEquipRefineConditionInfo[refineLevel];
        }
        return null;
    }
    /// <summary>
    /// 达指定级别所需的经验值，
    /// </summary>
    /// <param name="fromLevel"></param>
    /// <param name="toLevel"></param>
    /// <param name="curLevelCurExp">为0时表示。不到这个级别的经验</param>
    /// <returns></returns>
    public long GetNeedExpUpToMaxLevel(int fromLevel, int toLevel, long curLevelCurExp = 0)
    {
        // Adds the treasure experience of each level from fromLevel up to but not including
        // toLevel, then adds curLevelCurExp.
        EquipGrowUpInfo equipGrowUpInfo = null;
        int needExp = 0;
        // If toLevel is not above fromLevel, the loop does not run and only curLevelCurExp counts;
        // levels with no row add nothing.
        for (int i = fromLevel; i < toLevel; i++)
        {
            equipGrowUpInfo = GetInst().GetEquipGrowUpInfo(i);
            if (equipGrowUpInfo != null)
            {
                needExp += equipGrowUpInfo.m_iTreasuresEXP;
            }
        }

        // With level rows needing 100 and 200, levels 1 to 3 give 300; a curLevelCurExp of -50
        // gives 250, and a total below zero is raised to 0.
        return System.Math.Max(0, (needExp + curLevelCurExp));
    }
    /// <summary>
    /// 获得等级，
    /// </summary>
    /// <param name="oldLevel"></param>
    /// <param name="addExp"></param>
    /// <param name="curLevelCurExp"></param>
    /// <returns></returns>
    public int GetNewLevelByAddExp(int oldLevel, long addExp, long curLevelCurExp)
    {
        EquipGrowUpInfo equipGrowUpInfo = null;
        // The added experience and the experience already in the current level form one pool that
        // is spent level by level.
        long needExp = addExp + curLevelCurExp;
        // Each step pays the current level's treasure experience and moves up one level; it stops
        // when the pool runs out, falls below the next cost, or the level has no row.
        while (needExp > 0)
        {
            equipGrowUpInfo = GetInst().GetEquipGrowUpInfo(oldLevel);
            if (equipGrowUpInfo != null)
            {
                // With rows needing 100 at level 1 and 200 at level 2, starting at 1 with 250
                // gives level 2 and 150 left, which is below 200, so 2 is returned; the leftover
                // is not returned.
                if (needExp >= equipGrowUpInfo.m_iTreasuresEXP)
                {
                    oldLevel++;
                    needExp -= equipGrowUpInfo.m_iTreasuresEXP;
                }
                else
                {
                    break;
                }
            }
            else
            {
                break;
            }
        }
        return oldLevel;
    }
    /// <summary>
    /// 获取装备与对应武将的属性信息，只需要卡牌ID即可，不需要传入队伍位置
    /// </summary>
    /// <param name="equipID"></param>
    /// <param name="RoleCardID"></param>
    /// <param name="Vocation"></param>
    /// <returns></returns>
    public EquipCollocationInfo getCollocationInfo(int equipID, int RoleCardID, int Vocation)
    {
        // The card id loses its last digit the same way as in GetCollocationWithHeroID, so 10235
        // is compared as 10230.
        RoleCardID = RoleCardID / 10 * 10;
        List<EquipCollocationInfo> createInfo = new List<EquipCollocationInfo>(AllEquipCollocationInfo.Values);
        // Walks the rows in dictionary order and returns the first match, so when two rows fit,
        // the one met first decides.
        foreach (EquipCollocationInfo value in createInfo)
        {
            // A corpsType of 0 ties the row to one card, so equipment and card must match;
            // otherwise equipment and vocation must match.
            if (value.corpsType == 0)
            {
                if (value.equidID == equipID && value.cardID == RoleCardID)
                {
                    return value;
                }

            }
            else
            {
                if (value.equidID == equipID && value.corpsType == Vocation)
                {
                    return value;
                }
            }
        }
        return null;
    }
    /// 获取加成 增加的属性加成
    /// </summary>
    /// <param name="card"></param>
    /// <param name="Vocation"></param>
    /// <param name="index"></param>
    /// <returns></returns>
    public int getPropAdd(NewCardInstanceInfo card, EquipCollocationInfo ceInfo)
    {
        // Only the first property slot is used, and only when type1 is 1; null arguments or any
        // other type give 0.
        if (card == null || ceInfo == null || ceInfo.type1 != 1)
        {
            return 0;
        }

        int tmpNum = 0;
        if (ceInfo.propertyType1 == "V_ATTACT")
        {
            // The bonus is a percentage of the card template's minimum stat: mMinAtk 500 with add1
            // 20 gives 100, with the fraction truncated toward zero.
            tmpNum = (int)(card.tempelateInfo.mMinAtk * ceInfo.add1 / 100.0f);
        }
        else if (ceInfo.propertyType1 == "V_CURRENT_SPEED")
        {
            tmpNum = (int)(card.tempelateInfo.mMinSpeed * ceInfo.add1 / 100.0f);
        }
        else if (ceInfo.propertyType1 == "V_MAX_HEALTH")
        {
            tmpNum = (int)(card.tempelateInfo.mMinHP * ceInfo.add1 / 100.0f);
        }
        // A property name other than the three handled gives 0.
        return tmpNum;
    }

    /// <summary>
    /// 获取当前编队ID下，装备信息的List
    /// </summary>
    /// <param name="currTeamdId"></param>
    /// <returns></returns>
    public List<int> GetEquipIDListInTeam(int currTeamdId)
    {
        // One template id per item the bag reports at this position, in the bag's order; the same
        // id can appear more than once.
        List<int> equipList = new List<int>();
        // Every item returned must have an equipTemplate, since its id is read without a null
        // check.
        foreach (NewCardInstanceInfo info in NewBagManager.getInstance().GetEquipInfoByPosition(currTeamdId))
        {
            equipList.Add(info.equipTemplate.id);
        }

        return equipList;
    }

    /// <summary>
    /// 判断是否兵器幸运宝物: 存在兵器穿在此队伍ID上，且客户端宝物和兵器存在满足技能加成属性条件的搭配~
    /// </summary>
    /// <param name="currTeamdId"></param>
    /// <param name="addPercent"></param>
    /// <returns></returns>
    public bool IsWeaponWithLuckTreasure( int currTeamdId, ref float addPercent )
    {
        // addPercent is reset first so a false result always leaves it at 0.
        addPercent = 0f;
        // With nothing equipped at this position, there is no pairing to find and the method
        // returns false immediately.
        List<int> equipList = GetInst().GetEquipIDListInTeam(currTeamdId);
        if (equipList.Count == 0)
        {
            return false;
        }
        List<EquipCollocationInfo> tempCollocationInfo;
        // 第1个条件：有兵器装备 已经在队伍上
        foreach (NewCardInstanceInfo info in NewBagManager.getInstance().GetEquipInfoByPosition(currTeamdId))
        {
            EquipTemplateInfo equip1 = info.equipTemplate;
            // Non-treasure items are looked up in the card-keyed index using the equipment id, and
            // treasures in the equipment-keyed index; each miss in the card-keyed index also
            // writes a warning to the log.
            if (equip1.pos != EquipPosition.Treasure)
            {
                tempCollocationInfo = GetInst().GetCollocationWithHeroID(equip1.id, false);
            }
            else
            {
                tempCollocationInfo = GetInst().GetEquipCollocationInfo(equip1.id);
            }

            if (tempCollocationInfo != null)
            {
                foreach (EquipCollocationInfo ceInfo in tempCollocationInfo)
                {
                    int equipID2 = 0;

                    // The partner id comes from cardID for a treasure and from equidID when pos
                    // has the value 0; for any other position it stays 0 and matches only a listed
                    // id of 0.
                    if (equip1.pos == EquipPosition.Treasure)
                    {
                        equipID2 = ceInfo.cardID;
                    }
                    else if (equip1.pos == 0)
                    {
                        equipID2 = ceInfo.equidID;
                    }

                    //  第2个条件：满足属性加成的兵器与宝物配对~
                    if (equipList.Contains(equipID2))
                    {
                        // The first row whose partner id is also equipped at this position sets
                        // addPercent to that row's add1 and ends the search.
                        addPercent = ceInfo.add1;

                        return true;
                    }
                }
            }
        }

        // Reached when no equipped item has a collocation row whose partner id is equipped at the
        // same position.
        return false;
    }

    #endregion
}
