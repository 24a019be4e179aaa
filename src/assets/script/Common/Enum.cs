/// <summary>
/// Gathers the game's shared enumerations and one small UI interface, with no logic of its own.
/// Several enums come in groups with matching or similar member names but different numbers. These
/// groups are LockName with LockNameValue, StoneIDEnum with StoneIndexEnum and NeedEquipEnum, and
/// SlotType with SlotTypeChallengeTimes. Where a member in one group relates to one in another, it
/// does so by name, not by integer cast. Most types are global, but some sit in
/// Assets.Script.Common, opened in three separate blocks, and DropType sits in
/// Assets.Script.Effect.Fight.FightEnum.
/// </summary>
public interface UIChatSentencePart
{
	 void SetName();
}

/// <summary>
/// Values run from 0 to 54 with no gaps, and ANone is 0, so an unset LockName field reads as ANone.
/// LockNameValue has members with the same names but unrelated values.
/// </summary>
public enum LockName
{
    ANone = 0,
    BingFa = 1,//兵法
    GuiJiang = 2,//归降
    HaoYouZhanDou = 3,//好友战斗
    HuanJiang = 4,//唤将
    JiaoChang = 5,//演武场
    JiChengTianFu = 6,//继承
    QiuJiangYuanBao = 7,//求将元宝
    QiuJiangYuanZhu = 8,//求将元祖
    ShuangBeiSu = 9,//2倍
    TiaoGuo = 10,//跳过
    WaiZhuan = 11,//外传
    WuDouZhuan = 12,//武斗转
    ZhangHaoJiangLi = 13,//账号奖励
    ZhenRong = 14,//阵容
    LianHuaLu = 15,//炼化炉
    Acitivty = 16,//活动
    NameReward = 17,//快捷领取
    NameJiangReplace = 18,//武将替换
    NameJiangUpGrade = 19,//武将升级
    NameJiangUpStar = 20,//武将升星
    NameQiuJiangChiHun = 21,//武将喂养
    NameTeamEquip = 22,//武将装备
    NameEquipStrength = 23,//装备强化
    NameEquipSmelt = 24,//装备洗练
    NameSkill = 25,//技能升级
    NameJiangCombine = 26,//将魂
    NameEquipTiLian = 27,//装备突破
    NameFriendOpen = 28,//好友
    NameHelp = 29,//帮助
    NameImprove = 30,//提升
    NameSellWuJiang = 31,//出售武将
    NameSellEquip = 32,//装备回收
    NamePartner = 33,//结义
    NameHaveNotOpenButShow = 34,//屏蔽未开功能显示
    NameHaveNotOpenAndNotShow = 35,//屏蔽未开功能显示
    NameThreeSpeed = 36,//三倍速
    NameXunBao = 37,//寻宝
    NameQiYuan = 38,//祈愿
    NameCapatureTreasure = 39,//抢夺
    NameAttackPrepare = 40,//对战准备
    NameSelectReinforcements = 41,//选择援军
    NameLevelReward = 42,//等级奖励
    NameTeamFangJu = 43,//阵容布防
    NameTeamTreasure = 44,//宝物配置
    NameTeamZuoQi = 45,//阵容坐骑按钮
    NameYongWuLu = 46,//勇武录
    NameTreasureStrength = 47,//宝物强化
    NameTreasureLight = 48,//宝物开光
    NameTreasureXiLian = 49,//宝物洗练
    NameStrengthWuJiang = 50,//武将强化按钮
	NameSaoDang = 51,//扫荡
    NameTask = 52,//任务
    NameConditionOfUseBossOrder = 53,//角斗使用令牌条件
    NameTreasureSell = 54,//宝物回收
}

/// <summary>
/// Many members share a value; for example, GuiJiang, JiChengTianFu, NameQiuJiangChiHun and
/// NameConditionOfUseBossOrder are all 1010116. Converting such a number back with ToString or
/// Enum.GetName yields only one of those names. A switch also cannot list two of them as separate
/// cases, because duplicate case constants do not compile.
/// </summary>
public enum LockNameValue
{
    ANone = 0,
    BingFa = 1020108,//兵法
    GuiJiang = 1010116,//归降
    HaoYouZhanDou = 1010105,//好友战斗
    HuanJiang = 1010102,//唤将
    JiaoChang = 1300101,//演武场
    JiChengTianFu = 1010116,//继承
    QiuJiangYuanBao = 1010104,//求将元宝
    QiuJiangYuanZhu = 1010110,//求将元祖
    ShuangBeiSu = 1010103,//2倍
    /// <summary>
    /// TiaoGuo shares 1010103 with ShuangBeiSu, NameJiangUpGrade, NameJiangUpStar,
    /// NameAttackPrepare and NameSelectReinforcements, so these compare equal.
    /// </summary>
    TiaoGuo = 1010103,//跳过
    WaiZhuan = 1030111,//外传
    WuDouZhuan = 1020106,//武斗转
    ZhangHaoJiangLi = 10,//账号奖励
    ZhenRong = 1010104,//阵容
    LianHuaLu = 1010118,//炼化炉
    Acitivty = 1020111,//活动
    NameReward = 1010106,//快捷领取
    NameJiangReplace = 1010104,//武将替换
    NameJiangUpGrade = 1010103,//武将升级
    NameJiangUpStar = 1010103,//武将升星
    NameQiuJiangChiHun = 1010116,//武将喂养
    NameTeamEquip = 1010111,//武将装备
    NameEquipStrength = 1010111,//装备强化
    NameEquipSmelt = 1010118,//装备洗练
    /// <summary>
    /// NameEquipTiLian comes before NameSkill here but after it in LockName, so the two enums
    /// cannot be paired by position.
    /// </summary>
    NameEquipTiLian = 1010118,//装备突破
    NameSkill = 1020116,//技能升级
    NameJiangCombine = 1010101,//将魂
    NameFriendOpen = 1010105,//好友
    NameHelp = 1020116,//帮助
    NameImprove = 1020116,//提升
    NameSellWuJiang = 1010106,//出售武将
    NameSellEquip = 1010111,//装备回收
    NamePartner = 1010111,//结义
    NameHaveNotOpenButShow = 1010112,//屏蔽未开功能显示
    NameHaveNotOpenAndNotShow = 1010113,//屏蔽未开功能显示
    NameThreeSpeed = 1010114,//三倍速
    NameXunBao = 1040101,//寻宝
    NameQiYuan = 1040116,//祈愿
    NameCapatureTreasure = 1020114,//抢夺
    NameAttackPrepare = 1010103,//对战准备
    NameSelectReinforcements = 1010103,//选择援军
    NameLevelReward = 1010106,//等级奖励
    NameTeamFangJu = 1020103,//阵容布防
    NameTeamTreasure = 1020114,//宝物配置
    NameTeamZuoQi = 1020109,//阵容坐骑按钮
    NameYongWuLu = 1050111,//勇武录
    NameTreasureStrength = 1040107,//宝物强化
    NameTreasureLight = 1030116,//宝物开光
    NameTreasureXiLian = 1030116,//宝物洗练
    NameStrengthWuJiang = 1020111,//武将强化按钮
	NameSaoDang = 1020102,//扫荡
    NameTask = 1010104,//任务
    NameConditionOfUseBossOrder = 1010116,//角斗使用令牌条件
    NameTreasureSell = 1020114,//宝物回收
}

public enum LockType
{
    /// <summary>
    /// Lock is 0, so a LockType field left unset reads as Lock.
    /// </summary>
    Lock,
    Hide,
    Collider,
    OnlyHideSelf,
}

public enum LockTerm
{
    HaveNotOpen,
    Level,
    Task,
}

public enum SelectType
{
    Enter,
    Cancel,
    Close,
    /// <summary>
    /// Enter2 is set to 4, which leaves 3 unused. The cast (SelectType)3 still compiles, but
    /// Enum.IsDefined reports it as undefined.
    /// </summary>
    Enter2 = 4
}

/// <summary>
/// StoneIndexEnum gives these five names the positions 0 to 4 in the same order. Enum.Parse with a
/// name taken from here therefore finds its index there.
/// </summary>
public enum StoneIDEnum
{
    White = 4200006,//5级
    Green = 4200007,//4级
    Blue = 4200008,//3级
    Violet = 4200009,//2级
    VioletStone = 4200010,//2级
}

public enum StoneIndexEnum
{
    White = 0,
    Green = 1,
    Blue = 2,
    Violet = 3,
    VioletStone = 4,
}

public enum NumberStyle
{
    /// <summary>
    /// Only gray is given a value; blue, green and black follow as 1, 2 and 3.
    /// </summary>
    gray=0,
    blue,
    green,
    black,
}

public enum UIDebugLogType
{
	Error,
    Wanring,
    UILog,
    Debug,
}

public enum IDEnum
{
    Slivery = 5100030,
    Gold = 5100031,
    FriendPoint = 5100032,
    Spirit = 5100033,
    Ap = 5100034,
    Hp = 5100035,
    War = 5100036,
    Soul = 5100037,
}

public enum RewardState
{
    Doing,
    Finish,
    Done,
    GroupNoDone
}

public enum VipRecordIndex
{
    VipWeal = 13
}

/// <summary>
/// No values are assigned, so each member's number is its position counting from 0. Inserting or
/// removing a member shifts every later number, including any number stored or compared as an int.
/// </summary>
public enum MsgEvent
{
    UIMsg_WarcraftCountChange,
    UIMsg_RewardStateChange,
	UIMsg_LoadScene,
    UIMsg_NewHandOk,
    UIMsg_SchoolInfoChange,
    UIMsg_ShowBack,
    UIMsg_RefreshPVPList,
    UIMsg_RefreshPVPUI,
    UIMsg_RefreshPVPCount,
    Msg_ServerTimeChange,
    UIMsg_RefreshRankList,
    UIMsg_enemyBattle,
    UIMsg_ReceiveFriendInfo,
    UIMsg_BossInvadeReceiveAward,
    UIMsg_BossInvadeSysSend,
    UIMsg_BossInvadeFriendAttack,
    UIMsg_BossInvadeBossList,
    UIMsg_BossInvadeBossListUpdate,
    UIMsg_BossInvadeBossChange,
    UIMsg_OfficersExplore,
    UIMsg_OfficersPiece,
    UIMsg_HeroOfficersPiece,
    UIMsg_OfficersChangeClip,
    UIMsg_ActivitiesRescueDiaoChan,
    UIMsg_ActivitiesTreasureHunt,
    UIMsg_RefreshMainPlayerInfo,
    UIMsg_BagItemsChange,
    UIMsg_RefUseItem,
    UIMsg_ReliveSuc,
    UIMsg_StrengthSuc,
    UIMsg_EquipStrengthSuc,
    UIMsg_TreasureStrengthSuc,
    UIMsg_EquipRefineSuc,
    UIMsg_TreasureOpenLightSuc,
    UIMsg_TreasurePieceComposeSuc,
    UIMsg_ReceiveBattleMsg,
    UIMsg_SetFightForm,
    UIMsg_BattleSettle,
    UIMsg_RefAskCard,
    UIMsg_SelectFriend,
    UIMsg_RefSelectFriend,
    UIMsg_EffectDone,
    UIMsg_BattleWatchRecord,
    UIMsg_TipItemUse,
    UIMsg_Loading,
    UIMsg_HideLoading,
    UIMsg_UIStartHide,
    UIMsg_UIHideFinished,
    UIMsg_UIShowFinished,
    UIMsg_StartFight,
    UIMsg_StartDBFight,
    UIMsg_InitFightEventFinish,
    UIMsg_FightResPreLoadFinish,
    UIMsg_Reward_7,
    UIMsg_Reward_30,
    UIMsg_HotUdpateTable,
    UIMsg_Skill_Ref,
    UIMsg_Stove,
    UIMsg_Spirit,
    UIMsg_ShowBuyWarcraft,
    UIMsg_EliteTaskRefresh,
    UIMsg_RefreshGrabPlayerList,
    UIMsg_RefreshUIPlayerList,
    UIMsg_TreasureGrabResult,
    UIMsg_SetTreasurePieceID,
    UIMsg_TreasureGrabPlayerInfo,
    UIMsg_PlayRandomSound,
    UIMsg_RecoverTime,
    UIMsg_UserRename,
    UIMsg_Recharge,
    UIMsg_PlayerGradeUpReceiveAward,
    UIMsg_BossPointAward,
    UIMsg_EquipPieceChange,
    UIMsg_WarcraftPieceProduceSucccess,
    UIMsg_AllItemRefresh,
    UIMsg_StoneRefresh,
    UIMsg_EquipStove,
    UIMsg_EquipSmelt,
    UIMsg_ShopVip,
    UIMsg_ShopProp,
    UIMsg_RewardVip,
    UIMsg_RewardFirst,
    UIMsg_ActivitiesExploreChooseCard,
    UIMsg_ActivitiesExplore,
    UIMsg_OperationGM,
    UIMsg_RewardBox,
    UIMsg_RecieveFriendApply,
    UIMsg_RecieveRankbuyTimesCoun,
    UIMsg_RecieveLuckRankData,
}

/// <summary>
/// Values run from 0 to 4, so SlotType_Max equals the number of members before it.
/// </summary>
public enum SlotType
{
    SlotType_SuperStrong,
    SlotType_Strong,
    SlotType_General,
    SlotType_Weak,
    SlotType_Max,
}

public enum WlvrListType
{
    Chapter,
    Level,
}

/// <summary>
/// Values start at 1, so default(SchoolType), which is 0, matches no member.
/// </summary>
public enum SchoolType
{
    Arm = 1,
    Country = 2,
    ZhenWei = 3,
}

public enum ResType : int
{
    EmSrcouceRes = 0,
    EmTextureById,
    EmTexture,
}

namespace Assets.Script.Common
{
/// <summary>
/// Values are sparse: 1 to 9, then 100, 101, 120 to 123, and one large value for EDay_Task. They
/// therefore cannot index a dense array.
/// </summary>
public enum EDayTimes
{
    EDay_Error = 0,
    EDay_Chief = 1,
    EDay_PVP = 2,
    EDay_FreeChallenge = 3,
    EDay_ShopAP = 4,
    EDay_ShopHP = 5,
    EDay_BuyChallenge = 6,
    EDay_RefSpiritShop = 7,
    EDay_LadderFreeChallengeCount = 8,
    EDay_LadderBuyChallenge = 9,
    EDay_SaveGirl = 100,
    EDay_HoroMass = 101,
    EDay_HeroPartyEnd = 120,
    EDay_LevelAwardDouble = 121,
    EDay_UpOrbDropDouble = 122,
    EDay_FindGemDouble = 123,
    EDay_Task = 1010101,
}
}

public enum NewCardType
{
	CT_TypeAttack = 0,
	CT_TypeDefend,
	CT_Unknown,
}

namespace Assets.Script.Common
{
/// <summary>
/// Implicit values run from 0 to 12, so Battle_ForNull is the default, and inserting a member
/// shifts every later number.
/// </summary>
public enum BattleReason
{
    Battle_ForNull,         //战场来源未写
	Battle_ForTask,          //任务
	Battle_ForAct,           //活动
	Battle_ForGirl,          //救雯雯
	Battle_ForHero,          //闯将录
	Battle_ForPVP,           //PVP
	Battle_ForLadder,        //天梯
	Battle_ForNewIntro1,     //新手介绍1
	Battle_ForNewIntro2,     //新手介绍2
	Battle_ForMasTask,       //世界任务
    Battle_ForPLunder,       //掠夺战
    Battle_ForBoss,          //萌机侠战
    Battle_ForRecord,        //战报
}
}

public interface KGFIControl
{
    void Render();
    string GetName();
    bool IsVisible();
}

/// <summary>
/// EmInvalid is 0, so an unset field reads as invalid; the fight entries follow as 2 to 8.
/// </summary>
public enum ResUse : int
{
    EmInvalid = 0,
    EmNormal,
    EmFight_LeadSkill,
    EmFight_Aura,
    EmFight_JunShi,
    EmFight_NormalAttack,
    EmFight_RoundSkill,
    EmFight_AttackZone,
    EmFight_RoundBegin,
}

public enum PositinStyle
{
    left,
    middle,
    right,
}

namespace Assets.Script.Common
{
public enum FightSkill
{
    /// <summary>
    /// Members are plain numbers rather than choices, and reading one needs a cast, so
    /// (int)FightSkill.ZHEN_TWO_NUM is 4.
    /// </summary>
    SKILL_EFF_NUM = 6,
    ZHEN_ONE_NUM = 2,
    ZHEN_TWO_NUM = 4,
}
}

public enum RewardType
{
    NONO=0,
    Day,//每日登陆
    NormalTask,
    Achi,
    MengJiZhuanAwardBox,
    PlayerGradeUp,
    WuDouZhuan,
    EverydayTaskBoxAward //每日任务宝箱
}

public enum RewardTypeByProperties
{
    /// <summary>
    /// EAwd_Num is 35, one above the highest member, so an array of that length can be indexed by
    /// any member's value.
    /// </summary>
    EAwd_Error = 0,
    EAwd_LevelUp = 1,
    EAwd_LandUp = 2,
    EAwd_Fight3Star = 3,
    EAwd_Combine = 4,
    EAwd_ChiefSkill = 5,
    EAwd_TalentBlue = 6,
    EAwd_CardClassS = 7,
    EAwd_FightWin = 8,
    EAwd_GamblePoint = 9,
    EAwd_GambleGold = 10,
    EAwd_LandDays = 11,
    EAwd_TaskClass = 12,
    EAwd_TaskChapter3Star = 13,
    EAwd_BindUserID = 14,
    EAwd_TaskAllStar = 15,
    EAwd_RelativeSkill = 16,
    EAwd_CardXStar = 17,
    EAwd_FightAbli = 18,
    EAwd_TalentViolet = 19,
    EAwd_FriendMax = 20,
    EAwd_APCost = 21,
    EAwd_ActWin = 22,
    EAwd_SpiritShop = 23,
    EAwd_FindGem = 24,
    EAwd_PVPWin = 25,
    EAwd_ALLALLStar = 26,
    EAwd_HPCost = 27,
    EAwd_CardLevelUp = 28,
    EAwd_Plunder = 29,
    EAwd_MasTask = 30,
    EAwd_SearchGoods = 31,
    EAwd_TaskBox = 33, /// 中间隔过一个 防止和宝典冲突
    EAwd_WX = 34,
    EAwd_Num = 35,
}

public enum SlotTypeChallengeTimes
{
    /// <summary>
    /// Values are counts and repeat: three members are 1 and two are 2, so converting a number back
    /// to a name is ambiguous.
    /// </summary>
    SlotType_SuperStrongTimes = 2,
    SlotType_StrongTimes = 1,
    SlotType_GeneralTimes = 1,
    SlotType_WeakTimes = 1,
    SlotType_Max = 2,
}
//满级
public enum NeedEquipEnum
{
    /// <summary>
    /// Names mirror StoneIDEnum, and Blue and VioletStone are both 2, so (NeedEquipEnum)2 prints
    /// only one of them.
    /// </summary>
    White = 6,
    Green = 4,
    Blue = 2,
	Violet = 1,
	VioletStone = 2,
}

public enum WarcraftType
{
    /// <summary>
    /// TianJie is 5 and Count is 6, so an array of length Count covers every member, including
    /// None.
    /// </summary>
    None = 0,
    ShenDian,
    ShiJi,
    MouGong,
    JunXin,
    TianJie,
    Count
}

public enum VectorType
{
    Position,
    Rotation,
    Scale,
    Alpha,
    Delay,
}

public enum PageEnum
{
    None,
    Left,
    Right,
}

namespace Assets.Script.Effect.Fight.FightEnum
{
public enum DropType : byte
{ 
	/// <summary>
	/// The byte base limits values to 0 to 255; DO_NONE is 0 and is the default.
	/// </summary>
	DO_NONE		=	0,
	DO_SILVER	=	1,
	DO_CARD		=	2,
	DO_GOODS	=	3,
	DO_PIECE	=	4,
	DO_Equip	=	5,
}
}
