using System;

// 服务器与客户端共用的报错码
public enum ErrCodeEnum
{
    /// <summary>
    /// Members keep the default int base type, so every value here, up to 200253, fits. The header
    /// says client and server share these codes, so the number is what both sides must agree on.
    /// Renumbering a member, or reusing a number under a new name, changes what the other side
    /// reads. NULL is 0, which is also the default of any field or array slot of this type that was
    /// never set. Reading NULL therefore means no code was assigned, not success.
    /// </summary>
    NULL = 0,

    /// <summary>
    /// Only 1 is Succeed. Members with success-like names hold other numbers: OperaionSuccess is
    /// 1000, ZhenRongSuccess 20000, ComposeSuccess 30000, Success 40000. A comparison against
    /// Succeed never matches them. An int cast to this type that no member declares, such as 5,
    /// gives an unnamed value. Enum.IsDefined returns false for it, and ToString gives "5".
    /// </summary>
    Succeed = 1,
    Error = 2,

    // 通用失败提示
    DBError = 3,        // 服务器访问数据库失败 原意思是数据库没有 xml没有
    ParamError = 4,     // 客户端发的请求里参数不对

    // 登录错误码1
    NoName = 10,
    NoPassWord = 11,
    NameNoMatch = 12,
    PassWordNoMatch = 13,
    EmailNoMatch = 14,
    NameHas = 15,
    PassWordError = 16,
    UserStop = 17,
    NickCountryError = 18,      // 昵称和国家选择错误
    HeadInfoError = 19,         // 玩家头像信息错误
    HasDevice = 20,             // 设备ID已存在
    DeviceError = 21,           // 设备ID错误
    NameLength = 22,            // 名称为3到8个汉字/其他字符
    CountryError = 23,          // 阵营错误
    NoNameError = 24,           // 昵称为空
    RegisterPasswordTwoError = 25,   // 注册两次输入密码不一致
    RegisterUserNameNoUseWord = 26,  // 注册用户名包涵非法字符
    RegisterUserNameLengthError = 27,  // 注册用户名除去非拉丁字符后剩余字符小于3个
    RegisterPasswordLengthError = 28,  // 注册密码小于6个
    BreakLineTip = 29,   // 当前账号在该服务器被封禁一天

    // 计算错误码
    LevelLow = 50,
    SilverLow = 51,
    GoldLow = 52,        // 现金币不足
    APLow = 53,
    HPLow = 54,
    BossPointLow = 55,
    BossPaiLow = 56,
    BossSoulLow = 57,
    SchoolPointLow = 58,
    PVPPointLow = 59,    // PVP积分不足
    FriendPointLow = 60, // 友谊值不足
    NumLow = 61,         // 礼包兑换次数为0
    NumError = 62,       // 领取礼包错误
    TimeNoMatch = 63,    // 时间对不上
    TodayNoTimes = 64,   // 今天剩余次数不足
    APFULL = 65,         // 体力已满
    RoleSpiritLow = 66,  // 角色之灵不足
    HaveNoReach = 67,    // 不满足领取条件
    CanRecieve = 68,     // 有礼包未领取  
    YetGet = 69,          // 已领取过次数 

    NumberNotEnough = 70,             // 数量不足
    YouEnteredGiftCodeInvalid = 71,   // 你输入的兑换码无效
    GiftKeyInvalid = 72,              // 礼包码无效
    ThisCodeUsed = 73,                // 该兑换码已使用过
    GiftCodeCanBeUsedOnlyOnce = 74,   // 该兑换码只能用一次
    GiftCodeOverdue = 75,              // 该兑换码已经失效

    // 请求发送错误码1
    YourFriendCountIsMax = 91, // 你的好友数量已达上限
    OtherPlayerAskedYou = 92, // 对方已申请加你为好友，不能重复发送好友请求！点击"申请好友"，检查对方已申请的好友列表，选择同意对方的好友请求。
    OtherPlayerFriendsIsMax = 93, // 对方的好友数量已达上限
    SendAskForFriendMsg = 94, // 申请好友成功
    AskedForFriend = 95, // 不能重复申请好友
    HaveNotAskedForFriend = 96, // 找不到已申请的好友记录
    PlayerNoFind = 97,
    TargetNoFind = 98,
    TargetDataError = 99,
    CharInfoUpError = 100,

    // 数据表错误码
    RMBTableError = 200,
    LikePropTableError = 201,
    LevelUpTableError = 202,
    SchoolTableError = 203,
    AwardTableError = 204,
    SearchCardTableError = 205,
    GamblingRoleTableError = 206,
    HeroPartyTableError = 207,
    RoleSpiritTableError = 208,
    ReConnetGiveMeAllInfo = 209, 

    // 数据库错误码
    DBErrorCharInfo = 300,
    DBErrorLikeProp = 301,
    DBErrorCardUp = 302,
    DBErrorCardDel = 303,
    DBErrorSchoolUp = 304,
    DBErrorAwardUp = 305,
    DBErrorThingDayUp = 306,

    // 任务相关错误码
    TaskTypeError = 500,    // 任务类型错误
    TaskNoOpen = 501,      // 任务没开启
    TaskChapterError = 502,      //  任务章节错误
    TaskDayTimesFull = 503,           //  任务当日可打次数已满
    TaskNoOne = 504,        // 当日不可重复做同一个精英任务
    SaveGirlEnd = 505,        // 救美模式不能配置玩家或者天将
    TaskEliteError = 506,   // 精英副本任务不存在
    TaskBattleVideo = 507,   // 对战录像验证错误

    // 背包相关错误码
    VIPLow = 550,           // VIP等级不足      
    BagMaxFull = 551,       // 背包已满
    FriendMaxFull = 552,   // 好友栏位已满
    MonthCardFull = 553,   // 月卡已购买

    // 部队设置相关错误码
    TroopSetupError = 600,      // 上阵主将与弥补不能为空
    TroopNoMajor = 601,      // 主将错误
    TroopGridOut = 602,      // 格子数量超限
    TroopArmyOut = 603,      // 部队数量超限
    TroopHasSame = 604,      // 已有相同武将或者助战
    LeaderShipOut = 605,      // 统帅力超限
    TroopIsMajor = 606,      // 上阵武将为主将
    TroopToMajorError = 607,      // 副为主添加助战武将出错
    TroopToRelativeError = 608,      // 副为主添加主将出错
    TroopMajorNull = 609,      // 助战武将需要设置主将且主将不为空
    TroopVocationNoMatch = 610,      // 助战所在位置与天将星相冲
    MajorStarLow = 611,      // 助战天将星小于主将天将星
    RelativeStarHigh = 612,      // 主将天将星小于助战天将星
    TroopIsSame = 613,      // 主将武将重复
    RelativeHasSame = 614,      // 助战武将重复
    TroopNoFind = 615,      // 部队没有找到
    MajorNoRelative = 616,      // 不允许获取助战信息
    TroopZhenOut = 617,      //  助战设置主将在相同武将阵位里
    WarSetZhenError = 618,      //  上阵武将阵位数量和弥补阵位数量不对
    WarNoInZhen = 619,      //  上阵武将在弥补阵位中（暂时没用）
    WarNoSame = 620,      //  弥补武将与上阵重复（暂时没用）
    TroopCardDisable = 621,      //  卡牌不能出战
    RelativeLocNeedS = 622,      //  配置【设置助战】位置需要激活
    RelativeLocalError = 623,      //  助战位置取值错误
    RelativeLocLevelError = 624,      //  助战配置位置等级需要提升
    RelativeLocLevelFull = 625,      //  助战位置已满级
    RelativeLocNoOpen = 626,      //  助战配置位置没开启

    // 【设置助战】强化相关错误数值
    RelativeLocUpNoProp = 627,      //  站位强化道具不足
    StandPositionMaxLevel = 628,      //  【设置助战】已满级
    AddHP = 629,      //  加血量文本提示 
    AddAtttack = 630,      //  加攻击力文本提示 
    AddSpeed = 631,      //  加速度 
    ItemNoFull = 632,             //  道具不足
    HPLevelNoFull = 633,      //  血量未达到该阶
    SpeedLevelNoFull = 634,      //  速度未达到该阶
    StandPositionStatic = 635,      //  强化要用的配置是静态表

    // 卡组相关错误码
    CardTypeError = 700,     // 卡牌类型不对
    CardNoFind = 701,     // 卡组没有找到
    CardIsNull = 702,     // 装备或者兵法不存在
    CardTableError = 703,     // 请刷新重试
    CardNewError = 704, // 领取新卡，可能超出卡牌数量上限，出售旧卡后可以领取新卡。
    CardTroopNoSale = 705,      //  出售卡牌在部队里

    //  战令相关错误码
    LikePropIDError = 750,        // 战令牌ID不对
    LikePropNumError = 751,        // 战令牌数量不正确
    LikePropUpError = 752,        // 战令牌升级不对
    PieceNumLow = 753,             // 战魂数量不足，无法升级；完成战魂任务可获得更多战魂。
    ReliveNoFind = 754,             // 重生类型错误，请刷新
    PieceNoFind = 755,             // 未找到相关配置信息
    WarCardNoFind = 756,            // 出战卡牌未找到全局ID
    PieceSameType = 757,           // 战令更新，战令种类与当前部队队长相符，只有与部队队长相斥的战令可以更新
    LikePropNumLow = 758,           // 战令牌数量不足，无法作为附加材料，可打开战令箱或从商店购买。
    UseDelNumLow = 759,             // 使用过的战令数量不足
    LikePropNoUse = 760,            // 战令牌未拥有，无法升级
    LikePropUpdate = 761,           // 战令牌以达到满级，行无法继续升级。

    // 强化相关错误码
    StrengthNoEatMe = 800,           // 不能强化自己
    CardTroopNoStrength = 801,      // 部队中不能强化其他卡牌
    CardLevelMax = 802,             // 卡牌等级已达上限
    StrengthCardDisable = 803,      // 强化卡牌不能强化
    CardStarLvMax = 804,            // 卡牌星级已达上限

    //  重生相关错误码
    CardStarMax = 850,           // 只有5星武将可以重生。
    ReliveTableError = 851,     // 消耗表格式错误 
    RelivePropLow = 852,        // 战令牌不足
    ReliveNoEatMe = 853,        // 不能吃当前卡牌进行重生
    ReliveEatTypeError = 854,   // 只有同类型卡牌能进行重生消耗卡牌
    ReliveEatStarError = 855,   // 只有同星级卡牌能进行重生消耗卡牌
    CardTroopNoReliveEat = 856, // 部队中内部卡牌不可消耗重生
    ReliveEatNoSame = 857, //  类型不匹配，无法作为重生附加材料。
    ReliveEatNumLow = 858,  // 星级不匹配，无法作为重生附加材料。
    ReliveCardDisable = 859,      //  卡牌不能重生

    // 参悟相关错误码
    IQerNoTalent = 900,     //  该武将没有这个天赋
    TalentTypeError = 901,  //  天赋技能类型不对
    TalentNoOpen = 902,     //  天赋信息没开启
    TalentUpError = 903,    // 天赋升级出错
    SchoolNoOpen = 910,      //  军馆未开启
    SchoolLevelOpen = 911,   //  未达到所需等级
    AwardTaskNotFinish = 919,    //  任务未完成
    AwardTimesLow = 920,         //  剩余领取次数不足
    AwardAlreadyGet = 921,       //  已经领取过
    AwardTreasureBefall = 922,    //  当日军情已抢

    ChiefRandTypeError = 930,      //  刷新抢夺玩家类型错误
    UpDayTimesChiefError = 931,    // 超出当日剩余次数
    ChiefStudyIDError = 932,       //  抢夺玩家英雄的技能没有开启
    SearchCardThreeError = 940,    //  军情三星武将已达上限
    TreasureGrabTimeError = 952,   //  当日军情CD时间不足够永久躲避

    /// <summary>
    /// BossNoOpen and OperaionSuccess both hold 1000. Two case labels with the same constant cannot
    /// appear in one switch, because the compiler rejects the second label. ToString and
    /// Enum.GetName on 1000 may return either name, so a log or name lookup cannot tell which was
    /// meant.
    /// </summary>
    BossNoOpen = 1000,      //  BOSS副本没开启

    // 聊天相关
    ChatClickSelf = 3000, // "不能查看自己"
    ChatOverLength = 3001, // "发言太长，请缩写"

    // 系统通知
    ServerNoticeNone = 4000, // "没有系统公告";

    // 战力-概率
    Infinite = 100001, // 概率无限大 || 无限
    SuperStrong = 100002, // 概率非常高 || 超强
    Strong = 100003, // 概率较高 || 较强
    Normal = 100004,   // 概率一般 || 一般
    Weak = 100005,     // 概率低 || 弱
    /// <summary>
    /// This value lies inside the probability run but is not a probability step. Code that treats
    /// 100001–100007 as one scale picks it up.
    /// </summary>
    RefreshNow = 100006, // "刷出紧急任务！";
    Difficult = 100007, // 概率非常低 || 困难

    // 客户端本地显示的信息
    // 操作成功
    OperaionSuccess = 1000,

    // 登录
    ClickScreenToStart = 1101, // "触屏开始";
    QuickLoginTip = 1201, //	"没有账号？点击这里，一键注册";
    InputAccountPlease = 1202, // "请输入账号!";
    SorryForInput = 1203, // "很抱歉,请输入六位及以上账号！";
    PleaseInputPassword = 1204, // "请输入密码!";
    PasswordError = 1205, // "密码错误,请输入密码";
    HaveNotInputNick = 1206, // "该账户尚未设置昵称!";
    HaveNotSelectHero = 1207, // "请选择武将进入";

    // 注册
    SorryForAccountExist = 1301, // "抱歉,该用户名已存在,请重新输入";
    AccountHaveUnKnown = 1302, // "您的账 户名含有非法字符,请重新输入"
    AccountLengthLess = 1303, // "很抱歉,请输入六位及以上账号!"
    PasswordLengthLess = 1304, // "很抱歉,请输入六位及以上密码!"
    PasswordHaveUnKnown = 1305, // "您的密码含有非法字符,请重新输入"
    PasswordNotEqual = 1306, // "很抱歉,两次输入的密码不一样!"

    // 选择国家
    HaveNotSelectCountry = 1401, // 请选择国家！
    HaveNotInputNick2 = 1402, // "请输入昵称！"
    NickHaveUnKnown = 1403, // "您的昵称含有非法字符,请重新输入"
    NickHaveExist = 1404, // "抱歉,该昵称已存在,请重新输入！"
    NickLengthError = 1405, // "昵称4到18位,一个汉字等于2个长度,字母等于1个长度";

    // 链接服务器
    ConnectingServer = 2101, // "网络连接中,请稍后";
    SorryForConnectError = 2102, // ""很抱歉,网络连接失败,请检查您的网络或者稍后再试"";
    SorryForServerDown = 2103, // ""很抱歉,该服务器维护中"";

    // 主界面状态
    YourAccountIsPlaying = 2201, // "您的账号在另一个地理位置登陆!";

    // 通知类型
    RoundIsFinish = 3101, //"小局已经结束";
    RoundIsNotStart = 3102,// "小局还没有开始" 
    FunctionNotOpened = 3103,// "功能尚未开启"  
    ThisCardIsNotPerfect = 3104,// "该卡牌尚未开启满级"  
    SelectNotEnough = 3105,// "勾选的卡牌情况不满足要求,请再次确认"
    // select 
    DontSelectLeftHero = 1901, // "请选择左边阵位的挑战武将"
    DontSelectRightHero = 1902, // "请选择右边阵位的挑战武将"
    SelectTalentPlease = 1903, // "请选择传承天赋"
    TalentLevelLess = 1904, // "选择的天赋等级小于1,传承时不需要选择该天赋"
    SilverNotEnough = 1905, //"银币不足,无法传承" // "银币不足,无法晋升" // == 初始化的天赋技能
    WuDouPointNotEnough = 1906, // "武道点不足,无法晋升"; // &&
    GhostCardNotEnough = 1907, // "幽灵卡牌数量不足,无法晋升"; // &&
    IsNotLevelFiveUp = 1908, // "等级低于5级,无法传承天赋"
    DontSearchPlayer = 1909, // "请查找玩家";
    LeadPowerNotEnough = 1910, // "该卡牌的统帅力,超过职业统帅力规定的最大值";
    FriendPointNotEnough = 1911, // "友情点不足,无法兑换";
    SelectCardPlease = 1912, // "请选择挑选的卡牌";
    LevelUpNotEnough = 1913, // "升级过程中,资源不足,无法升级";
    FightPointNotEnough = 1914, // "跳战次数不足";
    FindTreasureLess = 1915, // 寻宝抢夺军情次数不足
    NotGetThisStarHead = 1916, // 未获得该(星级)武将的头像
    CantSetLevelLess = 1917, // 只有5级及以上卡牌才能传承其天赋
    // 体力
    StrengthSuccess = 10000, // "体力购买成功"

    SpendGoldToBuy = 10007, // 是否消耗XX现金币购买XX绕行点
    EnergyLess = 10008, // "花费扩展点刷新失败，返回健康页面"
    WuDouLess = 10009, // 绕行点不足
    CantBuyWuDou = 10010,   // 已经达到绕行点保险柜上限无法购买",
    BuyCountUseUp = 10011,  // 购买次数已用完",
    RefreshTimeIsEnough = 10012, // "刷新时间未到，无法刷新军情",
    ConfirmBuyFriend = 10013, // "是否花费XX现金币增加友情点保险柜上限5？"

    YourBuyFriendBagCapacityIsMax = 10014,   //  您已达到友谊值的保险柜上限，无需再次购买！
    YourBagIsEnough = 10015,   //  您的背包已足够大，无需再次购买！
    YourBagIsMax = 10016,   //  您的背包已达到背包保险柜上限，无需再次购


    ConfirmToBuyPower = 10017,      //  是否花费XX现金币购买健康？
    ConfirmToBuyEnergy = 10018,      //  是否花费XX现金币购买扩展点？
    ConfirmToBuyBag = 10019,      //  是否花费XX现金币增加背包保险柜60个容量？
    ConfirmToBuyMonth = 10020,      //  是否花费XX现金币购买永久月卡？
    CantBuyMonthCard = 10021,      //  已经购买月卡，10天后积累3天健康值再购买！


    PhysicalPower = 10022, // 健康
    OneChallenge = 10023, // 挑战1次
    TenChallenge = 10024, // 挑战10次
    TwentyChallenge = 10025, //挑战20次

    ItemNoPowerTi = 10026,  // XX不足
    ItemNoPowerJing = 10027,  // 绕行点不足
    ItemNoPowerContentTi = 10028,//  健康不足
    ItemNoPowerContentJing = 10029, //  绕行点不足
    ItemSuccessContentTi = 10030, //  健康购买成功
    ItemSuccessContentJing = 10031, //  绕行点购买成功



    /// <summary>
    /// These codes step by 100 (10100, 10200 … 11100, then 20000 … 20900, 30000 … 30400, 40000 …
    /// 41600). A number between steps, such as 10150, is not a member.
    /// </summary>
    CantFindCardInBag = 10100,//"装配时背包里找不到对应卡牌！"
    FindCardInBagIsNul1 = 10200,  //提示：通过卡牌信息算出的基础卡牌表查询不存在
    CantUseCard = 10300,            // 提示：使用道具失败，该道具无对应卡牌表
    CantFindStrengtCard = 10400,     // 强化过程中不能找到数据库中对应的卡牌
    FindCardInBagIsNul2 = 10500, // CFindCardInBagIsNull2  提示：强化卡牌不存在


    DBErrorForUpdate = 10600, // CDBErrorForUpdate 提示：数据库更新背包卡牌信息失败
    DBErrorForDelete = 10700,  // CDBErrorForDelete 提示：数据更新过程中删除被强化的卡牌失败
    CantEatSelf = 10800, // CCantEatSelf 提示：不能强化自己
    CardLevelMax2 = 10900,// CCardLevelMax2 提示：卡牌等级已达上限
    NotEnoughForStren = 11000,   // 无法传承，当前武将天赋可升级数量不足
    DbErrorUpdatePlayer = 11100, // 数据库更新玩家信息出错
    ZhenRongSuccess = 20000, // ZhenRongSuccess // 提示：您的阵营整备成功
    MainParamGetOver = 20100, // CMainParamGetOver  提示：提前结束，服务器找不到主角色对应的参数
    OtherPramGetOver = 20200, // COtherPramGetOver  提示：提前结束， 服务器找不到主角色以外的对应的参数
    CantFindCardInBag2 = 20300,  // CFindCardInBagIstNull  提示：背包里找不到对应的卡牌
    SelectCardError = 20400, // CSelectCardError  提示：卡牌选择错误，服务器找不到对应卡牌的拓展信息
    CardPositionError = 20500,// CCardPositionError  提示： 对应位置的卡牌出错，应该是主角色，不是主角色
    SameCardTypeError = 20600,   // CSameCardTypeError  提示：不能有相同类型的卡牌
    CantOperationLast = 20700,  // CCantOperationLast  提示：先选择一个位置，再进行保存操作
    PlayerHaveNoInfo = 20800,  // CPlayerHaveNoInfo  提示：玩家信息不存在
    ExceedMaxLeadPower = 20900,  // 超出最大统帅力
    ComposeSuccess = 30000, // CComposeSuccess 提示：合成成功
    CantFindObjectCard = 30100,  // CCantFindObjectCard  提示：服务器找不到待合成的卡牌
    CantFindRecipeCard = 30200,  // CCantFindRecipeCard  提示：服务器找不到合成配方表中的卡牌
    DBErrorForDeleteUse = 30300,  // CDBErrorForDeleteUse  提示：数据库错误：背包中删除合成使用卡牌失败
    DBErrorForAddCard = 30400,  // CDBErrorForAddCard  提示：数据库错误：向背包中添加合成后卡牌失败
    Success = 40000,  // CSuccess  提示：差十全十，你就打赢了~
    CantFindAttackObj = 40100,  // CCantFindAttackObj  提示：服务器没有该攻打对象的信息
    AttackPowerLess = 40200,  // CAttackPowerLess  提示：提前结束，攻击者体力不足
    DefendPowerLess = 40300,  // CDefendPowerLess  提示：提前结束，防守者体力不足
    AttackUnKnown = 40400,  // CAttackUnknown  提示：提前结束，攻击者虚拟位置不合法
    DefendUnKnown = 40500,  // CDefendUnknown  提示：提前结束，防守者虚拟位置不合法
    AttackCellLess = 40600,  // CAttackCellLess  提示：提前结束，进攻者布阵位置不应大于2
    DefendCellLess = 40700,  // CDefendCellLess  提示：提前结束，防守者布阵位置不应大于2
    TableCantCardId = 40800,
    AttackHighUnknown = 40900,
    AttackNotEnough = 41000, // CAttackNotEnough  提示：攻击身上的卡牌数不够
    DefendPlayerIsIn = 41100, // CDefendPlayerIsIn  提示：防守玩家正被别人挑战着~
    DefindIsInTime = 41200, // CDefindIsInTime 提示：保护时间！狡兔三窟，换个目标吧。
    DBErrorPlayerInfo = 41300, // CDBErrorPlayerInfo  提示：更新玩家信息出错
    DBErrorDeleteCard = 41400, // CDBErrorDeleteCard  提示：删除战败的卡牌出错
    CantFindPleaseRef = 41500, // CCantFindPleaseRef  提示：镖车列表出错，请刷新
    PlayerInfoError = 41600, // CPlayerInfoError  提示：玩家镖车数据出错
    /// <summary>
    /// 51000–51700 are declared before 50100–50400, so this run is out of numeric order. The two
    /// runs do not collide: every 51xxx value is above every 50xxx value.
    /// </summary>
    CantFindChapterInfo = 51000, // 章节信息找不到
    PowerLessForDo = 51100, // 健康不足
    CurrentTaskFinish = 51200, // 任务已完成
    CantFindTaskInfo = 51300,// 服务器找不到任务信息
    CantFindSelectCard = 51400, // MTaskCantFindSelectCard
    CantCreateCard = 51500, // 删除卡失败
    DBOperationError = 51600,// 数据库操作出错
    HaveNoTaskToDo = 51700,// 已通关
    /// <summary>
    /// These 50xxx values sort before CantFindChapterInfo (51000) even though they are declared
    /// after it.
    /// </summary>
    AttackPowerIsZero = 50100,// MServerAttackPowerIsZero
    AttackInfoUnknown = 50200,// CServerAttackInfoUnknown
    AttackHaveNoCell = 50300,// CServerAttackHaveNoCell
    DefendHaveNoCell = 50400,// CServerDefendHaveNoCell
    CantFindItemType = 60100, // "找不到道具的类型"
    HaveNoThisTYpeItem = 60200, // "没有这种类型的道具"
    CantFindThisItem = 60300, // "找不到某种道具"
    HaveNoRelationCard = 60400, // "该武将没有拥有该装备"
    ExceedCountEveryDay = 60500, // "扩展点次数不足"
    InTimeToCD = 60600, // "道具CD时间没到"
    CantFindItemEnd = 60700, // "道具表找不到该道具对应的结束表信息"
    UseItemError = 60800, // "服务器使用道具出错"
    HaveNoEnoughItem = 60900, // "您没有足够的道具数量"
    BossFunctionClose = 61000 , // XX阶段未完成，无法开启战斗。完成前置关卡可开启战斗。
    CantFindItemId = 61100 , // 道具不存在
    DeliverParamError = 61200 , // 英雄传承-传参错误
    HaveNoEnoughGold = 61300 , //银币不足
    HaveNoEnoughYuanBao = 61400 , //现金币不足
    UpdatePlayerError = 61500 , //更新玩家信息失败
    GetCardBagMax = 61600 , //扩展点购买后卡牌背包不足，请清除背包卡牌或扩RongLi容量。
    PowerEnoughDontBuy = 61700, // 健康未满足刷新条件无法购买
    EnergyEnoughDOntBuy = 61800, // 扩展点未满足刷新条件无法购买
    /// <summary>
    /// Box codes are 64100–64800 in steps of 100, and JunGongNotEnough follows at 64900. Numbers
    /// 61900–64000 are unassigned.
    /// </summary>
    NeedBoxWood = 64100 , //战令箱至少要拥有1个战令牌
    NeedBoxCopper = 64200 , //战魂牌至少要拥有1个战魂牌
    NeedBoxSilver = 64300 , //银币至少要拥有1000个银币
    NeedBoxGold = 64400 , //现金币至少要拥有1个现金币
    NeedBoxWoodKey = 64500 , //开出战魂牌至少需要使用1把战令牌
    NeedBoxCoppeKey = 64600 , //开出银币至少需要使用1把战令牌
    NeedBoxSilverKey = 64700 , //开出武道点至少需要使用1把战魂牌
    NeedBoxBoldKey = 64800 , //开出侠义点至少需要使用1把银币
    JunGongNotEnough = 64900 , //武道点不足
    AddPointFail = 65100 , //武将爬塔加点异常
    HaveNoSelectCard = 65200 , // 没有选中的卡牌
    CurrentStateCant = 65300 , // 当前状态不能执行
    /// <summary>
    /// From here the step drops to 1. 66100 belongs to no member, and 66101 onward is consecutive
    /// until the gaps noted below.
    /// </summary>
    CardNotEnoughForZS = 66100, // 卡牌数量不足以进行整理
    ItemCardNotEnough = 66101, // 道具卡不足
    CardLevelNotEnough = 66102, // 卡牌等级不足
    ResultBeBetter = 66103, // 武将结果好
    SameCardOnlyOne = 66104, // 同名卡只能32出现
    ExceedMaxLeadPower2 = 66105, // 超出最大统帅力
    SelectLevelUpCard = 66106, // 选择卡牌进行升级
    SelectOneCard = 66107, // 请先选择一张副将
    MaterialIsFull = 66108, // 材料格子已满
    HaveNoTalent = 66109,  //  没有这个天赋
    TodayCountIsMax = 66110, // 今天次数已达到上限！
    RefreshIsCooling = 66111, // 刷新冷却中！
    WuDouPointNotEnoug = 66112, // 绕行点不足
    FriendIdIsError = 66113, // ID数值不存在
    ConfirmDeleteFriend = 66114, // 是否确认删除该好友
    PleaseInputMail = 66115, // 请先输入要哔哔的内容
    TodayCountUsed = 66116,    // 您今天赠送次数已用完
    TodayCountUsedBuy = 66117,    // 赠送次数已用完，是否立即购买
    SoleBinFaIsOnly = 66118,    //  该兵法是专属兵法，不可获得和购买！
    SelectSellCard = 66119,    //  请选中想要出售的武将！
    SellCardTotal = 66120,    //  出售武将可获得
    OpenedWei = 66121, //  您未开启" + "出售武将排魏功能
    YourPointNotEnough = 66122, // 您的积分不足
    SelectInheritCard = 66123, // 请选择传承武将!
    SelectInheritCardD = 66124, // 已选择了指定传承的武将
    InheritCardTalentL = 66125, // 未达到传承天赋等级
    StarLess = 66126, //  {0}星武将
    SilverLess = 66127, // 银币不足
    ConfirmBuyCardTwo = 66128, // 是否花费{0}现金币购买{1}张武将？
    CurrentCardLevelMax = 66129, // 当前武将达到等级上限，请达到人品一万时点击亲和提升等级
    CantAddSelfFriend = 66130, // 无法添加自己为好友!
    MonthCardOddDay = 66131, // 月卡还剩余{0}天刷新健康
    BuySuccess = 66132, // 购买成功!
    BagIsEnough = 66133, // 您的包裹容量已达到上限!
    Finding = 66134, // 寻宝中
    HaveNoSuitCard = 66135,  // 无合适武将参与该军情！
    GetSomething = 66136, // 您获得了
    HaveNoUsedCard = 66137, // 没有已出战的武将
    PlayerIsYourFriend = 66138, // 该玩家已是您的好友!
    GuiCardNotEnough = 66139, // 不符合升级条件
    ConvertSuccess = 66140, // 转移成功！
    Closing = 66141, // 暂未开放！
    TableHaveNoContent = 66142, // 表现异常，请刷新！
    GetAffixSuccess = 66143, // 获得词条！
    FindHaveNotGeted = 66144, // 有尚未领取的军情.
    ZhenRongHaveExit = 66145, // 部队重复！
    CurrentHaveNoGui = 66146, // 当前无可升级武将！
    CurrentHaveNoPiece = 66147, // 当前无可升级战令！
    LeadPowerMaxAfterUp = 66148, // 升级后，统帅力将超过等级上限，无法升级。
    CantDeleteMail = 66149, // 已下发和系统邮件无法删除！
    DeleteMailSuccess = 66150, // 邮件删除成功
    CurrentStepIsReturn = 66151,
    GetAwardSuccess = 66152,        //  领取成功
    HaveNoEnoughConvert = 66153,        //   连任用绕行点不足
    SureConvert = 66154,        // 是否消耗绕行点
    ThisFunctionClosed = 66155,        // 未开放
    CantUseInBag = 66156,        // 无法使用
    NeedSomething = 66157,        // 需要{0}
    UseWudouToAddCount = 66158,        //   是否花费绕行点增次数
    GetNewGuiCard = 66159,        // 您成功生肖完成点
    GuiCardIsNotExit = 66160,        // 暂无生肖
    SoulPointIsLess = 66161,        // 侠义点不足
    GetNoThing = 66162, // 没有获得物品
    StoveCardSuccess = 66163, // 熔炼武将成功!
    StoveExplain = 66164, // 熔炼说明
    StoveExplainContent = 66165, // 熔炼可获得绕行能量，绕行能量越多的武将品质越好，进入熔炼时可点击武将进行高度定制。
    SelectAtLeastOne = 66166, // 至少选中一个武将!
    SelectCardFirst = 66167, // 请先选中一个武将!
    StoveGoldIsLess = 66168, // 熔炼金币不足
    HaveNoStoveCard = 66169,// 没有可熔炼的武将 
    HaveNoReciveServer = 66170, // 没有获取到服务器信息
    FXIsPlaying = 66171, // 跳战动画正在播放
    RefreshCostIsLess = 66172, // 刷新经费不足
    Buyed = 66173, // 已购买
    CardLevelIsMax = 66174, // 武将等级已达到上限
    GuiCardExplain = 66175, // 升级条件
    TaskExplain = 66176, // 完成该关卡神算，可点击自动完成
    FightExplain = 66177, // 攻打说明
    ServerRanking = 66178, // 服务器排名
    PleaseWait = 66179, // 对方系统数据错误，暂停攻打，请于  分钟后再尝试攻打。
    HaveNoDescription = 66180,      //  暂无简介
    OpenStarLv = 66181,      // 将力积累或转移到5点开启定星
    PartnerLv = 66182,      //   匹配将力
    HaveNoBestPartner = 66183,      //  没有最优上阵组合！
    MaxStarLv = 66184,      //  当前助战最大星级：
    CurStarLv = 66185,      //  当前将力：
    CannotSkipBattle = 66186,      //  当前无法使用自动挑战
    GetDice = 66187,      //  恭喜获得签筒！
    HaveInviteFriend = 66188,      //  你已经邀请过该玩家为好友了！
    ReliveSkill = 66189,      // 重生获得新天赋技能！
    CardQuality = 66190,      // 武将进阶改名
    CardName = 66191,      // 武将改名
    NotInRanking = 66192,      // 不在排名内
    GuanQiaInLock = 66193,      //  关卡未解锁
    CCardHaveNotThisTalent = 66194,    // C级武将没有该天赋
    CBCardHaveNotThisTalent = 66195,    // CB级武将没有该天赋
    CBACardHaveNotThisTalent = 66196,    // CBA级武将没有该天赋
    ThisHeroCardInMaxLevel = 66197,      //  该武将已达满级
    NotHaveLeaderSkillDescription = 66198,      //  统帅技能无说明
    NotYourseltBoss = 66199,      //  无法挑战自己的八卍屋
    SecondHeroPeiDao = 66200,      // 武将已经达到满级，提升达到第二英雄届满级
    SecondHeroDaiJia = 66201,      //  武将已经达到满级，提升达到第二英雄代驾满级
    SecondHeroChengFeng = 66202,      //  武将已经达到满级，提升达到第二英雄乘风满级
    SecondHeroOpen = 66203,      //  第二英雄未开启！
    ConditionOfUseBossOrder = 66204,      //  使用快速挑战条件
    JiChengTianFu_1 = 66205,      // (继承天赋:
    JiChengTianFu_2 = 66206,      //  ，正常显示；继承天赋非5术技能，八卍屋挑战失败时会自动退回。)
    OK = 66207,
    NextPage = 66208,
    SaoDangLing = 66209,
    BossAwardCanReceive = 66210,
    MouLeiXingDeBingZhong = 66211,
    BuBing = 66212,
    QiBing = 66213,
    MouShi = 66214,
    GongBing = 66215,
    CanNotSaoDang = 66216,
    TreasureHighProbability = 66217,
    TreasureCommonProbability = 66218,
    TreasureLowProbability = 66219,
    TreasureAddTimes = 66220,
    TreasureLeaveGrabTimes = 66221,
    TreasureAvoidAttackedLeaveTime = 66222,
    TreasureGrabDescription = 66223,
    TreasureGrabSucccesss = 66224,
    TreasureGrabFail = 66225,
    /// <summary>
    /// The run skips 66226–66227 here. Later it also skips 66230–66235 and 66240–66247.
    /// </summary>
    HaveThisOpenLightProp = 66228,
    NotOpenThisPropItem = 66229,
    RemainStoneNum = 66236,
    NeedToUseStoneNum = 66237,
    NeedToUseSilverNum = 66238,
    OpenNeedGoldValue = 66239,
    Unlock = 66248,
    RefineUnlockLevel = 66249,
    CQualityCardCannotRefine = 66250,
    TreasureGrabAttacking = 66251,
    TreasureGrabTimesFull = 66252,
    /// <summary>
    /// TreasurePieceNum (66256) is declared ahead of 66253–66255, so values in this stretch are not
    /// in source order.
    /// </summary>
    TreasurePieceNum = 66256,
    RefineUpgradeNeedMaterailNum = 66253,
    KaiGuangShiNotEnough = 66254,
    OpenLightIntroduce = 66255,
    TreasureGrabAddAvoidAttackTime = 66257,
    PleaseOpenUpperProp = 66258,
    CannotLockAllItem = 66259,
    TopUpTotal = 66260,     //  充值累计
    HeroPartner = 66261,    //  武将伙伴
    SkillInfo = 66262,      //  技能信息
    QingXianKaiGuangBaoWuShuXing = 66263,      //  请先开启开光宝物属性
    TopUpToBecomeVIP_X = 66264,      //  您再充值x，即可成为VIPx;
    PlayerVipInMaxLevel = 66265,      //  玩家vip已达上限
    FisrtTopUpGiftBag = 66266,      // 首充礼包
    OpenLightDescription = 66267,      //  属性提升最高可达１０行，每行最高属性值都不一样，品质改变时行属性也会改变。
    Weapon = 66268,      //  武器
    Armour = 66269,      //  防具 
    Horse = 66270,      //  坐骑
    Treasure = 66271,      //  宝物
    ExploreAskText = 66275,      //  是否确认使用道具云游
    ExploreDescriptionText = 66276,      //  选择武将云游共2日，经历区域越多将力和金币越高，随时领取云游经历和返回云游，提供终极云游真言包：大补汤、小灵药、保健药丸
    EliteTaskOpenState = 66277,      //  历史最高：第%d关
    EliteTaskCostPower = 66278,      //  每日挑战 消耗健康
    EliteTaskPassNum = 66279,      //  成功挑战该关卡%d次后，可领取奖励。
    EliteTaskAwardDescrible = 66280,      //  该挑战奖励武将为固定武将，可传承极品天赋，能力拉满，代表一个物种所拥有的最高能力。
    SuitTreasure = 66281,      //  可使用宝物
    SuitWeapon = 66282,      //  可使用武器
    ChooseExploreMajorCard = 66283,      // 请选择云游主将！
    ChooseExplorePartnerCard = 66284,      // 请选择云游部将！
    QiYuanSpendGoldPrompt = 66285,   //  将消耗20现金币减CD时间，是否确认？
    EliteTaskOpenStateStatic = 66286,   // 历史最高：第0关
    TreasureGrabJunHao = 66287,   //  武道号已满
    TreasureGrabTimesNoHave = 66288,   //  今天剩余军情次数不足
    EliteTaskAwardTitttle = 66289,   //  万宝箱任务说明
    TripleGold = 66290,   //  奖励成功3倍：%d银币
    RefineLvInMax = 66291,
    PropMax = 66292,
    PVPPoint = 66293,
    HaveNoSuitTreasure = 66294,     //  您暂无可提升开光等级的金币！
    MaterialIsEnough = 66295,
    FreeExplore = 66296,
    HaveNoBossAward = 66297,
    TimeShow = 66298,
    LuckCard = 66299,
    StudyNeedStarLv = 66300,
    GasUse = 66301,
    DontLookMail = 66302,
    NeedWuDouDianValue = 66303,
    HaveNotOpen = 66304,
    ExitApp = 66305,
    HaveNotEquip = 66306,
    HaveNotEquipClip = 66307,
    HaveNotTreasure = 66308,
    HaveNotProp = 66309,
    HaveNotWarcraft = 66310,
    HaveNotSoul = 66311,
    HaveNotTiLianEquip = 66312,
    HaveNotLianHuaHero = 66313,
    HaveNotChuanChengHero = 66314,
    HaveNotGuiYuanEquip = 66315,
    HaveNotChangeEquip = 66316,
    HaveNotMaterialTreasure = 66317,
    HaveNotCanUseEquip = 66318,
    HaveNotCanExploreHero = 66319,
    WaiZhuanUnlockLv = 66320,
    Clips = 66321,
    HaveNotChallengeTimes = 66322,
    StoveExpStone = 66323,
    StoveExpEquep = 66324,
    StoveExpStoneDesc = 66325,
    StoveExpEquepDesc = 66326,
    CannotDelete = 66327,   //  不可删除
    OnlySABQualityEquip = 66328,   //  只有S+A+B级装备才能熔炼
    HaveNotLuck = 66329,   //  没有幸运
    RoleCard = 66330,
    NoPlayerInRank = 66331,
    NoHelpCard = 66332,

    // 框提示
    EquipBagFull = 66333,
    TreasureBagFull = 66334,
    ExpWaste = 66335,
    ChapterInLock = 66336,
    LatestOpen = 66337,
    TheLevelOfOpen = 66338,
    TheRoleCardBagInFull = 66339,
    TheEquipCardBagInFull = 66340,
    TheTreasureCardBagInFull = 66341,
    TheCardCountOverFull = 66342,
    Equip = 66343,
    EnlargeBag = 66344,
    RefineSpar = 66345,
    TreasureStrengthen = 66346,
    BossRun = 66347,
    RankPointNotEnoug = 66348,
    ChooseHeroToRelive = 66349,
    RankShopBuyTimesNot = 66350,
    BossDead = 66351,

    /// <summary>
    /// Numbers 66352–66999 are unassigned before this value.
    /// </summary>
    Ten = 67000,
    ApHpRecoverExplain = 67001,
    FriendGivePoint = 67002,
    LoginEveryDay = 67003,
    GuiFightExplain = 67004,
    CardQualityMore = 67005,
    ClickHelper = 67006,
    LevelUpExplain = 67007,
    CardLevelUpExplain = 67008,
    FightWithFriend = 67009,
    CardFidn = 67010,


    /// <summary>
    /// 67011–67020 are unassigned before this value.
    /// </summary>
    PlayerIsNotOnline = 67021, // 该玩家不在线

    // 解锁锁死文字条 [3,20]
    ObjectNotLockType = 69000,
    LockExplain = 69001,
    FunctionIsLocked = 69002,
    LockBinFa = 69003,
    LockTask = 69004,
    LockGui = 69005,
    LockFriendFight = 69006,
    /// <summary>
    /// 69007 is also the value of LockNameNameJiangReplace further down. The switch and ToString
    /// limits noted for 1000 apply here too.
    /// </summary>
    LockChangeDetail = 69007,
    LockStudy = 69008,
    LockTalent = 69009,
    /// <summary>
    /// LockGold (69021) and LockFriend (69025) are declared among the 690xx values below 69020.
    /// Their numbers fall inside the LockName range, which starts at 69020.
    /// </summary>
    LockGold = 69021,
    LockFriend = 69025,
    LockWaiZhuan = 69012,
    LockWudou = 69013,
    LockAccount = 69014,
    LockBuZHen = 69015,
    LockSkip = 69016,
    LockThreeSpeeed = 69017,
    LockLianHuaLu = 69018,
    LockActivcty = 69019,

    LockNameEquipSmelt = 69030,
    LockNameEquipTiLian = 69029,
    LockNameEquipStrength = 69028,
    LockNameJiangCombine = 69032,
    /// <summary>
    /// This member shares 69007 with LockChangeDetail. It is the only LockName member below 69020.
    /// </summary>
    LockNameNameJiangReplace = 69007,
    LockNameJiangUpGrade = 69022,
    LockNameJiangUpStar = 69023,
    LockNameQiuJiangChiHun = 69026,
    LockNameReward = 69020,
    LockNameSkill = 69031,
    LockNameTeamEquip = 69027,
    LockNameFriendOpen = 69024,
    LockNameHelp = 69033,

    LockNameImprove = 69034,
    LockNameSellWuJiang = 69035,
    LockNameSellEquip = 69036,
    LockNameThreeSpeed = 69037,
    LockNameCapatureTreasure = 69038,
    LockNameXunBao = 69039,
    LockNameQiYuan = 69040,
    LockNameAttackPrepare = 69042,
    LockNameSelectReinforcements = 69043,
    LockNameLevelReward = 69044,
    LockNameTeamFangJu = 69045,
    LockNameTeamTreasure = 69046,
    LockNameTeamZuoQi = 69047,
    LockNameYongWuLu = 69048,
    LockNameTreasureStrength = 69049,
    LockNameTreasureLight = 69050,
    LockNameTreasureXiLian = 69051,
    LockNameStrengthWuJiang = 69052,
    LockNameSaoDang = 69053,
    LockNameTask = 69054,

    /// <summary>
    /// BossAwardProp, GhostTime and the members after it continue the 690xx numbering at 69055.
    /// They take numbers from the same pool as the lock texts.
    /// </summary>
    BossAwardProp = 69055,
    GhostTime = 69056,

    LockNameTreasureSell = 69057,

    LadderChallengeTimesLow=69058,
    LadderPointLow=69059,

    // 主界面图标名称
    Poer = 200001, //	"体力";
    Energy = 200002, // "扩展点";
    Reward = 200003, // "奖励";
    StudySchool = 200004, // "学习";
    Find = 200005, // "寻宝/军情";
    Strength = 200006, // "强化";
    Task = 200007, // "任务";
    HomePage = 200008, // "返回主界面";
    ZhenRong = 200009, // "保险柜";
    Shop = 200010, // "恐怖商店";
    Activity = 200011, // "校场";
    Menu = 200012, // "菜单";
    BuZhen = 200013, // "列阵";
    BinFa = 200014, // "兵法";
    LeadPower = 200015, // 统帅力
    FightPower = 200016, // 战力
    FrontArmy = 200017, // 前阵
    CenterArmy = 200018, // 中阵
    BackArmy = 200019, // 后阵
    SetLeader = 200020, // 设为主将
    Sort = 200021, // 排魏
    Return = 200022, // 返回
    Level = 200023, // 战法等级
    Attack = 200024, // 攻击力
    Hp = 200025, // 血量
    Speed = 200026, // 速度
    BinZhon = 200027, // 兵种
    Country = 200028, // 阵营
    Rare = 200029, // 星级
    LeadPower2 = 200030, // 统帅力
    ChangeCard = 200031, // 换武将
    Speed2 = 200032, // 速度
    Deck = 200033, // 布
    Knife = 200034, // 刃
    Wind = 200035, // 风
    Skill = 200036, // 技能
    Talent = 200037, // 天赋
    LeadSkill = 200038, // 统帅技能
    SecretSkill = 200039, // 秘技
    ZhenFa = 200040, // 阵法
    AskCard = 200041, // 征召武将
    ShopUI = 200042, // 商店
    Recharge = 200043, //  充值
    Buy = 200044, // "购买"
    BuyPower = 200045, // "恐怖商店-健康";
    BuyEnergy = 200046, // "恐怖商店-扩展点";
    BuyBag = 200047, // "背包扩容 ";
    FriendMax = 200048, // "友情值背包";
    Gold = 200049, // "现金币";
    AskCardUI = 200050, // "征召界面";
    CurrentGold = 200051, // "剩余现金币";
    EventDayFirstAsk = 200052, // "每日首征";
    MustGetFiveStar = 200053, // "必得5星武将";
    AskOne = 200054, // "单次";
    AskTen = 200055, // "十连征";
    FirstRecharge = 200056, // 首次充值
    GoldDouble = 200057, // 现金币翻倍
    MillionSilver = 200058, // 银币大坝
    CardDetailFour = 200059, // 打开4级的详细
    SoldierSoule = 200060, // 兵魂
    GameMenu = 200061, // 游戏设置
    GameFriend = 200062, // 背包 友情值
    CardLevelUp = 200063, // 武将升级
    CardRelive = 200064, // 武将重生
    LeadTalent = 200065, // 统帅天赋
    InheritTalent = 200066, // 继承天赋
    /// <summary>
    /// 200067 is unassigned, so numbering jumps from InheritTalent (200066) to SelectCard (200068).
    /// </summary>
    SelectCard = 200068, // 选择武将
    AddCard = 200069, // 武将列表
    CurrentExp = 200070, // 当前经验值
    NextExp = 200071, // 升级所需经验值
    GetExp = 200072, // 武将获得的经验值
    ConfirmStudy = 200073, // 继续学习
    FreeReset = 200074, // 免费洗练
    NullLeadSkill = 200075, // 空格
    ClickResetStudy = 200076, // 洗练武将天赋
    StudySchooolUI = 200077, // 学习界面
    ShuGuo = 200078, // 蜀
    WeiGuo = 200079, // 魏
    WuGuo = 200080, // 吴
    QunXiong = 200081, // 群
    PieceAdd = 200082, // 转移战魂
    CardFindUI = 200083, // 寻宝卡牌界面
    CardRelation = 200084, // 武将相关
    FindUI = 200085, // 寻宝机
    Role = 200086, // 角色
    EveryDayTask = 200087, // 每日任务
    NormalTask = 200088, // 普通任务
    RewardAchieve = 200089, // 奖励详情
    Finish = 200090, // 已完成
    Doing = 200091, // 进行中
    GameFriend2 = 200092, // 游戏好友
    CardHankBook = 200093, // 武将图鉴
    GameShare = 200094, // 游戏分享
    GameStrategy = 200095, // 游戏攻略
    SystemSet = 200096, // 系统设置
    Helper = 200097, // 小助手
    NeedSilver = 200098, // 银币需求
    NeedCard = 200099, // 武将需求
    NeedTalent = 200100, // 天赋需求
    NeedBinFa = 200101, // 兵法需求
    NeedLevelUp = 200102, // 武将升级
    WashLeadSkill = 200103, // 天赋洗练
    ClickGo = 200104, // 点击前往
    WuDouTask = 200105, // 绕行点任务
    Price = 200106, // "价格",// 购买价格
    FightCount = 200107, // "剩余次数",// 剩余挑战次数
    CoolDownTime = 200108, // "冷却时间",//刷新倒计时标题
    NeedWuDouPoint = 200109, // "需要绕行点",// 挑战需要绕行点数量
    SystemMessage = 200110, // "系统提示",// 系统提示标题
    FriendMessage = 200111, // "好友系统",// 好友系统提示
    PageNum = 200112, // "第页",// 分页显示
    Amount = 200113, // "总计",// 用于显示总计信息
    PowerUsed = 200114, // "所需健康",// 显示探险所用健康
    CanPassCount = 200115, // "可通关次数",// 显示关卡剩余可通关次数
    Sliver = 200116, // "银币"
    GameNotice = 200117, // "系统公告"


    /// <summary>
    /// 200118–200119 are unassigned before this value.
    /// </summary>
    OneYearAgo = 200120, // "1年以前";
    OneDayAgo = 200121, // "一天以前";
    OneHourAgo = 200122, // "1小时以前";
    OneMinuAgo = 200123, // "1分钟以前";
    BuyOnce = 200124,     // "购买一次";
    Cancel = 200125,       // "取消";
    Surplus = 200126,                //  剩余
    CurrentWuDou = 200127,                // 当前绕行点
    ForwardSuccess = 200128,                // 转移成功
    ForwardFail = 200129,                // 转移失败
    GuiFight = 200130,                // 生肖攻打
    TaskNow = 200131,                // 立即完成任务
    Helped = 200132,                // 已帮助
    ThiefNotExist = 200133,               // 朕找你们好辛苦！
    Sell = 200134,                // 出售
    ChuZhen = 200135,                // 出阵
    EquipOn = 200136,                // 装备
    Buyed2 = 200137,                // 已购
    UsedEnergy = 200138,                // 消耗了
    AttackCount = 200139,                // 攻打
    AttackName = 200140,                // 攻打
    HaveLeave = 200141,                //  军情
    LeaveByOne = 200142,                //  你被
    Waiting = 200143,                //  正在打
    Exp = 200144,                //  经验值
    UseOneEnergy = 200145,                //  一个
    HaveNothing = 200146,                //  还未拥有
    CanLevelUp = 200147,                //  可升级
    LevelNotEnough = 200148,                //  等级不足
    CantFind = 200149,                //  找不到
    NotEnoughStar = 200150,                //  品质不足
    DeputyCard = 200151,                //  副将
    MaterialNotEnough = 200152,                //  材料不足
    CanAdd = 200153,                //  可上阵
    PieceNotEnough = 200154,                //  战魂不足
    Get = 200155,                //  获得
    FightPoint = 200156,                // 跳战点
    GuiCard = 200157,                // 生肖描述
    SomeDay = 200158,                // 天前
    SomeHour = 200159,                // 小时前
    SomeMinute = 200160,                // 分钟前
    QualityLow = 200161,                // 品质不满足
    JunGong = 200162,                // 武道点
    RedSoul = 200163,                // 侠义点
    FightPoint2 = 200164,                // 跳战点:
    FIghtCount2 = 200165,                // 跳战次数:
    GuiCard2 = 200166,                // 生肖使用次数:
    FriendPoint2 = 200167,                // 友情倍数:
    Random = 200168,

    MyRanking = 200169,                // 我的排名:
    Sky = 200170,                // 天
    Ground = 200171,                // 地
    Person = 200172,                // 人
    Spirit = 200173,                // 魂

    // 打剑入
    FightGold = 200176,           // 现金币
    FightSilver = 200175,          // 银币
    FightCopper = 200174,          // 战魂

    // 打转移战魂次数
    SecretRefresh = 200177,        // 密令刷新
    WuDouLin = 200178,          // 绕行林

    // 转化成功
    ConvertSuccess2 = 200179,       // 转化成功

    // echo 显示战魂不足的类型
    LackPieceSky = 200180,               // 天战魂不足
    LackPieceLand = 200181,               // 地战魂不足
    LackPiecePerson = 200182,               // 人战魂不足

    ChooseCardPlease = 200183,               // 请选择武将进行传承
    HaveNoStudySkill = 200184,               // 无可传承技能
    ExceedLeadPower = 200185,               // 统帅力超过上限
    CardIsLeadCant = 200186,   //  统帅武将不能出阵
    ShangZhenFail = 200187,   // 上阵失败
    DataError = 200188,   // 数据异常
    NewUserName = 200189,      //  请重新输入合理的名称
    WuDouIsFull = 200190,      //  您的绕行点已满！
    CanNotSkipBattle = 200191,      //  不能使用快速挑战
    CanReceive = 200192,      // 可领取
    HaveReceive = 200193,      // 已领取
    LoginDay = 200194,      //  累计登录
    LabRefresh = 200195,      // 研究刷新
    LabRefreshGold = 200196,      // 天赋刷新
    DeckPos = 200197,      //  布
    KnifePos = 200198,      // 刃
    WindPos = 200199,      //  风

    RechargeSuccess = 200200,      //  充值成功
    SchoolLevelUp = 200201,      //  学习等级提升
    ConfirmStove = 200202,      //  是否熔炼
    ServerArea = 200203,      //  区，
    HaveNoEquip = 200204,      // 无装备
    RelationEquip = 200205,      //  相关装备
    StoneLess = 200206,      // 开光石不足
    StoneWhite = 200207,      // 白色开光石
    StoneGreen = 200208,      //  绿色开光石
    StoneBlue = 200209,      //  蓝色开光石
    StoneViolet = 200210,      // 紫色开光石


    // 时间换算
    TimeDay = 200211,      //  天
    TimeHour = 200212,      //  小时 
    TimeMinute = 200213,      // 分
    TimeSecond = 200214,      //  秒
    StoneVioletStone = 200215,      // 紫色开光石
    CanStoveAutoLess = 200216,      // 没有达到无级别提升不可熔炼
    CanStoveSelectLess = 200217,      // 没有达到无级别提升不可熔炼
    HaveNotSelectEquip = 200218,      //  还没有选择需要熔炼的装备
    CantStove = 200219,      //  不可熔炼
    LevelIsZero = 200220,      //  锻造等级为0
    GiftBag = 200221,      // 充值礼包
    BuyNeed = 200222,      // 只需
    SelectOutRange = 200223,      // 您选中的超过了最大可选数量
    SelectLeastOne = 200224,      //  至少选中一个剩余武将
    GetWhenVIPLevel1 = 200225,      //  升到VIP1后重新点击领取

    GetSuccess = 200226,      //  领取成功
    TaskName = 200227,      //  任务名称
    HaveGetDayReward = 200228,      //  今日奖励已领
    GetFiled = 200229,      // 领取失败
    HaveNoRecharge = 200230,      //  暂无充值
    HaveNoEnoughCount = 200231,      //  可获得挑战次数不足
    ConfirmRefresh = 200232,      //  是否确认刷新军情

    UseJunHaoToAddCount = 200233,      //  是否花费XX现金币增加武道号保险柜上限3？   
    JunHaoIsFull = 200234,      //  您已达到武道号的保险柜上限！

    SucceedAddPVP = 200235,      //  成功增加3个武道号！
    SucceedAddTreasure = 200236,      //  成功增加10个军情次数！

    TodayCanBuy = 200237,      //  当日可购买还剩：

    WishStone = 200238,      //  是否使用许愿石
    CantStoveOneStarCard = 200239,      // 一星武将不可熔炼

    RelationEquipNo = 200240,      // 无相关装备
    AttackVideaOther = 200241,      // 对方的武将信息
    AttackVideoSelf = 200242,      //  我的武将信息


    /// <summary>
    /// 200241–200242 are used just above, and this block continues at 200243. The highest value in
    /// the enum is ServerState_New at 200253.
    /// </summary>
    ConfigIn = 200243,      //  正在配置中
    PVPAddTitle = 200244,      //  武道集市
    PVPAddContent = 200245,      //  武道号不足是否花费XX绕道点增加3个保险柜上限？
    BoxDetail = 200246,      //  宝箱详情

    PVPExchangeLev = 200247,      //  用于武道集市兑换等级限制
    HaveAddNoFightTime = 200248,      //  今天已经增加不免战次数！
    TipWuXun = 200249,      //  和您荣辱与共的战场！
    ServerStateWeiHu = 200250,      // 维护
    ServerStateBaoMan = 200251,      //  爆满
    ServerStateKongXian = 200252,  	//  空闲
    ServerState_New = 200253,      // 最新
}
