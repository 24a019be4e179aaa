/// <summary>
/// Codes under which an effect starts the effects registered on it; 3 and up, as each effect's own
/// events.
/// </summary>
public enum EVENT_TYPE : byte
{
    ET_ONDONE = 3,
    ET_ONTIMEOUTDONE,
    ET_ONDONE_FIXED,
}
