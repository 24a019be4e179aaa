namespace CardGame.Enums
{
    public class EquipFuseRequestInfo
    {
    }
}
