/*
 * Lists the kinds of reward. Members take integers from zero in declaration order, up to 24 for
 * RwType_BP, and RwType_Random is set apart at 100, so no member is named from 25 to 99.
 */
namespace WSInterface.Model
{
    /// <summary>
    /// RwType_Error is 0, so a default or unset RewardType reads as an error. Inserting a member
    /// before RwType_BP shifts the integer of every later member except RwType_Random, whose value
    /// is set explicitly.
    /// </summary>
    public enum RewardType
    {

        /// <summary>表示出错的奖励类型。</summary>
        RwType_Error,

        /// <summary>表示完整武将卡牌。</summary>
        RwType_RoleCard,

        /// <summary>表示完整装备卡牌。</summary>
        RwType_EquipCard,

        /// <summary>表示武将碎片。</summary>
        RwType_RolePiece,

        /// <summary>表示复活卡牌。</summary>
        RwType_Relive,

        /// <summary>表示战争节操。</summary>
        RwType_War,

        /// <summary>表示装备碎片。</summary>
        RwType_EquipPiece,

        /// <summary>表示银币。</summary>
        RwType_Silver,

        /// <summary>表示元宝。</summary>
        RwType_Gold,

        /// <summary>表示体力。</summary>
        RwType_AP,

        /// <summary>表示精力。</summary>
        RwType_HP,

        /// <summary>表示学院点数。</summary>
        RwType_SchoolPoint,

        /// <summary>表示Boss之魂。</summary>
        RwType_BossSoul,

        /// <summary>表示Boss领悟点数。</summary>
        RwType_BossPoint,

        /// <summary>表示PVP的积分。</summary>
        RwType_PVPPoint,

        /// <summary>表示PVP挑战次数。</summary>
        RwType_PVPTimes,

        /// <summary>表示Boss入侵玉牌。</summary>
        RwType_BossPai,

        /// <summary>表示角色经验。</summary>
        RwType_Exp,
        
        /// <summary>表示友情点</summary>
        RwType_FriendPoint,

        /// <summary>表示道具</summary>
        RwType_UsedProp,

        /// <summary>表示Boss出现的玉牌</summary>
        RwType_BossAppear,

        /// <summary>表示职业修炼用的武将外壳</summary>
        RwType_RoleSpirit,

        /// <summary>表示真武天尊的礼物</summary>
        RwType_OpenGift,

        /// <summary>表示无双碎片</summary>
        RwType_WarPiece,

        /// <summary>表示送炉石的神符点数</summary>
        RwType_BP,

        /// <summary>表示随机奖励。</summary>
        RwType_Random=100


    }
}
