namespace CardGame.Enums
{
    public class SparCombineRequestInfo
    {
    }
}
