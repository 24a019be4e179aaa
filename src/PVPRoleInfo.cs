/*
 * Holds one opponent as unpacked from a PVP reply, including a fixed six-slot troop array filled
 * from the reply's flat troop data.
 */
using Assets.Script.Common;
using System.Runtime.CompilerServices;

public class PVPRoleInfo
{
	public long nRoleId;

	public string sName;

	public int nLevel;

	public int nLeadCard;

	public int nFightPower;

	public short nSlotType;

	public int nIdx;

	public bool bFightable;

	public byte byFightableTimes;

	public BattleReason battleReasonType;

	public int rankPoint;

	public int[] m_iArrayTroop = new int[6];
}
