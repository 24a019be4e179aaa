namespace CardGame.Enums
{
    /// <summary>
    /// Keys of RoleDataDay, with the values of RoleDataDayEnum.
    /// </summary>
    public enum ERoleDataDayType : byte
    {
        //主角商店购买记录
        EReplyType_PropShop = 0,
        //当天购买体力次数
        EReplyType_BuyAPNum = 1,
        //天梯商店购买次数
        EReplyType_LadderShop = 2,
    };
}
