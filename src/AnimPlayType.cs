/// <summary>How CommonAnim plays its frames.</summary>
public enum AnimPlayType
{
    PlayLoop,
    PlayStopFrame,
    PlayCount,
}
