/*
 * Saves a UIPanel's local position and clip range in Start. When
 * PushButtonEvent.EvnBC_BattleSelectPlayerOpend fires, the handler only raises a flag, and the
 * next Update restores both saved values.
 */
using UnityEngine;

public class RestSpringPanelPos : IgnoreTimeScale 
{
	public bool RestPanelPosSwitch;
	public GameObject Go;
	public Vector4 mSavedCR   = Vector4.zero;
	public Vector3 mSavedPos  = Vector3.zero;
	UIPanel mPanelMain;
	// Use this for initialization
	void Start () 
	{
		PushButtonEvent.EvnBC_BattleSelectPlayerOpend   += ResetPanelPos;
		RestPanelPosSwitch = false;
		mPanelMain  = Go.GetComponent<UIPanel>();
		mSavedCR = mPanelMain.clipRange;
		mSavedPos = mPanelMain.transform.localPosition;

	}
	void ResetPanelPos(int iFlag)
	{
		RestPanelPosSwitch = true;

	}
	// Update is called once per frame
	void Update () 
	{
		if (RestPanelPosSwitch)
		{
			Go.transform.localPosition  = mSavedPos;
			RestPanelPosSwitch          = false;
			if (mPanelMain != null)
			{
				mPanelMain.clipRange    = mSavedCR;                
			}
		}
	}
}
