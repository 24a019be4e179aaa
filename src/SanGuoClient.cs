public class SanGuoClient
{
}
