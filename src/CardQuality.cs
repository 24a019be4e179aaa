/// <summary> Card quality by star band (UIHelper.GetQualityFromStar). </summary>
public enum CardQuality
{
    White,
    Green,
    Blue,
    Violet,
}
