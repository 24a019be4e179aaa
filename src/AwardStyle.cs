public enum AwardStyle
{
    None,
}
