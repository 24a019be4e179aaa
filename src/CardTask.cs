/// <summary> Card task kinds; 1 and 2 are the task progress slots, BUYAP keys the AP price row. </summary>
public class CardTask
{
    public enum ENUM_CARD_TASK_TYPE
    {
        ENUM_CARD_TASK_TYPE_BUYAP = 3,
        ENUM_CARD_TASK_TYPE_MAX,
    }
}
