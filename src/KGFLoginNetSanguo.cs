/// <summary>
/// Game server operation set of the treasure grab screens.
/// </summary>
public class KGFLoginNetSanguo
{
    public enum eSanguo : byte
    {
        PvPOpt = 184,
    }
}
