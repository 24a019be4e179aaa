public class AConfigInfo
{
}
