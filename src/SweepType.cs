public class SweepType
{
}
