/*
 * Single shared registry, created statically and reached through GetInst, that maps an integer
 * flag to the ScrollPositionSG registered under it.
 */
using System.Collections;

// 滚动位置管理
public class ScrollPositionManager
{
	protected ScrollPositionManager()
	{
	}
	static ScrollPositionManager mInst = new ScrollPositionManager();
	public static ScrollPositionManager GetInst()
	{
		return mInst;
	}

	protected Hashtable tblSP = new Hashtable();
	public ScrollPositionSG AddSP(ScrollPositionSG inst)
	{
		// The first registration of a flag wins; a duplicate returns null and keeps the existing
		// entry.
		if (!tblSP.Contains(inst.GetFlag()))
		{
			tblSP.Add(inst.GetFlag(), inst);
			return inst;
		}
		return null;
	}
	public ScrollPositionSG GetSP(int iFlag)
	{
		// An unknown flag yields null, since the Hashtable indexer returns null for a missing key.
		return tblSP[iFlag] as ScrollPositionSG;
	}
	public ScrollPositionSG ReplaceSP(int iFlag, ScrollPositionSG inst)
	{
		// Null is rejected; otherwise the entry is overwritten or added.
		if (inst == null)
		{
			return null;
		}

		if (tblSP.Contains(iFlag))
		{
			tblSP[iFlag] = inst;
		}
		else
		{
			tblSP.Add(iFlag, inst);
		}
		
		return inst;
	}
}
