public class MyConvert
{
}
