public class BagItemType
{
}
