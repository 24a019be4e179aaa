/// <summary>
/// Operation codes of the player profile requests (same bytes as CardGame.Enums.OperationCode).
/// </summary>
public enum OpCode : byte
{
    CharacterInfo = 100,
}
