using Bralalor;

namespace SanGuo.Common
{
    /// <summary>
    /// 错误码
    /// </summary>
    public enum ErrCodeEnum : int
    {
        /// <summary>
        /// 未空
        /// </summary>
        NULL = 0,
        /// <summary>
        /// 成功
        /// </summary>
        Succeed = 1,
        /// <summary>
        /// 失败
        /// </summary>
        Error = 2,

        /// <summary>
        /// 数据库操作错误
        /// </summary>
        DBError=3,

        /// <summary>
        /// 参数错误
        /// </summary>
        ParamError = 4,

        /// <summary>
        /// 用户校验 10-49
        /// </summary>
        /// 
        /// <summary>
        /// 没有用户名
        /// </summary>
        NoName = 10,
        /// <summary>
        /// 没有输入密码
        /// </summary>
        NoPassWord = 11,
        /// <summary>
        /// 没有用该名字的用户
        /// </summary>
        NameNoMatch = 12,
        /// <summary>
        /// 密码不正确
        /// </summary>
        PassWordNoMatch = 13,
        /// <summary>
        /// 邮箱不正确
        /// </summary>
        EmailNoMatch = 14,
        /// <summary>
        /// 已经有使用该名字的用户
        /// </summary>
        NameHas = 15,
        /// <summary>
        /// 密码错误
        /// </summary>
        PassWordError = 16,
        /// <summary>
        /// 账户已经被禁用
        /// </summary>
        UserStop = 17,

        /// <summary>
        /// 昵称种族出错
        /// </summary>
        NickCountryError = 18,

        /// <summary>
        /// 昵称名字显示ICN表格查询相关信息出错
        /// </summary>
        HeadInfoError = 19,

        /// <summary>
        /// 该账户已经存在
        /// </summary>
        HasDevice = 20,

        /// <summary>
        /// 设备ID检验错误
        /// </summary>
        DeviceError = 21,
        
        /// <summary>
        /// 名字长短不符合规范
        /// </summary>
        NameLength = 22,

        /// <summary>
        /// 国家选择错误
        /// </summary>
        CountryError = 23,

        /// <summary>
        /// 角色属性限制 50- 99
        /// </summary>
        /// 
        /// <summary>
        /// 等级不足
        /// </summary>
        LevelLow = 50,
        /// <summary>
        /// 银币不足
        /// </summary>
        SilverLow = 51,
        /// <summary>
        /// 金币不足
        /// </summary>
        GoldLow = 52,
        /// <summary>
        /// 体力不足
        /// </summary>
        APLow = 53,
        /// <summary>
        /// 气血不足
        /// </summary>
        HPLow = 54,
        /// <summary>
        /// BOSS积分不足
        /// </summary>
        BossPointLow = 55,
        /// <summary>
        /// Boss令牌不足
        /// </summary>
        BossPaiLow = 56,
        /// <summary>
        /// 山寨游魂不足
        /// </summary>
        BossSoulLow = 57,
        /// <summary>
        /// 学院币不足
        /// </summary>
        SchoolPointLow = 58,
        /// <summary>
        /// PVP币不足
        /// </summary>
        PVPPointLow = 59,
        /// <summary>
        /// 酒币不足
        /// </summary>
        FriendPointLow = 60,
        /// <summary>
        /// 数量不足
        /// </summary>
        NumLow = 61,
        /// <summary>
        /// 数量错误
        /// </summary>
        NumError = 62,
        /// <summary>
        /// 时间不匹配
        /// </summary>
        TimeNoMatch = 63,
        /// <summary>
        /// 今日次数花完了
        /// </summary>
        TodayNoTimes = 64,
        /// <summary>
        /// 帐号没有找到
        /// </summary>
        PlayerNoFind = 97,
        /// <summary>
        /// 目标帐号没有找到
        /// </summary>
        TargetNoFind = 98,
        /// <summary>
        /// 目标帐号信息不正确
        /// </summary>
        TargetDataError = 99,
        /// <summary>
		/// 角色信息更新失败
        /// </summary>
        CharInfoUpError = 100,

        /// <summary>
        /// 策划表格相关 200-299
        /// </summary>
        RMBTableError = 200,
        /// <summary>
        /// Table errors keep the 200 to 299 band, counting up from RMBTableError.
        /// </summary>
        LikePropTableError = 201,
        LevelUpTableError = 202,
        SchoolTableError = 203,
		AwardTableError = 204,
        SearchCardTableError = 205,
        GamblingRoleTableError = 206,
        HeroPartyTableError = 207,

        /// <summary>
        /// Database write errors start at 300, apart from the general DBError = 3.
        /// </summary>
        DBErrorCharInfo = 300,
        DBErrorLikeProp = 301,
        DBErrorCardUp=302,
        DBErrorCardDel=303,
        DBErrorSchoolUp = 304,
        DBErrorAwardUp = 305,
        DBErrorThingDayUp = 306,
        /// <summary>
        /// Task errors use 500 to 549. TaskTypeError opens the band at 500.
        /// </summary>
        TaskTypeError = 500,
        /// <summary>
        /// 任务系统错误 500-549
        /// </summary>
        TaskNoOpen = 501,
        TaskChapterError = 502,
        TaskDayTimesFull = 503,
        //该场景任务已经完成
        TaskNoOne = 504,
        //该场景任务已经完成
        SaveGirlEnd = 505,

        /// <summary>
        /// 扩展功能 550-599
        /// </summary>
        VIPLow = 550,
        //背包格子满
        BagMaxFull = 551,
        //好友已满
        FriendMaxFull = 552,
        //月卡状态没有了
        MonthCardFull = 553,

        /// <summary>
        /// 战斗相关 600-749
        /// </summary>
        TroopSetupError = 600,
        /// <summary>传入的cardID没有回复武将数据</summary>
        TroopNoMajor=601,
        /// <summary>无法设置非法的格子</summary>
        TroopGridOut=602,
        /// <summary>无法设置非法的战争型</summary>
        TroopArmyOut=603,
        /// <summary>阵型中已经有了相同的卡牌,不能再次设置</summary>
        TroopHasSame=604,
        /// <summary>当前卡的领导力超越了本身所有能力</summary>
        LeaderShipOut=605,
        /// <summary>武将已经在主位了，不可以在设定为主将！</summary>
        TroopIsMajor=606,
        /// <summary>副将已经在副位了，不可以在设定为副将！</summary>
        TroopToMajorError=607,
        /// <summary>主将已经在主位了，不可以在设定为主将！</summary>
        TroopToRelativeError=608,
        /// <summary>设置主将的时候，主位卡为空！</summary>
        TroopMajorNull=609,
        /// <summary>设置卡的职业和要设置的位置不符！</summary>
        TroopVocationNoMatch=610,
        /// <summary>领导牌（主将）的星级不够</summary>
        MajorStarLow=611,
        /// <summary>副将的星级太高了</summary>
        RelativeStarHigh=612,
        /// <summary>待设置的阵型中已经存在卡牌了</summary>
        TroopIsSame = 613,
        /// <summary>不能将替身设置为副将</summary>
        RelativeHasSame = 614,
        /// <summary>非法阵型数，请从阵型1~5中选择</summary>
        TroopNoFind = 615,
        /// <summary>不能将主将设置到副将中</summary>
        MajorNoRelative = 616,
        /// <summary>替补中包含了当前出战卡，无法出战。</summary>
        TroopZhenOut = 617,
        /// <summary>武将替换的时候的Bug,阵型替换要求</summary>
        WarSetZhenError = 618,
        /// <summary>当前卡牌不在阵中</summary>
        WarNoInZhen = 619,
        /// <summary>当前出战武将，和副将不能相同</summary>
        WarNoSame = 620,
        /// <summary>武将因为参与PVP不为空闲状态,出阵不允许！</summary>
        TroopCardDisable = 621,

        /// <summary>
        /// Card errors start at 700 with CardTypeError.
        /// </summary>
        CardTypeError = 700,
        /// <summary>
        /// 卡牌系统 700-799
        /// </summary>
        CardNoFind = 701,
        /// <summary>
        /// 没有可用的出战牌
        /// </summary>
        CardIsNull = 702,
        /// <summary>
        /// 卡牌表格配置错误
        /// </summary>
        CardTableError = 703,
		/// <summary>
        /// 卡牌新建错误
        /// </summary>
        CardNewError = 704,
        /// <summary>
        /// 卡牌在出战卡组中，不能出售
        /// </summary>
        CardTroopNoSale = 705,

        /// <summary>
        /// 因数道具系统
        /// </summary>
        LikePropIDError = 750,
        LikePropNumError = 751,
        LikePropUpError = 752,

		/// <summary>
		/// Values 753 to 756 continue the 750 band used by the prop errors.
		/// </summary>
		PieceNumLow = 753,
		ReliveNoFind = 754,
		PieceNoFind = 755,

        /// <summary>
        /// 合成千星道具系统
        /// </summary>
        WarCardNoFind = 756,

        /// <summary>
        /// 强化系统 800-849
        /// </summary>
        StrengthNoEatMe = 800,
        /// <summary>卡牌在出战卡组中，不能被强化</summary>
        CardTroopNoStrength = 801,
        /// <summary>卡牌已经强化到了最大等级！</summary>
        CardLevelMax = 802,
        /// <summary>强化卡牌处于不闲置状态，不能强化</summary>
        StrengthCardDisable = 803,

        /// <summary>
        /// 突破系统 850-899
        /// </summary>
        CardStarMax = 850,
        /// <summary>
        /// Rebirth errors continue from CardStarMax = 850 up to 859.
        /// </summary>
        ReliveTableError = 851,
        RelivePropLow = 852,
        ReliveNoEatMe = 853,
        ReliveEatTypeError = 854,
        ReliveEatStarError = 855,
        /// <summary>卡牌在出战卡组中，不能被突破</summary>
        CardTroopNoReliveEat = 856,
        ReliveEatNoSame = 857,
        ReliveEatNumLow = 858,
        ReliveCardDisable = 859,

        //IQCard 900- 949
        IQerNoTalent = 900,
        TalentTypeError = 901,
        TalentNoOpen = 902,
        TalentUpError = 903,

        /// <summary>学院系统</summary>
        SchoolNoOpen = 910,

        /// <summary>
        /// 奖励系统
        /// </summary>
        AwardTimesLow = 920,
        AwardAlreadyGet = 921,
        ChiefRandTypeError = 930,
        UpDayTimesChiefError = 931,

        ChiefStudyIDError=932,

        /// <summary>
        /// Int error codes. NULL = 0 is the default, and success is 1, not 0.
        /// </summary>
        SearchCardThreeError = 940
    }

    public enum BagListLogicType
    {
        /// <summary>
        /// Numbered from 0 in order. Unknown stays last as the sentinel.
        /// </summary>
        BLLT_CardBag = 0,
        BLLT_StrengthBag,
        BLLT_StrengthSelectDeathCardBag,
        BLLT_ReliveBag,
        BLLT_SelectQueueHeroBag,
        BLLT_SelectQueueEquipmentBag,
        BLLT_SelectCombineCard,
        Unknown,
    }

    public enum ButtonEventType
    {
        /// <summary>
        /// Numbered from 0 in declaration order. Inserting a member renumbers every later event.
        /// </summary>
        ButtonClick_PopupLevelUp_Confirm = 0,
        ButtonClick_PopupLowAp_Confirm,

        ButtonClick_DoTask_Confirm,
        ButtonClick_CardPreview_Confirm,

        //用于卡包控件
        ButtonClick_HeroCardBag_Opend,
        ButtonClick_StrengthBag_Opend,
        ButtonClick_SelectDeathCardBag_Opend,
        ButtonClick_ReliveBag_Opend,

        //用于出战列表
        ButtonClick_BattleArray_Opend,

        //用于合成
        ButtonClick_CombinOpend,

        ButtonClick_BattleSelectPlayer_Opend,
        ButtonClick_BattleSelectPlayer_Fight,
        ButtonClick_BattleSelectPlayer_Friend,

        ButtonClick_BattleConfirm_Fight,

        ButtonClick_BattleQueueCompare,

        ButtonClick_BattleQueueCompare_Win,
        ButtonClick_BattleAgain_Lose,
        ButtonClick_BattleAgain_Win,

        ButtonClick_BattleRefreshBattleQueue1,
        ButtonClick_BattleRefreshBattleQueue2,
        ButtonClick_BattleRefreshBattleQueue3,
        ButtonClick_BattleRefreshBattleQueue4,

        ButtonClick_SelectCardBag_Confirm,

        ButtonClick_Strength_Confirm,

        ButtonClick_Relive_Confirm,

        ButtonClick_GetCardFormula_Confirm,

        ButtonClick_CombinePiecesCard_Confirm,

        ButtonClick_PreviewCard_Hero_Confirm,
        ButtonClick_Quit_SelectQueueCard_Confirm,

        ButtonClick_Login_Confirm,

        ButtonClick_Popup_PreviewCard_Reward,

        ButtonClick_TaskForm_Opend,

        ButtonClick_ChestReward_Comfirm,

        ButtonClick_BattleSearchEnemy_Confirm,

        ButtonClick_WeaponBag_Opend,
        ButtonClick_AromorBag_Opend,
        ButtonClick_MountBag_Opend,
        ButtonClick_TreasureBag_Opend,

        ButtonClick_Battle_CompareForm_Opend,

        ButtonClick_BagListOpend,
        ButtonClick_CommonBagListGetNext,

        ButtonClick_Shop_Opend,
        ButtonClick_Recharge_Opend,

        ButtonClick_StrengthEquipBag_Opend,

        ButtonClick_TaskFightDone,

        ButtonClick_CombineBattle,

        ButtonClick_GoodBagOpen,

        /// <summary>
        /// Sentinel. Keep it last.
        /// </summary>
        ButtonClick_Unknown,

    }

    public enum BagType
    {
        /// <summary>
        /// Numbered from 0 in order, with Unknown kept last. The specific Weapon, Aromor, Mount and
        /// Treasure kinds follow the general kind they narrow.
        /// </summary>
        BT_All,             //英雄背包全部显示所有的有效项
        BT_Hero,           //英雄背包的显示类型
        BT_HeroPopup,       //英雄Popup显示的背包类型.(新插班生也是用到这个)

        //队伍出战
        BT_HeroBattleQueue, //主UI队伍出战
        BT_BattleQueue,     //战争背包的显示类型
        BT_BattleQueuePopup,//战争背包Popup显示的背包类型

        BT_Strength,
        BT_Strength_Weapon,   //只显示英雄背包中的武器类型
        BT_Strength_Aromor,   //只显示英雄背包中的盔甲类型
        BT_Strength_Mount,    //只显示英雄背包中的坐骑类型
        BT_Strength_Treasure,  //只显示英雄背包中的宝物类型
        BT_DeathCard,       //强化死卡背包的显示类型
        BT_DeathCard_SD,       //升殿死卡背包的显示类型
        BT_SelectHeroCard,    //只用于选择的卡牌

        BT_Relive,          //新插班生的显示类型
        BT_ReliveDone,      //新插班生显示目标类型
        BT_SelectDeathCard, //插班生成功以后，选择死卡的显示类型
        BT_ReliveCost,      //新插班生消耗卡牌显示类型
        BT_ReliveGen,       //新插班生生成卡牌显示类型

        BT_CombinePieces,  //合成碎片卡牌显示类型
        BT_CombineSelectHeroCard,//合成碎片卡牌的被选择显示界面

        BT_SelectEquip,     //选择装备界面
        BT_SelectEquip_Weapon,  //选择装备界面，只显示武器
        BT_SelectEquip_Aromor,  //选择装备界面，只显示盔甲
        BT_SelectEquip_Mount,   //选择装备界面，只显示坐骑
        BT_SelectEquip_Treasure, //选择装备界面，只显示宝物
        BT_SelectEquip_Relation,

        BT_Equip,           //新增武器的显示类型
        BT_Weapon,          //新增武器的显示类型
        BT_Aromor,          //新增盔甲的显示类型
        BT_Mount,           //新增坐骑的显示类型
        BT_Treasure,         //新增宝物的显示类型

        BT_ChapterSelected,//玩家选择了具体的章节

        BT_Prop,			//玩家选择了未出战列表的显示

        BT_Atlas_Hero,		//图鉴武将的列表
        Bt_Atlas_Weapon,    //图鉴装备的显示

        BT_Relation,        //羁绊类的显示

        BT_WareHouse_Weapon,     //仓库中武器的显示
        BT_WareHouse_Aromor,     //仓库中防具的显示
        BT_WareHouse_Mount,      //仓库中坐骑的显示
        BT_HeroSale,            //背包卡牌出售的显示

        Unknown,
    }
	public enum CardFormulaType
	{
		/// <summary>
		/// 武将
		/// </summary>
		CFT_Character , //武将

		CFT_Weapon ,//兵器 
		CFT_Armor , //护甲 
		CFT_Mount , //坐骑
		CFT_Treasure, //异宝
		/// <summary>
		/// Sentinel after the four equipment kinds. The character kind is 0.
		/// </summary>
		Unknown
	}

    public enum BroadType : byte
    {
        /// <summary>
        /// Byte values 0 to 2, matching the Type field of BroadCastResult.
        /// </summary>
        BC_NORMAL      = 0,    // 正常
        BC_ACT         = 1,
        BC_GM          = 2     // GM
    };

    public enum BroadUIPos : byte
    {
        /// <summary>
        /// 0 shows only a scroll bar and 1 shows full screen. Sent in the UIPos field.
        /// </summary>
        BCP_BAR        = 0,   // 纯滚动条
        BCP_SCREEN     = 1    // 全屏
    };
}
