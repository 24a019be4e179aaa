/// <summary> Kind of an old hero bag item. </summary>
public enum BagItemType
{
    BIT_Unknown,
}
