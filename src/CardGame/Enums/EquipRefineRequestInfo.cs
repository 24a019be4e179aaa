namespace CardGame.Enums
{
    public class EquipRefineRequestInfo
    {
    }
}
