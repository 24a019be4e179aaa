using Assets.Script.Effect.Fight.FightEvent;

/// <summary>
/// Skill targeting constants of the fight.
/// </summary>
public class SkillManager
{
    /// <summary>
    /// Slots per side: player ids up to this are red, the ones above are blue.
    /// </summary>
    public static readonly int BaseTargetNum = FightEventData.RedEnd;
}
