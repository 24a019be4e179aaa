namespace Assets.Script.Strength
{
    public enum TalentType
    {
        /// <summary>
        /// Explicit values 0 to 15 with no gaps. 0 means no talent, so an unset field has no
        /// effect.
        /// </summary>
        V_NONO = 0,             //0无效
        V_PAY = 1,              //工资
        V_CARDEXP = 2,          //基础经验
        V_MAX_HEALTH = 3,       //基础生命
        V_ATTACT = 4,           //基础攻击力
        V_CURRENT_SPEED = 5,    //战阵速度

        /// <summary>
        /// From 6 on, each value names a stat modifier, such as a conversion, a chance or a
        /// multiplier, not a base stat.
        /// </summary>
        V_CARD_COST = 6,        //卡牌消耗
        V_SPEEDCHANGEATTACK = 7,  //速度加成攻击力
        V_ATTCKCHANGEHP = 8,    //攻击吸血
        V_HPCHANGESPEED = 9,    //生命加成速度
        V_AIM = 10,             //瞄准
        V_ESCAPE = 11,          //闪避
        V_BEATSTORM = 12,       //暴击塞
        V_TOUCHNESS = 13,       //卡牌韧性塞
        V_STORMDAM = 14,        //暴击伤害
        V_ARMOR = 15           //护甲
    };
}
