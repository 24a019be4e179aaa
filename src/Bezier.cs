public class Bezier
{
}
