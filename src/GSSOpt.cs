public class GSSOpt
{
}
