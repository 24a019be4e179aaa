public class ParameterSubCode
{
}
