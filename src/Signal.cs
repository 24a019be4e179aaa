/// <summary>
/// Operation codes of the equipment requests (same bytes as CardGame.Enums.OperationCode).
/// </summary>
public enum Signal : byte
{
    RmbEquimentStren = 176,
    EquipPurify = 182,
}
