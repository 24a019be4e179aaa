public class PreUIType
{
}
