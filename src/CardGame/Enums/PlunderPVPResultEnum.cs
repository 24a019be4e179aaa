/*
 * Assigns the byte keys 0, 1 and 2 to a plunder reply's three fields.
 */
namespace CardGame.Enums
{
    public enum PlunderPVPResultEnum : byte
    {
        errorCode = 0,
        //PlunderResultEnum值
        resultInt,
        //奖励描述
        rewardStr,
    };
}
