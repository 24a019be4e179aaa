/// <summary> Camp from a faction code: 0 Wei, 1 Shu, 2 Wu. </summary>
public enum CardCamp_Type
{
    CCT_Wei = 0,
    CCT_Shu = 1,
    CCT_Wu = 2,
    CCT_Unknown,
}
