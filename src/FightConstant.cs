public class FightConstant
{
}
