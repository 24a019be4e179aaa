/// <summary>
/// Kinds of drop in a fight drop event (DropItemSub.mDropType); 0 is no drop.
/// </summary>
public class sCDropItemType
{
    public const int DROP_CARD = 1;
    public const int DROP_SPIRIT = 2;
    public const int DROP_SKILL_POINT = 3;
    public const int DROP_EXP = 4;
    public const int DROP_PERSIST_SCORE = 5;
    public const int DROP_CASH = 6;
}
