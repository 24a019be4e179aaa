/// <summary>
/// Special effect handles.
/// </summary>
public enum FIGHT_EFFECT_BASE_TYPE
{
    /// <summary>
    /// An empty slot in an effect's event list.
    /// </summary>
    FIGHT_EFFECT_INVALID_ID = -1,
}
