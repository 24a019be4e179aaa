public class BIAttackBossInfo
{
}
