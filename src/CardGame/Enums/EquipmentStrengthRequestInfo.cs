namespace CardGame.Enums
{
    public class EquipmentStrengthRequestInfo
    {
    }
}
