/*
 * A paged scroller that moves this transform along one axis: horizontal when HMode is set,
 * vertical otherwise. Press and Drag move the transform with the pointer and decide a target,
 * either back to the gesture start or one PageValue step further. LateUpdate then eases toward
 * that target once all touches are released and adjusts CurrentPageIndex. The Add methods clone
 * items under goParent, laid out by one counter they all share, and recompute RangeMax from it.
 * The Clear methods destroy items by their recorded names and reset that counter. Press(true) must
 * come before Drag, because it sets the drag plane and the starting hit point.
 */
using UnityEngine;
using System.Collections.Generic;

[AddComponentMenu("NGUI/SanGuo/DragPage"), ExecuteInEditMode]
public class DragPage : IgnoreTimeScale
{
	//////////////////////////////////////////////////////////////////////////////
	// Defines
	//////////////////////////////////////////////////////////////////////////////
	public bool HMode = true;
	/// <summary>
	/// Scales world-space pointer movement on the drag plane into local movement; for example, a
	/// plane movement of 0.5 with DragValue 200 moves the transform by 100.
	/// </summary>
	public float DragValue = 200f;
	/// <summary>
	/// Length of one page step along the active axis; a successful drag targets mOldPos plus or
	/// minus this amount.
	/// </summary>
	public float PageValue = 640f;
	/// <summary>
	/// Smallest total drag along the active axis in one gesture that turns a page; anything shorter
	/// springs back to mOldPos.
	/// </summary>
	public float MinValue = 320f;
	
	//拉力／阻力
	public float Strength = 1.0f;
	
	/// <summary>
	/// Drag compares this with CurrentPageIndex by equality; at this page, negative drags spring
	/// back.
	/// </summary>
	public float RangeMin = 0;
	/// <summary>
	/// At this page, positive drags spring back; every Add method rewrites it from the item count.
	/// </summary>
	public float RangeMax = 0;
	public int CurrentPageIndex = 0;
	/// <summary>
	/// Subtracted from the item count when RangeMax is recomputed; for example, 5 items with
	/// RangeCounter 2 give RangeMax 3.
	/// </summary>
	public float RangeCounter = 0;
	public Transform obj; 
	public Transform frushButton;

	/// <summary>
	/// The nth item (n = mDyamicItemCount before it is incremented) goes at DyamicItemInitPos +
	/// DyamicItemPosOffset * n.
	/// </summary>
	public Vector3 DyamicItemInitPos = Vector3.zero;
	public Vector3 DyamicItemPosOffset = Vector3.zero;

	/// <summary>
	/// First random card position; each later card sits 180 units lower.
	/// </summary>
	public Vector3 DyamicRandomCardItemPos = Vector3.zero;

	public GameObject goParent;
	public UIDraggablePanel dragablePanel;
	//////////////////////////////////////////////////////////////////////////////
	// Private Fileds
	//////////////////////////////////////////////////////////////////////////////

	Plane    mPlane;                     // Plane that will be used for dragging
	/// <summary>
	/// Last plane hit point; each Drag measures its movement from here.
	/// </summary>
	Vector3	mLastPos;
	/// <summary>
	/// Position at the start of the gesture, and the spring-back target.
	/// </summary>
	Vector3	mOldPos;
	Vector3	mTargetPos;
	/// <summary>
	/// Target already counted into CurrentPageIndex; when mTargetPos differs from it, LateUpdate
	/// changes the page once.
	/// </summary>
	Vector3	mLastTargetPos;
	Vector3	mOffset;
	/// <summary>
	/// Total offset of this gesture; past the threshold it is replaced by plus or minus PageValue,
	/// and its sign gives the page direction.
	/// </summary>
	Vector3	mOffsetSum;
	Transform mTrans;
	/// <summary>
	/// Number of presses held; easing waits until this is zero.
	/// </summary>
	int		mTouches = 0;
	/// <summary>
	/// Unscaled time since the first press, used as the Lerp factor, so easing speeds up the longer
	/// it runs.
	/// </summary>
	float	fTimeSum = 0;
	bool	mNeedMove = false;
	int		mPageCount = 0;

	List<Transform> mArrayDynamicItem = new List<Transform>();
	List<Transform> mArrayDynamicGoods = new List<Transform>();
	List<Transform> mArrayDynamicRandomCardItem = new List<Transform>();
	/// <summary>
	/// Shared by all three item lists: it gives the layout slot and RangeMax, and any Clear method
	/// resets it for all of them.
	/// </summary>
	int mDyamicItemCount = 0;
	/// <summary>
	/// Names used by ClearItems to find objects through GameObject.Find.
	/// </summary>
	List<string> mArrayItemName = new List<string>();
	List<string> mArrayGoodsItemName = new List<string>();
	List<string> mArrayRandomItemName = new List<string>();


	//////////////////////////////////////////////////////////////////////////////
	// Public Methods
	//////////////////////////////////////////////////////////////////////////////

	void Awake () 
	{
		mTrans = transform;
		mOldPos = mTrans.localPosition;
		mTargetPos = mLastTargetPos = mOldPos;
		// For example, RangeMax 1280 with PageValue 640 gives 2.
		mPageCount = Mathf.RoundToInt(RangeMax/PageValue);
	}

	public List<Transform> GetDynamicItems()
	{
		return mArrayDynamicItem;
	}
	/// <summary>
	/// An index already within the list returns the existing item without cloning; otherwise obj is
	/// cloned and appended.
	/// </summary>
	public Transform AddDyamicItem(int index, float fz, string itemName)
	{
		if(mArrayDynamicItem.Count > index)
		{
			return mArrayDynamicItem[index];
		}

		// The spawn position here is overridden by the reparenting and the explicit localPosition
		// below.
		Transform item = (Transform)Instantiate(obj, transform.localPosition, transform.rotation);
		if(item != null)
		{
			item.parent = goParent.transform;
			item.transform.localScale = new Vector3(1f, 1f, 1f);
			// For example, InitPos (0,0,0) and offset (0,-100,0) put the third item (counter 2) at
			// (0,-200,0).
			item.transform.localPosition = DyamicItemInitPos + DyamicItemPosOffset * mDyamicItemCount;
			item.name = itemName;
			
			mDyamicItemCount++;
			
			// The counter is at least 1 after the increment, so this always runs; the check below
			// then forces RangeMax to 1 for the first item whatever RangeCounter is.
			if(mDyamicItemCount > 0)
			{
				RangeMax = mDyamicItemCount - (RangeCounter);
			}
			if(mDyamicItemCount <= 1)
			{
				RangeMax = 1;
			}
			mArrayDynamicItem.Add(item);
		}
		// Recorded outside the null check, so ClearItems searches for this name even if cloning
		// returned null.
		mArrayItemName.Add(itemName);
		return item;
	}

	/// <summary>
	/// Same layout and counter as AddDyamicItem, but stored in the goods lists; goods added after
	/// dynamic items continue the same position sequence.
	/// </summary>
	public Transform AddGoodsItem(int index, float fz, string itemName)
	{
		if(mArrayDynamicGoods.Count > index)
		{
			return mArrayDynamicGoods[index];
		}

		Transform item = (Transform)Instantiate(obj, transform.localPosition, transform.rotation);
		if(item != null)
		{
			item.parent = goParent.transform;
			item.transform.localScale = new Vector3(1f, 1f, 1f);
			item.transform.localPosition = DyamicItemInitPos + DyamicItemPosOffset * mDyamicItemCount;
			item.name = itemName;
			
			mDyamicItemCount++;
			
			if(mDyamicItemCount > 0)
			{
				RangeMax = mDyamicItemCount - (RangeCounter);
			}
			if(mDyamicItemCount <= 1)
			{
				RangeMax = 1;
			}
			mArrayDynamicGoods.Add(item);
		}
		mArrayGoodsItemName.Add(itemName);
		return item;
	}

	public Transform AddRandomCard(int index, float fz, string itemName)
	{
		if(mArrayDynamicRandomCardItem.Count > index)
		{
			return mArrayDynamicRandomCardItem[index];
		}

		// Loaded from Resources on every call; if the load fails, null is returned and no name is
		// recorded.
		GameObject gRandomCard = Resources.Load("RandomCard") as GameObject;

		if(gRandomCard != null)
		{
			Transform item = (Transform)Instantiate(gRandomCard.transform, transform.localPosition, transform.localRotation);
			if(item != null)
			{
				item.parent = goParent.transform;
				item.transform.localScale = Vector3.one;
				// For example, counter 2 places the card at DyamicRandomCardItemPos - (0,360,0).
				item.transform.localPosition = DyamicRandomCardItemPos - new Vector3(0, 180, 0) * mDyamicItemCount;
				item.name = itemName;
				
				mDyamicItemCount++;
				
				if(mDyamicItemCount > 0)
				{
					RangeMax = mDyamicItemCount - (RangeCounter);
				}
				if(mDyamicItemCount <= 1)
				{
					RangeMax = 1;
				}
				mArrayDynamicRandomCardItem.Add(item);
			}
			mArrayRandomItemName.Add(itemName);
			return item;
		}

		return null;
		
	}

	public Transform AddDyamicGoodsPackageItem(int index, float fz, string itemName)
	{
		if(mArrayDynamicItem.Count > index)
		{
			return mArrayDynamicItem[index];
		}
		
		Transform item = (Transform)Instantiate(obj, transform.localPosition, transform.rotation);
		if(item != null)
		{
			item.parent = goParent.transform;
			item.transform.localScale = new Vector3(1f, 1f, 1f);
			// Starts at (0,220,0) and subtracts the offset, so a positive offset y stacks these
			// items downward.
			item.transform.localPosition = new Vector3(0,220,0) - DyamicItemPosOffset * mDyamicItemCount;
			item.name = itemName;
			
			mDyamicItemCount++;
			
			if(mDyamicItemCount > 0)
			{
				RangeMax = mDyamicItemCount - (RangeCounter);
			}
			if(mDyamicItemCount <= 1)
			{
				RangeMax = 1;
			}
			mArrayDynamicItem.Add(item);
		}
		mArrayItemName.Add(itemName);
		return item;
	}

	public Transform AddFrushButton(int index, float fz, string itemName)
	{
		if(mArrayDynamicItem.Count > index)
		{
			return mArrayDynamicItem[index];
		}

		Transform item = (Transform)Instantiate(frushButton, transform.localPosition, transform.rotation);
		if(item != null)
		{
			item.parent = goParent.transform;
			item.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
			item.transform.localPosition = DyamicItemInitPos + DyamicItemPosOffset * mDyamicItemCount;
			// fz replaces only the z of the computed position.
			item.localPosition = new Vector3(item.localPosition.x, item.localPosition.y, fz);
			item.name = itemName;
			
			mDyamicItemCount++;
			
			if(mDyamicItemCount > 0)
			{
				RangeMax = mDyamicItemCount - (RangeCounter);
			}
			if(mDyamicItemCount <= 1)
			{
				RangeMax = 1;
			}
			mArrayDynamicItem.Add(item);
		}
		mArrayItemName.Add(itemName);
		return item;
	}

	public void ClearItems()
	{
		foreach(string c in mArrayItemName)
		{
			// Up to 10 objects are destroyed for each name, to catch duplicates.
			for(int i= 0; i<10; i++)
			{
				GameObject go = GameObject.Find(c);
				if(go != null)
				{
					// Destroy is deferred to the end of the frame, so renaming stops the next Find
					// from returning the same object again.
					go.name = string.Empty;
					DestroyObject(go);
				}
			}
		}

		mArrayItemName.Clear();
		mArrayDynamicItem.Clear();
		mDyamicItemCount = 0;
	}

	public void ClearGoodsItem()
	{
		foreach(string c in mArrayGoodsItemName)
		{
			for(int i= 0; i<10; i++)
			{
				GameObject go = GameObject.Find(c);
				if(go != null)
				{
					// DestroyImmediate removes the object before the next Find, so no rename is
					// needed here.
					DestroyImmediate(go);
				}
			}
		}
		
		mArrayGoodsItemName.Clear();
		mArrayDynamicGoods.Clear();
		mDyamicItemCount = 0;
	}

	public void ClearRandomCardItem()
	{
		foreach(string c in mArrayRandomItemName)
		{
			// Repeats once per recorded name, destroying up to that many same-named cards.
			for(int i=0; i< mArrayRandomItemName.Count; i++)
			{
				GameObject go = GameObject.Find(c);
				if(go != null)
				{
					DestroyImmediate(go);
				}
			}
		}
		
		mArrayRandomItemName.Clear();
		mArrayDynamicRandomCardItem.Clear();
		mDyamicItemCount = 0;
	}

	//////////////////////////////////////////////////////////////////////////////
	// Public Event Response
	//////////////////////////////////////////////////////////////////////////////

	public void Press (bool pressed)
	{
		if (enabled && gameObject.active)
		{
			mTouches += pressed ? 1 : -1; // Can't use ++ and -- due to the possibility of this called multiple times

			if (pressed)
			{
				mLastPos = UICamera.lastHit.point;
				// Plane through the hit point, facing along the transform's back axis; Drag
				// raycasts the pointer onto it.
				mPlane = new Plane(mTrans.rotation * Vector3.back, mLastPos);
			}
			
			if (mTouches == 1)
			{
				// Starts from the current target, not the current position, so pressing again
				// during easing builds on the page already chosen.
				mOldPos = mTargetPos;
				mOffsetSum = Vector3.zero;
				fTimeSum = 0;
			}
			
			if (mTouches == 0)
			{
			}
		}
	}

	public void Drag (Vector2 delta)
	{
		if (enabled && gameObject.active)
		{
			// Tells UICamera to decide whether a click still fires based on how far the touch
			// moved.
			UICamera.currentTouch.clickNotification = UICamera.ClickNotification.BasedOnDelta;

			Ray ray = UICamera.currentCamera.ScreenPointToRay(UICamera.currentTouch.pos);
			float dist = 0f;
			
			if (mPlane.Raycast(ray, out dist))
			{
				Vector3 currentPos = ray.GetPoint(dist);
				mOffset = ((currentPos - mLastPos) * DragValue);
				if(HMode)
				{
					mOffset.y = 0;
				}
				else
				{
					mOffset.x = 0;
				}
				// The transform follows the pointer directly while dragging.
				mTrans.localPosition += mOffset;
				mLastPos = currentPos;
				mOffsetSum += mOffset;
				
				if (mOffsetSum != Vector3.zero)
				{
					float eff_O = 0f;
					if(HMode)
					{
						eff_O = mOffsetSum.x;
					}
					else
					{
						eff_O = mOffsetSum.y;
					}
					
					// Springs back if the drag is short or would leave the range; for example,
					// with MinValue 320, a sum of 200 springs back, and so does -400 at RangeMin.
					if(Mathf.Abs(eff_O)<MinValue 
						|| (RangeMin == CurrentPageIndex && eff_O <0)
						|| (RangeMax == CurrentPageIndex && eff_O >0))
					{
						mLastTargetPos = mOldPos;
						mTargetPos = mOldPos;
					}
					else
					{
						if(HMode)
						{
							// Keeps the sign and sets the size to one page; for example, -400
							// becomes -640.
							mOffsetSum.x = (Mathf.Abs(mOffsetSum.x) / mOffsetSum.x) * PageValue;
						}
						else
						{
							mOffsetSum.y = (Mathf.Abs(mOffsetSum.y) / mOffsetSum.y) * PageValue;
						}
						mTargetPos = mOldPos + mOffsetSum;
					}

					mNeedMove = true;
				}
			}
		}
	}

	public void Scroll (float delta)
	{

	}

	//////////////////////////////////////////////////////////////////////////////
	// Private Event Response
	//////////////////////////////////////////////////////////////////////////////

	void LateUpdate () 
	{
		// Accumulates every frame and resets only on the first press of a gesture.
		fTimeSum += UpdateRealTimeDelta();
		
		if (mNeedMove && mTouches == 0)
		{
			// The page index changes once per new target; a spring-back sets both targets to
			// mOldPos, so the index stays the same.
			if(mTargetPos != mLastTargetPos)
			{
				if((HMode&&mOffsetSum.x > 0)
					|| (!HMode && mOffsetSum.y > 0) )
				{
					CurrentPageIndex++;
				}
				else if((HMode&&mOffsetSum.x < 0)
				        || (!HMode&& mOffsetSum.y < 0))
				{
					CurrentPageIndex--;
				}
				mLastTargetPos = mTargetPos;
			}

			if(mTrans.localPosition != mTargetPos)
			{
				// Lerp clamps its factor at 1, so once fTimeSum * Strength reaches 1 the position
				// lands exactly on the target and the next frame ends the move.
				mTrans.localPosition = Vector3.Lerp(mTrans.localPosition,
				                             mTargetPos, fTimeSum * Strength);
			}
			else
			{
				mNeedMove = false;
			}
		}
	}
}
