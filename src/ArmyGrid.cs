public class ArmyGrid
{
}
