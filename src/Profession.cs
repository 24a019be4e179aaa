/// <summary>
/// A card's role in an anger skill, by its arm (E_SoldierProfessionType): cavalry attack, infantry
/// defend, strategists cure.
/// </summary>
public enum Profession
{
    Attack = (int)E_SoldierProfessionType.QiBing,
    Defend = (int)E_SoldierProfessionType.BuBing,
    Cure = (int)E_SoldierProfessionType.MouShi,
}
