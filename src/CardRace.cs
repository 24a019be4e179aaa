/// <summary> Card profession codes (NewCardInfo.mProfession); 4 is the lord. </summary>
public enum CardRace
{
    EmChief = 4,
}
