/*
 * Runs three separate countdowns held in static fields, so all instances share them. StartTime
 * loads a duration and switches one countdown on; each Update subtracts the frame time from every
 * switched-on countdown and, at zero or below, clamps it to 0 and switches it off. Values stay at
 * -1 until something sets them.
 */
using UnityEngine;

public class ColdTimeController : MonoBehaviour
{
	public static float mLowTime = -1;
	public static float mMiddleTime = -1;
	public static float mHighTime = -1;
	
	private static bool mLowTimeSwitch = false;
	private static bool mMiddleTimeSwitch = false;
	private static bool mHighTimeSwitch = false;
	
	private static ColdTimeController instance = new ColdTimeController();
	public static ColdTimeController GetInst()
	{
		return instance;
	}
	
    void Start ()
    {
	
	}
	
	/// <summary>
	/// Writing through these properties changes the remaining time but not the switch, so it
	/// neither starts nor stops a countdown.
	/// </summary>
	public float lowTime
		{
			get
			{
					return mLowTime;
			}
			set
			{
					mLowTime = value;
			}
		}
		
		public float middleTime
		{
			get
			{
					return mMiddleTime;
			}
			set
			{
					mMiddleTime = value;
			}
		}
		
		public float highTime
		{
			get
			{
					return mHighTime;
			}
			set
			{
					mHighTime = value;
			}
		}

	/// <summary>
	/// type 1, 2 and 3 pick low, middle and high; any other value does nothing. Restarting a
	/// running countdown just overwrites its time.
	/// </summary>
	public void StartTime(int type,float time)
	{
		if(type == 1)
	{
		mLowTimeSwitch = true;
		mLowTime = time;
	}
	if(type == 2)
	{
		mMiddleTimeSwitch = true;
		mMiddleTime = time;
	}
	if(type == 3)
	{
		mHighTimeSwitch = true;
		mHighTime = time;
	}
		
	}

    void Update ()
	{
		if(mLowTimeSwitch)
	{
			mLowTime -= Time.deltaTime;
			if(mLowTime <= 0)
			{
				mLowTime = 0;
				mLowTimeSwitch = false;
			}
	}
	if(mMiddleTimeSwitch)
	{
			mMiddleTime -= Time.deltaTime;
			if(mMiddleTime <= 0)
			{
				mMiddleTime = 0;
				mMiddleTimeSwitch = false;
			}
	}
	if( mHighTimeSwitch)
	{
			mHighTime -= Time.deltaTime;
			if(mHighTime <= 0)
			{
				mHighTime = 0;
				mHighTimeSwitch = false;
			}
	}
	}
}
