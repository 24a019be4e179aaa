public class BattleQueueInfo
{
}
