/// <summary>Flags shared between screens outside any one screen's state.</summary>
public class GameUIAppendSet
{
    /// <summary>Cleared when the new-player intro cannot run step 10 and falls back to step 9.</summary>
    public static bool mIsNewIntro9 = false;
}
