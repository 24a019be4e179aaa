namespace CardGame.Enums
{
    public class BattlePVERequest
    {
    }
}
