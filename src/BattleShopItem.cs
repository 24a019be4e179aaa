/// <summary>
/// Holds one shop entry's values in public fields, with no behavior or validation.
/// </summary>
public class BattleShopItem
{
	public int id;
	public string szName;
	public int nPay;
	public int ImageID;
	public int tType;
	public int tCount;
	public int tID;
	public int nPage;
	public int nSort;
	public string szDesc;
	
	public int nBuyLev;
}
