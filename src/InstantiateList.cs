public class InstantiateList
{
}
