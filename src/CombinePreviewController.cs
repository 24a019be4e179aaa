/*
 * Raises the static EvnShowCombineCard event with this object's stored item id when a press is
 * released, that is when OnPress gets false; with no handler attached nothing happens.
 */
using UnityEngine;

public class CombinePreviewController : MonoBehaviour
{
	private int mCombineItemTID = -1;
	
	public int CombineItemTID{
		set{ 
			mCombineItemTID = value;
		}
		get{
			return mCombineItemTID;
		}
	}
	
	public delegate void Delegate_ShowCombineCard(int tid);
	public static event Delegate_ShowCombineCard EvnShowCombineCard;
	
	void OnPress(bool bPressed)
	{
		if( bPressed == false )
		{
			if( EvnShowCombineCard != null )
			{
				EvnShowCombineCard(mCombineItemTID);
			}
		}
	}
}
