public class AllJsonData
{
}
