/// <summary>
/// Where a card stands in the army (NewCardManager.GetArmyState); busy states come first, so an
/// ascending sort lists the team before free cards.
/// </summary>
public enum ArymPosState
{
    APS_BUSY_LEADER,
    APS_BUSY_MAJOR,
    APS_BUSY_RELATIVE,
    APS_BUSY_EQUIPMENT,
    APS_FREE_MAJOR,
    APS_FREE_RELATIVE,
    APS_AVAILABLE,
}
