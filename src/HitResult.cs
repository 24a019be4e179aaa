/// <summary>
/// Result of an attack in the fight log (FightEventAttackNormal.mResult): a normal attack plays 3
/// (and 0) as a dodge and 2 as a block.
/// </summary>
public enum HitResult : byte
{
    HR_MISS = 3,
    HR_Block = 2,
}
