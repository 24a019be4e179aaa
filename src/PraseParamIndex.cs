public class PraseParamIndex
{
}
