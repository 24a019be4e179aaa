public class HandleFactory
{
}
