/// <summary>
/// Lineup popup of the old UI; the bag grid records here the hero card picked last, for the
/// dialogs that follow.
/// </summary>
public class UIPopupQueue : UIPopupBase
{
    public static int CurrentSelectHeroCardIndex = -1;
    public static int CurrentSelectHeroCardTag = -1;
}
