public class BattleManager
{
}
