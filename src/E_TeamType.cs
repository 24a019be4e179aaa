/// <summary> Task difficulty; the value is the CharacterInfo.TaskProgressInfo slot + 1. </summary>
public enum E_TeamType
{
    Normal = 1,
}
