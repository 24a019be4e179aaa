using UnityEngine;

namespace SanGuo.Common
{
    //===================  类型 ====================
    /**
     *  UI的类型.
     *  
     *  内容: 有战斗UI ，也有HOMEPAGE等显示的.
     */
	public enum GameUIType
	{
        /** 未知 */
		Unknow,			
		/// <summary>
		/// Members take implicit values counted from Unknow at 0, so inserting or reordering
		/// entries shifts every later value; append new screens at the end if these numbers are
		/// stored or compared anywhere.
		/// </summary>
		StartLogin,		
		/** 注册  */
		Register,		
		/** 选择英雄和国家 */
		SelectHeroAndCountry,	
		/** 主页面 */
		HomePage,		
		/** 任务 */
		Task,			
		/** 选择当前任务 */
		Task_ChooseLev,	
		/** 战斗的主页面 */
		FightScene,		
		/** 好友  */
		Friend,			
		/** 副将 */
		SecondHero,		
		/** 体力背包 */
		StrengthBag,	
		/** 背包 */
		NormalBag,		
		/** 卡牌详细 */
		CardDetail,		
		/** 奖励  */
		Reward,			
		/** 购买体力  */
		Strength,		

		/// <summary>
		/// The Fight_ prefix groups screens opened from the fight flow, and their values still
		/// follow declaration order like the rest.
		/// </summary>
		Fight_StartOK,	
		
		Fight_AddFriend,

		ShopMain,

		Assistor,
		AskCardResult,

		SchoolField,

		Activities,

		/** 探索 */
		Explore,

		/** Boss入侵 */
		BossInvade,

		/** Boss入侵列表 */
		BossInvadeList,

		BossInvadeEnd,

		/** 战斗阵受 */
		BattleLineup,

		/** 武将图鉴 */
		HandBookCard,

		/** 邮件 */
		Mail,

		/** 公告 */
		Notice,
		

		/** 菜单按钮 */		Menu, 
		/** 攻略 */ 		Strategy,
		/** 系统 */ 		System,
		/** 分享 */ 		Share,

		/** PVP */
		PVP,

		/** 好友选择界面  */
		Fight_SelectFriend,


		/** 玩法优先 */
		TeamFirst,


		/** 竞技场 */
		Warcraft,

		/** 布阵界面 */
		Embattle,

		/** 复活界面 */
		ReLive,

		

		/** 强化队列 */
		StrengthUP,

		/** 特技界面 */
		Telent,

		/** 领导技能界面 */
		LeadSkill,
		
		/** 武将抽卡界面 */
		AskCard,

		/** 商城 */
		Shop,
		/** 充值 */
		Recharge,

        /** 我的魏都 */
        Wlvr,

		BossInvadeMain,

		/** 道具背包 */
		ItemBag,

		RewardLogin,		

		RewardMonth,		

		RewardSuccess,		

		RewardVip,

		Stove,

		SpiritShop,

		/** 角色升级窗口 */
		PlayerGradeUp,

		DiaoChan,

		XunBao,

		Skill,

		Gift,

		SchoolCountry,

		SchoolArm,

		SchoolPosition,

		// 剧情界面
		CGPanel,

		EquipBag,

		EquipDetail,

        ChipCompose,

		EquipStrength,

		TreasureStrength,

		StoveEquip,

		StoveMain,

		/** 幻化 */
		StoneCompose,

		/** 夺宝界面 */
		GrabTreasure,

		/** 装备精炼 */
		EquipRefiningPanel,

		/** 宝物合成  */
		TreasureCompose,

		/** 装备开光  */
		OpeningTheLightPanel,

		/** vip */
		ShopVip,

		FirstGift,

		VipWeal,

		ShopProp,

		HandBookMain,

		HandBookEquip,

		HandBookTreasure,

		TaskAmla,

		/** 战役剧情 */
		TaskMain,

		/** PK开始按钮 */
		Fight_StartPK,

		/** 排行榜 */
		Rank,

		/** 仇敌 */
		EnemyRole,

		/** 洛神 */
		LuckRank,

		/** Boss战斗界面 */
		Fight_StartBoss,

		/** 活动中心 */
		ActiveCenter,

		/** 重连界面 **/
		ReLogin,

		/** 聊天窗口 */
		ChatWindow,

	};

	/// <summary>
	/// Chooses how a hero or item card is laid out, such as a bag slot, a popup, a battle view or a
	/// reward result.
	/// </summary>
	public enum RoleCardPreviewType
	{
		RCPT_Hero,
		RCPT_Weapon,
		RCPT_Aromor,
		RCPT_Mount,
		RCPT_Treasure,
		RCPT_PopupHero,
		RCPT_Battle,
        RCPT_PopupBattle,
		RCPT_ChestRewardCard,
		RCPT_TaskBossRewardCard,
		RCPT_BattleRewardCard,
		RCPT_StrengthResultCard,
		RCPT_ReliveResultCard,
		RCPT_CombineResultCard,
		RCPT_QueueCard,
        RCPT_QueueEquipCard,
		RCPT_AtlasCard,
		RCPT_MallRewardCard,
		/// <summary>
		/// Unknown is declared last, so it takes the highest value, unlike Unknow in GameUIType,
		/// which is zero; code defaulting to zero gets RCPT_Hero here.
		/// </summary>
		Unknown,
	}

    

}
