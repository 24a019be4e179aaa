/// <summary>
/// Operation codes of the reward requests, sent as they are (same bytes as CardGame.Enums.OperationCode).
/// </summary>
public class GSSOpt
{
    public const byte GSS_OPT_TASK_AWORD_AGREE = 140;
    public const byte GSSOpt_LotteryTask_Get = 196;
}
