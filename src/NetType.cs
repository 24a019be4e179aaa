public class NetType
{
}
