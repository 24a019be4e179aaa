public class FightDataSwitch
{
}
