public class OpCode
{
}
