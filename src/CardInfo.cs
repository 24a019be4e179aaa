/// <summary> Hero card template as the old card screens show it. </summary>
public class CardInfo
{
    public int mCardID = -1;
    /// <summary> Key of the card's text (StringManager.GetCardTextString). </summary>
    public int mNameID = -1;
    public int mHeadIconID = -1;
    public float mMinAtk;
    public float mMaxAtk;
    public float mMinDef;
    public float mMaxDef;
    public int mLevel = 1;
    /// <summary> Ids of the cards a relive turns this card into, comma separated. </summary>
    public string mReliveTarget = string.Empty;
}
