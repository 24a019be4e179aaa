public class BossManager
{
}
