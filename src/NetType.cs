/// <summary>
/// Operation codes of the boss invasion requests, sent as they are (same bytes as CardGame.Enums.OperationCode).
/// </summary>
public class NetType
{
    public const byte PvE_Request = 151;
    public const byte Boss_Pai_Shop = 168;
}
