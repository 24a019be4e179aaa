public class BIBossInfo
{
}
