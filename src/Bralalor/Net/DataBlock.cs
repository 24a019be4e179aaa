namespace Bralalor.Net
{
    public class DataBlock
    {
    }
}
