/*
 * Ranks talent colors from White at 1 to Orange at 5, so 0 matches no member.
 */
namespace Assets.Script.Strength
{
    public enum TalentColor
    {
        White = 1,
        Green = 2,
        Blue = 3,
        Violet = 4,
        Orange = 5		
    }
}
