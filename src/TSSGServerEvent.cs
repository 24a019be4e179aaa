/// <summary>
/// Operation codes of the equipment stove requests, sent as they are (same bytes as CardGame.Enums.OperationCode).
/// </summary>
public class TSSGServerEvent
{
    public const byte GameEquipmentOpEquipmentFuse = 179;
}
