public class StoveManager
{
}
