/// <summary>
/// Operation codes of the lineup requests (same bytes as CardGame.Enums.OperationCode).
/// </summary>
public enum ProtocolDefineEnum : byte
{
    GRID_OPERAT = 33,
    GRID_SWIP = 34,
    CLEAR_RELATIVE_REQUEST = 133,
    WARCARD_EQUIP = 136,
}
