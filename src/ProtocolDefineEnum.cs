public class ProtocolDefineEnum
{
}
