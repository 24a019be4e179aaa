/// <summary>
/// Holds a card's level, experience and ID; CopyTo writes these three fields into an existing
/// instance that the caller supplies.
/// </summary>
public class StrengthCardInfo
{	
	public StrengthCardInfo() { }
	
	public StrengthCardInfo( int cardLevel, long cardExp, int cardID )
	{
		level = cardLevel;
		exp = cardExp;
		id = cardID;
	}
	
	public void CopyTo( ref StrengthCardInfo dest )
	{
		dest.level = level;
		dest.exp = exp;
		dest.id = id;
	}

	public int level; //卡牌等级（强化前）
	public long exp; //卡牌经验（强化前）
	public int id; //卡牌ID
}
