public class AutoTypeEnum
{
}
