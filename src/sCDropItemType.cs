public class sCDropItemType
{
}
