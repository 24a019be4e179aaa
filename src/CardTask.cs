public class CardTask
{
}
