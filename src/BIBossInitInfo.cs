public class BIBossInitInfo
{
}
