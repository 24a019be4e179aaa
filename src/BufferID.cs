/// <summary>
/// Buff ids the fight code handles by id: the five physique buffs that add to the anger gain.
/// </summary>
public enum BufferID
{
    STPhysique1 = 1,
    STPhysique2,
    STPhysique3,
    STPhysique4,
    STPhysique5,
}
