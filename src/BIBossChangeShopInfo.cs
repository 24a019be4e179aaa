public class BIBossChangeShopInfo
{
}
