/// <summary> Which boss invade list a page belongs to. </summary>
public enum BIListType
{
    Boss,
    Award,
    Rank,
    Shop,
}
