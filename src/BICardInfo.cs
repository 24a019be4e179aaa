public class BICardInfo
{
}
