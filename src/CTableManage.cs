/*
 * Acts as a singleton table hub. In Awake it registers itself, adds four table components and maps
 * five hot-updatable table paths to EHotTable IDs. On the first Update it loads every data table
 * through the managers: most of them in one coroutine, the larger ones in a second.
 * LoadXmlDocument reads a table from the persistent data folder when a copy exists there, else
 * from Resources, and records the root Time attribute of hot tables. SendUpdateTable reports those
 * times to the server, and UpdateAllTable passes the reply to the matching manager's save method
 * and broadcasts UIMsg_HotUdpateTable.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;  // Dictionary 要引用這個命名空間
using System.Xml;  // 導入xml的命名空間		
using System.IO;   // 導入文件流命名空間
using System;
using Assets.Script.Effect.Fight;
using CardGame.Enums;
using Assets.Script.Item;
using Assets.Script.Strength;

public class CTableManage : MonoBehaviour
{
    private bool m_bLoadTable = false;
    private CTabeStandPosistion m_TableStandPos;
    private CTableStoryPictureInfo m_TableStoryPic;
    private CTableEliteTask m_TableEliteTask;
    private CTableNewUserEventType m_TableNewUserEventType;
    private String m_strFilePath = String.Empty;

    /// <summary>
    /// Maps (int)EHotTable to the Time value last read from that table's XML root. All five entries
    /// start at 0 in SetHotFilePath, so a table that was never loaded, or that has no Time
    /// attribute, is reported as 0.
    /// </summary>
    private Dictionary<int, long> m_DicHotTable = new Dictionary<int, long>();
    /// <summary>
    /// Maps a resource path such as "Data/Reward7" to its EHotTable, so LoadXmlDocument can tell
    /// which loads carry a hot-update timestamp.
    /// </summary>
    private Dictionary<string, EHotTable> m_DicPath = new Dictionary<string, EHotTable>();

    static private CTableManage m_sInstance = null;
    /// <summary>
    /// Awake runs before this object's Start and Update, so the static instance and the added table
    /// components exist before the loading coroutines use them. m_strFilePath becomes the
    /// persistent data path plus a folder name built from the current local time in
    /// yyyy-MM-dd_hh-mm-ss form.
    /// </summary>
    void Awake()
    {
        m_sInstance = this;
        m_strFilePath = Application.persistentDataPath;
        m_strFilePath = m_strFilePath + "/" + DateTime.Now.ToString("yyyy-MM-dd_hh-mm-ss");
        m_TableStandPos = gameObject.AddComponent<CTabeStandPosistion>();
        m_TableStoryPic = gameObject.AddComponent<CTableStoryPictureInfo>();
        m_TableEliteTask = gameObject.AddComponent<CTableEliteTask>();
        m_TableNewUserEventType = gameObject.AddComponent<CTableNewUserEventType>();

        SetHotFilePath();
    }

    /// <summary>
    /// These keys must match exactly the path strings passed to LoadXmlDocument, or that table's
    /// timestamp is never recorded.
    /// </summary>
    void SetHotFilePath()
    {
        m_DicPath["Data/Reward30"] = EHotTable.ETable_Rw30DayTable;
        m_DicPath["Data/Reward7"] = EHotTable.ETable_Rw7DayTable;
        m_DicPath["Data/GiftTable"] = EHotTable.ETable_AwardTable;
        m_DicPath["Data/YanbaoShop"] = EHotTable.ETable_PropShop;
        m_DicPath["Data/gacha"] = EHotTable.ETable_GamblingRole;

        m_DicHotTable[(int)EHotTable.ETable_Rw30DayTable] = 0;
        m_DicHotTable[(int)EHotTable.ETable_Rw7DayTable] = 0;
        m_DicHotTable[(int)EHotTable.ETable_AwardTable] = 0;
        m_DicHotTable[(int)EHotTable.ETable_GamblingRole] = 0;
        m_DicHotTable[(int)EHotTable.ETable_PropShop] = 0;
    }

    /// <summary>
    /// Returns null until a CTableManage has run Awake; a later instance's Awake replaces the
    /// earlier one.
    /// </summary>
    static public CTableManage GetTableMng()
    {
        return m_sInstance;
    }

    void Start()
    {
        // Keeps this object, and the table components it holds, alive across scene changes.
        DontDestroyOnLoad(this);
    }

    // Update is called once per frame
    void Update()
    {
        // The flag makes loading happen once, on the first frame, rather than on every frame.
        if (!m_bLoadTable)
        {
            m_bLoadTable = true;
            StartCoroutine_Auto(LoadOtherTable());
            LoadBigTableFile();
        }
    }

    public String GetFilePath()
    {
        return m_strFilePath;
    }

    public void LoadBigTableFile()
    {
        StartCoroutine_Auto(LoadBigTable());
    } 

    /// <summary>
    /// No yield comes before the loads, so all of them run synchronously inside the StartCoroutine
    /// call, and only the closing log waits 0.1 seconds. The tick counts in the two log lines
    /// bracket the load time.
    /// </summary>
    IEnumerator LoadOtherTable()
    {
        CommonToolScript.WriteLocalFile("CTableManage:::::::Awake:::::" + Environment.TickCount, String.Empty);

        m_TableStoryPic.LoadTable("Data/StoryPicInfo");
        OSanGuoBoardManager.GetIns().LoadBoardTabel("Data/SanGuoBoard");
        NewhandLeadManager.GetInstance().LoadNewHandTabel("Data/NewHandLead");

        RewardByDayManager.GetInst().LoadReward30("Data/Reward30");
        RewardByDayManager.GetInst().LoadReward7("Data/Reward7");

        StoveManager.GetInst().LoadTableStove("Data/CardResolve");
        StringManager.GetInst().LoadRoleHeadImageString("Data/RoleHeadImage");
        StringManager.GetInst().LoadErrorInfoTextString("Data/ErrorText");

        NewCardManager.GetInst().LoadPartnerInfo("Data/PartnerInfo");
        NewCardManager.GetInst().LoadEvaluationInfo("Data/Evaluation");
        NewSkillManager.GetInst().LoadImageInfo("Data/ImageInfoData");

        RelationManager.GetInst().LoadRelation("Data/RelationInfo");
        TaskManager.GetInst().LoadTaskChapterInfo("Data/TaskChapter");
        TaskManager.GetInst().LoadTaskEnterLv("Data/TaskEnterLv");
        WlvrManager.GetInstance().LoadHeroMassInfo("Data/WlvrHeroMass");
        BossManager.GetInst().LoadBoss("Data/103BossInfo");
        NewSkillManager.GetInst().LoadSkill("Data/NewSkillInfo");

        TalentManager.getInstance().LoadTalent("Data/TalentInfo");
        WarcraftManager.GetInst().LoadWarcraftInfo("Data/Warcraft");

        Assets.Script.Item.ItemManager.getInstance().LoadLikeItem("Data/LikeItem");
        Assets.Script.Item.ItemManager.getInstance().LoadItemUseInfo("Data/ItemTable");
        Assets.Script.Item.ItemManager.getInstance().LoadItemRandomTable("Data/ItemOdds");

        RewardManager.getInstance().LoadRewardTable("Data/GiftTable");
        RewardManager.getInstance().LoadJiangShopReward("Data/gacha");

        RechargeManager.GetInstance().LoadRecharge("Data/RechargeInfo");
        SchoolFieldManger.GetInstance().LoadSchoolFielTable("Data/SchoolField");
        SchoolFieldManger.GetInstance().LoadSchoolLevelTable("Data/SchoolLVInfo");

        BossInvadeManager.GetInstance().LoadAwardInfo("Data/BossInvadeAward");
        BossInvadeManager.GetInstance().LoadBossInit("Data/BossInvadeInitInfo");
        BossInvadeManager.GetInstance().LoadBossChangeShopInfo("Data/BossChangeShop");

        BattleStoryShopManager.GetIns().Load("Data/BattleShop");
        RankShopManager.GetIns().Load("Data/CreditShop");
        ActivitiesManager.GetInstance().LoadAConfigInfo("Data/ActivitiesConfig");
        ActivitiesManager.GetInstance().LoadTreasureHuntGiftTable("Data/XpbkInfo");
        ActivitiesManager.GetInstance().LoadExploreSpendTable("Data/PrayPrice");
        ActivitiesManager.GetInstance().LoadExploreRewardTable("Data/CardPray");
        OfficersManger.GetInstance().LoadOfficersExplore("Data/OfficersExplore");

        ReliveManager.GetInst().LoadRelive("Data/StageNeed");
        NoticeManager.GetInstance().LoadNotice("Data/Notice");
        StrategyManager.GetInstance().LoadStrategy("Data/Strategy");
        CharacterManager.GetInst().LoadLevelConfigInfo("Data/PlayerInfo");
        NewCardManager.GetInst().LoadCardLevelInfo("Data/CardSellInfo");
        VipManager.GetInstance().LoadVipInfo("Data/VIPInfo");
        VipManager.GetInstance().LoadVipFunctionInfo("Data/VIP");
        VipManager.GetInstance().LoadVipPowerInfo("Data/VIPPower");
        ShopPropManager.GetInst().LoadVipShopInfo("Data/YanbaoShop");
        ShopPropManager.GetInst().LoadVipShopPriceInfo("Data/RoundPay");

        EquipManager.GetInst().LoadEquipInfo("Data/EquipInfo");
        EquipManager.GetInst().LoadEquipCollocationInfo("Data/EquipCollocation");
        EquipManager.GetInst().LoadEquipRefineInfo("Data/EquipPurify");
        EquipManager.GetInst().LoadEquipGrowUpInfo("Data/EquipGrowUp");
        EquipManager.GetInst().LoadEquipRefineConditionInfo("Data/PurifyCost");

        TreasureManager.GetInst().LoadOpenLightCostInfo("Data/BlessCost");
        TreasureManager.GetInst().LoadOpenLightInfo("Data/BlessInfo");
        MallManager.GetInst().LoadBuyPriceInfo("Data/BuyConductPrice");

        // These three loads use the components added in Awake.
        m_TableStandPos.LoadRelation("Data/AideLevelUpInfo");
        m_TableEliteTask.LoadEliteTask("Data/EliteTaskBox");
        m_TableNewUserEventType.LoadNewUserEventType("Data/NewUserEventType");

        yield return new WaitForSeconds(0.1f);
        CommonToolScript.WriteLocalFile("CTableManage:::::::Awake:::::" + Environment.TickCount, String.Empty);
    }

    /// <summary>
    /// Loads the larger tables; LoadBigTableFile starts it after the startup load.
    /// </summary>
    IEnumerator LoadBigTable()
    {
        // As in LoadOtherTable, every load here runs before the first yield, within the frame that
        // starts the coroutine.
        CommonToolScript.WriteLocalFile("CTableManage:::::::NewCardInfo:::::" + Environment.TickCount, String.Empty);
        NewCardManager.GetInst().LoadCards("Data/NewCardInfo");

        OldResourcesManger.GetInst().LoadResourcesImage("Data/ImageResource");
        NewSkillManager.GetInst().LoadEffectInfo("Data/SkillEffectInfo");
        BuffManager.getInstance().LoadBuffEffect("Data/BuffEffectInfo");
        TaskManager.GetInst().LoadTaskLevelInfo("Data/TaskInfo");
        CommonToolScript.WriteLocalFile("CTableManage:::::::ImageResource:::::" + Environment.TickCount, String.Empty);

        yield return new WaitForSeconds(0.1f);
    }

    public CTabeStandPosistion GetTableStandPos()
    {
        return m_TableStandPos;
    }

    public CTableStoryPictureInfo GetTableStoryPicture()
    {
        return m_TableStoryPic;
    }

    public CTableEliteTask GetTableEliteTask()
    {
        return m_TableEliteTask;
    }

    public CTableNewUserEventType GetTableNewUserEventType()
    {
        return m_TableNewUserEventType;
    }

    /// <summary>
    /// Only the first table ID in vTable decides which save method runs, and that method receives
    /// the whole request. An ID outside the five cases saves nothing, yet the update event is still
    /// broadcast.
    /// </summary>
    public void UpdateAllTable(HotUpTableRequest info)
    {
        if(info == null || info.vTable == null || info.vTable.Length == 0)
        {
            return;
        }

        EHotTable eTable = (EHotTable)info.vTable[0];
        switch (eTable)
        {
            case EHotTable.ETable_Rw7DayTable:
                RewardByDayManager.GetInst().SaveReward7("Data/Reward7", info);
                break;
            case EHotTable.ETable_Rw30DayTable:
                RewardByDayManager.GetInst().SaveReward30("Data/Reward30", info);
                break;
            case EHotTable.ETable_AwardTable:
                RewardManager.getInstance().SaveRewardTable("Data/GiftTable", info);
                break;
            case EHotTable.ETable_PropShop:
                ShopPropManager.GetInst().SaveRewardTable("Data/YanbaoShop", info);
                break;
            case EHotTable.ETable_GamblingRole:
                RewardManager.getInstance().SaveRewardJiangTable("Data/gacha", info);
                break;
        }

        MsgEventCenter.GetIns().BroadCastEvent(MsgEvent.UIMsg_HotUdpateTable, null);
    }

    /// <summary>
    /// Makes sure persistentDataPath/Data exists and returns the path of the table copy. For
    /// "Data/Reward7" that is persistentDataPath + "/Data/Reward7.xml". Only the Data folder is
    /// created here.
    /// </summary>
    public string GetNewDataPath(String strFileName)
    {
        string strPath = Application.persistentDataPath + "/Data/";
        if (!Directory.Exists(strPath))
        {
            Directory.CreateDirectory(strPath); 
        }

        return Application.persistentDataPath + "/" + strFileName + ".xml";
    }

    /// <summary>
    /// Returns the root's first child, so callers walk the records with NextSibling.
    /// </summary>
    public XmlNode LoadXmlDocument(String strPath)
    {
        XmlDocument xmlDoc = new XmlDocument();
        // With no resolver set, loading does not fetch external DTDs or entities that the file
        // references.
        xmlDoc.XmlResolver = null;
        String docPath = GetTableMng().GetNewDataPath(strPath);

        // A copy in the persistent data folder takes precedence over the bundled resource, so a
        // file written to that path replaces the shipped table on later loads.
        if (File.Exists(docPath))
        {
            xmlDoc.Load(docPath);
        }
        else
        {
            TextAsset textAsset = (TextAsset)Resources.Load(strPath, typeof(TextAsset));
            xmlDoc.Load(new StringReader(textAsset.text));
        }

        XmlNode xmlParent = xmlDoc.DocumentElement;
        XmlNode xmlChildNode = xmlParent.FirstChild;

        // Only the five registered paths record a timestamp. For "Data/Reward7" with Time="123" on
        // the root, m_DicHotTable[(int)ETable_Rw7DayTable] becomes 123. Int64.Parse throws if the
        // attribute is not a whole number.
        if (m_DicPath.ContainsKey(strPath) && xmlParent.Attributes["Time"] != null)
        {
            m_DicHotTable[(int)m_DicPath[strPath]] = Int64.Parse(xmlParent.Attributes["Time"].Value);
        }
        return xmlChildNode;
    }

    public void SendUpdateTable()
    {
        HotUpTableRequest info = new HotUpTableRequest();
        // Dictionary Keys and Values enumerate in the same order, so vTable[i] and vTime[i]
        // describe the same table.
        info.vTable = new List<int>(m_DicHotTable.Keys).ToArray();
        info.vTime = new List<long>(m_DicHotTable.Values).ToArray();

        Dictionary<byte, object> dicdata = new Dictionary<byte, object>();
        info.ToDictionary(ref dicdata);
        SanGuoClient.GetActiveInst().Request((int)OperationCode.HotUpdate, dicdata, true);
    }
}
