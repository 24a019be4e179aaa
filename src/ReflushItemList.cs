public class ReflushItemList
{
}
