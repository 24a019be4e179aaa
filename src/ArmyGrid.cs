/// <summary> A slot of the army. </summary>
public class ArmyGrid
{
    /// <summary> Army states named from the grid's side, as ArymPosState values. </summary>
    public static class EArmyState
    {
        public const ArymPosState V_NOT_IN_ARMY = ArymPosState.APS_AVAILABLE;
    }
}
