using System.Collections.Generic;

/// <summary>
/// One strengthening request: the target card ID (-1 until set) and the cards consumed.
/// </summary>
public class StrengthInfo
{
	public StrengthInfo(){}
	
	public int indexSourceCardID = -1; //被强化 卡的ID
	
	public List<int> deathCards = new List<int>(); //消耗卡牌 列表
}
