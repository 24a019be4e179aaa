/*
 * Turns a clipped UIPanel into a draggable scroll view that can also flip between horizontal
 * pages. Press, Drag and Scroll take the input. Press builds a drag plane and records the start
 * point. Drag projects touch rays onto that plane and moves the panel transform while shifting
 * clipRange the opposite way, so the content appears to scroll. LateUpdate applies leftover
 * momentum and fades the scroll bars. On release in paging mode, a long horizontal swipe springs
 * the panel 800 units sideways and later reports the new page, and an optional row of page-point
 * sprites tracks the page inside a sliding window. Cached bounds must be invalidated through
 * mCalculatedBounds whenever the content changes.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// This script, when attached to a panel, turns it into a scroll view.
/// Drag events reach it through a collider object carrying a UIDragPanelContents script.
/// </summary>

[ExecuteInEditMode]
[RequireComponent(typeof(UIPanel))]
[AddComponentMenu("NGUI/Interaction/Draggable Panel")]
public class UIDraggablePanel : IgnoreTimeScale
{
	/// <summary>
	/// The shown code only tests for MomentumAndSpring: that value defers bounds restriction to
	/// release and uses a spring, while the other two values restrict immediately during the drag.
	/// </summary>
	public enum DragEffect
	{
		None,     // Panel will stop dragging as soon as the mouse/touch gets released
		Momentum, // Panel will continue to move for a bit after the drag ends
		MomentumAndSpring, // Panel will continue to move for a bit after the drag ends, and will spring back into place
	}
	
	/// <summary>
	/// Horizontal direction of a gesture; Left comes from a negative x offset and leads to NextPage
	/// in DragFinished, Right leads to BeforePage, and None covers vertical or short swipes.
	/// </summary>
	public enum DragonMode
	{
		None,
		Left,
		Right,
	}
	
	/// <summary>
	/// Receives the swipe direction and the page number after the flip; onVerticalDragFinished is
	/// raised with None and CurrentPage once momentum dies out.
	/// </summary>
	public delegate void OnDragFinished(DragonMode dragonMode, int page);
	public delegate void OnDragStart(DragonMode dragonMode);
	
	/// <summary>
	/// Axis locked for a gesture, decided in Drag from the first nonzero offset; Press does not
	/// reset it, and RestrictWithinBounds reads it to choose its spring target.
	/// </summary>
	public enum OnDragonMode
	{
		None,
		TopOrBottom,
		LeftOrRight,
	}

	/// <summary>
	/// Awake selects OnlyIfNeeded when isShowScrollBars is set; otherwise the field keeps
	/// WhenDragging.
	/// </summary>
	public enum ShowCondition
	{
		Always,        // Always show the scroll bars, even when they aren't actually needed
		OnlyIfNeeded,  // Show the scroll bars on if they are actually active/visible
		WhenDragging,  // Only show when dragging
	}

	/// <summary>
	/// Drag writes it on every event, Press overwrites it on release from the total swipe distance,
	/// and SetPagePointIndex reads it to decide which edge of the page-point window to slide.
	/// </summary>
	DragonMode curDragonMode = DragonMode.None;

	public bool disableDragIfFits = false;

	/// <summary>
	/// Option to manually control the horizontal scroll bar. Must be of type UIScrollBar.
	/// </summary>

	public UIScrollBar horizontalScrollBar;

	/// <summary>
	/// Set once per gesture after the axis is judged; m_bHorizoning holds the result, and Press
	/// clears both on press and on release.
	/// </summary>
	bool m_bBeingJudge = false;
	bool m_bHorizoning = false;
	/// <summary>
	/// Cached content bounds, valid while mCalculatedBounds is true; press, reset,
	/// repositionClipping and UpdateScrollbars(true) clear the flag.
	/// </summary>
	Bounds mBounds;
	bool mCalculatedBounds = false;
	bool mDragStarted = false;
	/// <summary>
	/// Raised while UpdateScrollbars writes bar values, so the bar callbacks don't feed those
	/// values back into SetDragAmount.
	/// </summary>
	bool mIgnoreCallbacks = false;
	/// <summary>
	/// World point on the drag plane from the previous event; Press seeds it from
	/// UICamera.lastHit.point.
	/// </summary>
	Vector3 mLastPos;
	UIPanel mPanel;
	Plane mPlane;
	bool mPressed = false;
	/// <summary>
	/// Accumulated wheel input; LateUpdate turns it into momentum and springs it back toward zero.
	/// </summary>
	float mScroll = 0f;
	/// <summary>
	/// Cached result of shouldMove; Drag ignores input while it is false.
	/// </summary>
	bool mShouldMove = false;
	Transform mTrans;
	public OnDragFinished onDragFinished;
	public OnDragFinished onVerticalDragFinished;
	public OnDragStart onDragStart;
	public OnDragStart onDraging;
	
	public bool repositionClipping = false;
	public bool restrictByRealBounds = false;
	public float scrollWheelFactor = 0;
	Vector2 startDragonPos;
	OnDragonMode vecOnDragonMode = OnDragonMode.None;

	/// <summary>
	/// Panel local position captured in Awake; the spring-backs return x to this value.
	/// </summary>
	Vector3 vecPosOrigen = new Vector3();

	/// <summary>
	/// Option to manually control the vertical scroll bar. Must be of type UIScrollBar.
	/// </summary>

	public UIScrollBar verticalScrollBar;

    /// <summary>
    /// When true, spring-backs that are not horizontal reset x to vecPosOrigen.x instead of
    /// applying the bounds correction.
    /// </summary>
    public bool m_bHorizontalUnlock = true;
    public bool m_bIsResetPositionNow = false;
    /// <summary>
    /// Enables paging: horizontal drags add no momentum, and release goes through the page flip in
    /// PageMoveOut.
    /// </summary>
    public bool mDragLeftOrRightIsPage = false;
    public DragEffect dragEffect = DragEffect.MomentumAndSpring;
	public bool iOSDragEmulation = true;
	public float mColliderZ = 1000;
	/// <summary>
	/// -10 means no active drag; Drag stores the touch id and release of that same touch clears it,
	/// which LateUpdate uses to show the bars while dragging.
	/// </summary>
	int mDragID = -10;

	/// <summary>
	/// Total touch delta at the first Drag event; subtracting it from the touch position keeps
	/// movement made before the drag began from being applied as a jump.
	/// </summary>
	Vector2 mDragStartOffset = Vector2.zero;
	Vector3 mMomentum = Vector3.zero;
	public float momentumAmount = 35f;
	public bool bIgnorAction = false;
	
	public Vector2 relativePositionOnReset = Vector2.zero;
	public bool restrictWithinPanel = true;
	/// <summary>
	/// Per-axis multiplier on drag offsets; a zero component locks that axis, and the same test
	/// gates SetDragAmount and shouldMove.
	/// </summary>
	public Vector3 scale = Vector3.one;
	public bool smoothDragStart = true;
	/// <summary>
	/// Vertical position and clip y captured in Awake and ResetPosition; SetLocLeft and SetLocRight
	/// restore them.
	/// </summary>
	float startDragY = 0f;
	float startDragClipY = 0f;
	ShowCondition showScrollBars = ShowCondition.WhenDragging;
	public bool isShowScrollBars;

	public bool mIsCreateCollider = true;
	GameObject mColliderObject;

	/// <summary>
	/// Static, so it is shared by every panel; while false, each Drag call returns immediately.
	/// </summary>
	public static bool m_bCanDrag = true;

	/// <summary>
	/// isShowScrollBars is read here once, so later changes to it don't affect the scroll-bar
	/// condition.
	/// </summary>
	void Awake()
	{
		if (isShowScrollBars)
			showScrollBars = ShowCondition.OnlyIfNeeded;

		mTrans = transform;
		mPanel = GetComponent<UIPanel>();

		vecPosOrigen = new Vector3();
		vecPosOrigen.x = mPanel.transform.localPosition.x;
		vecPosOrigen.y = mPanel.transform.localPosition.y;
		vecPosOrigen.z = mPanel.transform.localPosition.z;

		startDragY = mPanel.transform.localPosition.y;
		startDragClipY = mPanel.clipRange.y;
	}

	void OnEnable()
	{
		// The collider is a sibling under the panel's parent, so it is shown and re-parented here
		// instead of following the panel automatically.
		if (mColliderObject != null)
		{
			mColliderObject.SetActive(true);
			if (gameObject.transform.parent != null)
				mColliderObject.transform.parent = gameObject.transform.parent;
		}
		// Moves the page highlight to page 1; currentPage itself is not changed.
		SetPagePointIndex(1);
	}

	void OnDisable()
	{
		if (mColliderObject != null)
			mColliderObject.SetActive(false);
	}

	void OnDestroy()
	{
		// The collider is a separate object, so its lifetime is tied to this component by hand.
		if (mColliderObject != null)
			Destroy(mColliderObject);
	}

	/// <summary>
	/// Stops any running SpringPanel so that manual moves, presses and wheel input don't compete
	/// with it.
	/// </summary>
	public void DisableSpring()
	{
		SpringPanel sp = GetComponent<SpringPanel>();
		
		if(sp != null)
			sp.enabled = false;

	}

	private int totalItem = 0;
	private int itemPerPage = SanGuo.Common.GameCommonData.ITEMCOUNT_PERPAGE;

	/// <summary>
	/// Cleared by the TotalItem setter when there is only one page; Drag then zeroes horizontal
	/// movement.
	/// </summary>
	private bool canDragH = true;
	/// <summary>
	/// When true, paging past the last page wraps to the first and vice versa.
	/// </summary>
	public bool mIsFirstConnectLast = true;
	public void SetPageState(bool bState) {
		mIsFirstConnectLast = bState;
	}

	/// <summary>
	/// One-based; BeforePage and NextPage change it as a side effect of being read.
	/// </summary>
	int currentPage = 1;


	public void Drag (Vector2 delta)
	{
		if(!m_bCanDrag)
			return;
		if(!canDragH)
			delta = new Vector2(0,delta.y);
		if (enabled && mShouldMove)
		{
			if (mDragID == -10) mDragID = UICamera.currentTouchID;
			// Lets UICamera decide from the drag distance whether a click still fires on release.
			UICamera.currentTouch.clickNotification = UICamera.ClickNotification.BasedOnDelta;

			bool dragStarted = false;
			
			if (smoothDragStart && !mDragStarted)
			{
				// With smoothDragStart, only the first event after a press enters here, so
				// onDragStart fires once per gesture.
				dragStarted = true;
				mDragStarted = true;
				mDragStartOffset = UICamera.currentTouch.totalDelta;
			}
			
			// Create a ray and a plane
			Ray ray =  !smoothDragStart ? UICamera.currentCamera.ScreenPointToRay(UICamera.currentTouch.pos) :
				UICamera.currentCamera.ScreenPointToRay(UICamera.currentTouch.pos - mDragStartOffset);

			float dist = 0f;
			
			// If the ray misses the plane, the event is dropped and mLastPos stays unchanged.
			if (mPlane.Raycast(ray, out dist))
			{
				// Get the point on the plane where the mouse ray intersects it
				Vector3 currentPos = ray.GetPoint(dist);

				// Calculate the offset delta from the last event
				Vector3 offset = currentPos - mLastPos;
				if(!canDragH)
					offset = new Vector3(0,offset.y,offset.z);
				// Stored before scaling, so the next offset is measured from the raw hit point.
				mLastPos = currentPos;
				
				// We want to constrain the UI to be within bounds as much as possible
				Vector3 vScale = scale;

                // The axis is judged once per gesture from the first nonzero offset, and the
                // larger component wins. Example: offset (3, -5) gives |3| > |-5| = false, so the
                // gesture locks vertical; a tie also locks vertical.
                if (vScale.x > 0 && vScale.y > 0 || mDragLeftOrRightIsPage && vScale.x > 0)
				{
					//推动UIPanel上一层的panel时只需检测轴向
					if (!m_bBeingJudge && (offset.x != 0 || offset.y != 0)) {
						float absX = Mathf.Abs(offset.x);
						m_bHorizoning = absX > Mathf.Abs(offset.y);
						m_bBeingJudge = true;
					}
				}
				
				// After judging, the other axis' scale is zeroed so the whole gesture stays on one
				// axis.
				if (m_bBeingJudge)
				{
					if (m_bHorizoning)
					{
						vScale.x = scale.x;
						vScale.y = 0;
						vecOnDragonMode = OnDragonMode.LeftOrRight;
					}
					else
					{
						vScale.y = scale.y;
						vScale.x = 0;
						vecOnDragonMode = OnDragonMode.TopOrBottom;
					}
				}
				
				// Direction from this event's sign only; on release Press recomputes it from the
				// total distance.
				if (m_bHorizoning)
				{
					if (offset.x < 0)
						curDragonMode = DragonMode.Left;
					else
						curDragonMode = DragonMode.Right;
				}
				else
					curDragonMode = DragonMode.None;

				if(dragStarted && onDragStart!=null){
					onDragStart(curDragonMode);
				}

				if(onDraging!=null){
					onDraging(curDragonMode);
				}
				
				if (offset.x != 0f || offset.y != 0f)
				{
					// The scale is applied in panel space: the world offset is turned local,
					// multiplied per axis, then turned back to world.
					offset = mTrans.InverseTransformDirection(offset);
					offset.Scale(vScale);
					offset = mTrans.TransformDirection(offset);
				}

                // Lerp(m, m + o*k, 0.67) equals m + 0.67*o*k. With momentumAmount 35, an offset of
                // 10 adds 10*0.35*0.67 ≈ 2.35. In the paging branch the added term is zero, so
                // momentum stays unchanged.
                if (!mDragLeftOrRightIsPage || curDragonMode == DragonMode.None)
				{
					// Adjust the momentum
					mMomentum = Vector3.Lerp(mMomentum, mMomentum + offset * (0.01f * momentumAmount), 0.67f);
				}else{
					mMomentum = Vector3.Lerp(mMomentum, mMomentum + offset * (0f * momentumAmount), 0.67f);
				}

				// Move the scroll view
				if (!iOSDragEmulation)
				{
					MoveAbsolute(offset);
				}
				else
				{
					// Adjust the based on the strength of the constraint
					Vector3 constraint = mPanel.CalculateConstrainOffset(bounds.min, bounds.max);
					
					// While the content is outside its bounds, the drag moves at half speed and
					// momentum is halved, which gives rubber-band resistance.
					if (constraint.magnitude > 0.001f)
					{
						MoveAbsolute(offset * 0.5f);
						mMomentum *= 0.5f;
					}
					else
					{
						MoveAbsolute(offset);
					}
				}
				
				// Spring mode waits for release to pull the content back; the other effects clamp
				// immediately on each event.
				if (restrictWithinPanel && mPanel.clipping != UIDrawCall.Clipping.None &&
					dragEffect != DragEffect.MomentumAndSpring)
					RestrictWithinBounds(true);
				
			}
		}
	}
	
	void LateUpdate ()
	{
		// One-shot request: bounds are recomputed and relativePositionOnReset is applied. With
		// updateScrollbars true, SetDragAmount moves only the clip, not the transform.
		if (repositionClipping)
		{
			repositionClipping = false;
            mCalculatedBounds = false;
			SetDragAmount(relativePositionOnReset.x, relativePositionOnReset.y, true);
		}

		if (Application.isPlaying)
		{
			float delta = UpdateRealTimeDelta();

			// Fade the scroll bars if needed
			if (showScrollBars != ShowCondition.Always)
			{
				bool vertical = false;
				bool horizontal = false;

				// Bars fade in at 6 alpha per second and out at 3 per second, clamped to 0..1.
				// Example: at delta 0.016 a hidden bar gains 0.096 per frame and is fully shown
				// after about 11 frames.
				if (showScrollBars == ShowCondition.OnlyIfNeeded ||
				   (showScrollBars == ShowCondition.WhenDragging && (mDragID != -10 || mMomentum.magnitude > 0.01f)))
				{
					vertical = shouldMoveVertically;
					horizontal = shouldMoveHorizontally;
				}

				if (verticalScrollBar != null)
				{
					float alpha = verticalScrollBar.alpha + (vertical ? delta * 6f : -delta * 3f);
					alpha = Mathf.Clamp01(alpha);

					if (verticalScrollBar.alpha != alpha)
					{
						verticalScrollBar.alpha = alpha;
					}
				}

				if (horizontalScrollBar != null)
				{
					float alpha = horizontalScrollBar.alpha + (horizontal ? delta * 6f : -delta * 3f);
					alpha = Mathf.Clamp01(alpha);

					if (horizontalScrollBar.alpha != alpha)
					{
						horizontalScrollBar.alpha = alpha;
					}
				}
			}
			
			// Momentum is applied only after release; wheel input pushes against scale by 5% of
			// mScroll each frame.
			if (mShouldMove && !mPressed)
			{
				// Dampen the momentum
				mMomentum -= scale * (mScroll * 0.05f);

				if (mMomentum.magnitude > 0.0001f)
				{
					mScroll = NGUIMath.SpringLerp(mScroll, 0f, 20f, delta);
					
					// Move the scroll view
					Vector3 offset = NGUIMath.SpringDampen(ref mMomentum, 9f, delta);
					// SpringDampen both returns this frame's offset and reduces mMomentum through
					// the ref.
					MoveAbsolute(offset);

					// Restrict the contents to be within the panel's bounds

					if (restrictWithinPanel && mPanel.clipping != UIDrawCall.Clipping.None)
						RestrictWithinBounds(false);

					// Fires only on the frame the momentum drops below the threshold inside this
					// branch.
					if (mMomentum.magnitude < 0.0001f && onVerticalDragFinished != null)
					{
						onVerticalDragFinished(DragonMode.None, CurrentPage);
					}
					// Skips the trailing dampen below, since the momentum was already dampened
					// this frame.
					return;
				}
				else
				{
					mScroll = 0f;
					mMomentum = Vector3.zero;
				}
			}
			else
			{
				mScroll = 0f;
			}

			// Dampen the momentum
			NGUIMath.SpringDampen(ref mMomentum, 9f, delta);
		}
	}

	/// <summary>
	/// Takes the difference of two transformed points to convert a world-space offset into a local
	/// offset without translation.
	/// </summary>
	public void MoveAbsolute (Vector3 absolute)
	{
		Vector3 a = mTrans.InverseTransformPoint(absolute);
		Vector3 b = mTrans.InverseTransformPoint(Vector3.zero);
		MoveRelative(a - b);
	}

	/// <summary>
	/// The transform moves by the offset and the clip moves by its negative, so the visible window
	/// stays put while the content scrolls. Example: relative (0,20) raises the panel y by 20 and
	/// lowers the clip y by 20.
	/// </summary>
	public void MoveRelative (Vector3 relative)
	{
		mTrans.localPosition += relative;
		Vector4 cr = mPanel.clipRange;
		cr.x -= relative.x;
		cr.y -= relative.y;
		mPanel.clipRange = cr;

		UpdateScrollbars(false);
	}

	/// <summary>
	/// Both bar callbacks read both bars, and a missing bar counts as 0, before recomputing the
	/// position.
	/// </summary>
	private void OnHorizontalBar (UIScrollBar sb)
	{
		if (!mIgnoreCallbacks)
		{
			float x = (horizontalScrollBar == null) ? 0f : horizontalScrollBar.scrollValue;
			float y = (verticalScrollBar == null) ? 0f : verticalScrollBar.scrollValue;
			SetDragAmount(x, y, false);
		}
	}

	private void OnPanelChange ()
	{
		UpdateScrollbars(true);
	}

	private void OnVerticalBar (UIScrollBar sb)
	{
		if (!mIgnoreCallbacks)
		{
			float x = (horizontalScrollBar == null) ? 0f : horizontalScrollBar.scrollValue;
			float y = (verticalScrollBar == null) ? 0f : verticalScrollBar.scrollValue;
			SetDragAmount(x, y, false);
		}
	}

	public void Press (bool pressed)
	{
		// Axis judgment is cleared on both press and release, so each gesture judges its axis
		// afresh.
		if (!pressed)
			m_bBeingJudge = false;
		m_bBeingJudge = false;
		m_bHorizoning = false;

		if (smoothDragStart && pressed)
		{
			mDragStarted = false;
			mDragStartOffset = Vector2.zero;
		}

		if (enabled)
		{
			// Only the release of the touch that started the drag clears the drag id.
			if (!pressed && mDragID == UICamera.currentTouchID)
				mDragID = -10;

			// Bounds are recomputed on every press and release; if the content fits and
			// disableDragIfFits is set, the method returns early, which also skips release paging.
			mCalculatedBounds = false;
			mShouldMove = shouldMove;

			if (!mShouldMove) return;
			
			mPressed = pressed;

			if (pressed)
			{
				// Remove all momentum on press
				mMomentum = Vector3.zero;
				mScroll = 0f;

				// Disable the spring movement
				DisableSpring();

				// Remember the hit position
				mLastPos = UICamera.lastHit.point;

				// Create the plane to drag along
				mPlane = new Plane(mTrans.rotation * Vector3.back, mLastPos);
				startDragonPos = UICamera.currentTouch.pos;
			}
			else
			{
				// The swipe is classified by total screen distance, and only when the gesture
				// locked horizontal. Example: dis.x = -200 gives Left, so NextPage; dis.x = 100
				// gives None.
				Vector2 dis = UICamera.currentTouch.pos - startDragonPos;
				if (vecOnDragonMode == OnDragonMode.LeftOrRight) {
					if (dis.x >= 170) {
						curDragonMode = DragonMode.Right;
					}else if (dis.x <= -170) {
						curDragonMode = DragonMode.Left;
					}else{
						curDragonMode = DragonMode.None;
					}
				}else{
					curDragonMode = DragonMode.None;
				}
				// The Vector2 converts to a Vector3 with z = 0; PageMoveOut reads only x.
				PageMoveOut(dis);
			}
		}
	}
 
	void Update(){
		// PageDown or the public flag triggers a single reset, and the flag is cleared so it does
		// not repeat.
		if(Input.GetKeyDown(KeyCode.PageDown) || m_bIsResetPositionNow){
            ResetPosition();
            m_bIsResetPositionNow = false;
        }

		if(Input.GetKeyDown(KeyCode.RightAlt))
			RestrictWithinBounds(false);
	}

	/// <summary>
	/// Flips a page from code. The vector has x = 0, so the target lies exactly 800 units from the
	/// current x; its z is not read.
	/// </summary>
	public void AutoPage(bool isLeft){
		if (isLeft) {
			curDragonMode = DragonMode.Left;
			PageMoveOut(new Vector3(0, 0, 200));
		}else{
			curDragonMode = DragonMode.Right;
			PageMoveOut(new Vector3(0, 0, -200));
		}
	}

	public void PageMoveOut(Vector3 vector)
	{

		// With a single page the flip is cancelled, so the content just springs back.
		if(TotalPage == 1)
			curDragonMode = DragonMode.None;

    	bool isSamePage = true;
        if (mDragLeftOrRightIsPage && curDragonMode != DragonMode.None)
        {
            Vector3 vec = Vector3.zero;

            if (curDragonMode == DragonMode.Right)
            {
                if (!IsFirstPage || mIsFirstConnectLast)
                {
                    isSamePage = false;
					// Subtracting the swipe distance cancels the displacement the drag already
					// applied. Example: if a 200-pixel right swipe moved x from 0 to 200, the
					// target is 200 + 800 - 200 = 800.
					vec = new Vector3(transform.localPosition.x + 800f - vector.x, transform.localPosition.y, transform.localPosition.z);
                }
            }
            else if (curDragonMode == DragonMode.Left)
            {
                // Going left is blocked on the last page unless wrapping is enabled.
                if (!IsLastPage || mIsFirstConnectLast)
                {
                    isSamePage = false;
					vec = new Vector3(transform.localPosition.x - 800f - vector.x, transform.localPosition.y, transform.localPosition.z);
                }
            }

            if (!isSamePage)
            {
                // Springs at strength 10 toward the target and hides the collider; RightBack,
                // LeftBack or SetLocCenter show it again.
                SpringPanel.Begin(mPanel.gameObject, vec, 10f);
				StartCoroutine(DragFinished(curDragonMode));

                if (mColliderObject != null)
                    mColliderObject.SetActive(false);
            }
        }

		// Without a flip the content springs back inside its bounds, unless bIgnorAction is set.
		if (isSamePage && !bIgnorAction && restrictWithinPanel && mPanel.clipping != UIDrawCall.Clipping.None &&
			dragEffect == DragEffect.MomentumAndSpring)
			RestrictWithinBounds(false);
	}

	IEnumerator DragFinished(DragonMode dragonMode) {
		// WaitForSeconds uses scaled time. currentPage advances only through these getter reads,
		// so it only changes when onDragFinished has a listener.
		yield return new WaitForSeconds(0.5f);
			if(onDragFinished!=null){
				if (dragonMode == DragonMode.Left) {
					onDragFinished(dragonMode, NextPage);
				}else{
					onDragFinished(dragonMode, BeforePage);
				}
				SetPagePointIndex(currentPage);
			}
	}
	
	/// <summary>
	/// Jumps to the right-hand start position, then springs x back to the Awake position.
	/// </summary>
	public void RightBack() { 
		SetLocRight();
		Vector3 vector = new Vector3();
		vector.x = vecPosOrigen.x;
		vector.y = mPanel.transform.localPosition.y;
		vector.z = mPanel.transform.localPosition.z;
		SpringPanel.Begin(mPanel.gameObject, vector, 10f);

		if (mColliderObject != null && gameObject.active)
			mColliderObject.SetActive(true);
	}

	/// <summary>
	/// Springs from wherever the panel is to x = 800 and hides the collider; clipRange is not set
	/// directly here.
	/// </summary>
	public void GotoRight() { 
		Vector3 vector = new Vector3();
		                       vector.x = 800f;
		vector.y = mPanel.transform.localPosition.y;
		vector.z = mPanel.transform.localPosition.z;
		SpringPanel.Begin(mPanel.gameObject, vector, 10f);

		if (mColliderObject != null && gameObject.active)
			mColliderObject.SetActive(false);
	}

	public void LeftBack() { 
		SetLocLeft();
		Vector3 vector = new Vector3();
		vector.x = vecPosOrigen.x;
		vector.y = mPanel.transform.localPosition.y;
		vector.z = mPanel.transform.localPosition.z;
		SpringPanel.Begin(mPanel.gameObject, vector, 10f);

		if (mColliderObject != null && gameObject.active)
			mColliderObject.SetActive(true);
	}
	
	/// <summary>
	/// Springs to x = -700 and hides the collider; unlike GotoRight, there is no active-object
	/// check.
	/// </summary>
	public void GotoLeft() { 
		Vector3 vector = new Vector3();
		vector.x = -700;
		vector.y = mPanel.transform.localPosition.y;
		vector.z = mPanel.transform.localPosition.z;

		SpringPanel.Begin(mPanel.gameObject, vector, 10f);		

		if (mColliderObject != null)
			mColliderObject.SetActive(false);
	}

	public void SetLocLeft() {
		// Transform and clip are set with opposite signs, keeping the pairing that MoveRelative
		// maintains.
		mPanel.transform.localPosition = new Vector3(-700, startDragY, mPanel.transform.localPosition.z);
		mPanel.clipRange = new Vector4(700, startDragClipY, mPanel.clipRange.z, mPanel.clipRange.w);
		
		if (mColliderObject != null)
			mColliderObject.SetActive(false);
	}

	public void SetLocCenter() {
		// Resets both x and y to zero instead of restoring startDragY.
		mPanel.transform.localPosition = new Vector3(0, 0, mPanel.transform.localPosition.z);
		mPanel.clipRange = new Vector4(0, 0, mPanel.clipRange.z, mPanel.clipRange.w);
		
		if (mColliderObject != null && gameObject.active)
			mColliderObject.SetActive(true);
	}

	public void SetLocRight() {
		mPanel.transform.localPosition = new Vector3(800f, startDragY, mPanel.transform.localPosition.z);

		mPanel.clipRange = new Vector4(-800f, startDragClipY, mPanel.clipRange.z, mPanel.clipRange.w);

		if (mColliderObject != null)
			mColliderObject.SetActive(false);
	}
	
	#region collider
	
	public GameObject CreateDragCollider()
	{
		if(mPanel == null)
			return null;

		// Removes any earlier collider with the same name, so repeated calls don't stack
		// colliders.
		UIHelper.DestroyChildren(transform.parent.gameObject, mPanel.name+"_Collider");

		mColliderObject = new GameObject();
		if(gameObject.transform.parent != null)
			mColliderObject.transform.parent = gameObject.transform.parent;
		// Placed in parent space at mColliderZ, with a zero-depth box sized to the clip width and
		// height.
		mColliderObject.transform.localPosition = new Vector3(0, 0, mColliderZ);
		mColliderObject.transform.localScale = Vector3.one;
		
		BoxCollider boxCollider = mColliderObject.AddComponent<BoxCollider>();
		boxCollider.size = new Vector3(mPanel.clipRange.z, mPanel.clipRange.w, 0);
		mColliderObject.AddComponent<UIDragPanelContents>().draggablePanel = this;
        mColliderObject.name = mPanel.name + "_Collider";
        return mColliderObject;
	}
	
	#endregion
	
	public void ResetOnDragPanel()
	{
	}
	
	public void ResetPosition()
	{
		mCalculatedBounds = false;
		// The first call moves both transform and clip; the second writes the same clip again and
		// refreshes the scroll bars.
		SetDragAmount(relativePositionOnReset.x, relativePositionOnReset.y, false);
		SetDragAmount(relativePositionOnReset.x, relativePositionOnReset.y, true);

		// The reset position becomes the new vertical baseline for SetLocLeft and SetLocRight.
		startDragY = mPanel.transform.localPosition.y;
		startDragClipY = mPanel.clipRange.y;
	}

	/// <summary>
	/// instant, or any dragEffect other than MomentumAndSpring, snaps the content straight back and,
	/// when it was out of bounds, clears momentum. Otherwise a spring is started at strength 13. It
	/// always returns true.
	/// </summary>
	public bool RestrictWithinBounds (bool instant)
	{
		
		Vector3 constraint = mPanel.CalculateConstrainOffset(bounds.min, bounds.max);
		
		// Start forces this on. When the content is shorter than the clip, a shorter clip with the
		// same top edge is used. Example: clip.w 400 at y 0 with content 300 tall gives w 300, y =
		// 0 - (300 - 400)*0.5 = 50, and the top edge stays at 200.
		if (restrictByRealBounds)
		{
			if (bounds.max.y - bounds.min.y < mPanel.clipRange.w)
			{
				var clip = mPanel.clipRange;
				
				clip.w = bounds.max.y - bounds.min.y;
				clip.y = mPanel.clipRange.y - (clip.w - mPanel.clipRange.w) * 0.5f;
				constraint = mPanel.CalculateConstrainOffsetByBounds(bounds.min, bounds.max, clip);
			}
		}
		
		if (!instant && dragEffect == DragEffect.MomentumAndSpring)
		{
			// After a horizontal gesture only x is sprung home; y and z are kept.
			if (vecOnDragonMode == OnDragonMode.LeftOrRight)
			{
				Vector3 des = new Vector3();
				des.x = vecPosOrigen.x;
				des.y = mTrans.localPosition.y;
				des.z = mTrans.localPosition.z;
				SpringPanel.Begin(mPanel.gameObject, des, 13f);
			}
			else{
				float aimX = 0;
				if (m_bHorizontalUnlock) {
					aimX = vecPosOrigen.x;
				}else{
					aimX = mTrans.localPosition.x + constraint.x;
				}

				Vector3 des = new Vector3();
				des.x = aimX;
				des.y = mTrans.localPosition.y + constraint.y;
				des.z = mTrans.localPosition.z + constraint.z;
				SpringPanel.Begin(mPanel.gameObject, des, 13f);
			}
		}
		else
		{
			// The instant path applies the correction at once and clears momentum only when a
			// correction was actually needed.
			MoveRelative(constraint);
			if (constraint.magnitude > 0.001f)
			{
				mMomentum = Vector3.zero;
				mScroll = 0f;
			}
		}
		return true;
	}

	public void Scroll (float delta)
	{
		if (enabled && scrollWheelFactor != 0f)
		{
			DisableSpring();
			mShouldMove = shouldMove;

			// Reversing wheel direction discards the accumulated amount; Mathf.Sign(0) is 1, so a
			// first negative delta also resets.
			if (Mathf.Sign(mScroll) != Mathf.Sign(delta)) mScroll = 0f;
			                mScroll += delta * scrollWheelFactor;
		}
	}

	#region dragAmount
	
	/// <summary>
	/// Maps x and y in 0..1 across the scrollable range, with y = 0 at the top. Example: bounds x
	/// -500..500 and clip width 400 give left -300 and right 300, so x = 0.5 puts the clip centre
	/// at 0. Degenerate bounds return after the spring is disabled.
	/// </summary>
	public void SetDragAmount (float x, float y, bool updateScrollbars)
	{
		DisableSpring();
		Bounds b = bounds;
		
		if (b.min.x == b.max.x || b.min.y == b.max.y) return;
		
		Vector4 clip = mPanel.clipRange;
		float hw = clip.z * 0.5f;
		float hh = clip.w * 0.5f;
		float left = b.min.x + hw;
		float right = b.max.x - hw;
		float bottom = b.min.y + hh;
		float top = b.max.y - hh;
		
		if (mPanel.clipping == UIDrawCall.Clipping.SoftClip)
		{
			left -= mPanel.clipSoftness.x;
			right += mPanel.clipSoftness.x;
			bottom -= mPanel.clipSoftness.y;
			top += mPanel.clipSoftness.y;
		}
		
		float ox = Mathf.Lerp(left, right, x);
		float oy = Mathf.Lerp(top, bottom, y);
		
		if (!updateScrollbars)
		{
			// The transform is shifted by the clip change on unlocked axes, keeping the pairing
			// with the clip.
			Vector3 v = mTrans.localPosition;
			if (scale.x != 0f) v.x += clip.x - ox;
			if (scale.y != 0f) v.y += clip.y - oy;
			mTrans.localPosition = v;
		}
		
		clip.x = ox;
		clip.y = oy;
		mPanel.clipRange = clip;
		
		if (updateScrollbars) UpdateScrollbars(false);
	}
	
	#endregion
	
	void Start ()
	{
		UpdateScrollbars(true);

		if (horizontalScrollBar != null)
		{
			horizontalScrollBar.onChange += OnHorizontalBar;
            // Bars start hidden unless the condition is Always or the content overflows on that
            // axis.
            horizontalScrollBar.alpha = ((showScrollBars != ShowCondition.Always) && !shouldMoveHorizontally) ? 0f : 1f;
		}

		if (verticalScrollBar != null)
		{
			verticalScrollBar.onChange += OnVerticalBar;
            verticalScrollBar.alpha = ((showScrollBars != ShowCondition.Always) && !shouldMoveVertically) ? 0f : 1f;
		}
		
        // Overrides any inspector value before the collider is built.
        restrictByRealBounds = true;
        if (mIsCreateCollider)
			CreateDragCollider();
	}

	public void UpdateScrollbars (bool recalculateBounds)
	{
		if (mPanel == null) return;

		if (horizontalScrollBar != null || verticalScrollBar != null)
		{
			if (recalculateBounds)
			{
				mCalculatedBounds = false;
				mShouldMove = shouldMove;
			}

			Bounds b = bounds;
			Vector2 bmin = b.min;
			Vector2 bmax = b.max;
			
			if (mPanel.clipping == UIDrawCall.Clipping.SoftClip)
			{
				Vector2 soft = mPanel.clipSoftness;
				bmin -= soft;
				bmax += soft;
			}

			// min and max are the content fractions hidden before and after the clip. Example:
			// content 0..1000 and clip width 400 centred at 500 give min = max = 0.3, bar size 0.4
			// and scroll value 0.5.
			if (horizontalScrollBar != null && bmax.x > bmin.x)
			{
				Vector4 clip = mPanel.clipRange;
				float hw = clip.z * 0.5f;
				float min = clip.x - hw - b.min.x;
				float max = b.max.x - hw - clip.x;
				
				float size = bmax.x - bmin.x;
				min = Mathf.Clamp01(min / size);
				max = Mathf.Clamp01(max / size);
				float sum = min + max;
				
				mIgnoreCallbacks = true;
				horizontalScrollBar.barSize = 1f - sum;
				horizontalScrollBar.scrollValue = (sum > 0.001f) ? min / sum : 0f;
				mIgnoreCallbacks = false;
			}

			if (verticalScrollBar != null && bmax.y > bmin.y)
			{
				Vector4 clip = mPanel.clipRange;
				float hh = clip.w * 0.5f;
				float min = clip.y - hh - bmin.y;
				float max = bmax.y - hh - clip.y;

				float size = bmax.y - bmin.y;
				min = Mathf.Clamp01(min / size);
				max = Mathf.Clamp01(max / size);
				float sum = min + max;
				
				mIgnoreCallbacks = true;
				verticalScrollBar.barSize = 1f - sum;
				// Inverted so that 0 means the top.
				verticalScrollBar.scrollValue = (sum > 0.001f) ? 1f - min / sum : 0f;
				mIgnoreCallbacks = false;
			}
		}
		else if (recalculateBounds)
		{
			mCalculatedBounds = false;
		}
	}

	public Bounds bounds
	{
		get
		{
			// Widget bounds are computed relative to the panel's own transform and cached until
			// the flag is cleared.
			if (!mCalculatedBounds)
			{
				mCalculatedBounds = true;
				if(null == mTrans)
				{
					mTrans = transform;
				}
				mBounds = NGUIMath.CalculateRelativeWidgetBounds(mTrans, mTrans);
			}
			return mBounds;
		}
	}
	
	/// <summary>
	/// Current momentum, exposed just in case it's needed.
	/// </summary>

	public Vector3 currentMomentum
	{
		get
		{
			return mMomentum;
		}
		// Also sets mShouldMove, so LateUpdate applies the momentum even without a press.
		set
		{
			mMomentum = value;
			mShouldMove = true;
		}
	}

	/// <summary>
	/// Is it possible to move the panel?
	/// </summary>        

	bool shouldMove
	{
		get
		{
			// With disableDragIfFits off this is true. Otherwise it is true if content extends
			// past the clip on an unlocked axis; a zero clip size uses the whole screen dimension
			// as the half-size.
			if (!disableDragIfFits) return true;
			
			if (mPanel == null) mPanel = GetComponent<UIPanel>();
			Vector4 clip = mPanel.clipRange;
			Bounds b = bounds;

			float hw = (clip.z == 0f) ? Screen.width : clip.z * 0.5f;
			float hh = (clip.w == 0f) ? Screen.height : clip.w * 0.5f;

			if (!Mathf.Approximately(scale.x, 0f))
			{
				if(b.min.x < clip.x - hw) return true;
				if(b.max.x > clip.x + hw) return true;
			}

			if (!Mathf.Approximately(scale.y, 0f))
			{
				if(b.min.y < clip.y - hh) return true;
				if(b.max.y > clip.y + hh) return true;
			}
			return false;
		}
	}

	/// <summary>
	/// Compares full content width, plus softness on both sides, with the clip width.
	/// </summary>
	public bool shouldMoveHorizontally
	{
		get
		{
			float size = bounds.size.x;
			if (mPanel.clipping == UIDrawCall.Clipping.SoftClip) size += mPanel.clipSoftness.x * 2f;
			return size > mPanel.clipRange.z;
		}
	}

	public bool shouldMoveVertically
	{
		get
		{
			float size = bounds.size.y;
			if (mPanel.clipping == UIDrawCall.Clipping.SoftClip) size += mPanel.clipSoftness.y * 2f;
			return size > mPanel.clipRange.w;
		}
	}
	/// <summary>
	/// Returns the final panel object
	/// </summary>
	public UIPanel panel { get { return mPanel; } }

	/// <summary>
	/// Sets the panel y to -(clip height - localPosY) and moves the clip by the opposite amount.
	/// Example: clip height 400 and localPosY 100 give y = -300.
	/// </summary>
	public void ShowLastChat(float localPosY)
	{
		Vector3 tempPos = this.transform.localPosition;
		float clipY = this.mPanel.clipRange.w;
		float targetPosY = -1 * (clipY - localPosY);
		float addPosY = tempPos.y - targetPosY;
		tempPos.y = targetPosY;
		this.transform.localPosition = tempPos;
		
		Vector4 tempClipRange = this.mPanel.clipRange;
		tempClipRange.y += addPosY;
		this.mPanel.clipRange = tempClipRange;
	}

	public Vector4 GetClipRect(){
		return mPanel.clipRange;
	}

	public int ItemPerPage { get { return itemPerPage; } set { itemPerPage = value; } }
	public int TotalItem { 
		get {
			return totalItem;	
		}
		// Locks horizontal dragging on single-page content, and rebuilds the page points only when
		// the page count changed.
		set {
			totalItem = value;
			if (TotalPage <= 1)
				canDragH = false;
			else
				canDragH = true;

			if (m_iCurTotalPage != TotalPage)
				CreatePagePoint(TotalPage);
		}
	}

	/// <summary>
	/// Ceiling of items over items per page, but at least 1. Example: 25 items at 10 per page gives
	/// 3; 0 items gives 1.
	/// </summary>
	public int TotalPage { get{
				int value = Mathf.CeilToInt((float)TotalItem / (float)itemPerPage);
				if (value == 0)
					value = 1;
				return value;	
		}
	}
	public int CurrentPage { 
		get {
			return currentPage;
		}
		set {
			currentPage = value;
		}
	}

	/// <summary>
	/// Each read decrements currentPage, so read it once per flip. When wrapping it jumps to the
	/// last page and moves the point window to the final m_iPagePointMaxCount pages. Example: 8
	/// pages with 5 points gives page 8 and window 4..8.
	/// </summary>
	public int BeforePage { get{
			currentPage -= 1;
			if (currentPage < 1) {
				if (!mIsFirstConnectLast) {
					currentPage = 1;
				}else{
					currentPage = TotalPage;
					if (TotalPage > m_iPagePointMaxCount) {
						m_iRightBorderPageIndex = TotalPage;
						m_iLeftBorderPageIndex = m_iRightBorderPageIndex - m_iPagePointMaxCount + 1;
					}
				}
			}
			return currentPage;	
		}
	}
	/// <summary>
	/// Each read increments currentPage; when wrapping to page 1 the window resets to
	/// 1..m_iPagePointMaxCount.
	/// </summary>
	public int NextPage { get{
			currentPage += 1;
			if (currentPage > TotalPage) {
				if (!mIsFirstConnectLast) {
					currentPage = TotalPage;
				}else{
					currentPage = 1;
					if (TotalPage > m_iPagePointMaxCount) {
						m_iLeftBorderPageIndex = 1;
						m_iRightBorderPageIndex = m_iLeftBorderPageIndex + m_iPagePointMaxCount - 1;
					}
				}
			}
			return currentPage;		
		}
	}

	public bool IsFirstPage{ 
		get{ 
			if(currentPage == 1){ return true; }
			return false; 
		} 
	}
	public bool IsLastPage{ 
		get{ 
			if(currentPage == TotalPage){ return true; }
			return false; 
		} 
	}
	
	/// <summary>
	/// Clamps only from above; values below 1 pass through.
	/// </summary>
	public int CheckIsMax(int page){
		if (page > TotalPage) {
			return TotalPage;
		}
		return page;
	}

	/// <summary>
	/// Zero-based index of the page's first item. Example: page 3 at 10 per page gives 20.
	/// </summary>
	public int GetStartIndex(int page){
		return (page-1) * itemPerPage;
	}

	/// <summary>
	/// The last page may be partial. Example: 25 items, page 3 gives 25 - 20 = 5.
	/// </summary>
	public int GetRangeCount(int page){
		if (GetStartIndex(page) + itemPerPage > TotalItem) {
			return totalItem-GetStartIndex(page);
		}
		return itemPerPage;
	}

	#region PagePoint
	public bool m_bCreatePagePoint = false;
	public UIAtlas m_Atlas = null;
	public string m_PageArrowSpriteName = string.Empty;
	public string m_PageHighLightPointSpriteName = string.Empty;
	public string m_PageLowLightPointSpriteName = string.Empty;

	public UIGrid m_PagetPointGrid;
	
	/// <summary>
	/// Page count the points were last built for, so TotalItem can skip rebuilding.
	/// </summary>
	int m_iCurTotalPage = 0;
	public int ICurTotalPage {
		get{ return m_iCurTotalPage; }
		set { m_iCurTotalPage = value; }
	}


	List<GameObject> m_PageLowLightPointList = new List<GameObject>();

	private GameObject m_PageLeftArrow;
	private GameObject m_PageRightArrow;
	[HideInInspector] public GameObject m_PageHighLightPoint;
	
	/// <summary>
	/// Number of low-light points shown; the borders below are one-based pages at the window's
	/// edges.
	/// </summary>
	public int m_iPagePointMaxCount = 0;
	private int m_iLeftBorderPageIndex = 0;
	private int m_iRightBorderPageIndex = 0;
	
	private void CreatePagePoint(int pointCount)
	{
		if (!m_bCreatePagePoint)
			return;
		
		if (null == m_PagetPointGrid || null == m_Atlas) 
		{
			return;
		}
		
		// All previous points, arrows and the highlight are destroyed before rebuilding.
		foreach (GameObject itemGo in m_PageLowLightPointList)
		{
			DestroyImmediate(itemGo);
		}
		
		m_iCurTotalPage = pointCount;
		DestroyImmediate(m_PageHighLightPoint);
		DestroyImmediate(m_PageLeftArrow);
		DestroyImmediate(m_PageRightArrow);
		m_PageLowLightPointList.Clear ();

		// With 0 or 1 page no points are made, but the count is still recorded.
		if (pointCount <= 1) 
			return;

		int depth = 0;
		// Arrows appear only when there are more pages than points; they start hidden, and the
		// left one is turned 180° about Y to mirror the right.
		if (pointCount > m_iPagePointMaxCount) {
			GameObject leftArrowGo = new GameObject();
			leftArrowGo.transform.parent = m_PagetPointGrid.transform;
			leftArrowGo.SetActive (false);
			leftArrowGo.transform.localRotation = Quaternion.Euler(new Vector3(0, 180, 0));
			UISprite leftArrowPoint = leftArrowGo.AddComponent<UISprite>();
			leftArrowPoint.atlas = m_Atlas;
			leftArrowPoint.spriteName = m_PageArrowSpriteName;
			depth = leftArrowPoint.depth;
			leftArrowPoint.MakePixelPerfect();
			m_PageLeftArrow = leftArrowGo;
		}

		for (int i = 0 ; i < pointCount ; i++)
		{
			if (i >= m_iPagePointMaxCount)
			{
				break;
			}
			GameObject pointGo = new GameObject();
			pointGo.transform.parent = m_PagetPointGrid.transform;
			pointGo.SetActive (true);
			UISprite pagePoint = pointGo.AddComponent<UISprite>();
			pagePoint.atlas = m_Atlas;
			pagePoint.spriteName = m_PageLowLightPointSpriteName;
			depth = pagePoint.depth;
			pagePoint.MakePixelPerfect();
			
			m_PageLowLightPointList.Add(pointGo);
		}

		if (pointCount > m_iPagePointMaxCount) {
			GameObject rightArrowGo = new GameObject();
			rightArrowGo.transform.parent = m_PagetPointGrid.transform;
			rightArrowGo.SetActive (false);
			rightArrowGo.transform.localRotation = Quaternion.Euler (new Vector3(0, 0, 0));
			UISprite rightArrowPoint = rightArrowGo.AddComponent<UISprite>();
			rightArrowPoint.atlas = m_Atlas;
			rightArrowPoint.spriteName = m_PageArrowSpriteName;
			depth = rightArrowPoint.depth;
			rightArrowPoint.MakePixelPerfect();
			m_PageRightArrow = rightArrowGo;
		}

		float spaceX = m_PagetPointGrid.cellWidth;
		Vector3 posValue = m_PagetPointGrid.transform.localPosition;
		// Centring counts both arrows. Example: cellWidth 20 with 5 points and arrows gives 7
		// cells and grid x = -20*6/2 = -60.
		if (pointCount > m_iPagePointMaxCount) {
			pointCount = m_iPagePointMaxCount+2;
		}
		m_PagetPointGrid.transform.localPosition = new Vector3(-(spaceX*(pointCount-1)/2), posValue.y, posValue.z);
		m_PagetPointGrid.hideInactive = false;
		m_PagetPointGrid.Reposition();
		
		GameObject highLightGo = new GameObject();

		// The highlight is parented beside the grid, so Reposition does not move it; its depth is
		// one above the last sprite created.
		highLightGo.transform.parent = m_PagetPointGrid.transform.parent;
		highLightGo.SetActive (true);
		UISprite highLightPoint = highLightGo.AddComponent<UISprite>();
		highLightPoint.atlas = m_Atlas;
		highLightPoint.spriteName = m_PageHighLightPointSpriteName;
		highLightPoint.depth = depth+1;
		highLightPoint.MakePixelPerfect();
		m_PageHighLightPoint = highLightGo;

		m_iLeftBorderPageIndex = 1;
		m_iRightBorderPageIndex = m_iLeftBorderPageIndex + m_iPagePointMaxCount - 1;
		SetPagePointIndex(currentPage);
	}
	
	private void SetPagePointIndex(int index)
	{
		if (!m_bCreatePagePoint || !m_PageHighLightPoint || m_PageLowLightPointList.Count <= 1)
			return;

		// When every page has a point, the highlight sits on the point matching the page, clamped
		// to the last point.
		if (TotalPage <= m_iPagePointMaxCount) {
			int tempIndex = System.Math.Min (index, m_PageLowLightPointList.Count);
			m_PageHighLightPoint.transform.position = m_PageLowLightPointList [tempIndex - 1].transform.position;
		}else{
			// Paging back slides the window down when the page falls before it; the point used is
			// the page minus the left border. Example: window 2..6 and page 3 use the second
			// point.
			if (curDragonMode == DragonMode.Right) {
				if (index < m_iLeftBorderPageIndex) {
					m_iLeftBorderPageIndex = index;
					m_iRightBorderPageIndex = m_iLeftBorderPageIndex + m_iPagePointMaxCount - 1;
				}
				//左
				UIDebug.LogError("@@@Right:::"+m_iLeftBorderPageIndex);

				m_PageHighLightPoint.transform.position = m_PageLowLightPointList [index-m_iLeftBorderPageIndex].transform.position;
			}else if(curDragonMode == DragonMode.Left){
				// Paging forward slides the window up. Example: with 5 points, window 1..5 and
				// page 6, the window becomes 2..6 and the index is 5 - (6 - 6) - 1 = 4, the last
				// point.
				if (index > m_iRightBorderPageIndex) {
					m_iRightBorderPageIndex = index;
					m_iLeftBorderPageIndex = m_iRightBorderPageIndex - m_iPagePointMaxCount + 1;
				} else if (index < m_iLeftBorderPageIndex) {
					m_iLeftBorderPageIndex = index;
					m_iRightBorderPageIndex = m_iLeftBorderPageIndex + m_iPagePointMaxCount - 1;
				}
				UIDebug.LogError("@@@Left:::"+m_iRightBorderPageIndex);
				//右
				m_PageHighLightPoint.transform.position = m_PageLowLightPointList [m_iPagePointMaxCount - (m_iRightBorderPageIndex - index) - 1].transform.position;
			}else{
				int tempIndex = System.Math.Min (index, m_PageLowLightPointList.Count);
				m_PageHighLightPoint.transform.position = m_PageLowLightPointList [tempIndex - 1].transform.position;
			}
		}

		// Each arrow shows only when pages exist beyond the window on its side.
		CommonToolScript.SetGameObjectActive(m_PageLeftArrow, m_iLeftBorderPageIndex > 1 && TotalPage > m_iPagePointMaxCount);
		CommonToolScript.SetGameObjectActive(m_PageRightArrow, m_iRightBorderPageIndex < TotalPage && TotalPage > m_iPagePointMaxCount);
	}
	
	#endregion
}
