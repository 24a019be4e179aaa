/*
 * Unrolls a clipped panel horizontally like a scroll. Awake narrows the clip to MinWidth and
 * records the clip's right edge. While Active, Update widens the clip toward MaxWidth each frame.
 * After each width change, AdjustClipRangePos shifts the clip centre so that right edge stays put,
 * letting the area grow leftward, and moves the sprite with it.
 */
using UnityEngine;

public class ScrollBook : IgnoreTimeScale
{
	public float MinWidth;
	public float MaxWidth;
	public bool Active = false;
	private float mTargetWidth = 0.0f;

	public UIPanel panel;
	public UISprite sprite;

	private Vector2 mInitPos = Vector2.zero;
	private float mInitSize = 0.0f;
	private float mSidePos = 0.0f;

	public float ScrollSpeed = 0.3f;

	void Awake()
	{
		if (panel == null)
			panel = GetComponentInChildren<UIPanel>() as UIPanel;

		mTargetWidth = MaxWidth;
		SetClipRangeWidth(MinWidth);
		mInitSize = MinWidth;
		
		if (panel != null) 
		{
			mInitPos = new Vector2(panel.clipRange.x, panel.clipRange.y); 
			mSidePos = mInitPos.x + mInitSize / 2;
			AdjustClipRangePos();
		}
	}

	void Update()
	{
		if (Active && panel != null)
		{
			float dt = UpdateRealTimeDelta();

			if (panel.clipRange.z < mTargetWidth)
			{
				float factor = NGUIMath.SpringLerp(panel.clipRange.z, mTargetWidth, 0.5f, 0.001f);
				Vector4 temp = panel.clipRange;
				// The step is a tenth of SpringLerp's return value and is not clamped, so the
				// width can pass MaxWidth before Active is cleared.
				temp.z += factor / 10.0f;
				panel.clipRange = temp;
				AdjustClipRangePos();
			}
			else
			{
				Active = false;
			}
		}
	}

	void SetClipRangeWidth(float fWidth)
	{
		if (panel != null)
		{
			Vector4 temp = panel.clipRange;
			temp.z = fWidth;
			panel.clipRange = temp;
		}
	}

	void AdjustClipRangePos()
	{
		// Example: centre 0 and width 100 give a fixed edge of 50. Widened to 120, ofset is 60,
		// the centre moves to -10 so the right edge is back at 50, and the sprite x becomes 60 -
		// 120 = -60.
		float ofset = panel.clipRange.x + panel.clipRange.z / 2;
		
		Vector4 temp = panel.clipRange;
		temp.x = temp.x + mSidePos - ofset;
		panel.clipRange = temp;
		
		if (sprite != null)
		{
			Vector3 ss = sprite.transform.localPosition;
			ss.x = ofset - panel.clipRange.z;
			ss.y = temp.y;
			sprite.transform.localPosition = ss;
		}
	}
}
