public class BagCardSort
{
}
