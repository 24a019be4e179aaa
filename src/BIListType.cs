public class BIListType
{
}
