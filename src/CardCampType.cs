/// <summary> A card's nation (NewCardInfo.mNation); 1-3 as E_SoldierNationType, 4 Jin, 5 Eastern Han. </summary>
public enum CardCampType
{
    CCT_WEI = 1,
    CCT_SHU = 2,
    CCT_WORT = 3,
    CCT_JIN = 4,
    CCT_EAST = 5,
}
