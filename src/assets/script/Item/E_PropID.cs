/*
 * Gives item kinds fixed, explicitly set integer IDs, so reordering members keeps their values.
 * default(E_PropID) is 0, which matches no member.
 */
namespace Assets.Script.Item
{
    public enum E_PropID
    {
        HuFu = 4200002,

        SaoDangLing = 4200004,

        XiLianShi = 4200005,

        QiYuanQian = 4200011,

        Silver = 5100030,

        Gold = 5400001,

        IDPowerTi = 5400032,

        IDPowerJing = 5400033,

        /// <summary>
        /// 军贰
        /// </summary>
        JunHao = 5100041,

        /// <summary>
        /// 战骨
        /// </summary>
        ZhanGu = 5100027
    }
}
