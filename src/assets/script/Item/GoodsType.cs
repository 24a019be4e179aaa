namespace Assets.Script.Item
{
    /// <summary>
    /// Values are implicit from 0, so RollBox is also the default. Append new goods at the end to
    /// keep existing numbers.
    /// </summary>
    public enum GoodsType
    {
        DP_RollBox,         //抽卡箱
        DP_BossOrder,       //讨伐令卷
        DP_SecretRefresh,   //秘境刷新令
        DP_PVPOrder,        //叛军令卷
        DP_GiftPeck,        //礼包
        DP_BPOrder,         //军团战文书
        DP_AvoidWarTime,    //免战金牌

        DP_Medic_AP,    //精力药剂
        DP_Medic_HP,    //体力药剂
        DP_SanguoJiang,
    }
}
