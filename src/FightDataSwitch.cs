/// <summary>
/// Fight data codes shared with the card tables.
/// </summary>
public class FightDataSwitch
{
    /// <summary>
    /// A card's arm, numbered as E_SoldierProfessionType.
    /// </summary>
    public enum CARD_TYPE
    {
        CT_CAVALRY = (int)E_SoldierProfessionType.QiBing,
        CT_INFANTRY = (int)E_SoldierProfessionType.BuBing,
        CT_STRATEGIST = (int)E_SoldierProfessionType.MouShi,
        CT_ARCHER = (int)E_SoldierProfessionType.GongBing,
    }
}
