/// <summary>
/// Result of an attack in the fight log (FightEventAttackNormal.mResult).
/// </summary>
public enum HitResult : byte
{
    HR_MISS = 1,
    HR_Block = 2,
}
