public class BattleVideo
{
}
