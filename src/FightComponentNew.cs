/// <summary>
/// Fight component kinds as numbers, for code that compares ComponentBase.GetComponentType.
/// </summary>
public class FightComponentNew
{
    public enum COMPONENTTYPENEW
    {
        /// <summary>
        /// A formation begins: the speed bar is reset, so head moves after it belong to it.
        /// </summary>
        PlayerHeadMoveBegin = (int)ComponentBase.ComponentType.CT_OneBegin,
        PlayerHeadMove = (int)ComponentBase.ComponentType.CT_PlayerHeadMove,
    }
}
