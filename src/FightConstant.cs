/// <summary>
/// Fight playback constants.
/// </summary>
public class FightConstant
{
    /// <summary>
    /// A skill has six effect slots (0 to 5); this index also names the trigger-dodge slot.
    /// </summary>
    public const int NEWSKILLEFFECTPARTICLEMAXINDEX = 6;
}
