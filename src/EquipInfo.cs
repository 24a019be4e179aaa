/// <summary>
/// Value type holding a name, attack and defence ranges, and four ids.
/// </summary>
public struct EquipInfo
{
	public string name;

	public int minAttack;

	public int maxAttack;

	public int minDefence;

	public int maxDefence;

	public int idWeapon;

	public int idAromor;

	public int idMount;

	public int idTreasure;
}
