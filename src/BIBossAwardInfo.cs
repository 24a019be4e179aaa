public class BIBossAwardInfo
{
}
