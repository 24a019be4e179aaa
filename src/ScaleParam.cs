public class ScaleParam
{
}
