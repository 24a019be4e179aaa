/// <summary>
/// One level's row from the level XML: hero bag, equip bag and friend limits and the experience
/// needed, keyed by mLevel.
/// </summary>
public class LevelConfigInfo
{
    public int mLevel = 0;
    public int mHeroBagMax = 0;
    public int mEquipBagMax = 0;
    public int mFrindMax = 0;
    public int mNeedExp = 0;
}
