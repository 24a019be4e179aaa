public class FightSimulator
{
}
