/// <summary>
/// Declares enumerations shared across the program as named constants. Most take implicit
/// sequential values, but several pin explicit numbers, leave gaps or start at -1, so casting
/// stored integers to them relies on these exact values.
/// </summary>
public enum EquipUIType
{
	None,
	Equip,
	Treasure,
	Chip
}

public enum EParamType
{
	TypeNone,
	TypeStart,
	TypeEnd
}

public enum EnumSpiritOperation
{
	Refresh,
	Buy
}

public enum EquipPosition
{
	/// <summary>
	/// None is -1 so Weapon counts from 0, giving Weapon 0 through TreasureNo 4.
	/// </summary>
	None = -1,
	Weapon,
	Panzer,
	Horse,
	Treasure,
	TreasureNo
}

public enum EquipBagType
{
	Sell,
	Team,
	Stove,
	Smelt,
	Strength,
	None
}

public enum EquipItemState
{
	None,
	Normal,
	Select,
	Sell
}

public enum EquipSmeltUIEnum
{
	None = -1,
	StoveStone,
	StoveEquip
}

public enum E_PowerType
{
	NONO,
	OpenDuoCiSaoDang,
	BuyPhysicalPower,
	ZhuangBeiBaoJi,
	BuyWaiZhuan,
	BuyJingYingGuan,
	BuyProp
}

public enum E_TaskMonsterType
{
	/// <summary>
	/// Starting at 3 makes BlueBoss 4 and PurpleBoss 5.
	/// </summary>
	CommonBoss = 3,
	BlueBoss,
	PurpleBoss
}

public enum E_CardFunctionType
{
	NONO,
	Common,
	GuiJiang,
	Shan,
	Money,
	Exp,
	ShengXing,
	TaskCard
}

public enum E_SoldierNationType
{
	NONO,
	Wei,
	Shu,
	Wu,
	/// <summary>
	/// QunXiong is pinned to 6, leaving 4 and 5 unused after Wu at 3.
	/// </summary>
	QunXiong = 6
}

public enum E_SoldierProfessionType
{
	QiBing = 1,
	BuBing,
	/// <summary>
	/// MouShi jumps to 4, so BuBing is 2 and GongBing follows at 5; 3 has no member.
	/// </summary>
	MouShi = 4,
	GongBing
}

public enum DialogType
{
	Point = 0,
	AskAbout,
	Error,
	Award,
	AskAbout2,
	BagFull,
	FightVideo,
	/// <summary>
	/// TipItemUse restates 7, its implicit value, so FightUP is 8 and RankBuyTimes 9.
	/// </summary>
	TipItemUse = 7,
	FightUP,
	RankBuyTimes,
	/// <summary>
	/// A second block starts at 100: CardDetail 100 through RankBuy 108, so EnemyCardDetail's
	/// explicit 109 equals its implicit value.
	/// </summary>
	CardDetail = 100,
	ItemDetail,
	VipInfo,
	EquipDetail,
	VipPrivilegePanel,
	BuyPanel,
	VipGiftBoxPanel,
	WuDouBuyPanel,
	RankBuy,
	EnemyCardDetail = 109
}

public enum DetailBackType
{
	ToPreUI,
	AakCardEffect,
	BossInvadeShop,
	ExploreEffect,
	TaskLevAward
}

public enum E_EquipRefineUnlcokLevel
{
	Refining_1 = 3,
	Refining_2 = 6,
	Refining_3 = 9,
	Refining_4 = 12,
	Refining_5 = 15
}

public enum E_EquipRefineMaxLevel
{
	CQualityEquipRefine,
	BQualityEquipRefine = 6,
	AQualityEquipRefine = 12,
	SQualityEquipRefine = 15
}

public enum E_TreasureMaxLevel
{
	BQualityTreasure = 10,
	AQualityTreasure = 20,
	SQualityTreasure = 30
}

public enum E_EquipSkillType
{
	V_EQUIP_ATTACT,
	V_EQUIP_MAX_HEALTH,
	V_EQUIP_CURRENT_SPEED
}

public enum E_TreasureOperationType
{
	NONO = -1,
	Open,
	Lock,
	Unlock,
	Xilian
}

public enum E_AskCardTypeBasePrice
{
	GoldAskPrice = 300,
	FriendAskPrice = 100,
	GhostAskPrice = 240
}

public enum E_DimensionalityProp
{
	BeatStorm = 1,
	Escape,
	Armor,
	Touchness,
	Aim,
	StormDamage
}

public enum E_SecondStandPosUnlockLv
{
	Five = 5,
	Six,
	Seven
}

public enum E_CardTalentUnlockLv
{
	Three = 3,
	Five = 6,
	Nine = 9
}

public enum E_CardReliveMax
{
	A = 6,
	B = 3,
	C = 0,
	S = 9,
	Count = 4
}

public enum E_CardSkillUnlockLv
{
	Skill1 = 1,
	Skill2 = 2,
	Skill3 = 4,
	Skill4 = 8,
	Skill5 = 10
}

public enum E_CardMijiUnlockLv
{
	Miji1 = 1,
	Miji2 = 2,
	Miji3 = 4,
	Miji4 = 8,
	Miji5 = 10
}

public enum E_CardZhenfaUnlockLv
{
	Zhenfa1 = 3,
	Zhenfa2 = 6,
	Zhenfa3 = 9
}

public enum E_StarNumNode
{
	Node_1 = 20,
	Node_2 = 40,
	Node_3 = 60
}

public enum E_Talent1_Inherit_Price
{
	Talent_1_Inherit_Spend = 10000,
	Talent_2_Inherit_Spend = 100000,
	Talent_3_Inherit_Spend = 150000
}

public enum EShopPropID
{
	/// <summary>
	/// IDs run consecutively from 1, ending with IDSilverCoin at 13.
	/// </summary>
	IDCopperKey = 1,
	IDSilverBox,
	IDSilverKey,
	IDGoldBox,
	IDGoldKey,
	IDTianJieJi,
	IDHuFu,
	IDXiLianShi,
	IDZhanGu,
	IDJunHao,
	IDPowerTi,
	IDPowerJing,
	IDSilverCoin
}
