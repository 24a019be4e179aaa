/// <summary>
/// Operation codes of the card growth requests, sent as they are (same bytes as CardGame.Enums.OperationCode).
/// </summary>
public class ReqOperationCode
{
    public const byte StrengthCard = 10;
    public const byte TalentTrans = 141;
}
