using UnityEngine;

/// <summary>
/// HideUI is 0, so an uninitialised ReturnType reads as HideUI.
/// </summary>
public enum ReturnType : int
{
    HideUI,
    LastUI,
    NextUI,
    
}

/// <summary>
/// Starts at 0 and every later step takes its position, so new handle types should go at the end to
/// keep existing values unchanged.
/// </summary>
public enum HanldeType : int
{
    HT_MoveObject = 0,
    HT_ChangeMoveObject,
    HT_ScaleObject,
    HT_BeginNormalAttack,
    HT_BeginSkillAttack,
    HT_AttackProcess,
    HT_OnlyEffect,
    HT_JumpWord,
    HT_WaitTime,
    HT_ColorChange,
    HT_FanJi,
    HT_FanTan,
    HT_FanShang,
    HT_AttackEnd,
    HT_SpeedPosToZero,
    HT_AlphaObject,
    HT_RotateObject,
    HT_AddBuffEffect,
    HT_UpdateBuffEffect,
    HT_DelBuffEffect,
    HT_CheckBuff,
    HT_Needle,
    HT_ShakeEffect,
    HT_TextureAni
}

namespace Assets.Script.Effect.Fight.FightEnum
{
    /// <summary>
    /// Byte-backed, with attacker and target entries alternating: even values act on self, odd on
    /// the enemy, e.g. EffectType_AttackMp is 4 and EffectType_TargetMp is 5. New effects should be
    /// added as a pair to keep that split.
    /// </summary>
    public enum EffectType : byte
    {
        EffectType_AttackNone         ,         //自己无修改
        EffectType_TargetNone         ,         //敌人无修改
        EffectType_AttackHp           ,         //自己血量修改
        EffectType_TargetHp           ,         //敌人血量修改
        EffectType_AttackMp           ,         //自己怒气修改
        EffectType_TargetMp           ,         //敌人怒气修改
        EffectType_AttackSpeed        ,         //自己速度修改
        EffectType_TargetSpeed        ,         //敌人速度修改
        EffectType_AttackSpeedPosToZero,        //自己速度位置归零
        EffectType_TargetSpeedPosToZero,        //敌人速度位置归零
        EffectType_AttackMpNeedle     ,         //自己怒气修改飘针
        EffectType_TargetMpNeedle     ,         //敌人怒气修改飘针
        
    }

    /// <summary>
    /// Explicit values 0 to 2, with None being 0 and therefore the default of an unset field.
    /// </summary>
    public enum BufferAction : int
    {
        BufferAction_None = 0,
        BufferAction_Shot = 1,
        BufferAction_Hit = 2,
    }

    /// <summary>
    /// Values run from 0 to 59 with no gaps and are fixed explicitly. Renumbering an entry changes
    /// what any stored or compared buff code means.
    /// </summary>
    public enum BuffInvolveAdjust : int
    {
        V_ADJUST_NONE = 0,       // 无
        V_ONLYSHOW    = 1,       //受,只秀
        V_ATTACK_CANCEL = 2,     //不能进行攻击
        V_PERCENT_BLEED = 3,     //持续掉 HP 百分比
        V_ADDHP_MAXPER = 4,      //持续回复 HP( 最大 HP 百分比 )
        V_ADDHP_NUM = 5,         //持续回复 HP( 指定数目 )
        V_ADDSP = 6,             //持续回复 SP
       
        V_CHARGE = 7,            //冲锋
        V_FAINT = 8,             //昏迷*
        V_ARMOR = 9,             //提升护甲
        V_FANJI = 10,             //反击状态
        
        V_MAXH_SHIELD = 11,       //提升多少点HP上限并产生一个HP上限的护盾
        V_BRING_ADDBUF = 12,      //装备属性造成的BUFF附加后续BUFF效果
        V_MUSTAODGE = 13,         //闪避必定出现
        V_DAMAGE_SHIELD = 14,     //为克制维度新增状态效果,格挡所有伤害,X次有效
        V_SKILL_CANCEL = 15,      //不能使用技能
        V_REBOUND = 16,           //反弹
        V_FREEZE = 17,            //冰冻
        V_NIEPAN = 18,            //涅磐
        V_DAMAGEBACK = 19,        //反伤
        V_ROLLDAMAGE = 20,        //连续攻击状态减伤
        V_NUM_ADDBUF = 21,        //普攻叠加附加BUFF
        V_BEATSTORMDEC = 22,       //减少对方撞击
		V_ATTACKAGAIN = 23,	   //连击
		V_ATTACKAGAIN_ONCE = 24,//只会连击一次
		V_ATTACKAGAIN_SKILL = 25, //暴击时普攻连击给buff的目标释放技能
		V_ACT_AGAIN = 26,       //再次行动
		V_INSERTACT = 27,       //插入一个绝对攻击
		V_INSERTNORMAL = 28,    //插入一个普通攻击
		V_INSERTBEAT = 29,  //插入一个绝对撞击
		V_INSERTAIMNORMAL = 30,//插入一个指定的普通攻击
		V_INSERTAIMBEAT = 31,  //插入一个指定的绝对撞击
		V_DAMADD_HP11 = 32,	   //当攻击目标HP小于40%时，伤害增加x%
		V_DAMADD_HP13 = 33,    //当攻击目标HP大于60%时，伤害增加x%
		V_UPARMOR = 34,          //根据防御属性提升该对象的护甲值
		V_NEXTBEATSTORM = 35,  //下次撞击自动经过buff计算
        V_HPHOLD = 36,         //血量暂存
        V_REDUCTION_UPS = 37,  //减少本回合行动速度
        V_FIRING = 38,			//烈焰
		V_SKILLDEF = 39,		//技能防御值
        V_ATTACKVERTIGO = 40,   //持续若干回合的昏迷和冻结
        V_ATTACK_CANCEL_SEC = 41,    //指定停止攻击
        V_ATTACK_CANCEL_SECATT = 42,//解除某个攻击停止的buff
        V_SKILL_CANCEL_SEC = 43,	//指定停止技能
        V_FAINT_SEC = 44,			//昏迷指定buffid
        V_SPTOATT = 45,
        V_SPPERUP = 46,            //天界专属  增伤
        V_COMMONHITVAMPIRIC = 47,   //普通攻击吸血
        V_DAMPERCENT_BLEED = 48,   //百分比持续伤害,造成真实伤害
        V_DAMADD_ADD = 49,         //给buff的对象增加攻击力百分比,随回合减少
        V_ADDDAM1_ANGER1 = 50,     //攻击吸能量
        V_BUF_SPEEDEND = 51,       //N回合后速度增加
        V_ANGER_DAMDEC = 52,
        V_ANGER_DAMADD = 53,       //掉血附加攻击
        V_ADDSP_ENEMY = 54,        //额外获得怒气
        V_ADDSP_ME_ENEMY = 55,     //双方回复怒气
        V_PKHP_HIGH_DAMADD = 56,    //被攻击时血量多,影响伤害
        V_ENEMYSP_LOW_DAMADD = 57,  //被攻击时目标怒气少,影响伤害
        V_NORMAL_FANSHANG = 58,
        V_FINALDAM_OR_LIFE = 59,
    }
}
