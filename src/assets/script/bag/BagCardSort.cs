namespace assets.script.bag
{
    public class BagCardSort
    {
    }
}
