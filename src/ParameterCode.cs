public class ParameterCode
{
}
