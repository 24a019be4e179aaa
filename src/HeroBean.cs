/// <summary>
/// Hero kinds used by the fight effects.
/// </summary>
public class HeroBean
{
    /// <summary>
    /// A hero's arm, numbered as E_SoldierProfessionType.
    /// </summary>
    public enum ProfessionType
    {
        PT_Fighter = (int)E_SoldierProfessionType.QiBing,
        PT_Tanker = (int)E_SoldierProfessionType.BuBing,
        PT_Caster = (int)E_SoldierProfessionType.MouShi,
        PT_Ranger = (int)E_SoldierProfessionType.GongBing,
    }
}
