namespace SanGuo.Common
{
    public class ParameterCode
    {
    }
}
