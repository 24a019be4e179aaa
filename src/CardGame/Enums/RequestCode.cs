namespace CardGame.Enums
{
    /// <summary>
    /// Operation codes of the ladder screens (same bytes as OperationCode).
    /// </summary>
    public enum RequestCode : byte
    {
        RequestCode_ShowPVPCard = 198,
    }
}
