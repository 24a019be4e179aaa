public class AttackState
{
}
