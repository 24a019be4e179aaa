/// <summary>
/// Adds nothing to PlayBase, so its PlayEffect does nothing and the step never completes.
/// </summary>
public class PlayHandleBuff : PlayBase
{
    public PlayHandleBuff() { }
} 
