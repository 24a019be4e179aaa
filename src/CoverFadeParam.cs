public class CoverFadeParam
{
}
