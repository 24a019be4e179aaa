public class BattleSkill
{
}
