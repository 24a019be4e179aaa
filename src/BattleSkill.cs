/// <summary>
/// What a skill-effect record in the fight log belongs to.
/// </summary>
public class BattleSkill
{
    public enum SkillEffectType : byte
    {
        SET_HALO = 0,
        SET_SKILL,
        SET_BUF,
    }
}
