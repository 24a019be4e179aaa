/*
 * Declares enumerations only, with no behaviour. The Board namespace holds a message scope and a
 * message-type code set. CardGame.Enums holds the OperationCode table, the character data codes
 * and many per-feature sets, a large share of which open with ErrorCode = 0 followed by UserName =
 * 1. Where a set gives no explicit values, each member's number is its position, so inserting or
 * reordering members renumbers everything after it. Sets declared ": byte" must keep every value
 * within 0 to 255; the others are int.
 */
using System;
namespace Board
{
    /// <summary>
    /// Values start at 1, so default(MessageScope) and any unassigned field of this type hold 0,
    /// which matches no named member.
    /// </summary>
    public enum MessageScope : byte
    {
        PlayerSelf        = 1,
        PlayerAllOnLine   = 2,
        PlayerAllFriend   = 3,
        PlayerOther       = 4
    };

    /// <summary>
    /// This type is separate from Net.MessageType, so code that imports both namespaces must
    /// qualify the name. The hex codes 0x64 to 0x69 are 100 to 105, which places the player
    /// messages between MSG_Server_Info (1) and MSG_Client_Info (200).
    /// </summary>
    public enum MessageType
    {
        MSG_None                = 0,
        MSG_Server_Info         = 1,
        MSG_Player_Card_Enhance = 0x64,
        MSG_Player_Card_Compose = 0x65,
        MSG_Player_Card_ZhuanSheng = 0x66,
        MSG_Player_Asd          = 0x67,
        MSG_Player_Drop_Point   = 0x68,
        MSG_Player_Lead_Skill   = 0x69,
        MSG_Client_Info         = 200
    }
}

namespace CardGame.Enums
{
	/// <summary>
	/// Members after ErrorCode are numbered by position, so UserName is 1, MeltCardId 2, StrReward
	/// 3, CardWeiyiID 4 and Operate 5.
	/// </summary>
	public enum CardRewardInfoResult : byte
	{
		ErrorCode = (byte)0,
		//玩家名
		UserName,
		//融合获得的卡牌Id
		MeltCardId,
		//获得奖励描述
		StrReward,
		//武将图鉴ID
		CardWeiyiID,
		//操作类型
		//0：不开卡（直接返回）；1：开卡（需要广播）
		Operate,
		
	};
	public enum ChatResultEnum
	{
		Username,
		/// <summary>聊天世界ID</summary>
		WorldID,

	};
	/// <summary>
	/// Counting by position from ErrorCode = 0, Content is 7 and EndTime is 11.
	/// </summary>
	public enum BroadCastResult : byte
	{
		ErrorCode = (byte)0,
		ID,
		UIPos,
		Type,
		Title,
		Intro,
		Time,
		Content,
		Button,
		StartTime,
		Gap,
		EndTime,
	};
	public enum ChiefSkillRandomResult : byte
	{
		ErrorCode = (byte)0,
		UserName,
		AddCardId,
		ChiefSkillId,
	};
    /// <summary>
    /// Every member before SecretKey takes its position as its value: AP is 0, Level 9, Name 16,
    /// LadderPoint 51 and Morale 52. Inserting a member anywhere above Morale shifts every later
    /// value by one.
    /// </summary>
    public enum CharDataCode : byte
    {
        AP = 0,
        APMax,
        HP,
        HPMax,
        Exp,
        ExpMax,
        BP,
        BPLastRecover,
        AvoidWarTime,
        Level,
        Silver,
        Gold,
        AttackMin,
        AttackMax,
        DefenceMin,
        DefenceMax,
        Name,
        Id,
        Info,
        RevwardIndex,
        ActiveSceneIndex,
        ActiveTaskIndex,
        DoTaskCount,
        ActiveChapterIndex,
        TaskProgress1,
        TaskProgress2,
        NewbieProgress,
        MaxRolePack,
        MaxEquipPack,
        PickCD01,
        PickCD02,
        PickCD03,
        ProtectedTime,
        BossPoint,
        BossPai,
        BossSoul,
        SchoolPoint,
        PVPPoint,
        PVPPointAll,
        FriendPoint,
        RoleSpirit,
        GoldAll,
        BagMax,
        FriendMax,
        MonthCard,
        VIPRecord,
        FirstGift,
        BestFightAbi,
        ArmyCountry,
        GamblingTimes,
        SchoolAll,
        LadderPoint,
		Morale,

        /// <summary>
        /// SecretKey is pinned to 200, so it stays put when members are added before it. A member
        /// added after Morale would be 53, and one added after SecretKey would be 201.
        /// </summary>
        SecretKey = 200,
    }
	public enum EHotTable
	{
		ETable_NULL = 0,
		ETable_Rw7DayTable,
		ETable_Rw30DayTable,
		ETable_AwardTable,
		ETable_GamblingRole,
		ETable_PropShop,
	};
	/// <summary>
	/// Values start at 1, so the default value 0 has no name here.
	/// </summary>
	public enum ETimeToEnd : byte
	{
		ETE_AP = 1,
		ETE_HP = 2,
		ETE_WD = 3,
		ETE_ALL = 3,
	};
	public enum EWarPage : byte
	{
		ErrorCode = (byte)0,
		//玩家名
		UserName,
		//地图Id
		LocationId,
		//战斗Id
		WarId,
		//副将是否更换了
		CardChange,
	};
	public enum FiendInfoReplyEnum
	{
		RoleId,
		Name,
		FightPower,
		Level,
		CardId,
		HP,
		Attack,
		Speed,
	};

	public enum FindGemInfoResult : byte
	{
		ErrorCode = (byte)0,
		UserName,	
		DoFlag,
		FindGemNum,
		NowPos,
		GoStep,
		GoPos,
		RewID,
		StrReward,
		CardWeiyiID,
	};

	/// <summary>
	/// Unlike most neighbouring sets, this one has no ": byte", so it is int-based. Counting by
	/// position, ID is 6, Result 14 and GMMark 16.
	/// </summary>
	public enum FriendOnePageResult : byte
	{
		ErrorCode = (byte)0,
		//玩家ID
		FriendId,
		//UserName
		UserName,
		//0:好友列表；1:好有请求列表；2:黑名单
		DoType,
		FriendNum,
		FriendMax,

		ID,
		Level,
		Name,
		ChiefID,
		//副将cardId
		CardId,

		LeaderRID,
		LeaderLevel,
		LandTime,
		//请求结果：表示是否请求成功
		Result,

		FriendPoint,

		//GM标示
		GMMark,
	}
	/// <summary>
	/// Being internal, this enum can be used only inside its own assembly. Values run by position
	/// from Card = 0 to LadderPoint = 23.
	/// </summary>
	internal enum GMEnum : int
	{
		/// <summary>卡牌</summary>
		Card,
		/// <summary>坐标位置</summary>
		Pos,
		/// <summary>技能1</summary>
		Skill,
		/// <summary>l战斗力</summary>
		Fight,
		/// <summary>金钱</summary>
		Money,
		/// <summary>查看时随时间变化 </summary>
		TaskDayTime,
		/// <summary>喜爱道具ID</summary>
		LikeProp,
		/// <summary>任务进度</summary>
		Task,
		/// <summary>是否开启新手指引</summary>
		REC,
		/// <summary>经验</summary>
		Exp,
		/// <summary>学院升级</summary>
		SchoolPt,
		/// <summary>友情卡牌点</summary>
		FriendPt,
		/// <summary>添加武将卡牌</summary>
		Role,
		/// <summary>邮件系统</summary>
		Mail,
		/// <summary>清除学院积分</summary>
		School,
		/// <summary>乱世精魂</summary>
		Soul,
		/// <summary>残缺印</summary>
		CQY,
		/// <summary>BOSS积分</summary>
		GPt,
		/// <summary>BOSS令牌</summary>
		GPai,
		/// <summary>银币</summary>
		Gold,
		/// <summary>丸币</summary>
		WXD,	
		/// <summary>热刷新表格</summary>
		Table,
		/// <summary>发布喇叭</summary>
		BroadCast,
		//天梯积分
		LadderPoint,
	}

	/// <summary>
	/// Counting from Page = 0, HP is 7, Id is 9 and pointNum is 12.
	/// </summary>
	public enum GhostBossReplyEnum
	{
		Page,
		Count,
		BossId,
		RoleId,
		ExcelId,
		Level,
		CreateTime,
		HP,
		AttackCount,
		//幻兽领取reward时所需要的Id
		Id,
		//杀死该角色的RoleId
		KillRole,
		//分享的次数
		Shared,
		//积分点Num
		pointNum,
	};
	public enum GhostDelBossReplyEnum
	{
		BossId,
	};

	public enum GhostFriendAttackReplyEnumEnum
	{
		BossId,
		RoleId,
		Name,
		Level,
		LeadCard,
		HP,
		AttackCount,
	};
	public enum GhostRankReplyEnum
	{
		Page,
		Count,
		RoleId,
		Name,
		LeadCard,
		Level,
		BossPoint,
		Rank,
	};
	public enum GhostRequestEnum
	{
		UserName,
		Page,
		BossId,
		RequestType,
	};

	public enum GhostRewardReplyEnum
	{
		Page,
		Count,
		Index,
		HasReceive,
	};
	public enum GhostSysSendEnum
	{
		BossPoint,
		//领取奖品(不能领取幻兽的排名)
		Rank,
	};

	/// <summary>
	/// The player fields run from RoleId = 1 to Level = 9. The lead-card block that follows starts
	/// at Hp = 10 and ends at Partner = 19.
	/// </summary>
	public enum LadderCardListResponseInfoEnum : byte
	{
		ErrorCode = 0,//错误
		RoleId,//玩家Id
		LeadCard,//玩家头像
		Rank,//玩家排名
		TroopCurrentLeadership,//玩家阵型领导力
		FightPower,//玩家阵型战力
		UserName,//玩家名字
		RoleImageID,//玩家头像图
		RoleTroopHeadID,//玩家头像框
		Level,//玩家等级
		//主将卡牌属性
		Hp,
		Sp,
		Name,
		Star,
		MaxStarAndQuality,
		Vocation,
		CountryCode,
		CardFightPower,
		ChiefSkill,
		Partner,
	};

	/// <summary>
	/// Counting by position, SlotType is 6, FightMark 7 and Rank 8. Troop is 12 and LadderPoint 13.
	/// </summary>
	public enum LadderListRequestEnum : byte
	{
		ErrorCode= 0,
		RoleID,//玩家Id
		UserName,//用户名
		Level,//等级
		Leader,//领导力
		FightPower, //总战力
		SlotType, //老虎机倍数类型
		FightMark,
		//是否挑战结果mark:0:success;1:比自己阵容领导力高;2:次数不足
		//自己排名
		Rank,
		//自己排名积分
		RankPoint,
		//积分变化
		WinPoint,
		//对手标志
		EnemyMark,
		
		//玩家阵型信息
		Troop,	

		//天梯积分
		LadderPoint,
	};
	/// <summary>
	/// Counting by position, GoodsID is 5, LadderRequestType 8 and FightName 11.
	/// </summary>
	public enum LadderRequestEnum : byte
	{
		//错误标志ErrorCode
		ErrorCode = (byte)0,
		//玩家名
		UserName,
		//挑战次数
		ChallengeCount,
		//rank
		Rank,
		//rankcountdown
		RankCountdown,
		//道具消耗
		GoodsID,
		GoodsType,
		GoodsCost,
		//天梯请求类型
		LadderRequestType,
		//士气系数消耗
		LadderMoraleEnum,
		//强登日志战斗ID
		FightRID,
		FightName,// use Nick name
	};
	/// <summary>
	/// Here MailType is 2 and OpType is 3, whereas MailSystemSendEnum puts OpType at 2. A number
	/// taken from one set does not carry the same name in the other.
	/// </summary>
	public enum MailSystemOpEnum : byte
	{
		ErrorCode = (byte)0,
		//玩家Id
		UserName,
		//邮件类型
		MailType,
		//0:删除；1：提取奖励；2:打开
		OpType,
		//邮件Id
		Id,
	};
	/// <summary>
	/// From Count = 3 onward this set numbers its members exactly like MailSystemSendEnum: Id is 4,
	/// Name 5 and so on up to CardWeiyiID = 13. The only difference is at 2, which is Page here and
	/// OpType there.
	/// </summary>
	public enum MailSystemReplyEnum : byte
	{
		ErrorCode = (byte)0,
		MailType,
		Page,
		Count,
		//邮件列表id
		Id,
		//系统邮件：标题；玩家邮件：发送者ID
		Name,
		//系统邮件：内容；玩家邮件：留言
		Content,
		//系统邮件：是否已读；玩家邮件：是否已开启了奖励
		IsOpen,
		//系统邮件：附件；玩家邮件：附件
		Attment,
		//系统邮件：图片；玩家邮件：图片
		Image,
		//玩家发邮件留言人所在的游戏区
		FromId,
		Level,
		CreateTime,
		//武将图鉴ID
		CardWeiyiID,
	};
	/// <summary>
	/// UserName takes 1 here, which pushes MailType to 2, Page to 3 and Count to 4. These differ
	/// from the Page = 2 and Count = 3 of MailSystemReplyEnum.
	/// </summary>
	public enum MailSystemRequestEnum : byte
	{
		ErrorCode = (byte)0,
		//玩家Id
		UserName,
		//哪一个邮件
		MailType,
		Page,
		Count,
	};

	public enum MailSystemSendEnum : byte
	{
		ErrorCode = (byte)0,
		//哪一个邮件
		MailType,
		OpType,
		Count,
		//邮件列表id
		Id,
		//系统邮件：标题；玩家邮件：发送者
		Name,
		//系统邮件：内容；玩家邮件：留言
		Content,
		//系统邮件：是否已读；玩家邮件：是否已开启了奖励
		IsOpen,
		//系统邮件：附件（string类型）；玩家邮件：附件
		Attment,
		//系统邮件：图片；玩家邮件：图片
		Image,
		//玩家发邮件留言人所在的游戏区
		FromId,
		Level,
		CreateTime,
		//武将图鉴ID
		CardWeiyiID,
	};
	/// <summary>
	/// This set is explicitly int-based, unlike the byte-based mail sets around it. Values run from
	/// ErrorCode = 0 to Name = 4.
	/// </summary>
	public enum MailSystemSendFriendEnum : int
	{
		ErrorCode = 0,
		UserName,
		//留言
		Content,
		//对方角色id
		nRoleId,
		//对方角色名字 
		Name,
	};

	public enum NickDataCode : byte
	{
		UserID = 0,//账户唯一标识
		UserName,//账户名字
		NickName,//角色名字
		CountryID,//玩家种族
		PlayerIconID,//角色头像
		TableFlag,//1:提示获得却还有精灵可以抽取;0:精灵全部已抽取
	};
	public enum NickNameVerifyResult : byte
	{
		AvailableID = 0
	};
	/// <summary>
	/// All codes are explicit, so declaration order does not affect any value. Because the type is
	/// byte, Join = 255 is the largest value it can hold, and a new code must take an unused value
	/// from 0 to 255.
	/// </summary>
	public enum OperationCode : byte
	{

		/// <summary>
		/// These two log-server codes, 230 and 231, sit below Ping (249), away from the feature
		/// codes.
		/// </summary>
		L2S_LogServerLogin = 230,
		S2L_LogRegInfo = 231,

		//原来定义的(255- msg)
		Ping = 249,
		GetProperties = 251,
		SetProperties = 252,
		RaiseEvent = 253,
		Leave = 254,
		Join = 255,

		//基础功能操作码
		PropChanged = 1,
		LevelUp = 2,
		GiveReward = 3,
		ActiveScene = 4,
		DoTask = 5,
		CardList = 6,
		CardOp = 7,
		BattleOp = 8,
		CardInstall = 9,
		Strength = 10,
		Relive = 11,
		ActiveChapter = 12,
		QuestBossProp = 13,
		QuestBossFight = 14,
		HPIncreaseTime = 15,
		APIncreaseTime = 16,
		GetQueueInfo = 17,
		GetEquipInfo = 18,
		SetEquipInfo = 19,
		ActiveOpen = 20,
		RelativeLevelUp = 21,
		ChangePiecesCard = 22,
		CombinePiecesCard = 23,
		PlayerLogin = 24,
		PlayerLoginYanZheng = 25,
		MallGoodsInfo = 26,
		BuyInfo = 27,
		GetPropInfo = 28,
		UsePropInfo = 29,
		MallGetRewardInfo = 30,
		RechargeInfo = 31,
		QueueInfo = 32,
		QueueOpration = 33,
		QueueSwip = 34,
		TimeToEnd = 35,
		HotUpTable = 36,
		GMLogOpen = 37,
		GiftKey = 38,
		//扩展功能操作码
		PlayerInfo = 100,
		GiveMeAllInfo = 101,
		GetCurrentChapterIndex = 102,
		AllCardList = 103,
		SaleCards = 104,
		PickCards = 105,
		ApplyGoods = 106,
		BoardMsg = 107,
		CWReplace = 108,
		SetNickInfo = 109,
		GetNickInfo = 110,
		VerifyNickName = 111,
		VerifyRegisterInfo = 112,
		Register = 113,
		UserRename = 114,
		PlayerLoginByDevice = 115,
		PlayerGlanceShop = 116,
		BuyGoods = 117,
		GetPlayerGoodsList = 118,
		PlayerShopPickUpCard = 119,
		NewIntroValue = 120,
		BuyGiftPackage = 121,
		GMCommand = 122,
		FriendPropInfo = 123,
		FccreditFriends = 124,
		GetRoleFriendInfo = 125,
		RequestFriends = 126,
		OperationFriends = 127,
		DelFriends = 128,
		FightFriends = 129,
		ChiefFriends = 130,
		TaskDayTimes = 131,
		TeamLeader = 132,
		ClearRelative = 133,
		HandBook = 134,
		LikePropInfo = 135,
		WarCardTroopInfo = 136,
		ChiefSkillRandom = 137,
		ChiefSkillStudy = 138,
		RewardDayTimes = 139,
		RewardDayAgree = 140,
		TalentTransfer = 141,
		GoldShop = 142,
		RMBtoGold = 143,
		MailPage = 144,
		SSendMail = 145,
		COpMail = 146,
		CSendMail = 147,
		SchoolTimes = 148,
		SearchCard = 149,
		SalePiece = 150,
		GhostRequest = 151,
		SBossList = 152,
		SFriendAttack = 153,
		SFriendInfo = 154,
		SBossRank = 155,
		SBossReward = 156,
		SReceiveRewardSuc = 157,
		SSendGhost = 158,
		SSendBossInfo = 159,
		SDelBoss = 160,
		//挑战
		CRequestPVP = 161,
		SPVPReply = 162,
		//服务器下发倒计时(ack：9)
		TimeCheck = 163,
		//救美女(ack:5,)
		SaveGirl = 164,
		//小美女(ack:5,)
		GamblingRole = 165,
		//英雄派对(ack:5,)
		HeroParty = 166,
		//提示(ack:221,)
		ErrorTishi = 167,
		//BOSS牌商店(ack:5,)
		BossPaiShop = 168,
		//开服时间(ack:9,)
		TimeServerOpen = 169,
		//每日任务
		TaskStar = 170,
		//7,30天奖励
		RewardNumInfo = 171,
		CardRewardInfo = 172,
		//集市商店
		ShopSpiritInfo = 173,
		//寻宝
		FindGemInfo = 174,
		//重命名
		RandomNameInfo = 175,
		//装备打造
		EquipmentStrength = 176,
		//武将突破（合成)
		warCardComInfo = 177,
		//装备炼化
		EquipStrip = 178,
		//装备融合
		EquipFuse = 179,
		//宝石合成
		SparCombine = 180,
		//宝物合成
		TreasureCombine = 181,
		//装备精炼
		EquipRefine = 182,
		//出阵属性
		TreasureAppInfo = 183,
		CPlunderPVP = 184,
		SPlunderPVPReply = 185,
		SPlunderPVPResult = 186,
		VIPGetInfo = 187,
		SearchGoodsInfo = 188,
		VIPGiftBuy = 189,
		CFightRecord = 190,
		CWatchRecord = 191,
		VIPGetWelfare = 192,
		GetFirstGift = 193,
		RoleDataDay = 194,
		CPropShopBuy = 195,
		TaskInfoToday = 196,
		BroadCast = 197,
		LadderInfo = 198,
		LadderList = 199,
		LadderCardList = 200,
		//聊天系统
		ChatMessage = 201,
		TalkWorldMessage = 202,
		SendTalkMessage = 203,
		TalkprivateMessage = 204,
		TalkRoleResult = 205,
		TalkRoleMessage = 206,
		LadderLuckyRank = 207,
		//调用处使用的别名
		HeroCardRelive = Relive,
		HotUpdate = HotUpTable,
		VerifyNick = VerifyNickName,
		NEWBIE_STEP = NewIntroValue,
		GetMailList = MailPage,
		ManipulateMail = COpMail,
		MailSendFriend = CSendMail,
		VIPBoxBuy = VIPGiftBuy,
		ShopPropBuy = CPropShopBuy,
		Ladder = LadderInfo,
		/// <summary>
		/// Ladder and LadderRequest both equal LadderInfo, so three names share the value 198.
		/// </summary>
		LadderRequest = LadderInfo,
	}

	public enum PVPRequestEnum : int
	{
		UserName,
		//请求的类型(区分普通获取列表，免费获取列表，元宝获取列表，购买次数)
		RequestType,
		IntValue,
		IntCount,
		BattleCards,
	};

	public enum PVPSystemReplyEnum : int
	{
		ChallengeCount,
		//冷却时间
		CoolDown,
		//列表中位置
		Index,
		RoleId,
		//用户名
		Name,
		Level,
		//领导牌对象（再从对象中获取必要的参数，用卡牌的Id和等级，进行更改后进行传送）
		LeadCard,
		//战力（从服务器端去获得）
		FightPower,
		//阵型
		Troop,
		//该用户栏位的类型(用于前端的图形化呈现)
		SlotType,
		//是否可以进行挑战（今天的挑战次数已经全部用光的情况下，就无法继续发起挑战了）
		CanChallenge,
		//该用户已经被挑战的次数
		FightTimes, 
	};
	/// <summary>
	/// The keys count down from GameId = 0xff (255) to Flush = 0xf3 (243), and DeleteCacheOnLeave
	/// is 0xf1 (241).
	/// </summary>
	public enum ParameterKey : byte
	{
		GameId = 0xff,
		ActorNr = 0xfe,
		TargetActorNr = 0xfd,
		Actors = 0xfc,
		Properties = 0xfb,
		Broadcast = 0xfa,
		ActorProperties = 0xf9,
		GameProperties = 0xf8,
		Cache = 0xf7,
		ReceiverGroup = 0xf6,
		Data = 0xf5,
		Code = 0xf4,
		Flush = 0xf3,
		DeleteCacheOnLeave = 0xf1,
	}
	//登录操作相关
	internal enum PlayerLoginP : byte
	{
		//错误代码
		ErrorCode = 0,
		//账号
		UserName,
		/// <summary>
		/// UserId follows UserName and so takes 2. Counting on, PlatID is 9 and ScreenHight is 15.
		/// </summary>
		UserId,
		//doType:0:selectID;1:登录；2：注册
		DoFlag,
		RandomID,
		RandomName,
		//1:有没被抽到的ID
		TableFlag,
		//昵称为空
		NicknameNull,
		//主将为空
		HeroNull,
		// 所属平台
		PlatID,
		// 渠道号（appstore900 ； 安卓901）
		ChannelID,
		// 操作系统
		SystemSoftware,
		// 手机型号
		SystemHardware,
		// 网络类型
		NetWork,
		// 屏幕宽度
		ScreenWidth,
		// 屏幕高度
		ScreenHight,
	}

	/// <summary>
	/// Lose is 0, so default(PlunderResultEnum) and any unassigned field of this type read as Lose.
	/// </summary>
	public enum PlunderResultEnum : int
	{
		//战斗失败
		Lose = 0,
		//战斗胜利,掠夺失败
		WinNoPlunder = 1,
		//战斗胜利,掠夺成功
		WinPlunder = 2,
		//免战状态
		AvoidWar = 3,
		//没有碎片
		NotPiece = 4,
		//禁止掠夺
		NotAllow = 5,
	}

	/// <summary>
	/// Counting by position, TypeList is 2, IDList 3, ValueList 4 and CardWeiyiID 5.
	/// </summary>
	public enum ReceiveRewardReplyEnum : int
	{
		Index,
		Result,
		//填入项是 0,1,2,3,4
		TypeList,
		//固定对应了7-20的Id
		IDList,
		//具体数量
		ValueList,
		//武将图鉴ID
		CardWeiyiID,
	};
	public enum RewardNumInfoResult : byte
	{
		ErrorCode = (byte)0,
		//玩家名字
		UserName,
		//近期签到
		ContinueDay,
		//签到周期，0表示7天，1表示30天
		Reward,
		//7天：表格ID列； 30天：不同4项奖励一天数据的ID列
		StrReward,
		//奖励领取状态
		FlagReward,
		//历史领取完毕记录
		RewFlag,
		//获得武将对应的图鉴ID
		CardWeiyiID,
	};
	public enum RoleDataDayEnum : int
	{
		//主角商店购买记录
		PropShopRecord = 0,
		//当天购买体力次数
		BuyAPNum = 1,
		//天梯商店购买次数
		LadderShopRecord = 2,
	}
	/// <summary>
	/// RoleType_GM is 0, so default(RoleType) and any unassigned field of this type equal
	/// RoleType_GM.
	/// </summary>
	public enum RoleType : int
	{
		//GM
		RoleType_GM = 0,
		//玩家普通帐号
		RoleType_general = 1,
		//ROLEType_RMB
		RoleType_Rmb = 2,
	}
	public enum SearchGoodsInfoResult : byte
	{
		ErrorCode = (byte)0,
		//玩家名
		UserName,
		//卡牌ID
		CardID,
		FriendCardID,
		//1:转让绑定武将；2：购买绑定武将
		Flag,
		//开启的武将转让格子数量，最大为3
		OpenNum,
		//转让栏位开启；不是空置的话，需要获得武将
		GoodsList,
		//对应开启的栏位数量
		Num,
		//对应的购买扣的东西的内容
		GoodsInfo,
	};
	public enum SetNickInfoResult : byte
	{
		AvailableID = 0,
		//Uniqu#ID
		UserID,
	};
	public enum ShopSpiritInfoResult : byte
	{
		ErrorCode = (byte)0,
		//玩家名字
		UserName,
		//购买返回，0正常；其余为对应异常：1无该商品；2对应货币不足；3优惠不在起始时间内；4优惠不在终止时间内
		DoFlag,
		ShopGoodsId,
		GoodsID,
		GoodType,
		GoodsNum,
		CoinType,
		CoinNum,
		//6优惠券给的奖励(列表)
		StrReward,
		//获得武将对应的图鉴ID
		CardWeiyiID,
	};
	public enum SlotType : int
	{
		//高倍概率
		HighOdds	= 0,
		//普通概率
		NormalOdds	= 1,
		//低倍概率
		LowOdds		= 2,
	}
	public enum TalkMessageEnum
	{
		Username,
		// 聊天类型
		messageType,
		// 内容
		sContent,
		// 目标id
		TargetID,
		// 目标名称
		TargetName,


	};
	/// <summary>聊天类型</summary>
	public enum TalkMessageType : int
	{
		/// <summary>个人消息</summary>
		PrivateMessage,
		/// <summary>世界消息</summary>
		WordMessage,
	};

	public enum TalkRoleEnum
	{
		/// <summary>角色ID</summary>
		RoleID,
		/// <summary>玩家名称</summary>
		Username,
		/// <summary>头像ID</summary>
		RoleHeadID,
		/// <summary>战斗力</summary>
		Fight,
		Leve,

	};

	public enum TalkRoleResultEnum
	{
		Username,
		/// <summary>目标ID</summary>
		TargetID,

	};

	public enum TaskInfoTodayResult : byte
	{
		ErrorCode = (byte)0,
		//玩家名字
		UserName,
		//购买返回，0正常；其余为对应异常：1无该任务
		DoFlag,
		TaskBoxId,
		StrReward,
	};

	/// <summary>
	/// The values are set out of declaration order. ErrorCode is 0, UserName takes 1 implicitly,
	/// TreasureID is 2, TreAttNum 3, ActionFlag 4 and TreAtt 5.
	/// </summary>
	public enum TreasureAppInfoResult : byte
	{
		ErrorCode = (byte)0,
		//玩家名字
		UserName,
		//0增添属性；1移除属性
		ActionFlag = 4,
		TreasureID = 2,
		//看宝物
		TreAtt = 5,
		//增添移除的样子
		TreAttNum = 3
	};
	/// <summary>
	/// These values do not line up with UserRegResult: here UserName is 0 and UserID is 3, but
	/// there UserID is 1 and UserName is 2.
	/// </summary>
	public enum UserDataCode : byte
	{
		UserName = 0,
		Password = 1,
		DeviceID = 2,
		UserID = 3,
		Email = 4
	};
	/// <summary>
	/// AvailableID = 0 pushes each later member up by one, so DeviceID is 4 here but 2 in
	/// UserDataCode.
	/// </summary>
	public enum UserRegResult : byte
	{
		AvailableID = 0,
		UserID,//UniqueID
		UserName,
		Password,
		DeviceID,
	};

	public enum chatMessageListEnum
	{
		nId,
		roleId,
		targetId,
		targetName,
		roleHeadID,
		sName,//姓名
		roleType,//vip类型
		roleVipLev,//vip等级
		sContent,//内容
		mChatType,//发送方式,0:世界；1：私聊

	};

	/// <summary>
	/// MailType_World is 0 and MailType_Private is 1. This is the reverse of TalkMessageType, where
	/// PrivateMessage is 0 and WordMessage is 1.
	/// </summary>
	public enum chatType
	{
		// 世界
		MailType_World,
		MailType_Private,
	};

	/// <summary>
	/// Counting by position, WarCardPiece is 2 and Flag is 3.
	/// </summary>
	public enum warCardComInfoResult : byte
	{
		ErrorCode = (byte)0,
		//玩家名字
		UserName,
		WarCardPiece,//武将伙伴之间的羁绊
		Flag,//1：武将碎片不足；2：武将不足；3：武将等级不符合条件； 4：武将重复了
	};
}
